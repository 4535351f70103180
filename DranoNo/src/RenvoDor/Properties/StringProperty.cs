using System;
using RenvoDor.Platform;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a string of at most MaxLength characters.
    /// </summary>
    public sealed class StringProperty : MetaProperty, IStringProperty
    {
        private string mDefault;
        private int mMaxLen;

        /// <summary>
        /// Builds the property from code with its default text and maximum length.
        /// </summary>
        public StringProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, string defaultValue, int maxLen)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.String;
            mDefault = defaultValue;
            mMaxLen = maxLen;
        }

        /// <summary>
        /// Builds the property from its saved definition; a missing default gives an empty string.
        /// </summary>
        public StringProperty(RenvoDor.Platform.Serialization.StringProperty definition)
            : base(definition)
        {
            Type = PropertyType.String;
            mDefault = string.Empty;
            if (definition != null)
            {
                if (definition.@default != null)
                    mDefault = definition.@default;
                // A definition without maxlen (0) does not limit the length.
                mMaxLen = (definition.maxlen > 0) ? definition.maxlen : int.MaxValue;
            }
        }

        private StringProperty(StringProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mDefault = rhs.mDefault;
                mMaxLen = rhs.mMaxLen;
            }
        }

        public override object Default
        {
            get { return mDefault; }
        }

        /// <summary>
        /// Maximum number of characters of a value.
        /// </summary>
        public int MaxLength
        {
            get { return mMaxLen; }
        }

        /// <summary>
        /// A string is valid when it is no longer than MaxLength.
        /// </summary>
        public override bool IsValid(object val)
        {
            string s = val as string;
            if (s != null)
                return s.Length <= mMaxLen;
            return IsExternalValue(val);
        }

        public override object Clone()
        {
            return new StringProperty(this);
        }

        public override bool Equals(object obj)
        {
            IStringProperty sp = obj as IStringProperty;
            if (sp != null)
                return base.Equals(obj) && mMaxLen == sp.MaxLength && object.Equals(mDefault, sp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
