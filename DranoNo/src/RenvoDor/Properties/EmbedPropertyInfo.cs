using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Stores data about a property that will be embedded (generated) into a language file.
    /// Compared with <see cref="System.Reflection.PropertyInfo"/>, this class is much simpler and only 
    /// holds information relevant to the EmbedGenerator process.
    /// </summary>
    public sealed class EmbedPropertyInfo
    {
        //very basic objects. no change notification required:
        private string mName; //name of the property
        private PropertyType mType; //property type

        /// <summary>
        /// Constructor:
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="type">Data type of the property</param>
        public EmbedPropertyInfo(string name, PropertyType type)
        {
            // Both values are fixed at construction; no setters exist, so an instance never
            // changes afterwards.
            mName = name;
            mType = type;
        }

        /// <summary>
        /// Equals:
        /// </summary>
        /// <param name="obj">embed object to compare this EmbedPropertyInfo against</param>
        /// <returns>true if the name and type are equal</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not an EmbedPropertyInfo, including null, yields no cast and
            // falls through to false. Names are compared with string.CompareTo, which is
            // culture-sensitive, and the name on this instance must be non-null for the comparison
            // to run.
            EmbedPropertyInfo mEmbed = obj as EmbedPropertyInfo;
            if (mEmbed != null)
                return mName.CompareTo(mEmbed.mName) == 0 && mType == mEmbed.mType;

            // Only an EmbedPropertyInfo with the same name and the same PropertyType counts as
            // equal.
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Properties:
        /// <summary>
        /// Gets the name of the property
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Gets the data type of the property
        /// </summary>
        public PropertyType Type
        {
            get { return mType; }
        }

        #endregion
    }
}
