using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is an integer, optionally with units.
    /// </summary>
    public interface IIntProperty : IMetaProperty
    {
        /// <summary>Smallest allowed value.</summary>
        int LowerBound { get; }

        /// <summary>Largest allowed value.</summary>
        int UpperBound { get; }

        /// <summary>Increment used by editors.</summary>
        int Step { get; }

        /// <summary>Names of the allowed units (empty when the value has no units).</summary>
        IList<string> Units { get; }

        /// <summary>Name of the default unit, or an empty string.</summary>
        string DefaultUnits { get; }
    }
}
