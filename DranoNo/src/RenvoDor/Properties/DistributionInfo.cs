namespace RenvoDor.Properties
{
    /// <summary>
    /// Helper class for distributing entities
    /// </summary>
    /// <exclude />
    public sealed class DistributionInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DistributionInfo()
        { }

        /// <summary>
        /// The label
        /// </summary>
        public string Label
        {
            // The label is not checked; null is kept as it is.
            get { return mLabel; }
            set { mLabel = value; }
        }

        /// <summary>
        /// Flag indicating if the values should be treated as integers
        /// </summary>
        public bool IsInteger
        {
            get { return mIsInteger; }
            set { mIsInteger = value; }
        }

        /// <summary>
        /// Minimum boundary value
        /// </summary>
        public double Min
        {
            // Min and Max are separate setters, so nothing keeps Min at or below Max; callers must
            // keep that order themselves.
            get { return mMin; }
            set { mMin = value; }
        }

        /// <summary>
        /// Maximum boundary value
        /// </summary>
        public double Max
        {
            get { return mMax; }
            set { mMax = value; }
        }

        /// <summary>
        /// Distribute this information to a reference value
        /// </summary>
        public double Value
        {
            // Value is not held within Min and Max or rounded when IsInteger is set; it is stored
            // exactly as given.
            get { return mValue; }
            set { mValue = value; }
        }

        private string mLabel;
        private bool mIsInteger;
        private double mMin;
        private double mMax;
        private double mValue;
    }
}
