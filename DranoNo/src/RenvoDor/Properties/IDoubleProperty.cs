using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a double, optionally with units.
    /// </summary>
    public interface IDoubleProperty : IMetaProperty
    {
        /// <summary>Smallest allowed value.</summary>
        double LowerBound { get; }

        /// <summary>Largest allowed value.</summary>
        double UpperBound { get; }

        /// <summary>Increment used by editors.</summary>
        double Step { get; }

        /// <summary>Number of decimal places shown.</summary>
        int Precision { get; }

        /// <summary>Names of the allowed units (empty when the value has no units).</summary>
        IList<string> Units { get; }

        /// <summary>Name of the default unit, or an empty string.</summary>
        string DefaultUnits { get; }
    }
}
