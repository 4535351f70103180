using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of positions of one format.
    /// </summary>
    public interface IPositionVectorProperty : IMetaProperty
    {
        /// <summary>Format of the positions.</summary>
        PositionFormat Format { get; }

        /// <summary>Lower bound of each coordinate.</summary>
        Position LowerBound { get; }

        /// <summary>Upper bound of each coordinate.</summary>
        Position UpperBound { get; }

        /// <summary>The position given to a new entry.</summary>
        Position DefaultPosition { get; }
    }
}
