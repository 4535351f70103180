/*
 * Describes a setting that gives one bounded double to each brix of a set of referenced templates,
 * identified by GUIDs parsed from the saved definition. IsValid checks the unit, the range of each
 * value and, when the sum check is on, the rounded total. ValueToXml and XmlToValue convert
 * between the collection and parallel arrays of ids and numbers. The template manager does not
 * come from the definition; it is assigned through BrixManager, and Clone hands the same manager
 * reference to the copy.
 */
using System;
using System.Collections.Generic;
using DranoNo.Platform;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a RefBrixDoubleDataCollection: one double per brix of the referenced
    /// templates, each within bounds, optionally required to add up to a given sum.
    /// </summary>
    public sealed class RefBrixDoubleMatrixProperty : MetaProperty, IRefBrixDoubleMatrixProperty
    {
        /// <summary>
        /// Keeps the order of the definition, and that order matters to Equals, which compares ids
        /// position by position.
        /// </summary>
        private List<Guid> mIds;
        /// <summary>
        /// Null until assigned through BrixManager, because the definition does not supply it.
        /// </summary>
        private IBrixManager mMgr;
        private double mDefault;
        private double mLower;
        private double mUpper;
        private double mStep;
        /// <summary>
        /// Number of decimal places that both the total and SumValue are rounded to in IsValid.
        /// Math.Round accepts only 0 to 15 here and throws otherwise.
        /// </summary>
        private int mPrecision;
        private bool mCheckSum;
        private double mSum;
        private UnitsInfo mUnits;

        /// <summary>
        /// Builds the property from its saved definition.
        /// </summary>
        public RefBrixDoubleMatrixProperty(Ser::RefBrixDoubleMatrixProperty definition)
            : base(definition)
        {
            Type = PropertyType.RefBrixDoubleMatrix;
            // Created before the null check so that ReferenceBrixIds and Equals do not see a null
            // list from this constructor.
            mIds = new List<Guid>();
            if (definition != null)
            {
                if (definition.referenceBrix != null)
                {
                    // new Guid throws FormatException on a malformed id string, which aborts
                    // construction.
                    foreach (string id in definition.referenceBrix)
                        mIds.Add(new Guid(id));
                }
                mDefault = definition.@default;
                mLower = definition.lower;
                mUpper = definition.upper;
                mStep = definition.step;
                mPrecision = definition.precision;
                mCheckSum = definition.checkSum;
                mSum = definition.sum;
                if (definition.units != null)
                    mUnits = new UnitsInfo(definition.units);
            }
        }

        private RefBrixDoubleMatrixProperty(RefBrixDoubleMatrixProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mIds = new List<Guid>(rhs.mIds);
                // The manager reference is shared, so the original and the clone point at the same
                // manager object.
                mMgr = rhs.mMgr;
                mDefault = rhs.mDefault;
                mLower = rhs.mLower;
                mUpper = rhs.mUpper;
                mStep = rhs.mStep;
                mPrecision = rhs.mPrecision;
                mCheckSum = rhs.mCheckSum;
                mSum = rhs.mSum;
                if (rhs.mUnits != null)
                    mUnits = new UnitsInfo(rhs.mUnits);
            }
        }

        /// <summary>
        /// A new empty collection in the default units; entries are added per referenced brix by
        /// the owner.
        /// </summary>
        public override object Default
        {
            get
            {
                RefBrixDoubleDataCollection col = new RefBrixDoubleDataCollection();
                col.Units = DefaultUnits;
                // The sum-check flag travels with the collection so that ValueToXml saves it.
                // IsValid itself uses the property's own flag, not this one.
                col.CheckSum = mCheckSum;
                return col;
            }
        }

        public IList<Guid> ReferenceBrixIds
        {
            get { return mIds; }
        }

        /// <summary>
        /// Always true: the value covers every brix of the referenced templates in the document.
        /// </summary>
        public bool DeepSearch
        {
            get { return true; }
        }

        /// <summary>
        /// The template manager where this property sits.
        /// </summary>
        public IBrixManager BrixManager
        {
            get { return mMgr; }
            set { mMgr = value; }
        }

        public double DefaultValue { get { return mDefault; } }

        public double LowerBound { get { return mLower; } }

        public double UpperBound { get { return mUpper; } }

        public double Step { get { return mStep; } }

        public int Precision { get { return mPrecision; } }

        public bool CheckSum { get { return mCheckSum; } }

        public double SumValue { get { return mSum; } }

        public IList<string> Units
        {
            get { return (mUnits != null) ? mUnits.Units : new List<string>(); }
        }

        public string DefaultUnits
        {
            get { return (mUnits != null) ? mUnits.DefaultUnit : string.Empty; }
        }

        /// <summary>
        /// The unit, if given, must be allowed and every value must lie within the bounds; with
        /// CheckSum the values of a non-empty collection must add up to SumValue at the property's
        /// precision.
        /// </summary>
        public override bool IsValid(object val)
        {
            RefBrixDoubleDataCollection col = val as RefBrixDoubleDataCollection;
            if (col != null)
            {
                // A null or empty unit skips the unit check.
                if (!string.IsNullOrEmpty(col.Units) && !Units.Contains(col.Units))
                    return false;
                double sum = 0;
                foreach (GuidDoublePair pair in col)
                {
                    // Bounds are inclusive. The first value out of range ends the check before the
                    // sum is used.
                    if (pair.Second < mLower || pair.Second > mUpper)
                        return false;
                    sum += pair.Second;
                }
                // Example: precision 2, SumValue 1 and values 0.333, 0.333, 0.334 total 1.000,
                // which rounds to 1.00 like the target, so the value is valid. Values 0.3, 0.3,
                // 0.3 round to 0.90 and fail. An empty collection passes even with the check on.
                return !mCheckSum || col.Count == 0 || Math.Round(sum, mPrecision) == Math.Round(mSum, mPrecision);
            }
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            RefBrixDoubleDataCollection col = value as RefBrixDoubleDataCollection;
            if (col != null)
            {
                Ser::RefBrixDoubleValue xml = new Ser::RefBrixDoubleValue();
                xml.id = new string[col.Count];
                double[] num = new double[col.Count];
                // Ids and numbers fill parallel arrays at the same index, so entry i of each array
                // belongs to the same brix.
                for (int i = 0; i < col.Count; i++)
                {
                    xml.id[i] = col[i].First.ToString();
                    num[i] = col[i].Second;
                }
                xml.values = SeriesAxis.ToXml(num, col.Units);
                xml.checkSum = col.CheckSum;
                return xml;
            }
            return base.ValueToXml(value);
        }

        /// <summary>
        /// Ids without a number (or the reverse) are dropped from the end.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            Ser::RefBrixDoubleValue val = xml as Ser::RefBrixDoubleValue;
            if (val != null)
            {
                RefBrixDoubleDataCollection col = new RefBrixDoubleDataCollection();
                if (val.id != null && val.values != null && val.values.num != null)
                {
                    // Example: three ids and two numbers give two entries, and the third id is
                    // dropped.
                    int count = Math.Min(val.id.Length, val.values.num.Length);
                    for (int i = 0; i < count; i++)
                        col.Add(new GuidDoublePair(new Guid(val.id[i]), val.values.num[i]));
                }
                // Units and the check flag are read even when no entries were loaded. Units stay
                // null when no values element was saved, with no fallback to DefaultUnits, and
                // IsValid accepts a null unit.
                col.Units = (val.values != null) ? val.values.units : null;
                col.CheckSum = val.checkSum;
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new RefBrixDoubleMatrixProperty(this);
        }

        public override bool Equals(object obj)
        {
            IRefBrixDoubleMatrixProperty rp = obj as IRefBrixDoubleMatrixProperty;
            // A descriptor whose id list is null is never equal to this one.
            if (rp != null && rp.ReferenceBrixIds != null)
            {
                bool equal = base.Equals(obj) && mDefault == rp.DefaultValue && mLower == rp.LowerBound && mUpper == rp.UpperBound
                    && mCheckSum == rp.CheckSum && mSum == rp.SumValue && DefaultUnits == rp.DefaultUnits && mIds.Count == rp.ReferenceBrixIds.Count;
                // Ids are compared in order, so the same ids in a different order are unequal. The
                // loop stops at the first mismatch.
                for (int i = 0; equal && i < mIds.Count; i++)
                    equal = mIds[i] == rp.ReferenceBrixIds[i];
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
