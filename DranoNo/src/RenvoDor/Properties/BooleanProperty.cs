/*
 * Describes a true/false property whose only extra state is a default value. That default comes
 * from constructor arguments, from a serialized definition, or from another instance through Clone
 * and the private copy constructor. Equals compares defaults and IsValid accepts only bool values.
 */
using System;

using DranoNo.Platform;

using RenvoDor.Model;
using RenvoDor.Platform;

using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Defines a true/false property.
    /// </summary>
    public sealed class BooleanProperty : MetaProperty
    {
        private bool mDefault;

        public BooleanProperty(
            string name,
            string category,
            string display,
            string description,
            IClassInfo editor,
            bool readOnly,
            Visibility visibility,
            bool defaultValue
            ) : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.Boolean;
            mDefault = defaultValue;
        }

        public BooleanProperty(Ser::BooleanProperty definition)
            : base((Ser::Property)definition)
        {
            // With a null definition the body is skipped and mDefault keeps its field default of
            // false.
            Type = PropertyType.Boolean;

            // only if we are able to fill the contents
            if (definition != null)
            {
                mDefault = definition.@default;
            }
        }

        /// <summary>
        /// Private, and called only from Clone; a null rhs leaves mDefault false.
        /// </summary>
        private BooleanProperty(
            BooleanProperty rhs)
            : base(rhs)
        {
            if(rhs != null)
                mDefault = rhs.mDefault;
        }

        #region IProperty Support Functions
        public override object Clone()
        {
            return new BooleanProperty(this);
        }
        public override bool Equals(object obj)
        {
            // Any IMetaProperty that reports the Boolean type is considered, provided base.Equals
            // also agrees; its Default is then unboxed to bool and compared with mDefault.
            IMetaProperty iProp = obj as IMetaProperty;
            if (iProp != null && iProp.Type == PropertyType.Boolean)
                return base.Equals(obj) && mDefault == (Boolean)iProp.Default;
            else
                return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion


        public override Object Default
        {
            get { return mDefault; }
        }

        public override Boolean IsValid(Object val)
        {
            // Only a boxed bool passes; null or any other type fails, and there is no fallback to
            // IsExternalValue as the other property types have.
            if (val is System.Boolean)
                return true;
            return false;
        }
    }
}
