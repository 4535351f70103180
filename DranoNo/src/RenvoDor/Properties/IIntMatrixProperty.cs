using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of integer (x, y) pairs.
    /// </summary>
    public interface IIntMatrixProperty : IMetaProperty
    {
        /// <summary>Smallest allowed x.</summary>
        int LowerBoundX { get; }

        /// <summary>Largest allowed x.</summary>
        int UpperBoundX { get; }

        /// <summary>Smallest allowed y.</summary>
        int LowerBoundY { get; }

        /// <summary>Largest allowed y.</summary>
        int UpperBoundY { get; }

        /// <summary>Increment of x used by editors.</summary>
        int StepX { get; }

        /// <summary>Increment of y used by editors.</summary>
        int StepY { get; }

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
