using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a date and/or time.
    /// </summary>
    public interface IDateTimeProperty : IMetaProperty
    {
        /// <summary>Which parts of the value are used.</summary>
        DateTimeFormat Format { get; }

        /// <summary>Earliest allowed value.</summary>
        DateTime LowerBound { get; }

        /// <summary>Latest allowed value.</summary>
        DateTime UpperBound { get; }
    }
}
