using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of doubles sharing one unit.
    /// </summary>
    public interface IDoubleVectorProperty : IMetaProperty
    {
        /// <summary>Smallest allowed item.</summary>
        double LowerBound { get; }

        /// <summary>Largest allowed item.</summary>
        double UpperBound { get; }

        /// <summary>Increment used by editors.</summary>
        double Step { get; }

        /// <summary>Number of decimal places of an item.</summary>
        int Precision { get; }

        /// <summary>Names of the allowed units.</summary>
        IList<string> Units { get; }

        /// <summary>Name of the default unit, or an empty string.</summary>
        string DefaultUnits { get; }

        /// <summary>The allowed units, or null.</summary>
        UnitsInfo UnitInfo { get; }
    }
}
