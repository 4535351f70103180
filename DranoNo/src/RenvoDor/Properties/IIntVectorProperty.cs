using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of integers sharing one unit.
    /// </summary>
    public interface IIntVectorProperty : IMetaProperty
    {
        /// <summary>Smallest allowed item.</summary>
        int LowerBound { get; }

        /// <summary>Largest allowed item.</summary>
        int UpperBound { get; }

        /// <summary>Names of the allowed units.</summary>
        IList<string> Units { get; }

        /// <summary>Name of the default unit, or an empty string.</summary>
        string DefaultUnits { get; }

        /// <summary>The allowed units, or null.</summary>
        UnitsInfo UnitInfo { get; }
    }
}
