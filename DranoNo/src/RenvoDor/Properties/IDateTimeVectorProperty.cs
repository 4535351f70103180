using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of dates and/or times.
    /// </summary>
    public interface IDateTimeVectorProperty : IMetaProperty
    {
        /// <summary>Which parts of the values are used.</summary>
        DateTimeFormat Format { get; }

        /// <summary>Earliest allowed value.</summary>
        DateTime LowerBound { get; }

        /// <summary>Latest allowed value.</summary>
        DateTime UpperBound { get; }
    }
}
