/*
 * Describes a template setting whose value is a list of (integer x, double y) pairs, with each
 * axis's bounds, step, units and description held in one of two SeriesAxis objects built from the
 * saved definition. The x axis is stored as doubles and cast to int wherever the integer view is
 * exposed, while the y axis passes through unchanged. Values move between an
 * IntDoublePairDataCollection in memory and a Ser::SeriesValue that holds one numeric array and
 * one unit per axis.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is an IntDoublePairDataCollection: (integer x, double y) pairs within the bounds of
    /// each axis, with one unit per axis.
    /// </summary>
    public sealed class IntDoubleMatrixProperty : MetaProperty, IIntDoubleMatrixProperty
    {
        /// <summary>
        /// The x axis. Its double bounds, step and defaults are cast to int on every read, and the
        /// cast truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
        /// </summary>
        private SeriesAxis mX;
        private SeriesAxis mY;

        /// <summary>
        /// Builds the property from its saved definition; "first" is the x axis, "second" the y
        /// axis. Saved x bounds, step and default values are truncated to integers.
        /// </summary>
        public IntDoubleMatrixProperty(Ser::IntDoubleMatrixProperty definition)
            : base(definition)
        {
            Type = PropertyType.IntDoubleMatrix;
            // A null definition still yields both axes, each built from null, so every getter
            // below has an axis object to read.
            mX = new SeriesAxis((definition != null) ? definition.first : null);
            mY = new SeriesAxis((definition != null) ? definition.second : null);
        }

        private IntDoubleMatrixProperty(IntDoubleMatrixProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                // Clone always passes this, so rhs is non-null on that path. New SeriesAxis
                // instances keep the clone from sharing axis objects with the original.
                mX = new SeriesAxis(rhs.mX);
                mY = new SeriesAxis(rhs.mY);
            }
        }

        /// <summary>
        /// A new collection of the saved default points, in the default units.
        /// </summary>
        public override object Default
        {
            get
            {
                IntDoublePairDataCollection col = new IntDoublePairDataCollection();
                col.UnitsX = mX.DefaultUnit;
                col.UnitsY = mY.DefaultUnit;
                // Both Values lists are indexed with the same i, so only the first count saved
                // values of each axis are read.
                int count = SeriesAxis.DefaultCount(mX, mY);
                for (int i = 0; i < count; i++)
                    col.Add(new IntDoublePair((int)mX.Values[i], mY.Values[i]));
                return col;
            }
        }

        public int LowerBoundX { get { return (int)mX.Lower; } }
        public int UpperBoundX { get { return (int)mX.Upper; } }
        public double LowerBoundY { get { return mY.Lower; } }
        public double UpperBoundY { get { return mY.Upper; } }
        public int StepX { get { return (int)mX.Step; } }
        public double StepY { get { return mY.Step; } }
        public int PrecisionY { get { return mY.Precision; } }
        public IList<string> UnitsX { get { return mX.Units; } }
        public IList<string> UnitsY { get { return mY.Units; } }
        public string DefaultUnitX { get { return mX.DefaultUnit; } }
        public string DefaultUnitY { get { return mY.DefaultUnit; } }
        public string DescriptionX { get { return mX.Description; } }
        public string DescriptionY { get { return mY.Description; } }
        public UnitsInfo UnitInfoX { get { return mX.UnitInfo; } }
        public UnitsInfo UnitInfoY { get { return mY.UnitInfo; } }

        /// <summary>
        /// Both units must be allowed and every pair must lie within the bounds of its axes.
        /// </summary>
        public override bool IsValid(object val)
        {
            IntDoublePairDataCollection col = val as IntDoublePairDataCollection;
            if (col != null)
            {
                // Units are checked before any point. A wrong unit fails even an empty collection,
                // while an empty collection with allowed units passes.
                if (!mX.IsValidUnit(col.UnitsX) || !mY.IsValidUnit(col.UnitsY))
                    return false;
                foreach (IntDoublePair pair in col)
                {
                    if (!mX.Contains(pair.First) || !mY.Contains(pair.Second))
                        return false;
                }
                return true;
            }
            // A value of any other type is judged by IsExternalValue instead.
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            IntDoublePairDataCollection col = value as IntDoublePairDataCollection;
            if (col != null)
            {
                // Integer x values widen exactly to double, so both axes can share
                // SeriesAxis.ToXml. For example, pairs (3, 1.5) and (5, 2.0) give x [3, 5] and y
                // [1.5, 2.0].
                double[] x = new double[col.Count];
                double[] y = new double[col.Count];
                for (int i = 0; i < col.Count; i++)
                {
                    x[i] = col[i].First;
                    y[i] = col[i].Second;
                }
                Ser::SeriesValue xml = new Ser::SeriesValue();
                xml.first = SeriesAxis.ToXml(x, col.UnitsX);
                xml.second = SeriesAxis.ToXml(y, col.UnitsY);
                return xml;
            }
            return base.ValueToXml(value);
        }

        /// <summary>
        /// Axes of different lengths give an empty collection.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            Ser::SeriesValue val = xml as Ser::SeriesValue;
            if (val != null)
            {
                IntDoublePairDataCollection col = new IntDoublePairDataCollection();
                int count = SeriesAxis.XmlCount(val);
                // The x value read back is truncated to int, so a saved 4.9 becomes 4.
                for (int i = 0; i < count; i++)
                    col.Add(new IntDoublePair((int)val.first.num[i], val.second.num[i]));
                // Units are copied only from axes that are present; a missing axis leaves the new
                // collection's unit untouched.
                if (val.first != null)
                    col.UnitsX = val.first.units;
                if (val.second != null)
                    col.UnitsY = val.second.units;
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new IntDoubleMatrixProperty(this);
        }

        public override bool Equals(object obj)
        {
            IIntDoubleMatrixProperty mp = obj as IIntDoubleMatrixProperty;
            // Beyond the base, only bounds and defaults are compared; steps, units and
            // descriptions are not. Default builds a fresh collection on each read, so the last
            // check relies on the collection's own Equals rather than on reference identity.
            if (mp != null)
                return base.Equals(obj) && LowerBoundX == mp.LowerBoundX && UpperBoundX == mp.UpperBoundX
                    && LowerBoundY == mp.LowerBoundY && UpperBoundY == mp.UpperBoundY && Default.Equals(mp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            // Equals also requires base.Equals, so its extra checks only narrow equality and the
            // base hash can be reused.
            return base.GetHashCode();
        }
    }
}
