using System;
using System.Collections.Generic;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a TimeSeriesDataCollection: (time step, double) pairs within the
    /// bounds of each axis; the x unit is a time scale, the y unit one of the allowed units.
    /// </summary>
    public sealed class TimeSeriesProperty : MetaProperty, ITimeSeriesProperty
    {
        private SeriesAxis mX;
        private SeriesAxis mY;

        /// <summary>
        /// Builds the property from its saved definition; "first" is the time axis (its units are
        /// time scales), "second" the value axis. Saved time bounds, step and default steps are
        /// truncated to integers.
        /// </summary>
        public TimeSeriesProperty(Ser::TimeSeriesProperty definition)
            : base(definition)
        {
            Type = PropertyType.TimeSeries;
            mX = new SeriesAxis((definition != null) ? definition.first : null);
            mY = new SeriesAxis((definition != null) ? definition.second : null);
        }

        private TimeSeriesProperty(TimeSeriesProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mX = new SeriesAxis(rhs.mX);
                mY = new SeriesAxis(rhs.mY);
            }
        }

        // A time scale name, or None for an empty or missing name.
        private static TimeScales ParseScale(string name)
        {
            return string.IsNullOrEmpty(name) ? TimeScales.None : (TimeScales)Enum.Parse(typeof(TimeScales), name, true);
        }

        /// <summary>
        /// A new series of the saved default points, in the default time scale and y unit.
        /// </summary>
        public override object Default
        {
            get
            {
                TimeSeriesDataCollection col = new TimeSeriesDataCollection(ParseScale(mX.DefaultUnit), mY.DefaultUnit);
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
        public string DescriptionY { get { return mY.Description; } }

        /// <summary>
        /// The time scale (unless None) and the y unit must be allowed, and every pair must lie
        /// within the bounds of its axes.
        /// </summary>
        public override bool IsValid(object val)
        {
            TimeSeriesDataCollection col = val as TimeSeriesDataCollection;
            if (col != null)
            {
                if ((col.TimeScale != TimeScales.None && !mX.IsValidUnit(col.TimeScale.ToString())) || !mY.IsValidUnit(col.UnitsY))
                    return false;
                foreach (IntDoublePair pair in col)
                {
                    if (!mX.Contains(pair.First) || !mY.Contains(pair.Second))
                        return false;
                }
                return true;
            }
            return IsExternalValue(val);
        }

        /// <summary>
        /// The time scale is saved as the units of the first axis (left out for None).
        /// </summary>
        public override object ValueToXml(object value)
        {
            TimeSeriesDataCollection col = value as TimeSeriesDataCollection;
            if (col != null)
            {
                double[] x = new double[col.Count];
                double[] y = new double[col.Count];
                for (int i = 0; i < col.Count; i++)
                {
                    x[i] = col[i].First;
                    y[i] = col[i].Second;
                }
                Ser::SeriesValue xml = new Ser::SeriesValue();
                xml.first = SeriesAxis.ToXml(x, (col.TimeScale != TimeScales.None) ? col.TimeScale.ToString() : null);
                xml.second = SeriesAxis.ToXml(y, col.UnitsY);
                return xml;
            }
            return base.ValueToXml(value);
        }

        /// <summary>
        /// Axes of different lengths give an empty series.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            Ser::SeriesValue val = xml as Ser::SeriesValue;
            if (val != null)
            {
                TimeSeriesDataCollection col = new TimeSeriesDataCollection(ParseScale((val.first != null) ? val.first.units : null),
                    (val.second != null) ? val.second.units : null);
                int count = SeriesAxis.XmlCount(val);
                for (int i = 0; i < count; i++)
                    col.Add(new IntDoublePair((int)val.first.num[i], val.second.num[i]));
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new TimeSeriesProperty(this);
        }

        public override bool Equals(object obj)
        {
            ITimeSeriesProperty tp = obj as ITimeSeriesProperty;
            if (tp != null)
                return base.Equals(obj) && LowerBoundX == tp.LowerBoundX && UpperBoundX == tp.UpperBoundX
                    && LowerBoundY == tp.LowerBoundY && UpperBoundY == tp.UpperBoundY && Default.Equals(tp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
