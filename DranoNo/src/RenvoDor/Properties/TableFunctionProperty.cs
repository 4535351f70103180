using System;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a TableFunctionDataCollection: (x, y) points whose first and last x
    /// are the x bounds and whose y lie within the y bounds; the editors keep one point every x
    /// step.
    /// </summary>
    public sealed class TableFunctionProperty : MetaProperty, ITableFunctionProperty
    {
        private SeriesAxis mX;
        private SeriesAxis mY;
        private bool mStepMode;

        /// <summary>
        /// Builds the property from its saved definition; "first" is the x axis, "second" the y
        /// axis.
        /// </summary>
        public TableFunctionProperty(Ser::TableFunctionProperty definition)
            : base(definition)
        {
            Type = PropertyType.TableFunction;
            mX = new SeriesAxis((definition != null) ? definition.first : null);
            mY = new SeriesAxis((definition != null) ? definition.second : null);
            if (definition != null)
                mStepMode = definition.stepMode;
        }

        private TableFunctionProperty(TableFunctionProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mX = new SeriesAxis(rhs.mX);
                mY = new SeriesAxis(rhs.mY);
                mStepMode = rhs.mStepMode;
            }
        }

        /// <summary>
        /// A new table of the saved default points; without them, one point every x step from the
        /// lower to the upper x bound, each at 0 held within the y bounds.
        /// </summary>
        public override object Default
        {
            get
            {
                TableFunctionDataCollection col = new TableFunctionDataCollection(mStepMode);
                int count = SeriesAxis.DefaultCount(mX, mY);
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                        col.Add(new DoublePair(mX.Values[i], mY.Values[i]));
                }
                else
                {
                    double y = Math.Max(mY.Lower, Math.Min(mY.Upper, 0.0));
                    int steps = (mX.Step > 0) ? (int)Math.Round((mX.Upper - mX.Lower) / mX.Step) : 1;
                    for (int i = 0; i < steps; i++)
                        col.Add(new DoublePair(mX.Lower + i * mX.Step, y));
                    col.Add(new DoublePair(mX.Upper, y));
                }
                return col;
            }
        }

        public double LowerBoundX { get { return mX.Lower; } }
        public double UpperBoundX { get { return mX.Upper; } }
        public double LowerBoundY { get { return mY.Lower; } }
        public double UpperBoundY { get { return mY.Upper; } }
        public double StepX { get { return mX.Step; } }
        public double StepY { get { return mY.Step; } }
        public int PrecisionX { get { return mX.Precision; } }
        public int PrecisionY { get { return mY.Precision; } }
        public string DescriptionX { get { return mX.Description; } }
        public string DescriptionY { get { return mY.Description; } }

        /// <summary>
        /// The table must start at the lower and end at the upper x bound, and every point must lie
        /// within the bounds of both axes.
        /// </summary>
        public override bool IsValid(object val)
        {
            TableFunctionDataCollection col = val as TableFunctionDataCollection;
            if (col != null)
            {
                if (col.Count == 0 || col[0].First != mX.Lower || col[col.Count - 1].First != mX.Upper)
                    return false;
                foreach (DoublePair pair in col)
                {
                    if (!mX.Contains(pair.First) || !mY.Contains(pair.Second))
                        return false;
                }
                return true;
            }
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            TableFunctionDataCollection col = value as TableFunctionDataCollection;
            if (col != null)
            {
                double[] x = new double[col.Count];
                double[] y = new double[col.Count];
                for (int i = 0; i < col.Count; i++)
                {
                    x[i] = col[i].First;
                    y[i] = col[i].Second;
                }
                Ser::TableFunctionValue xml = new Ser::TableFunctionValue();
                xml.first = SeriesAxis.ToXml(x, null);
                xml.second = SeriesAxis.ToXml(y, null);
                xml.stepMode = col.StepMode;
                return xml;
            }
            return base.ValueToXml(value);
        }

        /// <summary>
        /// Axes of different lengths give an empty table.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            Ser::TableFunctionValue val = xml as Ser::TableFunctionValue;
            if (val != null)
            {
                TableFunctionDataCollection col = new TableFunctionDataCollection(val.stepMode);
                int count = SeriesAxis.XmlCount(val);
                for (int i = 0; i < count; i++)
                    col.Add(new DoublePair(val.first.num[i], val.second.num[i]));
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new TableFunctionProperty(this);
        }

        public override bool Equals(object obj)
        {
            ITableFunctionProperty tp = obj as ITableFunctionProperty;
            if (tp != null)
                return base.Equals(obj) && LowerBoundX == tp.LowerBoundX && UpperBoundX == tp.UpperBoundX
                    && LowerBoundY == tp.LowerBoundY && UpperBoundY == tp.UpperBoundY && StepX == tp.StepX && Default.Equals(tp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
