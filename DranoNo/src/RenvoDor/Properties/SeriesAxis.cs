using System;
using System.Collections.Generic;
using System.Globalization;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// One numeric axis of a series property (matrix, time series, table function), read from a
    /// saved NumericAxis: description, bounds, step, precision, units and default values.
    /// </summary>
    internal sealed class SeriesAxis
    {
        public double Lower;
        public double Upper;
        public double Step;
        public int Precision;
        public string Description;
        public UnitsInfo UnitInfo;
        public double[] Values;

        /// <summary>
        /// A null axis leaves every field at zero or null; a missing precision is 0.
        /// </summary>
        public SeriesAxis(Ser::NumericAxis axis)
        {
            if (axis != null)
            {
                Lower = axis.lower;
                Upper = axis.upper;
                Step = axis.step;
                if (axis.precision != null)
                    Precision = int.Parse(axis.precision, CultureInfo.InvariantCulture);
                Description = axis.description;
                if (axis.units != null)
                    UnitInfo = new UnitsInfo(axis.units);
                if (axis.values != null)
                    Values = axis.values.num;
            }
        }

        public SeriesAxis(SeriesAxis rhs)
        {
            Lower = rhs.Lower;
            Upper = rhs.Upper;
            Step = rhs.Step;
            Precision = rhs.Precision;
            Description = rhs.Description;
            if (rhs.UnitInfo != null)
                UnitInfo = new UnitsInfo(rhs.UnitInfo);
            Values = rhs.Values;
        }

        /// <summary>Names of the allowed units; empty when the axis has none.</summary>
        public IList<string> Units
        {
            get { return (UnitInfo != null) ? UnitInfo.Units : new List<string>(); }
        }

        /// <summary>Name of the default unit, or an empty string.</summary>
        public string DefaultUnit
        {
            get { return (UnitInfo != null) ? UnitInfo.DefaultUnit : string.Empty; }
        }

        /// <summary>An empty unit, or one of the allowed units.</summary>
        public bool IsValidUnit(string unit)
        {
            return string.IsNullOrEmpty(unit) || Units.Contains(unit);
        }

        /// <summary>True if the value lies within the inclusive bounds.</summary>
        public bool Contains(double value)
        {
            return value >= Lower && value <= Upper;
        }

        /// <summary>Number of default points: both axes must list the same number of values.</summary>
        public static int DefaultCount(SeriesAxis x, SeriesAxis y)
        {
            return (x.Values != null && y.Values != null && x.Values.Length == y.Values.Length) ? x.Values.Length : 0;
        }

        /// <summary>Saved form of one axis of a value.</summary>
        public static Ser::NumericValues ToXml(double[] num, string units)
        {
            Ser::NumericValues xml = new Ser::NumericValues();
            xml.num = num;
            xml.units = units;
            return xml;
        }

        /// <summary>Number of points of a saved value: both axes must hold the same count.</summary>
        public static int XmlCount(Ser::SeriesValue xml)
        {
            if (xml.first != null && xml.second != null && xml.first.num != null && xml.second.num != null &&
                xml.first.num.Length == xml.second.num.Length)
                return xml.first.num.Length;
            return 0;
        }
    }
}
