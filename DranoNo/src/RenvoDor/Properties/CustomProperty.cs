using System;
using RenvoDor.Platform;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is an ICustomValue of a given class, made with its parameterless
    /// constructor and filled from text with StringToValue; it is saved as ValueToString.
    /// </summary>
    public sealed class CustomProperty : MetaProperty
    {
        private Type mValueType;
        private string mDefault;

        /// <summary>
        /// Builds the property from code; valueType must implement ICustomValue.
        /// </summary>
        public CustomProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, Type valueType, string defaultText)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.Custom;
            mValueType = valueType;
            mDefault = defaultText;
        }

        /// <summary>
        /// Builds the property from its saved definition; the value class is found through the
        /// plug-in manager.
        /// </summary>
        public CustomProperty(Ser::CustomProperty definition)
            : base(definition)
        {
            Type = PropertyType.Custom;
            if (definition != null)
            {
                mDefault = definition.@default;
                if (definition.valueClass != null)
                {
                    object sample = PluginManager.CreateInstance(new ClassInfo(definition.valueClass.path, definition.valueClass.assembly,
                        definition.valueClass.@namespace, definition.valueClass.@class));
                    if (sample != null)
                        mValueType = sample.GetType();
                }
            }
        }

        private CustomProperty(CustomProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mValueType = rhs.mValueType;
                mDefault = rhs.mDefault;
            }
        }

        /// <summary>
        /// A new value made from the default text on each read, or null without a value class.
        /// </summary>
        public override object Default
        {
            get { return CreateValue(mDefault); }
        }

        private ICustomValue CreateValue(string text)
        {
            ICustomValue val = null;
            if (mValueType != null)
            {
                val = (ICustomValue)Activator.CreateInstance(mValueType);
                if (!string.IsNullOrEmpty(text))
                    val.StringToValue(text);
            }
            return val;
        }

        public override bool IsValid(object val)
        {
            if (mValueType != null && mValueType.IsInstanceOfType(val))
                return true;
            // A brix keeps its location (a Point property) as a raw PointF.
            if (mValueType == typeof(Value.Point) && val is System.Drawing.PointF)
                return true;
            return IsExternalValue(val);
        }

        /// <summary>
        /// A custom value is written as its text form.
        /// </summary>
        public override object ValueToXml(object value)
        {
            ICustomValue cv = value as ICustomValue;
            if (cv != null)
                return cv.ValueToString();
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            string text = xml as string;
            if (text != null && mValueType != null)
                return CreateValue(text);
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new CustomProperty(this);
        }

        public override bool Equals(object obj)
        {
            CustomProperty cp = obj as CustomProperty;
            if (cp != null)
                return base.Equals(obj) && mValueType == cp.mValueType && mDefault == cp.mDefault;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
