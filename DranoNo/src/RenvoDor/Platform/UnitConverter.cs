/*
 * Static helpers for converting distance, time, speed and angle values, and for moving between
 * intensity and decibels. Each quantity has a private table of scale factors relative to one
 * reference unit, and the public method multiplies and divides by two entries. Distance factors
 * count meters per unit, so it multiplies by the original factor. Time and speed factors count
 * units per reference unit, so they multiply by the new factor. An enum value missing from a table
 * gets factor 0: as a divisor it throws DivideByZeroException, as a multiplier it gives 0.
 */
using System;
using RenvoDor.Properties;

namespace RenvoDor.Platform
{
    /// <summary>
    /// A utility class to make appropriate unit conversions.
    /// </summary>
    public static class UnitConverter
    {
        #region Distance

        /// <summary>
        /// Example: 3 Feet to Inches gives 3 * 0.3048 / 0.0254 = 36.
        /// </summary>
        public static double GetDistance(double value, DistanceUnits origUnits, DistanceUnits newUnits)
        {
            double origScale = DistanceScaleFactor(origUnits);
            double newScale = DistanceScaleFactor(newUnits);

            // Only the divisor is checked here, so an unmapped original unit silently yields 0
            // rather than throwing.
            if (newScale != 0)
                return value * origScale / newScale;
            else
                throw new DivideByZeroException();
        }


        //  This seems like it does the same as the method above, but it does not discard the .Position
        public static Properties.Value.Coordinate GetCoordinate(Properties.Value.Coordinate coord, DistanceUnits newUnits)
        {
            // The result carries newUnits. For example, Coordinate(2, Kilometers) converted to
            // Meters gives position 2000 with units Meters.
            double origScale = DistanceScaleFactor(coord.Units);
            double newScale = DistanceScaleFactor(newUnits);

            if (newScale != 0)
                return (new Properties.Value.Coordinate(coord.Position * origScale / newScale, newUnits));
            else
                throw new DivideByZeroException();
        }



        /// <summary>
        /// The factor is meters per unit. None is treated as meters, and any unlisted value leaves
        /// 0.
        /// </summary>
        private static double DistanceScaleFactor(DistanceUnits units)
        {
            double scale = 0.0;

            switch (units)
            {
                case DistanceUnits.None:
                    scale = 1.0;
                    break;
                case DistanceUnits.Picometers:
                    scale = Math.Pow(10.0, -12.0);
                    break;
                case DistanceUnits.Angstromes:
                    scale = Math.Pow(10.0, -10.0);
                    break;
                case DistanceUnits.Nanometers:
                    scale = Math.Pow(10.0, -9.0);
                    break;
                case DistanceUnits.Micrometers:
                    scale = Math.Pow(10.0, -6.0);
                    break;
                case DistanceUnits.Millimeters:
                    scale = Math.Pow(10.0, -3.0);
                    break;
                case DistanceUnits.Centimeters:
                    scale = Math.Pow(10.0, -2.0);
                    break;
                case DistanceUnits.Decimeters:
                    scale = Math.Pow(10.0, -1.0);
                    break;
                case DistanceUnits.Meters:
                    scale = Math.Pow(10.0, 0.0);
                    break;
                case DistanceUnits.Hectometers:
                    scale = Math.Pow(10.0, 2.0);
                    break;
                case DistanceUnits.Kilometers:
                    scale = Math.Pow(10.0, 3.0);
                    break;
                case DistanceUnits.Megameters:
                    scale = Math.Pow(10.0, 6.0);
                    break;
                case DistanceUnits.Gigameters:
                    scale = Math.Pow(10.0, 9.0);
                    break;
                case DistanceUnits.Inches:
                    scale = 0.0254;
                    break;
                case DistanceUnits.Feet:
                    scale = 0.3048;
                    break;
                case DistanceUnits.Yards:
                    scale = 0.9144;
                    break;
                case DistanceUnits.Miles:
                    scale = 1609.344;
                    break;
                case DistanceUnits.NauticalMiles:
                    scale = 1852.0;
                    break;
            }
            return scale;
        }
        #endregion


        #region Time

        /// <summary>
        /// Factors count units per day, so the new factor multiplies. Example: 2 Hours to Minutes
        /// gives 2 * 1440 / 24 = 120.
        /// </summary>
        public static double GetTime(double value, TimeScales origUnits, TimeScales newUnits)
        {
            double newScale = TimeScaleFactor(newUnits);
            double origScale = TimeScaleFactor(origUnits);

            // Here the original factor is the divisor, so it is the one tested.
            if (origScale != 0)
                return value * newScale / origScale;
            else
                throw new DivideByZeroException();
        }


        public static double GetTime(Properties.Value.TimeValue value, TimeScales newUnits)
        {
            return GetTime(value.Value, value.Scale, newUnits);
        }

        /// <summary>
        /// Every factor is how many of the unit make one day, which makes Days the reference at
        /// 1.0.
        /// </summary>
        private static double TimeScaleFactor(TimeScales scale)
        {
            double result = 0.0;

            switch (scale)
            {
                case TimeScales.Milliseconds:
                    result = 86400e3;   // 24 hr/day, 60 min/hr, 60 sec/min, 1000 ms/sec
                    break;
                case TimeScales.Seconds:
                    result = 86400.0;   // 24 hr/day, 60 min/hr, 60 sec/min
                    break;
                case TimeScales.Minutes:
                    result = 1440.0;    // 24 hr/day, 60 min/hr
                    break;
                case TimeScales.Hours:
                    result = 24.0;      // 24 hr/day
                    break;
                case TimeScales.Days:
                    result = 1.0;
                    break;
                case TimeScales.Weeks:
                    // From Weeks on, the factors are rounded decimal fractions, so conversions
                    // involving them are approximate in the last digits.
                    result = 0.142857143;
                    break;
                case TimeScales.Months:
                    result = 0.0328549112;
                    break;
                case TimeScales.Years:
                    result = 0.00273790926;
                    break;
                case TimeScales.Decades:
                    result = 0.000273790926;
                    break;
            }

            return result;
        }
        #endregion


        #region Speed

        /// <summary>
        /// Factors count units per one MPH. Example: 60 MPH to KPH gives 60 * 1.609344 / 1 =
        /// 96.56064, and 10 MPS to MPH gives 10 * 1 / 0.44704 ≈ 22.37.
        /// </summary>
        public static double GetSpeed(double value, SpeedUnits origUnits, SpeedUnits newUnits)
        {
            double newScale = SpeedScaleFactor(newUnits);
            double origScale = SpeedScaleFactor(origUnits);

            if (origScale != 0)
                return value * newScale / origScale;
            else
                throw new DivideByZeroException();
        }


        private static double SpeedScaleFactor(SpeedUnits units)
        {
            double result = 0.0;

            switch (units)
            {
                case SpeedUnits.CPS:
                    result = 44.704;
                    break;
                case SpeedUnits.FPS:
                    result = 1.46666666666667;
                    break;
                case SpeedUnits.Knots:
                    result = 0.8689762419006479;
                    break;
                case SpeedUnits.KPH:
                    result = 1.609344;
                    break;
                case SpeedUnits.MPH:
                    // MPH is the reference unit with factor 1.0; every other entry is scaled
                    // against it.
                    result = 1.0;
                    break;
                case SpeedUnits.MPS:
                    result = 0.44704;
                    break;
            }

            return result;
        }
        #endregion


        #region Decibels

        /// <summary>
        /// Converts a value in intensity to decibels.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double dB(double value)
        {
            // Example: 100 gives 20. Math.Log10 returns negative infinity for 0 and NaN for a
            // negative value.
            return 10.0 * Math.Log10(value);
        }


        /// <summary>
        /// Converts a value in decibels to intensity.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double idB(double value)
        {
            // This is the inverse of dB: 20 gives 100, and 0 gives 1.
            return Math.Pow(10.0, value / 10.0);
        }
        #endregion


        #region Angle

        /// <summary>
        /// Converts through decimal degrees. DMS input is decoded and other units are multiplied by
        /// degrees per unit; then the result is encoded to DMS or divided by the target factor.
        /// Example: Math.PI Radians to DD gives PI * 57.29578 = 180.
        /// </summary>
        public static double ConvertAngle(double angle, AngleUnits origUnits, AngleUnits newUnits)
        {
            double result = angle;

            if (origUnits == AngleUnits.DMS)
            {
                result = DMSToDeg(angle);
            }
            else
            {
                result = angle * AngleConversionFactor(origUnits);
            }

            if (newUnits == AngleUnits.DMS)
            {
                result = DegToDMS(result);
            }
            else
            {
                // An unmapped target unit has factor 0, and double division by 0 gives infinity or
                // NaN here rather than an exception.
                result /= AngleConversionFactor(newUnits);
            }

            return result;
        }


        /// <summary>
        /// The factor is degrees per unit, and an unlisted value gives 0.
        /// </summary>
        private static double AngleConversionFactor(AngleUnits units)
        {
            double result = 0.0;

            switch (units)
            {
                case AngleUnits.DD:
                    result = 1.0;
                    break;
                case AngleUnits.DMS:
                    result = 10.0;
                    break;
                case AngleUnits.Radians:
                    result = 360.0 / (2.0 * Math.PI);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Converts a value in degrees to degree-minute-second (DMS) format.
        /// </summary>
        /// <param name="degrees">Angle in degrees.</param>
        /// <returns>Angle in DMS format.</returns>
        private static double DegToDMS(double degrees)
        {
            // Store sign
            int sign;
            if (degrees == 0)
            {
                sign = 1;
            }
            else
            {
                // Dividing the magnitude by the value gives +1 or -1. Zero is handled separately
                // because 0/0 would be NaN.
                sign = (int)(Math.Abs(degrees) / degrees);
            }
            double angle = Math.Abs(degrees);

            // DMS is packed as D.MMSS. Dividing by 0.999999 before Floor lets a value a hair under
            // a whole number count as that number. Example: 30.5125 degrees gives degs 30.
            double degs = Math.Floor(angle / 0.999999);
            // For 30.5125 this gives floor(30.75) / 100 = 0.30. Math.Max stops minutes from going
            // negative when the nudge above rounded degrees up.
            double mins = Math.Max(Math.Floor((angle - degs) * 60d / 0.999999) / 100d, 0d);
            // These are the leftover minutes turned into seconds and scaled into the fourth and
            // fifth decimals. For 30.5125 this is (30.75 - 30) * 60 / 10000 = 0.0045, so the
            // result is 30.3045.
            double secs = ((angle - degs) * 60 - mins * 100) * 60 / 10000;
            var d = degs + mins + secs;
            return d * sign;
        }


        /// <summary>
        /// Converts a value in DMS format to degrees.
        /// </summary>
        /// <param name="dms">Angle in DMS format.</param>
        /// <returns>Angle in degrees.</returns>
        private static double DMSToDeg(double dms)
        {
            // Store sign
            int sign;
            if (dms == 0)
            {
                sign = 1;
            }
            else
            {
                sign = (int)(Math.Abs(dms) / dms);
            }
            double dmsAbs = Math.Abs(dms);

            double degrees = Math.Floor(dmsAbs);
            // The factors slightly above 100 and 10000 lift binary rounding errors over the floor.
            // For 30.3045, minutes is 30 and seconds is 45.
            double minutes = Math.Floor((dmsAbs - degrees) * 100.00001);
            double seconds = Math.Floor((dmsAbs - degrees - minutes / 100.0) * 10000.00001);
            // Whatever digits remain below seconds are kept as hundredths of a second.
            double dec = Math.Abs(dmsAbs - degrees - minutes / 100.0 - seconds / 10000.0) * 1000000.00001;
            // For 30.3045 this gives 30 + 30/60 + 45/3600 = 30.5125 degrees.
            double angle = degrees + minutes / 60.0 + (seconds + (dec / 100.0)) / 3600.0;

            return angle * sign;
        }


        /// <summary>
        /// Ensures angle is within valid range.  The angle returned is always
        /// greater than or equal to the base angle, but less than or equal
        /// to the base angle plus 2PI.
        /// </summary>
        /// <param name="angle">Angle to normalize.</param>
        /// <param name="angleBase">Starting base angle.</param>
        /// <returns>The normalized angle.</returns>
        public static double NormalizeAngle(double angle, double angleBase)
        {
            // The angle is shifted by whole turns until it lies between angleBase and angleBase +
            // 2PI, both ends included. Example: -PI/2 with base 0 becomes 3PI/2. The number of
            // passes grows with the distance from that range.
            double sweep = 2.0 * Math.PI;
            double angleMax = angleBase + sweep;

            while (angle < angleBase)
            {
                angle += sweep;
            }
            while (angle > angleMax)
            {
                angle -= sweep;
            }

            return angle;
        }


        /// <summary>
        /// Returns the shorter signed sweep from a1 to a2, in the range -PI to PI. Example: a1 = 0
        /// and a2 = 3PI/2 gives -PI/2, while swapping them gives +PI/2.
        /// </summary>
        public static double NormalizeArc(double a1, double a2)
        {
            double sweep = 2.0 * Math.PI;
            double arc = Math.Abs(a2 - a1);
            double sign = 1.0;
            // When the arc is zero, the sign stays 1.0, which avoids the 0/0 that would give NaN.
            if (arc > 0.0)
            {
                sign = (a2 - a1) / arc;
            }
            while (arc > Math.PI)
            {
                arc -= sweep;
            }

            return sign * arc;
        }
        #endregion
    }
}
