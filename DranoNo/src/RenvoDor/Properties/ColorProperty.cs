using System;
using System.Drawing;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// An implemenation of a color property
    /// </summary>
    /// <exclude />
    public sealed class ColorProperty : MetaProperty, IColorProperty
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="category">Category name</param>
        /// <param name="display">Display name</param>
        /// <param name="description">Description</param>
        /// <param name="editor">Editor to use for this property</param>
        /// <param name="readOnly">Flag indicating the property is readonly</param>
        /// <param name="visibility">Visible flag</param>
        /// <param name="defaultColor">Default color value</param>
        public ColorProperty(string name, string category, string display,
                    string description, Platform.IClassInfo editor, bool readOnly, Visibility visibility,
                    Color defaultColor)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            // The type tag must be set here because the base constructor is not given one; other
            // code can switch on it to pick the concrete property kind.
            Type = PropertyType.Color;
            mColor = defaultColor;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition">Schema definition for this property</param>
        public ColorProperty(Platform.Serialization.ColorProperty definition)
            : base(definition)
        {
            Type = PropertyType.Color;
            if (definition != null)
            {
                // The stored default is a string, so it is parsed with the same converter
                // ValueToXml uses, which keeps a round trip consistent. A string the converter
                // cannot read throws, and the property is not built.
                System.Drawing.ColorConverter colorConverter = new System.Drawing.ColorConverter();
                mColor = (Color)colorConverter.ConvertFromString(definition.@default);
            }
        }

        /// <summary>
        /// The copy constructor behind Clone; Color is a value type, so the copy shares no state
        /// with the source.
        /// </summary>
        private ColorProperty(ColorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mColor = rhs.mColor;
            }
        }
        #endregion

		public override object Clone()
		{
			return new ColorProperty(this);
		}

        #region Equals
        /// <summary>
        /// Check for equality
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Bool indicating equality</returns>
        public override bool Equals(object obj)
        {
            // Any IColorProperty can compare equal, not only this class, so the comparison goes
            // through the interface's Default rather than the private field.
            IColorProperty cp = obj as IColorProperty;
            // Default returns a boxed Color, so object.Equals compares the colour values, not the
            // references.
            if (cp != null) return base.Equals(obj) && object.Equals(Default, cp.Default);
            return false;
        }

        /// <summary>
        /// Get a hash code for this property
        /// </summary>
        /// <returns>A hash code</returns>
        public override int GetHashCode()
        {
            // The hash is left to the base so that equal objects still hash alike; the colour is
            // not mixed in, which is allowed because equal defaults imply equal base hashes.
            return base.GetHashCode();
        }
        #endregion

        #region IColorProperty Members

        #region Default
        /// <summary>
        /// Gets the default value for this property
        /// </summary>
        /// <remarks>Should never be null</remarks>
		public override Object Default
        {
            get
            {
                return mColor;
            }
        }
        #endregion

        #region ValueToXml
        /// <summary>
        /// Convert a value to an xml type that may be serialized
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>Usually the same value</returns>
        public override object ValueToXml(object value)
        {
            // Anything that is not a Color is written out as black so that the stored form always
            // holds a colour string.
            if (value is Color)
            {
                System.Drawing.ColorConverter colorConverter = new System.Drawing.ColorConverter();
                return colorConverter.ConvertToString((object)(Color)value);
            }
            else
                return new System.Drawing.ColorConverter().ConvertToString((object)System.Drawing.Color.Black);
        }
        #endregion

        #region XmlToValue
        /// <summary>
        /// Convert an xml type to the runtime type
        /// </summary>
        /// <param name="xml">Value to convert</param>
        /// <returns>Runtime value for the object</returns>
        public override object XmlToValue(object xml)
        {
            // A null stored value reads back as black, which matches what ValueToXml writes for a
            // non-colour value.
            object value = System.Drawing.Color.Black;
            if (xml != null)
            {
                System.Drawing.ColorConverter converter = new System.Drawing.ColorConverter();
                // The text form of any object is parsed, so a non-string value must format to a
                // name the converter accepts or this throws.
                value = (Color)converter.ConvertFromString(xml.ToString());
            }
            return value;
        }
        #endregion

        #region IsValid
        /// <summary>
        /// Predicate to indicate if the specified value is valid
        /// </summary>
        /// <param name="val">A value</param>
        /// <returns>Boolean indicating isvalid</returns>
        public override bool IsValid(object val)
        {
            // Only the runtime type is checked; every Color value, including transparent or empty,
            // counts as valid.
            return val is Color;
        }
        #endregion

        #region Color
        /// <summary>
        /// Gets the default color
        /// </summary>
        public Color Color
        {
            get { return mColor; }
        }
        #endregion

        #endregion

        #region Fields
        private Color mColor;
        #endregion

    } // class
} // namespace
