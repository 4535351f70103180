namespace RenvoDor.Properties.Value
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.ComponentModel;

    /// <summary>
    /// Derive from List&lt;IntDoublePair&gt; and add 2 members
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(RenvoDorTypeConverter))]
    public sealed class TimeSeriesDataCollection:List<IntDoublePair>
    {
        private TimeScales mScale;
        private string mUnitsY;

        /// <summary>
        /// Construct and specify time scale
        /// </summary>
        public TimeSeriesDataCollection(TimeScales scale)
        {
            mScale = scale;
        }

        /// <summary>
        /// Construct and specify units Y and time scale
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="unitsY"></param>
        public TimeSeriesDataCollection(TimeScales scale, string unitsY)
        {
            mScale = scale;
            mUnitsY = unitsY;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="rhs"></param>
        public TimeSeriesDataCollection(TimeSeriesDataCollection rhs)
        {
            if (rhs != null)
            {
                foreach (var item in rhs)
                {
                    // Each item is copied into a new pair, so changing the copy's pairs leaves rhs
                    // untouched.
                    Add(new IntDoublePair(item.First,item.Second));
                }
                mScale = rhs.mScale;
                mUnitsY = rhs.mUnitsY;
            }
        }
		
		/// <summary>
		/// Value in effect at the given time
		/// </summary>
		/// <param name="time"></param>
		public double Value(double time)
        {
        	// Assumes the items are in ascending time order; returns the last point whose time is
        	// at or before the given time, a step function.
        	for(int i = base.Count - 1; i >= 0; i--)
        	{
        		if (this[i].First <= time)
        			return this[i].Second;
        	}
        	// A time earlier than every point gives the first value; an empty collection throws
        	// ArgumentOutOfRangeException.
        	return this[0].Second;
        }

        ///<summary>
        /// The ToString is formatted as a header line, a scale and units line, and one "(Index, Value)" line per item.
        ///</summary>
        ///<returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Timeseries[" + this.Count.ToString() + "]");
            sb.Append("\r\n");
            // A null mUnitsY prints as empty text, which FromString reads back as an empty string.
            sb.Append(mScale.ToString() + ", " + mUnitsY + "\r\n");
            foreach (var d in this)
            {
                // The format keeps one to four decimals, so 2.123456 is written as 2.1235 and
                // round-tripping loses precision.
                sb.Append("(" + d.First.ToString() + ", " + d.Second.ToString("0.0###", System.Globalization.CultureInfo.CurrentCulture) + ")\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            TimeSeriesDataCollection rh = obj as TimeSeriesDataCollection;
            if (rh != null)
            {
                bool equals = (this.mScale == rh.mScale);
                // Units are compared only when both are set; if either is null or empty, the units
                // are not considered.
                if (!string.IsNullOrEmpty(this.mUnitsY) && !string.IsNullOrEmpty(rh.mUnitsY))
                    equals &= (string.Compare(this.mUnitsY, rh.mUnitsY) == 0);

                equals &= (this.Count == rh.Count);
                if (equals)
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        equals &= (this[i].Equals(rh[i]));
                        if (!equals)
                            break;
                    }
                }
                return equals;
            }
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Time scale
        /// </summary>
        public TimeScales TimeScale
        {
            get {return mScale;}
            set{mScale = value;}
        }
        /// <summary>
        /// Units for Y
        /// </summary>
        public string UnitsY
        {
            get { return mUnitsY; }
            set { mUnitsY = value; }
        }

        /// <summary>
        /// Create a TimeSeriesDataCollection from a string in the form of ToString()
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static TimeSeriesDataCollection FromString(string str)
        {
            // lines[0] is the count header and is skipped; nothing checks it against the number of
            // rows read.
            var lines = str.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // lines[0] contains a description of the number of lines in the string...for now, just use for verification.
            TimeSeriesDataCollection dataCollection = null;
            try
            {
                for (int i = 1; i < lines.Length; i++)
                {
                    // The split stops at the first comma, so a comma in the units or in a decimal
                    // value stays in the second field.
                    var nums = lines[i].Split(new char[] {','}, 2);
                    if (nums.Length == 2)
                    {
                        if (i == 1)
                        {
                            // Line 1 must be the scale line; if it is malformed, dataCollection
                            // stays null and the first data row throws, which the catch turns into
                            // a null result.
                            var scale = (TimeScales)Enum.Parse(typeof(TimeScales), nums[0], true);
                            dataCollection = new TimeSeriesDataCollection(scale);
                            dataCollection.UnitsY = nums[1].Trim();
                        }
                        else
                        {
                            // Convert uses the current culture, matching how ToString wrote the
                            // value.
                            dataCollection.Add(new IntDoublePair(Convert.ToInt32(nums[0].Trim().TrimStart('(')), Convert.ToDouble(nums[1].Trim().TrimEnd(')'))));
                        }
                    }
                }
            }
            catch
            {
                // Any parse failure returns null instead of a partial collection. A null str
                // throws before the try block and is not caught.
                dataCollection = null;
            }

            return dataCollection;
        }
    }
}
