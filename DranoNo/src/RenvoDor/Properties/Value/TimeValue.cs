using System;

namespace RenvoDor.Properties.Value
{
    /// <summary>
    /// Class that defines the value and scale of time.
    /// </summary>
    [Serializable]
    public class TimeValue
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TimeValue(double value, TimeScales scale)
        {
            // No check is made on value; negative or NaN times are stored as given.
            this.Value = value;
            this.Scale = scale;
        }

        public double Value { get; set; }
        public TimeScales Scale { get; set; }
    }
}
