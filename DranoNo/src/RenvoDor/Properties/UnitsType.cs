using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Kind of units a <see cref="UnitsInfo"/> holds.
    /// </summary>
    public enum UnitsType
    {
        UserDefined,
        Timescales,
        Currencies,
        Distances,
        Speeds,
        Frequencies,
        Angles,
    }

    /// <summary>
    /// Distance units (a set of flags).
    /// </summary>
    [Flags]
    public enum DistanceUnits
    {
        None = 0,
        Picometers = 0x1,
        Angstromes = 0x2,
        Nanometers = 0x4,
        Micrometers = 0x8,
        Millimeters = 0x10,
        Centimeters = 0x20,
        Decimeters = 0x40,
        Meters = 0x80,
        Hectometers = 0x100,
        Kilometers = 0x200,
        Megameters = 0x400,
        Gigameters = 0x800,
        Inches = 0x1000,
        Feet = 0x2000,
        Yards = 0x4000,
        Miles = 0x8000,
        NauticalMiles = 0x10000,
    }

    /// <summary>
    /// Time scales (a set of flags).
    /// </summary>
    [Flags]
    public enum TimeScales
    {
        None = 0,
        Milliseconds = 0x1,
        Seconds = 0x2,
        Minutes = 0x4,
        Hours = 0x8,
        Days = 0x10,
        Weeks = 0x20,
        Months = 0x40,
        Years = 0x80,
        Decades = 0x100,
    }

    /// <summary>
    /// Speed units (a set of flags): cm/s, ft/s, knots, km/h, mph, m/s.
    /// </summary>
    [Flags]
    public enum SpeedUnits
    {
        CPS = 0x1,
        FPS = 0x2,
        Knots = 0x4,
        KPH = 0x8,
        MPH = 0x10,
        MPS = 0x20,
    }

    /// <summary>
    /// Angle units (a set of flags): degrees-minutes-seconds, decimal degrees, radians.
    /// </summary>
    [Flags]
    public enum AngleUnits
    {
        DMS = 0x1,
        DD = 0x2,
        Radians = 0x4,
    }

    /// <summary>
    /// Currencies (a set of flags); the XML lists need a member, the BeerGame's unit "Dollars".
    /// </summary>
    [Flags]
    public enum CurrencyTypes
    {
        None = 0,
        Dollars = 0x1,
    }

    /// <summary>
    /// Frequencies (a set of flags); the XML lists need a member.
    /// </summary>
    [Flags]
    public enum Frequencies
    {
        None = 0,
        Hertz = 0x1,
    }
}
