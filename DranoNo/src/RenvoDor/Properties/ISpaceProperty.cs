using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a space.
    /// </summary>
    public interface ISpaceProperty : IMetaProperty
    {
        /// <summary>Allowed axis counts.</summary>
        SpaceAxes AllowedAxes { get; }

        /// <summary>Axis count of the default space.</summary>
        SpaceAxes DefaultAxes { get; }

        /// <summary>Allowed coordinate systems.</summary>
        SpaceCoordinates AllowedCoordinateSystems { get; }

        /// <summary>Coordinate system of the default space.</summary>
        SpaceCoordinates DefaultCoordinateSystem { get; }

        /// <summary>Allowed units of an axis.</summary>
        DistanceUnits AllowedUnits(AxisId axis);

        /// <summary>Default units of an axis.</summary>
        DistanceUnits DefaultUnits(AxisId axis);

        /// <summary>Lowest allowed bound of an axis in a coordinate system.</summary>
        Coordinate LowerLimit(SpaceCoordinates system, AxisId axis);

        /// <summary>Default lower bound of an axis in a coordinate system.</summary>
        Coordinate LowerDefault(SpaceCoordinates system, AxisId axis);

        /// <summary>Highest allowed bound of an axis in a coordinate system.</summary>
        Coordinate UpperLimit(SpaceCoordinates system, AxisId axis);

        /// <summary>Default upper bound of an axis in a coordinate system.</summary>
        Coordinate UpperDefault(SpaceCoordinates system, AxisId axis);
    }
}
