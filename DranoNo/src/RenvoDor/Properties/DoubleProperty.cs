using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a double within bounds. With units the value is a
    /// NumberUnit&lt;double&gt;, otherwise a plain double.
    /// </summary>
    public sealed class DoubleProperty : MetaProperty, IDoubleProperty
    {
        private double mDefault;
        private double mLower;
        private double mUpper;
        private double mStep;
        private int mPrecision;
        private UnitsInfo mUnits;

        /// <summary>
        /// Builds a property without units, shown with 2 decimal places.
        /// </summary>
        public DoubleProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, double defaultValue, double lower, double upper, double step)
            : this(name, category, display, description, editor, readOnly, visibility, defaultValue, lower, upper, step, 2, null, null)
        {
        }

        /// <summary>
        /// Builds a property; a null units list gives a property without units.
        /// </summary>
        public DoubleProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, double defaultValue, double lower, double upper, double step, int precision, string[] units, string defaultUnit)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.Double;
            mDefault = defaultValue;
            mLower = lower;
            mUpper = upper;
            mStep = step;
            mPrecision = precision;
            if (units != null)
                mUnits = new UnitsInfo(units, defaultUnit);
        }

        /// <summary>
        /// Builds the property from its saved definition. A label (set on the elements of a
        /// triplet) becomes the display name.
        /// </summary>
        public DoubleProperty(Ser::DoubleProperty definition)
            : base(definition)
        {
            Type = PropertyType.Double;
            if (definition != null)
            {
                mDefault = definition.@default;
                mLower = definition.lower;
                mUpper = definition.upper;
                mStep = definition.step;
                mPrecision = definition.precision;
                if (definition.units != null)
                    mUnits = new UnitsInfo(definition.units);
                if (definition.label != null)
                    DisplayName = definition.label;
            }
        }

        private DoubleProperty(DoubleProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mDefault = rhs.mDefault;
                mLower = rhs.mLower;
                mUpper = rhs.mUpper;
                mStep = rhs.mStep;
                mPrecision = rhs.mPrecision;
                if (rhs.mUnits != null)
                    mUnits = new UnitsInfo(rhs.mUnits);
            }
        }

        /// <summary>
        /// A NumberUnit&lt;double&gt; in the default unit when there is one, otherwise a double. A
        /// new object is returned on each read.
        /// </summary>
        public override object Default
        {
            get
            {
                if (!string.IsNullOrEmpty(DefaultUnits))
                    return new NumberUnit<double>(mDefault, DefaultUnits);
                return mDefault;
            }
        }

        public double LowerBound { get { return mLower; } }

        public double UpperBound { get { return mUpper; } }

        public double Step { get { return mStep; } }

        public int Precision { get { return mPrecision; } }

        /// <summary>
        /// Names of the allowed units; empty when the property has none.
        /// </summary>
        public IList<string> Units
        {
            get { return (mUnits != null) ? mUnits.Units : new List<string>(); }
        }

        public string DefaultUnits
        {
            get { return (mUnits != null) ? mUnits.DefaultUnit : string.Empty; }
        }

        /// <summary>
        /// Values must lie within the inclusive bounds; a value with units must use one of the
        /// allowed units.
        /// </summary>
        public override bool IsValid(object val)
        {
            if (val is double)
                return (double)val >= mLower && (double)val <= mUpper;
            NumberUnit<double> nu = val as NumberUnit<double>;
            if (nu != null)
                return nu.Value >= mLower && nu.Value <= mUpper && Units.Contains(nu.Units);
            return IsExternalValue(val);
        }

        /// <summary>
        /// A value is written as value and units (no units for a plain double), the form of the
        /// override element.
        /// </summary>
        public override object ValueToXml(object value)
        {
            NumberUnit<double> nu = value as NumberUnit<double>;
            if (nu != null)
            {
                Ser::DoublePropertyValue xml = new Ser::DoublePropertyValue();
                xml.value = nu.Value;
                xml.units = nu.Units;
                return xml;
            }
            if (value is double)
            {
                Ser::DoublePropertyValue plain = new Ser::DoublePropertyValue();
                plain.value = (double)value;
                return plain;
            }
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            Ser::DoublePropertyValue val = xml as Ser::DoublePropertyValue;
            if (val != null)
            {
                if (val.units != null)
                    return new NumberUnit<double>(val.value, val.units);
                return val.value;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new DoubleProperty(this);
        }

        public override bool Equals(object obj)
        {
            IDoubleProperty dp = obj as IDoubleProperty;
            if (dp != null)
                return base.Equals(obj) && object.Equals(Default, dp.Default) && mLower == dp.LowerBound && mUpper == dp.UpperBound && mStep == dp.Step && mPrecision == dp.Precision;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
