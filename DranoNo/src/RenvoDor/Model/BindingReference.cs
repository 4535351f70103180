using System;
using System.Collections.Generic;
using System.Text;

using RenvoDor.Properties;

namespace RenvoDor.Model
{

    /// <summary>
    /// Maintains refences to brix instance ids and there associated property keys.
    /// </summary>
    [Serializable]
    public sealed class BindingReference
    {
        public BindingReference(Guid instanceId, string propertyKey)
        {
            InstanceId = instanceId;
            PropertyKey = propertyKey;
        }

        public Guid InstanceId { get; set; }

        public string PropertyKey { get; set; }

        public override string ToString()
        {
            return InstanceId.ToString() + ";" + PropertyKey;
        }
    }

    /// <summary>
    /// Serialized as "guid;key||" pairs by ValueToString, which StringToValue reads back.
    /// </summary>
    [Serializable]
    public sealed class BindingReferences : List<BindingReference>,ICustomValue
    {
        /// <summary>
        /// Adds a reference to the list.
        /// </summary>
        /// <param name="instanceId">ID of connected BRIX instance</param>
        /// <param name="propertykey">Key of connected BRIX instance's property</param>
        /// <returns>True if reference is unique and is added; false otherwise.</returns>
        public bool AddReference(Guid instanceId, string propertykey)
        {
            // Duplicates are refused, so each instance and key pair appears at most once.
            if (Find(br => br.InstanceId == instanceId && br.PropertyKey == propertykey) == null)
            {
                Add(new BindingReference(instanceId, propertykey));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes a reference from the list.
        /// </summary>
        /// <param name="instanceId">ID of connected BRIX instance</param>
        /// <param name="propertykey">Key of connected BRIX instance's property</param>
        /// <returns>True if the reference was found and removed; false otherwise.</returns>
        public bool DeleteReference(Guid instanceId, string propertykey)
        {
            BindingReference br = Find(r => r.InstanceId == instanceId && r.PropertyKey == propertykey);
            if (br != null)
            {
                return Remove(br);
            }
            return false;
        }

        public string ValueToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (BindingReference br in this)
            {
                builder.Append(br.ToString() + "||");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Replaces the whole list; entries without exactly one ';' or with an invalid guid are
        /// skipped, and a key containing ';' or "||" cannot round-trip.
        /// </summary>
        public void StringToValue(string str)
        {
            this.Clear();
            string[] brs = str.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string br in brs)
            {
                string[] val = br.Split(';');
                if (val.Length == 2)
                {
                    try
                    {
                        Add(new BindingReference(new Guid(val[0]), val[1]));
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
