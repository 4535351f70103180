using System;
using RenvoDor.Platform;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is one string out of a fixed list of allowed values.
    /// </summary>
    public sealed class EnumProperty : MetaProperty, IEnumProperty
    {
        private string[] mValues;
        private string mDefault;

        /// <summary>
        /// Builds the property from code; the allowed values are copied.
        /// </summary>
        public EnumProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, string[] values, string defaultValue)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.Enum;
            mValues = (values != null) ? (string[])values.Clone() : new string[0];
            mDefault = defaultValue;
        }

        /// <summary>
        /// Builds the property from its saved definition. Without a saved default the first
        /// allowed value is the default.
        /// </summary>
        public EnumProperty(RenvoDor.Platform.Serialization.EnumProperty definition)
            : base(definition)
        {
            Type = PropertyType.Enum;
            mValues = new string[0];
            if (definition != null)
            {
                if (definition.values != null)
                    mValues = (string[])definition.values.Clone();
                mDefault = definition.@default;
            }
            if (mDefault == null && mValues.Length > 0)
                mDefault = mValues[0];
        }

        private EnumProperty(EnumProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mValues = rhs.mValues;
                mDefault = rhs.mDefault;
            }
        }

        public override object Default
        {
            get { return mDefault; }
        }

        /// <summary>
        /// Gets the allowed values.
        /// </summary>
        public string[] GetValues()
        {
            return mValues;
        }

        /// <summary>
        /// A string is valid when it is one of the allowed values (case-sensitive).
        /// </summary>
        public override bool IsValid(object val)
        {
            string s = val as string;
            if (s != null)
                return Array.IndexOf(mValues, s) >= 0;
            return IsExternalValue(val);
        }

        public override object Clone()
        {
            return new EnumProperty(this);
        }

        /// <summary>
        /// Equal when the base metadata, the default and the allowed values (item by item) match.
        /// </summary>
        public override bool Equals(object obj)
        {
            IEnumProperty ep = obj as IEnumProperty;
            if (ep != null)
            {
                string[] values = ep.GetValues();
                bool equal = base.Equals(obj) && object.Equals(mDefault, ep.Default) && values != null && values.Length == mValues.Length;
                for (int i = 0; equal && i < mValues.Length; i++)
                    equal = mValues[i] == values[i];
                return equal;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
