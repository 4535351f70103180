using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a series of (time step, double) pairs; the x units are time
    /// scales.
    /// </summary>
    public interface ITimeSeriesProperty : IMetaProperty
    {
        /// <summary>Smallest allowed time step.</summary>
        int LowerBoundX { get; }

        /// <summary>Largest allowed time step.</summary>
        int UpperBoundX { get; }

        /// <summary>Smallest allowed y.</summary>
        double LowerBoundY { get; }

        /// <summary>Largest allowed y.</summary>
        double UpperBoundY { get; }

        /// <summary>Increment of the time step used by editors.</summary>
        int StepX { get; }

        /// <summary>Increment of y used by editors.</summary>
        double StepY { get; }

        /// <summary>Number of decimal places of y.</summary>
        int PrecisionY { get; }

        /// <summary>Names of the allowed time scales.</summary>
        IList<string> UnitsX { get; }

        /// <summary>Names of the allowed y units.</summary>
        IList<string> UnitsY { get; }

        /// <summary>Name of the default time scale (a TimeScales name).</summary>
        string DefaultUnitX { get; }

        /// <summary>Name of the default y unit, or an empty string.</summary>
        string DefaultUnitY { get; }

        /// <summary>Description of the y axis.</summary>
        string DescriptionY { get; }
    }
}
