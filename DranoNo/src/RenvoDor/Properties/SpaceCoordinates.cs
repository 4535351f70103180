using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Coordinate systems of a space (a set of flags).
    /// </summary>
    [Flags]
    public enum SpaceCoordinates
    {
        Cartesian = 0x1,
        LLA = 0x2,
    }

    /// <summary>
    /// Axis counts of a space (a set of flags).
    /// </summary>
    [Flags]
    public enum SpaceAxes
    {
        Three = 0x1,
    }

    /// <summary>
    /// Identifies one axis of a space.
    /// </summary>
    public enum AxisId
    {
        X,
        Y,
        Z,
    }

    /// <summary>
    /// Formats of a position.
    /// </summary>
    public enum PositionFormat
    {
        LatLong,
        LatLongAltitude,
        Cartesian3D,
        Space,
    }
}
