/*
 * Describes a property whose value is a Position, checked against per-axis bounds that depend on
 * the position format. The definition constructor derives the default position, the allowed unit
 * sets and the bounds from the serialized coordinates, filling gaps with format-based ranges. For
 * LatLong and LatLongAltitude, x spans -90..90 and y spans -180..180, altitude z starts at 0, and
 * every other range is open. Validation converts every number to meters before comparing.
 * Space-format positions are checked against a Space that the owner-aware IsValid fetches from the
 * owning host and attaches to the value before calling the single-argument IsValid.
 */
using System;
using SBPlatform = DranoNo.Platform;
using RenvoDor.Platform;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    public class PositionProperty : MetaProperty, IPositionProperty
    {
        /// <summary>
        /// Non-Space values must share this format to pass IsValid.
        /// </summary>
        private PositionFormat mDefaultFormat;
        private Position mDefault;
        private Position mLowerBounds;
        private Position mUpperBounds;

        /// <summary>
        /// Builds new Position objects from rhs's default and bounds instead of reusing rhs's
        /// references.
        /// </summary>
        public PositionProperty(PositionProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mDefaultFormat = rhs.mDefaultFormat;
                mLowerBounds = new Position(rhs.mLowerBounds);
                mUpperBounds = new Position(rhs.mUpperBounds);
                mDefault = new Position(rhs.mDefault);
            }
        }

        public PositionProperty(RenvoDor.Platform.Serialization.PositionProperty definition)
            : base(definition)
        {
            Type = PropertyType.Position;
            if (definition != null)
            {
                // Parsed by member name, ignoring case, from the serialization enum; an unmatched
                // name makes Enum.Parse throw.
                mDefaultFormat = (PositionFormat)Enum.Parse(typeof(PositionFormat), definition.format.ToString(), true);

                //-- Set the defaults
                double defaultX = 0.0;
                // These starting ranges apply when an axis element is absent. A present element
                // recomputes them through GetLowerBound and GetUpperBound, which use the same
                // format rules when no limit is given.
                double lowerX = ((mDefaultFormat == PositionFormat.LatLong) || (mDefaultFormat == PositionFormat.LatLongAltitude) ? -90 : double.MinValue);
                double upperX = ((mDefaultFormat == PositionFormat.LatLong) || (mDefaultFormat == PositionFormat.LatLongAltitude) ? 90 : double.MaxValue);
                double defaultY = 0.0;
                double lowerY = ((mDefaultFormat == PositionFormat.LatLong) || (mDefaultFormat == PositionFormat.LatLongAltitude) ? -180 : double.MinValue);
                double upperY = ((mDefaultFormat == PositionFormat.LatLong) || (mDefaultFormat == PositionFormat.LatLongAltitude) ? 180 : double.MaxValue);
                double defaultZ = 0.0;
                double lowerZ = (mDefaultFormat == PositionFormat.LatLongAltitude ? 0.0 : double.MinValue);
                double upperZ = double.MaxValue;

                // Units stay None unless the definition supplies them.
                DistanceUnits xUnits = DistanceUnits.None;
                DistanceUnits yUnits = DistanceUnits.None;
                DistanceUnits zUnits = DistanceUnits.None;
                DistanceUnits xAllowed = DistanceUnits.None;
                DistanceUnits yAllowed = DistanceUnits.None;
                DistanceUnits zAllowed = DistanceUnits.None;

                //-- Scrub the coordinates

                if (definition.xcoord != null)
                {
                    defaultX = definition.xcoord.position;
                    // An axis with no allowed-units list gets mask None, which then forces its
                    // default unit to None on the check below.
                    xAllowed = GetUnits(definition.xcoord);
                    if (definition.xcoord.units != null)
                        xUnits = (DistanceUnits)Enum.Parse(typeof(DistanceUnits), definition.xcoord.units.@default.ToString(), true);

                    // The default unit is kept only if it is in the allowed mask. For an allowed
                    // mask A|B and a default C, the bitwise AND is 0 and the unit becomes None.
                    if ((xUnits & xAllowed) == 0) xUnits = DistanceUnits.None;
                    lowerX = GetLowerBound(definition.xcoord, 'x');
                    upperX = GetUpperBound(definition.xcoord, 'x');
                }

                if (definition.ycoord != null)
                {
                    defaultY = definition.ycoord.position;
                    yAllowed = GetUnits(definition.ycoord);
                    if (definition.ycoord.units != null)
                        yUnits = (DistanceUnits)Enum.Parse(typeof(DistanceUnits), definition.ycoord.units.@default.ToString(), true);
                    if ((yUnits & yAllowed) == 0) yUnits = DistanceUnits.None;
                    lowerY = GetLowerBound(definition.ycoord, 'y');
                    upperY = GetUpperBound(definition.ycoord, 'y');
                }

                if (definition.zcoord != null)
                {
                    defaultZ = definition.zcoord.position;
                    zAllowed = GetUnits(definition.zcoord);
                    if (definition.zcoord.units != null)
                        zUnits = (DistanceUnits)Enum.Parse(typeof(DistanceUnits), definition.zcoord.units.@default.ToString(), true);
                    if ((zUnits & zAllowed) == 0) zUnits = DistanceUnits.None;
                    lowerZ = GetLowerBound(definition.zcoord, 'z');
                    upperZ = GetUpperBound(definition.zcoord, 'z');
                }

                // Each default is clamped into its axis range. With LatLong and no explicit x
                // limits, an x default of 120 becomes Math.Max(-90, Math.Min(90, 120)) = 90.
                mDefault = new Position(
                    Math.Max(lowerX, Math.Min(upperX, defaultX)), xUnits,
                    Math.Max(lowerY, Math.Min(upperY, defaultY)), yUnits,
                    Math.Max(lowerZ, Math.Min(upperZ, defaultZ)), zUnits,
                    mDefaultFormat);

                // The bounds carry the allowed-unit set, not a single unit; their numbers are in
                // the default units, which IsValid converts them with.
                mLowerBounds = new Position(lowerX, xAllowed, lowerY, yAllowed, lowerZ, zAllowed, mDefaultFormat);
                mUpperBounds = new Position(upperX, xAllowed, upperY, yAllowed, upperZ, zAllowed, mDefaultFormat);
            }
        }

        /// <summary>
        /// An explicit lower limit always wins; otherwise the format decides, and a null coordinate
        /// gives double.MinValue.
        /// </summary>
        private double GetLowerBound(RenvoDor.Platform.Serialization.Coordinate coord, char axis)
        {
            double result = double.MinValue;
            if (coord != null)
            {
                if (coord.lowerSpecified)
                {
                    result = coord.lower;
                }
                else
                {
                    if (axis == 'x' && (mDefaultFormat == PositionFormat.LatLongAltitude || mDefaultFormat == PositionFormat.LatLong))
                        result = -90.0;
                    else if (axis == 'y' && (mDefaultFormat == PositionFormat.LatLongAltitude || mDefaultFormat == PositionFormat.LatLong))
                        result = -180.0;
                    else if (axis == 'z' && (mDefaultFormat == PositionFormat.LatLongAltitude))
                        result = 0.0;
                    else
                        result = double.MinValue;
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetLowerBound, except that no format gives z an implicit upper limit, so
        /// altitude stays unbounded above.
        /// </summary>
        private double GetUpperBound(RenvoDor.Platform.Serialization.Coordinate coord, char axis)
        {
            double result = double.MaxValue;
            if (coord.upperSpecified)
            {
                result = coord.upper;
            }
            else
            {
                if (axis == 'x' && (mDefaultFormat == PositionFormat.LatLongAltitude || mDefaultFormat == PositionFormat.LatLong))
                    result = 90.0;
                else if (axis == 'y' && (mDefaultFormat == PositionFormat.LatLongAltitude || mDefaultFormat == PositionFormat.LatLong))
                    result = 180.0;
                else
                    result = double.MaxValue;
            }
            
            return result;
        }

        /// <summary>
        /// ORs every listed unit name into one flags value; a missing units element or value list
        /// returns None.
        /// </summary>
        private DistanceUnits GetUnits(RenvoDor.Platform.Serialization.Coordinate coord)
        {
            DistanceUnits retVal = DistanceUnits.None;
            if (coord.units != null && coord.units.values != null)
            {
                foreach (var units in coord.units.values)
                {
                    retVal |= (DistanceUnits)Enum.Parse(typeof(DistanceUnits), units.ToString(), true);
                }
            }
            return retVal;
        }

        public override object Default
        {
            get { return mDefault; }
        }

        /// <summary>
        /// Non-Position values are judged by IsExternalValue. Space-format values are checked
        /// against the bounds of the attached Space. Every other format must equal the default
        /// format and is checked against this property's bounds. All comparisons are inclusive and
        /// done in meters.
        /// </summary>
        public override bool IsValid(object val)
        {
            RenvoDor.Properties.Value.Position p = val as RenvoDor.Properties.Value.Position;
            if (p != null)
            {
                if (p.Format == PositionFormat.Space)
                {
                    // A null Space fails the value; the owner-aware overload attaches one before
                    // calling here.
                    bool result = p.Space != null;
                    if (result)
                    {
                        //-- X Dimension
                        double lowerBound = UnitConverter.GetDistance(p.Space.LowerBoundX.Position, p.Space.LowerBoundX.Units, DistanceUnits.Meters);
                        double upperBound = UnitConverter.GetDistance(p.Space.UpperBoundX.Position, p.Space.UpperBoundX.Units, DistanceUnits.Meters);
                        double check = UnitConverter.GetDistance(p.CoordX.Position, p.CoordX.Units, DistanceUnits.Meters);
                        result &= (check >= lowerBound && check <= upperBound);

                        //-- Y Dimension
                        lowerBound = UnitConverter.GetDistance(p.Space.LowerBoundY.Position, p.Space.LowerBoundY.Units, DistanceUnits.Meters);
                        upperBound = UnitConverter.GetDistance(p.Space.UpperBoundY.Position, p.Space.UpperBoundY.Units, DistanceUnits.Meters);
                        check = UnitConverter.GetDistance(p.CoordY.Position, p.CoordY.Units, DistanceUnits.Meters);
                        result &= (check >= lowerBound && check <= upperBound);

                        // Z is checked only for a three-axis space, and a three-axis space with no
                        // z coordinate fails.
                        if (p.Space.Axes == SpaceAxes.Three)
                        {
                            if (p.CoordZ != null)
                            {
                                //-- Z Dimension
                                lowerBound = UnitConverter.GetDistance(p.Space.LowerBoundZ.Position, p.Space.LowerBoundZ.Units, DistanceUnits.Meters);
                                upperBound = UnitConverter.GetDistance(p.Space.UpperBoundZ.Position, p.Space.UpperBoundZ.Units, DistanceUnits.Meters);
                                check = UnitConverter.GetDistance(p.CoordZ.Position, p.CoordZ.Units, DistanceUnits.Meters);
                                result &= (check >= lowerBound && check <= upperBound);
                            }
                            else
                                result = false;
                        }
                    }
                    return result;
                }
                else
                {
                    // A format mismatch sets rs false. The remaining checks still run, but each
                    // uses &=, so they cannot make it true again.
                    bool rs = p.Format == mDefaultFormat;
                    // Bound numbers are converted with the default position's units, while the
                    // value uses its own. With default units Meters, an upper bound of 10 and a
                    // value of 10 in Meters, chk equals u and passes.
                    double l = UnitConverter.GetDistance(mLowerBounds.CoordX.Position, mDefault.CoordX.Units, DistanceUnits.Meters);
                    double u = UnitConverter.GetDistance(mUpperBounds.CoordX.Position, mDefault.CoordX.Units, DistanceUnits.Meters);
                    double chk = UnitConverter.GetDistance(p.CoordX.Position, p.CoordX.Units, DistanceUnits.Meters);
                    rs &= (chk >= l && chk <= u);

                    l = UnitConverter.GetDistance(mLowerBounds.CoordY.Position, mDefault.CoordY.Units, DistanceUnits.Meters);
                    u = UnitConverter.GetDistance(mUpperBounds.CoordY.Position, mDefault.CoordY.Units, DistanceUnits.Meters);
                    chk = UnitConverter.GetDistance(p.CoordY.Position, p.CoordY.Units, DistanceUnits.Meters);
                    rs &= (chk >= l && chk <= u);

                    // Only Cartesian3D and LatLongAltitude values are checked on z.
                    if (p.Format == PositionFormat.Cartesian3D || p.Format == PositionFormat.LatLongAltitude)
                    {
                        l = UnitConverter.GetDistance(mLowerBounds.CoordZ.Position, mDefault.CoordZ.Units, DistanceUnits.Meters);
                        u = UnitConverter.GetDistance(mUpperBounds.CoordZ.Position, mDefault.CoordZ.Units, DistanceUnits.Meters);
                        // A 3D or altitude position with a null CoordZ is invalid.
                        if (p.CoordZ == null) return false;
                        chk = UnitConverter.GetDistance(p.CoordZ.Position, p.CoordZ.Units, DistanceUnits.Meters);
                        rs &= (chk >= l && chk <= u);
                    }
                    return rs;
                }
            }
            return IsExternalValue(val);
        }

        /// <summary>
        /// Positions become PositionValue records with each unit written as its enum name. Absent
        /// coordinates are left unset, and zposSpecified marks z as present.
        /// </summary>
        public override object ValueToXml(object value)
        {
            RenvoDor.Properties.Value.Position p = value as RenvoDor.Properties.Value.Position;
            if (p != null)
            {
                RenvoDor.Platform.Serialization.PositionValue pv = new RenvoDor.Platform.Serialization.PositionValue();
                if (p.CoordX != null)
                {
                    pv.xpos = p.CoordX.Position;
                    pv.xunits = p.CoordX.Units.ToString();
                }
                if (p.CoordY != null)
                {
                    pv.ypos = p.CoordY.Position;
                    pv.yunits = p.CoordY.Units.ToString();
                }
                if (p.CoordZ != null)
                {
                    pv.zpos = p.CoordZ.Position;
                    pv.zposSpecified = true;
                    pv.zunits = p.CoordZ.Units.ToString();
                }
                // The format crosses to the serialization enum by name, ignoring case.
                pv.format = (RenvoDor.Platform.Serialization.PositionFormat)Enum.Parse(typeof(RenvoDor.Platform.Serialization.PositionFormat), p.Format.ToString(), true);
                return pv;
            }
            else
            {
                return base.ValueToXml(value);
            }
        }

        public override object XmlToValue(object xml)
        {
            RenvoDor.Platform.Serialization.PositionValue pv = xml as RenvoDor.Platform.Serialization.PositionValue;
            if (pv != null)
            {
                return new Position(pv);
            }
            else
            {
                return base.XmlToValue(xml);
            }
        }

        /// <summary>
        /// For Space-format positions, this first replaces the value's Space with the one stored
        /// under ModelProperties.SpaceDefinitionKey on the host. A brix or connection owner is
        /// asked for its Host, and any other owner is used directly. The passed Position is changed
        /// in place. If no owner is found, its Space stays null and validation fails. Failures are
        /// logged with the display name when a logger is given.
        /// </summary>
        public override bool IsValid(IPropertyOwner owner, object val, SBPlatform.ILogger logger)
        {
            bool result = true;

            Position p = val as Position;
            if (p != null && p.Format == PositionFormat.Space)
            {
                IBrix brix = owner as IBrix;
                IConnection conn = owner as IConnection;
                IPropertyOwner tmpOwner = owner;
                // Cleared first so that a Space left from an earlier check is not reused when the
                // current owner supplies none.
                p.Space = null;
                if (brix != null)
                    tmpOwner = brix.Host as IPropertyOwner;
                else if (conn != null)
                    tmpOwner = conn.Host as IPropertyOwner;

                if (tmpOwner != null)
                    p.Space = tmpOwner.GetValue(ModelProperties.SpaceDefinitionKey) as Space;
            }

            if (!IsValid(val))
            {
                result = false;
                if (logger != null)
                {
                    string errorMessage = string.Format("{0} is not valid", DisplayName);

                    logger.LogError("Invalid Position", errorMessage, owner, this);
                }
            }
            return result;
        }

        public PositionFormat Format
        {
            get { return mDefaultFormat; }
        }

        /// <summary>
        /// These bounds hold allowed-unit masks in their unit slots rather than single units.
        /// </summary>
        public Position LowerBound
        {
            get { return mLowerBounds; }
        }

        public Position UpperBound
        {
            get { return mUpperBounds; }
        }
    }
}
