/*
 * Holds the allowed coordinate systems, axis counts, units and per-axis limits and default bounds
 * for a property whose value is a Space, and builds a default Space from them. The settings come
 * from the long constructor, from a serialized definition that fills in fallbacks for missing
 * axes, or from another instance through Clone. IsValid checks a Space against the allowed masks
 * and limits, converting distance bounds to meters. ValueToXml and XmlToValue move values to and
 * from the serialized SpaceValue form. The ISpaceProperty members hand editors the masks, units,
 * limits and defaults per axis, switching X and Y to latitude and longitude for LLA.
 */
using System;

using DranoNo.Platform;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;

using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Defines a 3-D coordinate on which resides a dynamic SysML Block
    /// </summary>
    public sealed class SpaceProperty : 
        MetaProperty, 
        ISpaceProperty
    {
        /// <summary>
        /// Built by the first two constructors from the default system, axis count and default
        /// bounds. Default returns this very instance, and DefaultAxes and DefaultCoordinateSystem
        /// read from it.
        /// </summary>
        private Space mDefaultSpace;

        /// <summary>
        /// The definition constructor builds these bit masks with |=. IsValid accepts a Space whose
        /// system and axis count each share at least one bit with them.
        /// </summary>
        private SpaceCoordinates mAllowedSystems;
        private SpaceAxes mAllowedAxes;

        // common X-Axis (1d) or Lat-Lon bounds
        private DistanceUnits mAllowedXAxisUnits;
        /// <summary>
        /// The Default*Units fields are the units in which each axis's numeric limits and default
        /// bounds are stated. IsValid and the limit accessors read mLowerX, mUpperX and the rest in
        /// these units.
        /// </summary>
        private DistanceUnits mDefaultXAxisUnits;
        /// <summary>
        /// Each axis keeps a limit pair and a separate default pair. The limits bound what IsValid
        /// accepts, while the defaults only seed the default Space and the LowerDefault and
        /// UpperDefault results.
        /// </summary>
        private double mLowerX;
        private double mDefaultLowerX;
        private double mUpperX;
        private double mDefaultUpperX;
        /// <summary>
        /// The latitude and longitude pairs replace X and Y when the system is LLA; they are plain
        /// degree values with no units field.
        /// </summary>
        private double mLowerLatitude;
        private double mDefaultLowerLatitude;
        private double mUpperLatitude;
        private double mDefaultUpperLatitude;

        // common Y-Axis (2d) or Lat-Lon bounds
        private DistanceUnits mAllowedYAxisUnits;
        private DistanceUnits mDefaultYAxisUnits;
        private double mLowerY;
        private double mDefaultLowerY;
        private double mUpperY;
        private double mDefaultUpperY;
        private double mLowerLongitude;
        private double mDefaultLowerLongitude;
        private double mUpperLongitude;
        private double mDefaultUpperLongitude;

        // Z-Axis (3d)
        private DistanceUnits mAllowedZAxisUnits;
        private DistanceUnits mDefaultZAxisUnits;
        private double mLowerZ;
        private double mDefaultLowerZ;
        private double mUpperZ;
        private double mDefaultUpperZ;

        /// <summary>
        /// Each default bound is set equal to its limit, so the default Space spans the whole
        /// allowed range. For example, lowerX 0 and upperX 10 give a default X span of 0 to 10 in
        /// defaultUnitsX.
        /// </summary>
        public SpaceProperty(
            string name,
            string category,
            string display,
            string description,
            IClassInfo editor,
            bool readOnly,
            Visibility visibility,
            string defaultValue,
            SpaceCoordinates allowedCoordinates,
            SpaceCoordinates defaultCoordinate,
            SpaceAxes allowedAxes,
            SpaceAxes defaultAxes,
            DistanceUnits unitsX,
            DistanceUnits defaultUnitsX,
            double lowerX,
            double upperX,
            double lowerLatitude,
            double upperLatitude,
            DistanceUnits unitsY,
            DistanceUnits defaultUnitsY,
            double lowerY,
            double upperY,
            double lowerLongitude,
            double upperLongitude,
            DistanceUnits unitsZ,
            DistanceUnits defaultUnitsZ,
            double lowerZ,
            double upperZ) : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.Space;

            mAllowedSystems = allowedCoordinates;
            mAllowedAxes = allowedAxes;
            mAllowedXAxisUnits = unitsX;
            mDefaultXAxisUnits = defaultUnitsX;
            mLowerX = lowerX;
            mDefaultLowerX = lowerX;
            mUpperX = upperX;
            mDefaultUpperX = upperX;
            mLowerLatitude = lowerLatitude;
            mDefaultLowerLatitude = lowerLatitude;
            mUpperLatitude = upperLatitude;
            mDefaultUpperLatitude = upperLatitude;
            mAllowedYAxisUnits = unitsY;
            mDefaultYAxisUnits = defaultUnitsY;
            mLowerY = lowerY;
            mDefaultLowerY = lowerY;
            mUpperY = upperY;
            mDefaultUpperY = mUpperY;
            mLowerLongitude = lowerLongitude;
            mDefaultLowerLongitude = lowerLongitude;
            mUpperLongitude = upperLongitude;
            mDefaultUpperLongitude = upperLongitude;
            mAllowedZAxisUnits = unitsZ;
            mDefaultZAxisUnits = defaultUnitsZ;
            mLowerZ = lowerZ;
            mDefaultLowerZ = lowerZ;
            mUpperZ = upperZ;
            mDefaultUpperZ = mUpperZ;

            // Every system other than LLA takes the X and Y distance bounds with their default
            // units; LLA takes the latitude and longitude degrees instead.
            mDefaultSpace = new Space(defaultCoordinate, defaultAxes);

            if (defaultCoordinate == SpaceCoordinates.LLA)
            {
                mDefaultSpace.LowerBoundX = new Coordinate(mDefaultLowerLatitude);
                mDefaultSpace.UpperBoundX = new Coordinate(mDefaultUpperLatitude);
                mDefaultSpace.LowerBoundY = new Coordinate(mDefaultLowerLongitude);
                mDefaultSpace.UpperBoundY = new Coordinate(mDefaultUpperLongitude);
            }
            else
            {
                mDefaultSpace.LowerBoundX = new Coordinate(mDefaultLowerX, mDefaultXAxisUnits);
                mDefaultSpace.UpperBoundX = new Coordinate(mDefaultUpperX, mDefaultXAxisUnits);
                mDefaultSpace.LowerBoundY = new Coordinate(mDefaultLowerY, mDefaultYAxisUnits);
                mDefaultSpace.UpperBoundY = new Coordinate(mDefaultUpperY, mDefaultYAxisUnits);
            }

            // Z bounds are set whatever defaultAxes is, so a two-axis default Space still carries
            // them.
            mDefaultSpace.LowerBoundZ = new Coordinate(mDefaultLowerZ, mDefaultZAxisUnits);
            mDefaultSpace.UpperBoundZ = new Coordinate(mDefaultUpperZ, mDefaultZAxisUnits);
        }

        /// <summary>
        /// With a null definition the body is skipped, leaving every field at its type default and
        /// mDefaultSpace null.
        /// </summary>
        public SpaceProperty(Ser::SpaceProperty definition)
            : base(definition)
        {
            Type = PropertyType.Space;

            // only if the read is able to fill the contents with valid data
            if (definition != null)
            {
                // Each listed name is mapped onto the model enum, ignoring case, and ORed into the
                // mask. A name that the model enum lacks makes Enum.Parse throw ArgumentException.
                foreach (Ser::SpaceCoordinates s in definition.coordinates.system)
                {
                    mAllowedSystems |= (SpaceCoordinates)Enum.Parse(typeof(SpaceCoordinates), s.ToString(), true);
                }
                foreach (Ser::SpaceAxes a in definition.axes.axes)
                {
                    mAllowedAxes |= (SpaceAxes)Enum.Parse(typeof(SpaceAxes), a.ToString(), true);
                }
                if (definition.xcoord != null)
                {
                    // GetUnits returns the allowed-units mask and sets the default unit through
                    // the out argument.
                    mAllowedXAxisUnits = GetUnits(definition.xcoord.units, out mDefaultXAxisUnits);
                    // An unspecified limit falls back to the decimal range, about ±7.9e28 as a
                    // double, and an unspecified default falls back to its limit. With neither
                    // lower nor defaultLower specified, both mLowerX and mDefaultLowerX are about
                    // -7.9e28.
                    mLowerX = definition.xcoord.lowerSpecified ? definition.xcoord.lower : (double)Decimal.MinValue;
                    mDefaultLowerX = definition.xcoord.defaultLowerSpecified ? definition.xcoord.defaultLower : mLowerX;
                    // The latitude limits are read as given with no Specified check; only their
                    // defaults fall back to them.
                    mLowerLatitude = definition.xcoord.lowerLatitude;
                    mDefaultLowerLatitude = definition.xcoord.defaultLowerLatitudeSpecified ? definition.xcoord.defaultLowerLatitude : mLowerLatitude;
                    mUpperX = definition.xcoord.upperSpecified ? definition.xcoord.upper : (double)Decimal.MaxValue;
                    mDefaultUpperX = definition.xcoord.defaultUpperSpecified ? definition.xcoord.defaultUpper : mUpperX;
                    mUpperLatitude = definition.xcoord.upperLatitude;
                    mDefaultUpperLatitude = definition.xcoord.defaultUpperLatitudeSpecified ? definition.xcoord.defaultUpperLatitude : mUpperLatitude;
                }
                else
                {
                    // Without an xcoord entry, the X limits open to the decimal range while the
                    // default X span is -1 to 1. Latitude is held to -90..90 degrees, and the X
                    // unit fields keep their type defaults.
                    mLowerX = (double)Decimal.MinValue;
                    mDefaultLowerX = -1.0;
                    mLowerLatitude = -90.0;
                    mDefaultLowerLatitude = -90.0;
                    mUpperX = (double)Decimal.MaxValue;
                    mDefaultUpperX = 1.0;
                    mUpperLatitude = 90.0;
                    mDefaultUpperLatitude = 90.0;
                }

                if (definition.ycoord != null)
                {
                    mAllowedYAxisUnits = GetUnits(definition.ycoord.units, out mDefaultYAxisUnits);
                    mLowerY = definition.ycoord.lowerSpecified ? definition.ycoord.lower : (double)Decimal.MinValue;
                    mDefaultLowerY = definition.ycoord.defaultLowerSpecified ? definition.ycoord.defaultLower : mLowerY;
                    mLowerLongitude = definition.ycoord.lowerLongitude;
                    mDefaultLowerLongitude = definition.ycoord.defaultLowerLongitudeSpecified ? definition.ycoord.defaultLowerLongitude : mLowerLongitude;
                    mUpperY = definition.ycoord.upperSpecified ? definition.ycoord.upper : (double)Decimal.MaxValue;
                    mDefaultUpperY = definition.ycoord.defaultUpperSpecified ? definition.ycoord.defaultUpper : mUpperY;
                    mUpperLongitude = definition.ycoord.upperLongitude;
                    mDefaultUpperLongitude = definition.ycoord.defaultUpperLongitudeSpecified ? definition.ycoord.defaultUpperLongitude : mUpperLongitude;
                }
                else
                {
                    // Same fallbacks for Y, with longitude held to -180..180 degrees.
                    mLowerY = (double)Decimal.MinValue;
                    mDefaultLowerY = -1.0;
                    mLowerLongitude = -180.0;
                    mDefaultLowerLongitude = -180.0;
                    mUpperY = (double)Decimal.MaxValue;
                    mDefaultUpperY = 1.0;
                    mUpperLongitude = 180.0;
                    mDefaultUpperLongitude = 180.0;
                }

                // if there is a non-null z-axis entry
                if (definition.zcoord != null)
                {
                    mAllowedZAxisUnits = GetUnits(definition.zcoord.units, out mDefaultZAxisUnits);
                    mLowerZ = definition.zcoord.lowerSpecified ? definition.zcoord.lower : (double)Decimal.MinValue;
                    mDefaultLowerZ = definition.zcoord.defaultLowerSpecified ? definition.zcoord.defaultLower : mLowerZ;
                    mUpperZ = definition.zcoord.upperSpecified ? definition.zcoord.upper : (double)Decimal.MaxValue;
                    mDefaultUpperZ = definition.zcoord.defaultUpperSpecified ? definition.zcoord.defaultUpper : mUpperZ;
                }
                else
                {
                    // Without a zcoord entry, the Z limits span the decimal range and the default
                    // Z span is -1 to 1.
                    mLowerZ = (double)Decimal.MinValue;
                    mDefaultLowerZ = -1.0;
                    mUpperZ = (double)Decimal.MaxValue;
                    mDefaultUpperZ = 1.0;
                }


                // The default system and axis count are mapped by name, ignoring case, from the
                // serialized enums onto the model enums.
                mDefaultSpace = new Space(
                    (SpaceCoordinates)Enum.Parse(typeof(SpaceCoordinates), definition.coordinates.@default.ToString(), true),
                    (SpaceAxes) Enum.Parse(typeof(SpaceAxes), definition.axes.@default.ToString(), true));

                // if it is a cartesian system, use the x and y bounds with their units
                if (mDefaultSpace.CoordinateSystem == SpaceCoordinates.Cartesian)
                {
                    mDefaultSpace.LowerBoundX = new Coordinate(mDefaultLowerX, mDefaultXAxisUnits);
                    mDefaultSpace.UpperBoundX = new Coordinate(mDefaultUpperX, mDefaultXAxisUnits);
                    mDefaultSpace.LowerBoundY = new Coordinate(mDefaultLowerY, mDefaultYAxisUnits);
                    mDefaultSpace.UpperBoundY = new Coordinate(mDefaultUpperY, mDefaultYAxisUnits);
                }
                // if it is the lat/lon/alt system, use the lat/lon bounds
                // these always come in degrees, so no need for a units here
                else if (mDefaultSpace.CoordinateSystem == SpaceCoordinates.LLA)
                {
                    mDefaultSpace.LowerBoundX = new Coordinate(mDefaultLowerLatitude);
                    mDefaultSpace.UpperBoundX = new Coordinate(mDefaultUpperLatitude);
                    mDefaultSpace.LowerBoundY = new Coordinate(mDefaultLowerLongitude);
                    mDefaultSpace.UpperBoundY = new Coordinate(mDefaultUpperLongitude);
                }

                // Unlike the long constructor, Z bounds go onto the default Space only for a
                // three-axis default. A system that matches neither branch above gets no X or Y
                // bounds here.
                if (mDefaultSpace.Axes == SpaceAxes.Three)
                {
                    mDefaultSpace.LowerBoundZ = new Coordinate(mDefaultLowerZ, mDefaultZAxisUnits);
                    mDefaultSpace.UpperBoundZ = new Coordinate(mDefaultUpperZ, mDefaultZAxisUnits);
                }
            }
        }

        /// <summary>
        /// Copies every limit, unit and default field from rhs. It also builds a new Space from
        /// rhs's default rather than holding the same reference. With a null rhs the fields stay at
        /// their type defaults.
        /// </summary>
        public SpaceProperty(SpaceProperty rhs) : base(rhs)
        {
            if (rhs != null)
            {
                mDefaultSpace = new Space(rhs.mDefaultSpace);
                mAllowedSystems = rhs.mAllowedSystems;
                mAllowedAxes = rhs.mAllowedAxes;
                mAllowedXAxisUnits = rhs.mAllowedXAxisUnits;
                mDefaultXAxisUnits = rhs.mDefaultXAxisUnits;
                mLowerX = rhs.mLowerX;
                mDefaultLowerX = rhs.mDefaultLowerX;
                mLowerLatitude = rhs.mLowerLatitude;
                mDefaultLowerLatitude = rhs.mDefaultLowerLatitude;
                mUpperX = rhs.mUpperX;
                mDefaultUpperX = rhs.mDefaultUpperX;
                mUpperLatitude = rhs.mUpperLatitude;
                mDefaultUpperLatitude = rhs.mDefaultUpperLatitude;
                mAllowedYAxisUnits = rhs.mAllowedYAxisUnits;
                mDefaultYAxisUnits = rhs.mDefaultYAxisUnits;
                mLowerY = rhs.mLowerY;
                mDefaultLowerY = rhs.mDefaultLowerY;
                mLowerLongitude = rhs.mLowerLongitude;
                mDefaultLowerLongitude = rhs.mDefaultLowerLongitude;
                mUpperY = rhs.mUpperY;
                mDefaultUpperY = rhs.mDefaultUpperY;
                mUpperLongitude = rhs.mUpperLongitude;
                mDefaultUpperLongitude = rhs.mDefaultUpperLongitude;
                mAllowedZAxisUnits = rhs.mAllowedZAxisUnits;
                mDefaultZAxisUnits = rhs.mDefaultZAxisUnits;
                mLowerZ = rhs.mLowerZ;
                mDefaultLowerZ = rhs.mDefaultLowerZ;
                mUpperZ = rhs.mUpperZ;
                mDefaultUpperZ = rhs.mDefaultUpperZ;
            }
        }

        #region IProperty Support Functions
        /// <summary>
        /// Returns the stored Space itself, and its bounds have setters, so a caller that changes
        /// it changes this property's default.
        /// </summary>
        public override object Default => mDefaultSpace;

        public override Object Clone()
        {
            return new SpaceProperty(this);
        }
        /// <summary>
        /// Only another SpaceProperty can be equal. The masks, units, limits and default bounds are
        /// compared with exact == on doubles, and the default Space object itself is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            SpaceProperty spaceProp = obj as SpaceProperty;
            if (spaceProp != null)
            {
                bool isEqual = mAllowedSystems == spaceProp.mAllowedSystems;
                isEqual &= mAllowedAxes == spaceProp.mAllowedAxes;
                isEqual &= mAllowedXAxisUnits == spaceProp.mAllowedXAxisUnits;
                isEqual &= mDefaultXAxisUnits == spaceProp.mDefaultXAxisUnits;
                isEqual &= mLowerX == spaceProp.mLowerX;
                isEqual &= mDefaultLowerX == spaceProp.mDefaultLowerX;
                isEqual &= mLowerLatitude == spaceProp.mLowerLatitude;
                isEqual &= mDefaultLowerLatitude == spaceProp.mDefaultLowerLatitude;
                isEqual &= mUpperX == spaceProp.mUpperX;
                isEqual &= mDefaultUpperX == spaceProp.mDefaultUpperX;
                isEqual &= mUpperLatitude == spaceProp.mUpperLatitude;
                isEqual &= mDefaultUpperLatitude == spaceProp.mDefaultUpperLatitude;
                isEqual &= mAllowedYAxisUnits == spaceProp.mAllowedYAxisUnits;
                isEqual &= mDefaultYAxisUnits == spaceProp.mDefaultYAxisUnits;
                isEqual &= mLowerY == spaceProp.mLowerY;
                isEqual &= mDefaultLowerY == spaceProp.mDefaultLowerY;
                isEqual &= mLowerLongitude == spaceProp.mLowerLongitude;
                isEqual &= mDefaultLowerLongitude == spaceProp.mDefaultLowerLongitude;
                isEqual &= mUpperY == spaceProp.mUpperY;
                isEqual &= mDefaultUpperY == spaceProp.mDefaultUpperY;
                isEqual &= mUpperLongitude == spaceProp.mUpperLongitude;
                isEqual &= mDefaultUpperLongitude == spaceProp.mDefaultUpperLongitude;
                isEqual &= mAllowedZAxisUnits == spaceProp.mAllowedZAxisUnits;
                isEqual &= mDefaultZAxisUnits == spaceProp.mDefaultZAxisUnits;
                isEqual &= mLowerZ == spaceProp.mLowerZ;
                isEqual &= mDefaultLowerZ == spaceProp.mDefaultLowerZ;
                isEqual &= mUpperZ == spaceProp.mUpperZ;
                isEqual &= mDefaultUpperZ == spaceProp.mDefaultUpperZ;
                return isEqual;
            }
            else
                return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Checks that a Space uses an allowed system and axis count and that every bound lies
        /// within the limits, distance bounds after conversion to meters. For example, a limit of 1 km allows a
        /// bound of 900 m. Any value that is not a Space goes to IsExternalValue.
        /// </summary>
        public override Boolean IsValid(Object val)
        {
            Space space = val as Space;
            if (space != null)
            {
                // A system or axis count passes when its bits overlap the allowed mask. For a mask
                // built from Cartesian and LLA, an LLA Space passes, and an empty mask rejects
                // every Space.
                bool valid = ((int)space.CoordinateSystem & (int)mAllowedSystems) > 0;
                valid &= ((int)space.Axes & (int)mAllowedAxes) > 0;

                // Distance bounds are converted to meters; LLA degree bounds are checked as they
                // are against the latitude and longitude limits.
                bool lla = space.CoordinateSystem == SpaceCoordinates.LLA;
                // The X limits are stated in mDefaultXAxisUnits, while each bound of the Space
                // carries its own units, so both sides are brought to meters before the
                // comparison.
                double min = lla ? mLowerLatitude : UnitConverter.GetDistance(mLowerX, mDefaultXAxisUnits, DistanceUnits.Meters);
                double max = lla ? mUpperLatitude : UnitConverter.GetDistance(mUpperX, mDefaultXAxisUnits, DistanceUnits.Meters);
                double pos = lla ? space.LowerBoundX.Position : UnitConverter.GetDistance(space.LowerBoundX.Position, space.LowerBoundX.Units, DistanceUnits.Meters);
                // The range is inclusive: with min 0 and max 100, a bound of exactly 100 passes.
                // Every check runs even after one fails, because the results are combined with &=.
                valid &= (pos >= min && pos <= max);
                pos = lla ? space.UpperBoundX.Position : UnitConverter.GetDistance(space.UpperBoundX.Position, space.UpperBoundX.Units, DistanceUnits.Meters);
                valid &= (pos >= min && pos <= max);

                // Y repeats the X checks, using the longitude limits for LLA and the Y limits
                // otherwise.
                min = lla ? mLowerLongitude : UnitConverter.GetDistance(mLowerY, mDefaultYAxisUnits, DistanceUnits.Meters);
                max = lla ? mUpperLongitude : UnitConverter.GetDistance(mUpperY, mDefaultYAxisUnits, DistanceUnits.Meters);
                pos = lla ? space.LowerBoundY.Position : UnitConverter.GetDistance(space.LowerBoundY.Position, space.LowerBoundY.Units, DistanceUnits.Meters);
                valid &= (pos >= min && pos <= max);
                pos = lla ? space.UpperBoundY.Position : UnitConverter.GetDistance(space.UpperBoundY.Position, space.UpperBoundY.Units, DistanceUnits.Meters);
                valid &= (pos >= min && pos <= max);

                // Z is checked only for three-axis spaces, and always as a distance, even under
                // LLA. For example, an upper Z limit of 2 km becomes 2000 m, so a bound of 1500 m
                // passes.
                if (space.Axes == SpaceAxes.Three)
                {
                    min = UnitConverter.GetDistance(mLowerZ, mDefaultZAxisUnits, DistanceUnits.Meters);
                    max = UnitConverter.GetDistance(mUpperZ, mDefaultZAxisUnits, DistanceUnits.Meters);
                    pos = UnitConverter.GetDistance(space.LowerBoundZ.Position, space.LowerBoundZ.Units, DistanceUnits.Meters);
                    valid &= (pos >= min && pos <= max);
                    pos = UnitConverter.GetDistance(space.UpperBoundZ.Position, space.UpperBoundZ.Units, DistanceUnits.Meters);
                    valid &= (pos >= min && pos <= max);
                }
                return valid;
            }
            else
                return IsExternalValue(val);
        }

        /// <summary>
        /// Wraps IsValid(val) and, when it fails, logs one error naming the value, the owner and
        /// this property. A null logger only suppresses the message; the result is still false.
        /// </summary>
        public override Boolean IsValid(IPropertyOwner owner, Object val, ILogger logger)
        {
            bool valid = true;
            if (!IsValid(val))
            {
                valid = false;
                if (logger != null)
                    logger.LogError("Space", val.ToString() + " is not within bounds", owner, this);
            }
            return valid;
        }

        public override Object ValueToXml(Object value)
        {
            Space spaceVal = value as Space;
            if (spaceVal != null)
            {
                // System and axes are written by name into the serialized enums. Each axis records
                // one units string, taken from its upper bound, next to both positions.
                Ser::SpaceValue sv = new Ser::SpaceValue();
                sv.axes = (Ser::SpaceAxes)Enum.Parse(typeof(Ser::SpaceAxes), spaceVal.Axes.ToString(), true);
                sv.system = (Ser::SpaceCoordinates)Enum.Parse(typeof(Ser::SpaceCoordinates), spaceVal.CoordinateSystem.ToString(), true);
                sv.xmin = spaceVal.LowerBoundX.Position;
                sv.xmax = spaceVal.UpperBoundX.Position;
                sv.xunits = spaceVal.UpperBoundX.Units.ToString();
                sv.ymin = spaceVal.LowerBoundY.Position;
                sv.ymax = spaceVal.UpperBoundY.Position;
                sv.yunits = spaceVal.UpperBoundY.Units.ToString();
                // The *Specified flags follow the XmlSerializer convention, so zmin and zmax are
                // written only for three-axis values.
                if (spaceVal.Axes == SpaceAxes.Three)
                {
                    sv.zmin = spaceVal.LowerBoundZ.Position;
                    sv.zminSpecified = true;
                    sv.zmax = spaceVal.UpperBoundZ.Position;
                    sv.zmaxSpecified = true;
                    sv.zunits = spaceVal.UpperBoundZ.Units.ToString();
                }
                else
                {
                    sv.zminSpecified = false;
                    sv.zmaxSpecified = false;
                }
                return sv;
            }
            else
            {
                // Values that are not a Space are passed to the base class's conversion.
                return base.ValueToXml(value);
            }
        }

        public override  Object XmlToValue(Object xml)
        {
            Ser::SpaceValue sv = xml as Ser::SpaceValue;
            if (sv != null)
            {
                // The Space constructor rebuilds the value from the serialized fields; any other
                // input falls back to the base conversion.
                return new Space(sv);
            }
            else
            {
                return base.XmlToValue(xml);
            }
        }

        /// <summary>
        /// Folds every listed unit into one mask and parses the default unit by name, ignoring
        /// case. A null list or null value array leaves both at None. For example, a list of two
        /// units with one of them as default yields a mask of both and that default.
        /// </summary>
        private DistanceUnits GetUnits(Ser::DistanceUnits unitlist, out DistanceUnits defaultUnits)
        {
             DistanceUnits units = DistanceUnits.None;
             defaultUnits = DistanceUnits.None;
             
            if (unitlist != null && unitlist.values != null)
            {
                defaultUnits = (DistanceUnits)Enum.Parse(typeof(DistanceUnits), unitlist.@default.ToString(), true);
                foreach (Ser::DistanceUnit u in unitlist.values)
                {
                    units |= (DistanceUnits)Enum.Parse(typeof(DistanceUnits), u.ToString(), true);
                }
            }
            return units;
        }
        #endregion

        #region ISpaceProperty implementation
        public SpaceAxes AllowedAxes
        {
            get { return mAllowedAxes; }
        }

        public SpaceAxes DefaultAxes
        {
            // Read from the default Space, so this property and DefaultCoordinateSystem depend on
            // a constructor having built it.
            get { return mDefaultSpace.Axes;}
        }

        public SpaceCoordinates AllowedCoordinateSystems
        {
            get {  return mAllowedSystems; }
        }

        public SpaceCoordinates DefaultCoordinateSystem
        {
            get { return mDefaultSpace.CoordinateSystem; }
        }

        /// <summary>
        /// Any AxisId other than X, Y or Z yields None, both here and in DefaultUnits.
        /// </summary>
        public DistanceUnits AllowedUnits(AxisId axis)
        {
            switch(axis)
            {
                case AxisId.X:
                    return mAllowedXAxisUnits;
                case AxisId.Y:
                    return mAllowedYAxisUnits;
                case AxisId.Z:
                    return mAllowedZAxisUnits;
                default:
                    return DistanceUnits.None;
            }
        }

        public  DistanceUnits DefaultUnits(AxisId axis)
        {
            switch (axis)
            {
                case AxisId.X:
                    return mDefaultXAxisUnits;
                case AxisId.Y:
                    return mDefaultYAxisUnits;
                case AxisId.Z:
                    return mDefaultZAxisUnits;
                default:
                    return DistanceUnits.None;
            }
        }

        /// <summary>
        /// LLA switches X to latitude and Y to longitude, as degree Coordinates with no units; Z
        /// ignores the system, and an unknown axis yields null. For a definition with no xcoord,
        /// LowerLimit(LLA, X) gives -90.
        /// </summary>
        public Coordinate LowerLimit(SpaceCoordinates system, AxisId axis)
        {
            switch (axis)
            {
                case AxisId.X:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mLowerLatitude);
                    else
                        return new Coordinate(mLowerX, mDefaultXAxisUnits);
                case AxisId.Y:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mLowerLongitude);
                    else
                        return new Coordinate(mLowerY, mDefaultYAxisUnits);
                case AxisId.Z:
                    return new Coordinate(mLowerZ, mDefaultZAxisUnits);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Mirrors LowerLimit but reads the default bounds. For a definition-built property with no
        /// xcoord, LowerDefault(Cartesian, X) gives -1 in the X default units.
        /// </summary>
        public Coordinate LowerDefault(SpaceCoordinates system, AxisId axis)
        {
            switch (axis)
            {
                case AxisId.X:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mDefaultLowerLatitude);
                    else
                        return new Coordinate(mDefaultLowerX, mDefaultXAxisUnits);
                case AxisId.Y:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mDefaultLowerLongitude);
                    else
                        return new Coordinate(mDefaultLowerY, mDefaultYAxisUnits);
                case AxisId.Z:
                    return new Coordinate(mDefaultLowerZ, mDefaultZAxisUnits);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same axis and system mapping as LowerLimit for the upper limits; a missing
        /// ycoord makes UpperLimit(LLA, Y) return 180.
        /// </summary>
        public Coordinate UpperLimit(SpaceCoordinates system, AxisId axis)
        {
            switch (axis)
            {
                case AxisId.X:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mUpperLatitude);
                    else
                        return new Coordinate(mUpperX, mDefaultXAxisUnits);
                case AxisId.Y:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mUpperLongitude);
                    else
                        return new Coordinate(mUpperY, mDefaultYAxisUnits);
                case AxisId.Z:
                    return new Coordinate(mUpperZ, mDefaultZAxisUnits);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Upper counterpart of LowerDefault. Each call returns a new Coordinate built from stored
        /// doubles, so changing it leaves this property untouched.
        /// </summary>
        public Coordinate UpperDefault(SpaceCoordinates system, AxisId axis)
        {
            switch (axis)
            {
                case AxisId.X:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mDefaultUpperLatitude);
                    else
                        return new Coordinate(mDefaultUpperX, mDefaultXAxisUnits);
                case AxisId.Y:
                    if (system == SpaceCoordinates.LLA)
                        return new Coordinate(mDefaultUpperLongitude);
                    else
                        return new Coordinate(mDefaultUpperY, mDefaultYAxisUnits);
                case AxisId.Z:
                    return new Coordinate(mDefaultUpperZ, mDefaultZAxisUnits);
                default:
                    return null;
            }
        }
        #endregion
    }

}
