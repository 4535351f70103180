using System;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is the path of a directory, held as a string.
    /// </summary>
    public sealed class DirectoryProperty : MetaProperty, IDirectoryProperty
    {
        private string mDefault;

        /// <summary>
        /// Builds the property from its saved definition; a missing default gives an empty path.
        /// </summary>
        public DirectoryProperty(Ser::DirectoryProperty definition)
            : base(definition)
        {
            Type = PropertyType.Directory;
            mDefault = string.Empty;
            if (definition != null && definition.@default != null)
                mDefault = definition.@default;
        }

        private DirectoryProperty(DirectoryProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
                mDefault = rhs.mDefault;
        }

        public override object Default
        {
            get { return mDefault; }
        }

        /// <summary>
        /// Any path string is valid; whether the directory exists is checked where a value is
        /// bound from outside.
        /// </summary>
        public override bool IsValid(object val)
        {
            if (val is string)
                return true;
            return IsExternalValue(val);
        }

        /// <summary>
        /// Any saved value is read back as text; null becomes an empty path.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            return (xml != null) ? xml.ToString() : string.Empty;
        }

        public override object Clone()
        {
            return new DirectoryProperty(this);
        }

        public override bool Equals(object obj)
        {
            IDirectoryProperty dp = obj as IDirectoryProperty;
            if (dp != null)
                return base.Equals(obj) && object.Equals(mDefault, dp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
