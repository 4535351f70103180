/*
 * Describes a setting whose value is a System.Drawing.Font. For saving and loading, it converts
 * between Font objects and their invariant text form with FontConverter. Any Font is valid, with
 * no further limits, and equality adds the default font to the base comparison.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a System.Drawing.Font; it is saved as the font's invariant text,
    /// e.g. "Arial, 10pt, style=Bold".
    /// </summary>
    public sealed class FontProperty : MetaProperty
    {
        private Font mDefault;

        /// <summary>
        /// Builds the property from its saved definition; without a saved default the system's
        /// default font is used.
        /// </summary>
        public FontProperty(Ser::FontProperty definition)
            : base(definition)
        {
            Type = PropertyType.Font;
            // A missing or empty saved default falls back to SystemFonts.DefaultFont.
            if (definition != null && !string.IsNullOrEmpty(definition.@default))
                mDefault = (Font)new FontConverter().ConvertFromInvariantString(definition.@default);
            else
                mDefault = SystemFonts.DefaultFont;
        }

        private FontProperty(FontProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
                mDefault = rhs.mDefault;
        }

        public override object Default
        {
            get { return mDefault; }
        }

        public override bool IsValid(object val)
        {
            if (val is Font)
                return true;
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            Font font = value as Font;
            // Values that are not a Font go to the base conversion.
            if (font != null)
                return new FontConverter().ConvertToInvariantString(font);
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            string text = xml as string;
            // Only non-empty strings are parsed; anything else, including an empty string, is
            // handed to the base class.
            if (!string.IsNullOrEmpty(text))
                return new FontConverter().ConvertFromInvariantString(text);
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new FontProperty(this);
        }

        public override bool Equals(object obj)
        {
            IMetaProperty mp = obj as IMetaProperty;
            // With no font-specific interface, the other property is recognised by its Type, and
            // the defaults are compared with Font's own Equals.
            if (mp != null && mp.Type == PropertyType.Font)
                return base.Equals(obj) && object.Equals(mDefault, mp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
