using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a position.
    /// </summary>
    public interface IPositionProperty : IMetaProperty
    {
        /// <summary>Format of the position.</summary>
        PositionFormat Format { get; }

        /// <summary>Lower bound of each coordinate.</summary>
        Position LowerBound { get; }

        /// <summary>Upper bound of each coordinate.</summary>
        Position UpperBound { get; }
    }
}
