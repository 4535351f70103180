/*
 * Describes a setting that holds a list of integers sharing one unit. It converts the list to and
 * from its saved numeric-list form and checks each item against inclusive bounds. Building from a
 * definition loads the saved defaults through XmlToValue, so the units must be set before that
 * call. Default and the Clone copy each build a new IntDataCollection from the stored default.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is an IntDataCollection: integers within bounds that share one unit.
    /// </summary>
    public sealed class IntVectorProperty : MetaProperty, IIntVectorProperty
    {
        private int mLower;
        private int mUpper;
        private UnitsInfo mUnits;
        private IntDataCollection mDefault;

        /// <summary>
        /// Builds the property from its saved definition; saved default numbers are truncated to
        /// integers, and without saved units the defaults take the default unit.
        /// </summary>
        public IntVectorProperty(Ser::IntVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.IntVector;
            // Created before the null check so that a null definition still leaves an empty
            // default collection for Default and Equals to read.
            mDefault = new IntDataCollection();
            if (definition != null)
            {
                mLower = definition.lower;
                mUpper = definition.upper;
                // mUnits must be set before the next two steps, because DefaultUnits and
                // XmlToValue both read it; without saved units DefaultUnits is the empty string.
                if (definition.units != null)
                    mUnits = new UnitsInfo(definition.units);
                mDefault.Units = DefaultUnits;
                // When values are saved, the empty collection is replaced. XmlToValue sets the
                // units itself and falls back to DefaultUnits when none were saved.
                if (definition.values != null)
                    mDefault = (IntDataCollection)XmlToValue(definition.values);
            }
        }

        private IntVectorProperty(IntVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mLower = rhs.mLower;
                mUpper = rhs.mUpper;
                if (rhs.mUnits != null)
                    mUnits = new UnitsInfo(rhs.mUnits);
                // Builds a new collection object from the source's default instead of storing the
                // same reference, so the clone holds its own default collection.
                mDefault = new IntDataCollection(rhs.mDefault);
            }
        }

        /// <summary>
        /// A copy of the default collection on each read.
        /// </summary>
        public override object Default
        {
            get { return new IntDataCollection(mDefault); }
        }

        public int LowerBound { get { return mLower; } }

        public int UpperBound { get { return mUpper; } }

        public IList<string> Units
        {
            get { return (mUnits != null) ? mUnits.Units : new List<string>(); }
        }

        public string DefaultUnits
        {
            get { return (mUnits != null) ? mUnits.DefaultUnit : string.Empty; }
        }

        public UnitsInfo UnitInfo
        {
            get { return mUnits; }
        }

        /// <summary>
        /// Every item must lie within the inclusive bounds; a unit, if given, must be allowed.
        /// </summary>
        public override bool IsValid(object val)
        {
            IntDataCollection col = val as IntDataCollection;
            if (col != null)
            {
                // A null or empty unit skips the unit check, and an empty collection passes the
                // loop, so it is valid. Example: with bounds 0 to 10, the items {3, 11} fail at
                // 11.
                if (!string.IsNullOrEmpty(col.Units) && !Units.Contains(col.Units))
                    return false;
                foreach (int i in col)
                {
                    if (i < mLower || i > mUpper)
                        return false;
                }
                return true;
            }
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            IntDataCollection col = value as IntDataCollection;
            if (col != null)
            {
                Ser::NumericValues xml = new Ser::NumericValues();
                // Each int widens to a double exactly, and item i goes to slot i, so order is
                // kept.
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
                IntDataCollection col = new IntDataCollection();
                if (val.num != null)
                {
                    foreach (double d in val.num)
                        col.Add((int)d);
                }
                col.Units = (val.units != null) ? val.units : DefaultUnits;
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new IntVectorProperty(this);
        }

        public override bool Equals(object obj)
        {
            IIntVectorProperty ip = obj as IIntVectorProperty;
            if (ip != null)
                return base.Equals(obj) && mLower == ip.LowerBound && mUpper == ip.UpperBound && mDefault.Equals(ip.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
