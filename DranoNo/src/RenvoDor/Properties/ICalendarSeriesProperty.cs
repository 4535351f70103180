using System;
using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a series of (date, number) pairs.
    /// </summary>
    public interface ICalendarSeriesProperty : IMetaProperty
    {
        /// <summary>Label of the date axis.</summary>
        string LabelX { get; }

        /// <summary>Names of the allowed units of the numbers.</summary>
        IList<string> UnitsY { get; }

        /// <summary>Name of the default unit of the numbers.</summary>
        string DefaultUnitY { get; }

        /// <summary>Units of the numbers.</summary>
        UnitsInfo UnitInfoY { get; }

        /// <summary>Description of the date axis.</summary>
        string DescriptionX { get; }

        /// <summary>Description of the number axis.</summary>
        string DescriptionY { get; }

        /// <summary>Earliest allowed date.</summary>
        DateTime LowerBoundX { get; }

        /// <summary>Smallest allowed number.</summary>
        double LowerBoundY { get; }

        /// <summary>Latest allowed date.</summary>
        DateTime UpperBoundX { get; }

        /// <summary>Largest allowed number.</summary>
        double UpperBoundY { get; }

        /// <summary>Increment of the numbers used by editors.</summary>
        double StepY { get; }

        /// <summary>Number of decimal places shown.</summary>
        int PrecisionY { get; }
    }
}
