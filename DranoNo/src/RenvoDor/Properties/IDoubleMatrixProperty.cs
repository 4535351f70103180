using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of double (x, y) pairs.
    /// </summary>
    public interface IDoubleMatrixProperty : IMetaProperty
    {
        /// <summary>Smallest allowed x.</summary>
        double LowerBoundX { get; }

        /// <summary>Largest allowed x.</summary>
        double UpperBoundX { get; }

        /// <summary>Smallest allowed y.</summary>
        double LowerBoundY { get; }

        /// <summary>Largest allowed y.</summary>
        double UpperBoundY { get; }

        /// <summary>Increment of x used by editors.</summary>
        double StepX { get; }

        /// <summary>Increment of y used by editors.</summary>
        double StepY { get; }

        /// <summary>Number of decimal places of x.</summary>
        int PrecisionX { get; }

        /// <summary>Number of decimal places of y.</summary>
        int PrecisionY { get; }

        /// <summary>Names of the allowed x units.</summary>
        IList<string> UnitsX { get; }

        /// <summary>Names of the allowed y units.</summary>
        IList<string> UnitsY { get; }

        /// <summary>Name of the default x unit, or an empty string.</summary>
        string DefaultUnitX { get; }

        /// <summary>Name of the default y unit, or an empty string.</summary>
        string DefaultUnitY { get; }

        /// <summary>Description of the x axis.</summary>
        string DescriptionX { get; }

        /// <summary>Description of the y axis.</summary>
        string DescriptionY { get; }

        /// <summary>The allowed x units, or null.</summary>
        UnitsInfo UnitInfoX { get; }

        /// <summary>The allowed y units, or null.</summary>
        UnitsInfo UnitInfoY { get; }
    }
}
