/*
 * Describes a setting whose value is a list of doubles that share one unit. It is built from a
 * saved definition and cloned through a private copy constructor. IsValid checks a collection's
 * unit against the allowed list and each item against inclusive bounds. ValueToXml and XmlToValue
 * convert between DoubleDataCollection and the serialized NumericValues form. XmlToValue fills in
 * the default unit when none was saved, so the units info has to exist before it runs; the
 * constructor therefore sets mUnits first and only then calls XmlToValue for the saved defaults.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a DoubleDataCollection: doubles within bounds that share one unit.
    /// </summary>
    public sealed class DoubleVectorProperty : MetaProperty, IDoubleVectorProperty
    {
        private double mLower;
        private double mUpper;
        private double mStep;
        private int mPrecision;
        private UnitsInfo mUnits;
        /// <summary>
        /// The stored default is never handed out directly, because Default returns a new
        /// collection built from it.
        /// </summary>
        private DoubleDataCollection mDefault;

        /// <summary>
        /// Builds the property from its saved definition; without saved units the defaults take the
        /// default unit.
        /// </summary>
        public DoubleVectorProperty(Ser::DoubleVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.DoubleVector;
            // Starts empty so that a null definition still yields a usable default.
            mDefault = new DoubleDataCollection();
            if (definition != null)
            {
                mLower = definition.lower;
                mUpper = definition.upper;
                mStep = definition.step;
                mPrecision = definition.precision;
                if (definition.units != null)
                    mUnits = new UnitsInfo(definition.units);
                // Runs after mUnits is set so that DefaultUnits reflects the saved units; this
                // unit stays on the empty default when no values were saved.
                mDefault.Units = DefaultUnits;
                if (definition.values != null)
                    mDefault = (DoubleDataCollection)XmlToValue(definition.values);
            }
        }

        private DoubleVectorProperty(DoubleVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mLower = rhs.mLower;
                mUpper = rhs.mUpper;
                mStep = rhs.mStep;
                mPrecision = rhs.mPrecision;
                if (rhs.mUnits != null)
                    mUnits = new UnitsInfo(rhs.mUnits);
                // Builds its own UnitsInfo and collection from rhs's, so the clone holds no
                // reference to the original's instances.
                mDefault = new DoubleDataCollection(rhs.mDefault);
            }
        }

        /// <summary>
        /// A copy of the default collection on each read.
        /// </summary>
        public override object Default
        {
            get { return new DoubleDataCollection(mDefault); }
        }

        public double LowerBound { get { return mLower; } }

        public double UpperBound { get { return mUpper; } }

        public double Step { get { return mStep; } }

        public int Precision { get { return mPrecision; } }

        public IList<string> Units
        {
            // Returns a fresh empty list when there are no units, so callers can search it without
            // a null check.
            get { return (mUnits != null) ? mUnits.Units : new List<string>(); }
        }

        public string DefaultUnits
        {
            get { return (mUnits != null) ? mUnits.DefaultUnit : string.Empty; }
        }

        public UnitsInfo UnitInfo
        {
            // Null when the definition had no units.
            get { return mUnits; }
        }

        /// <summary>
        /// Every item must lie within the inclusive bounds; a unit, if given, must be allowed.
        /// </summary>
        public override bool IsValid(object val)
        {
            DoubleDataCollection col = val as DoubleDataCollection;
            if (col != null)
            {
                // A null or empty unit is accepted, and a collection with no items is valid.
                if (!string.IsNullOrEmpty(col.Units) && !Units.Contains(col.Units))
                    return false;
                foreach (double i in col)
                {
                    // Bounds are inclusive: with bounds 0 and 10, an item of 10 passes and 10.5
                    // fails.
                    if (i < mLower || i > mUpper)
                        return false;
                }
                return true;
            }
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            DoubleDataCollection col = value as DoubleDataCollection;
            if (col != null)
            {
                Ser::NumericValues xml = new Ser::NumericValues();
                // Items are written in collection order, and the unit is copied as it is, even
                // when empty.
                xml.num = new double[col.Count];
                for (int i = 0; i < col.Count; i++)
                    xml.num[i] = col[i];
                xml.units = col.Units;
                return xml;
            }
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            Ser::NumericValues val = xml as Ser::NumericValues;
            if (val != null)
            {
                DoubleDataCollection col = new DoubleDataCollection();
                // Missing numbers give an empty collection.
                if (val.num != null)
                {
                    foreach (double d in val.num)
                        col.Add(d);
                }
                // A value saved without units takes the default unit, which is an empty string
                // when the property has no units.
                col.Units = (val.units != null) ? val.units : DefaultUnits;
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new DoubleVectorProperty(this);
        }

        public override bool Equals(object obj)
        {
            IDoubleVectorProperty ip = obj as IDoubleVectorProperty;
            // The units lists are not compared; the default collections are compared through their
            // own Equals.
            if (ip != null)
                return base.Equals(obj) && mLower == ip.LowerBound && mUpper == ip.UpperBound && mStep == ip.Step && mPrecision == ip.Precision && mDefault.Equals(ip.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
