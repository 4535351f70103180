using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is an integer within bounds. With units the value is a
    /// NumberUnit&lt;int&gt;, otherwise a plain int.
    /// </summary>
    public sealed class IntProperty : MetaProperty, IIntProperty
    {
        private int mDefault;
        private int mLower;
        private int mUpper;
        private int mStep;
        private UnitsInfo mUnits;

        /// <summary>
        /// Builds a property without units.
        /// </summary>
        public IntProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, int defaultValue, int lower, int upper, int step)
            : this(name, category, display, description, editor, readOnly, visibility, defaultValue, lower, upper, step, null, null)
        {
        }

        /// <summary>
        /// Builds a property; a null units list gives a property without units.
        /// </summary>
        public IntProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, int defaultValue, int lower, int upper, int step, string[] units, string defaultUnit)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.Int;
            mDefault = defaultValue;
            mLower = lower;
            mUpper = upper;
            mStep = step;
            if (units != null)
                mUnits = new UnitsInfo(units, defaultUnit);
        }

        /// <summary>
        /// Builds the property from its saved definition.
        /// </summary>
        public IntProperty(Ser::IntProperty definition)
            : base(definition)
        {
            Type = PropertyType.Int;
            if (definition != null)
            {
                mDefault = definition.@default;
                mLower = definition.lower;
                mUpper = definition.upper;
                mStep = definition.step;
                if (definition.units != null)
                    mUnits = new UnitsInfo(definition.units);
            }
        }

        private IntProperty(IntProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mDefault = rhs.mDefault;
                mLower = rhs.mLower;
                mUpper = rhs.mUpper;
                mStep = rhs.mStep;
                if (rhs.mUnits != null)
                    mUnits = new UnitsInfo(rhs.mUnits);
            }
        }

        /// <summary>
        /// A NumberUnit&lt;int&gt; in the default unit when there is one, otherwise an int. A new
        /// object is returned on each read.
        /// </summary>
        public override object Default
        {
            get
            {
                if (!string.IsNullOrEmpty(DefaultUnits))
                    return new NumberUnit<int>(mDefault, DefaultUnits);
                return mDefault;
            }
        }

        public int LowerBound { get { return mLower; } }

        public int UpperBound { get { return mUpper; } }

        public int Step { get { return mStep; } }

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
            if (val is int)
                return (int)val >= mLower && (int)val <= mUpper;
            NumberUnit<int> nu = val as NumberUnit<int>;
            if (nu != null)
                return nu.Value >= mLower && nu.Value <= mUpper && Units.Contains(nu.Units);
            return IsExternalValue(val);
        }

        /// <summary>
        /// A value is written as value and units (no units for a plain int), the form of the
        /// override element.
        /// </summary>
        public override object ValueToXml(object value)
        {
            NumberUnit<int> nu = value as NumberUnit<int>;
            if (nu != null)
            {
                Ser::IntPropertyValue xml = new Ser::IntPropertyValue();
                xml.value = nu.Value;
                xml.units = nu.Units;
                return xml;
            }
            if (value is int)
            {
                Ser::IntPropertyValue plain = new Ser::IntPropertyValue();
                plain.value = (int)value;
                return plain;
            }
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            Ser::IntPropertyValue val = xml as Ser::IntPropertyValue;
            if (val != null)
            {
                if (val.units != null)
                    return new NumberUnit<int>(val.value, val.units);
                return val.value;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new IntProperty(this);
        }

        public override bool Equals(object obj)
        {
            IIntProperty ip = obj as IIntProperty;
            if (ip != null)
                return base.Equals(obj) && object.Equals(Default, ip.Default) && mLower == ip.LowerBound && mUpper == ip.UpperBound && mStep == ip.Step;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
