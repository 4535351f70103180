using System;
using System.Collections.Generic;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// An implementation of a calendar series property
    /// </summary>
    /// <exclude />
    public class CalendarSeriesProperty : MetaProperty, ICalendarSeriesProperty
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
        /// <param name="labelX">Label for the X axis</param>
        /// <param name="unitsY">Collection of supported types for the Y axis</param>
        /// <param name="defaultUnitY">Default type selection for the Y axis</param>
        /// <param name="descriptionX">Description for the X axis</param>
        /// <param name="descriptionY">Description for the Y axis</param>
        /// <param name="lowerX">Lower bound for the X axis</param>
        /// <param name="lowerY">Lower bound for the Y axis</param>
        /// <param name="upperX">Upper bound for the X axis</param>
        /// <param name="upperY">Upper bound for the Y axis</param>
        /// <param name="stepY">Step increment for the Y axis</param>
        /// <param name="precisionY">Precision for the Y axis</param>
        /// <param name="xValues">Default X axis values</param>
        /// <param name="yValues">Default Y axis values</param>
        public CalendarSeriesProperty(string name, string category, string display,
                    string description, Platform.IClassInfo editor, bool readOnly, Visibility visibility,
                    string labelX, System.Collections.Generic.IList<string> unitsY, string defaultUnitY,
                    string descriptionX, string descriptionY, DateTime lowerX, double lowerY,
                    DateTime upperX, double upperY, double stepY, int precisionY,
                    System.Collections.Generic.IList<DateTime> xValues, System.Collections.Generic.IList<double> yValues)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.CalendarSeries;
            mLabelX = labelX;
            mDescriptionX = descriptionX;
            mDescriptionY = descriptionY;
            mLowerBoundX = lowerX;
            mLowerBoundY = lowerY;
            mUpperBoundX = upperX;
            mUpperBoundY = upperY;
            mStepY = stepY;
            mPrecisionY = precisionY;
            // Without units, UnitsY is null and DefaultUnitY is empty.
            if (unitsY != null)
            {
                mUnits = new UnitsInfo(unitsY, defaultUnitY);
            }

            // The defaults are kept only when both lists are present and of equal length;
            // otherwise no default series is stored, and Default returns an empty collection.
            if (xValues != null && yValues != null && xValues.Count == yValues.Count)
            {
                mDefaultValues = new Value.CalendarSeriesDataCollection();
                for (int i = 0; i < xValues.Count; ++i)
                {
                    // X and Y values are paired by index, so xValues[2] goes with yValues[2].
                    mDefaultValues.Add(new Value.DateDoublePair(xValues[i], yValues[i]));
                }
            }
        }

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
        /// <param name="labelX">Label for the X axis</param>
        /// <param name="descriptionX">Description for the X axis</param>
        /// <param name="descriptionY">Description for the Y axis</param>
        /// <param name="lowerX">Lower bound for the X axis</param>
        /// <param name="lowerY">Lower bound for the Y axis</param>
        /// <param name="upperX">Upper bound for the X axis</param>
        /// <param name="upperY">Upper bound for the Y axis</param>
        /// <param name="stepY">Step increment for the Y axis</param>
        /// <param name="precisionY">Precision for the Y axis</param>
        /// <param name="xValues">Default X axis values</param>
        /// <param name="yValues">Default Y axis values</param>
        /// <param name="supportedCurrencies">The set of supported currencies</param>
        /// <param name="defaultCurrency">The choice of default currency</param>
        public CalendarSeriesProperty(string name, string category, string display,
                    string description, Platform.IClassInfo editor, bool readOnly, Visibility visibility,
                    string labelX, string descriptionX, string descriptionY, DateTime lowerX,
                    double lowerY, DateTime upperX, double upperY, double stepY, int precisionY,
                    System.Collections.Generic.IList<DateTime> xValues, System.Collections.Generic.IList<double> yValues,
                    CurrencyTypes supportedCurrencies, CurrencyTypes defaultCurrency)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.CalendarSeries;
            mLabelX = labelX;
            mDescriptionX = descriptionX;
            mDescriptionY = descriptionY;
            mLowerBoundX = lowerX;
            mLowerBoundY = lowerY;
            mUpperBoundX = upperX;
            mUpperBoundY = upperY;
            mStepY = stepY;
            mPrecisionY = precisionY;
            // This constructor always has units, built from the currency choice rather than a list
            // of unit names.
            mUnits = new UnitsInfo(supportedCurrencies, defaultCurrency);

            if (xValues != null && yValues != null && xValues.Count == yValues.Count)
            {
                mDefaultValues = new Value.CalendarSeriesDataCollection();
                for (int i = 0; i < xValues.Count; ++i)
                {
                    mDefaultValues.Add(new Value.DateDoublePair(xValues[i], yValues[i]));
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rhs"></param>
        protected CalendarSeriesProperty(CalendarSeriesProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mLabelX = rhs.mLabelX;
                mDescriptionX = rhs.mDescriptionX;
                mDescriptionY = rhs.mDescriptionY;
                mLowerBoundX = rhs.mLowerBoundX;
                mLowerBoundY = rhs.mLowerBoundY;
                mUpperBoundX = rhs.mUpperBoundX;
                mUpperBoundY = rhs.mUpperBoundY;
                mStepY = rhs.mStepY;
                mPrecisionY = rhs.mPrecisionY;

                // The series collection is copied, so changing the clone's defaults leaves the
                // source unchanged.
                mDefaultValues = new Value.CalendarSeriesDataCollection(rhs.mDefaultValues);

                if (rhs.mUnits != null)
                    mUnits = new UnitsInfo(rhs.mUnits);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition">Schema definition for this property</param>
        public CalendarSeriesProperty(Platform.Serialization.CalendarSeriesProperty definition)
            : base(definition)
        {
            Type = PropertyType.CalendarSeries;
            if (definition != null)
            {
                // x-axis
                if (definition.first != null)
                {
                    mLabelX = definition.first.label;
                    // The stored schema has no X description, so it is set to empty rather than
                    // left null.
                    mDescriptionX = string.Empty;
                    // A missing bound leaves that side of the X axis open, so IsValid accepts any
                    // date on that side.
                    mLowerBoundX = definition.first.lowerSpecified ? definition.first.lower : DateTime.MinValue;
                    mUpperBoundX = definition.first.upperSpecified ? definition.first.upper : DateTime.MaxValue;
                }

                // y-axis
                if (definition.second != null)
                {
                    mDescriptionY = definition.second.description;
                    mLowerBoundY = definition.second.lower;
                    mUpperBoundY = definition.second.upper;
                    mStepY = definition.second.step;
                    // Precision is stored as text and parsed with the current culture; text that
                    // is not an integer throws here.
                    mPrecisionY = int.Parse(definition.second.precision, System.Globalization.CultureInfo.CurrentCulture);
                    if (definition.second.units != null)
                        mUnits = new UnitsInfo(definition.second.units);
                }

                // Unlike the other constructors, this one always creates a collection, so defaults
                // from a definition are never null, only possibly empty.
                mDefaultValues = new Value.CalendarSeriesDataCollection();
                if (definition.first != null && definition.first.values != null &&
                    definition.second != null && definition.second.values != null && definition.second.values.num != null)
                {
                    // If the X and Y value counts differ, the stored defaults are dropped and the
                    // series stays empty rather than being cut short.
                    if (definition.first.values.Length == definition.second.values.num.Length)
                    {
                        for (int i = 0; i < definition.first.values.Length; ++i)
                        {
                            mDefaultValues.Add(new Value.DateDoublePair(definition.first.values[i], definition.second.values.num[i]));
                        }
                    }
                }
            }
        }
        #endregion

		public override object Clone()
		{
			return new CalendarSeriesProperty(this);
		}

        #region Equals
        /// <summary>
        /// Check for equality
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Bool indicating equality</returns>
        public override bool Equals(object obj)
        {
            ICalendarSeriesProperty csp = obj as ICalendarSeriesProperty;
            if (csp != null)
            {
                // Step, precision and units are not compared, so two properties that differ only
                // in those count as equal.
                bool equals = base.Equals(obj);
                equals &= LabelX == csp.LabelX;
                equals &= DescriptionX == csp.DescriptionX;
                equals &= DescriptionY == csp.DescriptionY;
                equals &= LowerBoundX == csp.LowerBoundX;
                equals &= UpperBoundX == csp.UpperBoundX;
                equals &= LowerBoundY == csp.LowerBoundY;
                equals &= UpperBoundY == csp.UpperBoundY;
                Value.CalendarSeriesDataCollection def1 = Default as Value.CalendarSeriesDataCollection;
                Value.CalendarSeriesDataCollection def2 = csp.Default as Value.CalendarSeriesDataCollection;
                // Default never returns null here, but another implementation might; then the two
                // are treated as unequal.
                if (def1 != null && def2 != null)
                    equals &= def1.Equals(def2);
                else
                    equals = false;
                return equals;
            }
            // Not a calendar series, so the base decides.
            return base.Equals(obj);
        }

        /// <summary>
        /// Get a hash code for this property
        /// </summary>
        /// <returns>A hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region ICalendarSeriesProperty Members

        #region Default
        /// <summary>
        /// Gets the default value for this property
        /// </summary>
        /// <remarks>Should never be null</remarks>
		public override Object Default
        {
            get
            {
                // A new collection is built on every read so that callers can change the result
                // without changing the stored defaults.
                Value.CalendarSeriesDataCollection defaultValues = new Value.CalendarSeriesDataCollection();
                if (mDefaultValues != null)
                {
                    foreach (Value.DateDoublePair dd in mDefaultValues)
                    {
                        defaultValues.Add(new Value.DateDoublePair(dd.First, dd.Second));
                    }
                }
                return defaultValues;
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
            Value.CalendarSeriesDataCollection csdc = value as Value.CalendarSeriesDataCollection;
            if (csdc != null)
            {
                CalendarSeriesValue cv = new CalendarSeriesValue();
                // The dates and numbers go into parallel arrays of the same length, in the
                // collection's order.
                cv.first = new DateTime[csdc.Count];
                cv.second = new NumericValues();
                cv.second.num = new double[csdc.Count];
                int i = 0;
                foreach (Value.DateDoublePair dd in csdc)
                {
                    cv.first[i] = dd.First;
                    cv.second.num[i] = dd.Second;
                    ++i;
                }
                cv.second.units = csdc.UnitsY;
                return cv;
            }
            else
            {
                return base.ValueToXml(value);
            }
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
            CalendarSeriesValue csv = xml as CalendarSeriesValue;
            if (csv != null)
            {
                Value.CalendarSeriesDataCollection csdc = null;
                // A value with a second part but no number array gives null.
                if (csv.first != null && csv.second != null && csv.second.num != null && csv.first.Length == csv.second.num.Length)
                {
                    csdc = new Value.CalendarSeriesDataCollection();
                    for (int i = 0; i < csv.first.Length; ++i)
                    {
                        csdc.Add(new Value.DateDoublePair(csv.first[i], csv.second.num[i]));
                    }
                    csdc.UnitsY = csv.second.units;
                }
                // Mismatched array lengths give null, not an empty series.
                return csdc;
            }
            else
            {
                return base.XmlToValue(xml);
            }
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
            bool valid = false;
            Value.CalendarSeriesDataCollection csdc = val as Value.CalendarSeriesDataCollection;
            if (csdc != null)
            {
                valid = true;
                foreach (Value.DateDoublePair dd in csdc)
                {
                    // Both bounds are inclusive. With Y bounds 0 and 100, a point of 100 is valid
                    // and 100.5 is not.
                    valid &= (dd.First >= mLowerBoundX) && (dd.First <= mUpperBoundX);
                    valid &= (dd.Second >= mLowerBoundY) && (dd.Second <= mUpperBoundY);
                    // Checking stops at the first point that is out of range; an empty collection
                    // is valid.
                    if (!valid)
                    {
                        break;
                    }
                }
            }
            return valid;
        }
        #endregion

        #region LabelX
        /// <summary>
        /// Gets the label for the X axis
        /// </summary>
        public string LabelX
        {
            get { return mLabelX; }
        }
        #endregion

        #region UnitsY
        /// <summary>
        /// Gets the collection of units available for the Y axis
        /// </summary>
        public System.Collections.Generic.IList<string> UnitsY
        {
            // Null means no units were configured, as opposed to an empty list.
            get { return mUnits != null ? mUnits.Units :  null; }
        }
        #endregion

        #region DefaultUnitY
        /// <summary>
        /// Gets the default unit on the Y axis
        /// </summary>
        public string DefaultUnitY
        {
            get { return mUnits != null ? mUnits.DefaultUnit : string.Empty; }
        }
        #endregion

        #region UnitInfoY
        /// <summary>
        /// Gets the collection of supported units
        /// </summary>
        public UnitsInfo UnitInfoY
        {
            get { return mUnits; }
        }
        #endregion

        #region DescriptionX
        /// <summary>
        /// Gets the description for the X axis
        /// </summary>
        public string DescriptionX
        {
            get { return mDescriptionX; }
        }
        #endregion

        #region DescriptionY
        /// <summary>
        /// Gets the description for the Y axis
        /// </summary>
        public string DescriptionY
        {
            get { return mDescriptionY; }
        }
        #endregion

        #region LowerBoundX
        /// <summary>
        /// Gets the lower bound for the X axis
        /// </summary>
        public DateTime LowerBoundX
        {
            get { return mLowerBoundX; }
        }
        #endregion

        #region LowerBoundY
        /// <summary>
        /// Gets the lower bound for the Y axis
        /// </summary>
        public double LowerBoundY
        {
            get { return mLowerBoundY; }
        }
        #endregion

        #region UpperBoundX
        /// <summary>
        /// Gets the upper bound for the X axis
        /// </summary>
        public DateTime UpperBoundX
        {
            get { return mUpperBoundX; }
        }
        #endregion

        #region UpperBoundY
        /// <summary>
        /// Gets the upper bound for the Y axis
        /// </summary>
        public double UpperBoundY
        {
            get { return mUpperBoundY; }
        }
        #endregion

        #region StepY
        /// <summary>
        /// Gets the step to use for the Y axis
        /// </summary>
        public double StepY
        {
            get { return mStepY; }
        }
        #endregion

        #region PrecisionY
        /// <summary>
        /// Gets the precision (number of decimal places) for the Y axis
        /// </summary>
        public int PrecisionY
        {
            get { return mPrecisionY; }
        }
        #endregion

        #endregion

        #region Fields
        private string mLabelX;
        private string mDescriptionX;
        private string mDescriptionY;
        private DateTime mLowerBoundX;
        private double mLowerBoundY;
        private DateTime mUpperBoundX;
        private double mUpperBoundY;
        private double mStepY;
        private int mPrecisionY;
        private Value.CalendarSeriesDataCollection mDefaultValues;
        private UnitsInfo mUnits;
        #endregion

    } // class
} // namespace
