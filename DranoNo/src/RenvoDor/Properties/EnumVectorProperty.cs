/*
 * Describes a property whose value is a StringDataCollection in which each entry must come from a
 * fixed list of allowed strings. The allowed list is held as an array and the defaults as a
 * separate collection, and neither constructor checks the defaults against the allowed list.
 * IsValid, ValueToXml and XmlToValue handle StringDataCollection and StringList themselves and
 * pass any other type to the base class.
 */
using System;
using SBPlatform = DranoNo.Platform;
using RenvoDor.Platform;
using System.Collections.Generic;
using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    public class EnumVectorProperty : MetaProperty, IEnumVectorProperty
    {
        private string[] mValues;
        private StringDataCollection mDefaults;

        public EnumVectorProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, List<string> values, List<string> defaults)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.EnumVector;
            if (values != null)
            {
                mValues = new string[values.Count];
                // A null list leaves mValues null, which GetValues reports as a one-element array.
                values.CopyTo(mValues, 0);
            }
            mDefaults = new StringDataCollection();
            if (defaults != null)
                mDefaults.AddRange(defaults);
        }

        public EnumVectorProperty(RenvoDor.Platform.Serialization.EnumVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.EnumVector;

            mDefaults = new StringDataCollection();

            if (definition != null)
            {
                if (definition.values != null)
                {
                    mValues = new string[definition.values.Length];
                    definition.values.CopyTo(mValues, 0);
                }
                if (definition.defaults != null)
                {
                    mDefaults.AddRange(definition.defaults);
                }
            }
        }

        private EnumVectorProperty(EnumVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                // The clone shares the allowed-values array; SetValues always assigns a new array
                // rather than editing the old one.
                mValues = rhs.mValues;
                mDefaults = new StringDataCollection();
                if (rhs.mDefaults != null)
                    mDefaults.AddRange(rhs.mDefaults);
            }
        }

        public override object Default
        {
            get { return mDefaults; }
        }

        /// <summary>
        /// Every entry must match an allowed string exactly, using the case-sensitive equality of
        /// List&lt;string&gt;.Contains, and an empty collection passes. With allowed
        /// {"Red","Blue"}, entries {"Blue","red"} fail at "red".
        /// </summary>
        public override bool IsValid(object val)
        {
            StringDataCollection col = val as StringDataCollection;
            if (col != null)
            {
                List<string> vals = new List<string>();
                vals.AddRange(mValues);
                bool result = true;
                foreach (string s in col)
                {
                    result &= vals.Contains(s);
                    if (!result) break;
                }
                return result;
            }
            return base.IsValid(val);
        }

        public override object ValueToXml(object value)
        {
            StringDataCollection col = value as StringDataCollection;
            if (col != null)
            {
                RenvoDor.Platform.Serialization.StringList sl = new RenvoDor.Platform.Serialization.StringList();
                sl.item = new string[col.Count];
                // Entries are written in collection order into an array sized to Count.
                col.CopyTo(sl.item);
                return sl;
            }
            else
            {
                return base.ValueToXml(value);
            }
        }

        public override object XmlToValue(object xml)
        {
            RenvoDor.Platform.Serialization.StringList sl = xml as RenvoDor.Platform.Serialization.StringList;
            if (sl != null)
            {
                StringDataCollection col = new StringDataCollection();
                // The strings are taken as stored, without checking them against the allowed list.
                col.AddRange(sl.item);
                return col;
            }
            else
            {
                return base.XmlToValue(xml);
            }
        }

        public override object Clone()
        {
            return new EnumVectorProperty(this);
        }

        public override bool Equals(object obj)
        {
            IEnumVectorProperty ep = obj as IEnumVectorProperty;
            if (ep != null)
                return base.Equals(obj) && System.Linq.Enumerable.SequenceEqual(mValues, ep.GetValues()) && mDefaults.Equals(ep.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        protected void SetValues(string[] vals)
        {
            if (vals != null)
            {
                mValues = new string[vals.Length];
                vals.CopyTo(mValues, 0);
            }
        }

        public string[] GetValues()
        {
            // With no allowed list set, callers get an array of length one holding null rather
            // than an empty array.
            return mValues != null ? mValues : new string[1];
        }
    }
}
