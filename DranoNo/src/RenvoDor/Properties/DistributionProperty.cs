using System;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a Value.Distribution of one of the supported types. The static
    /// tables give, per distribution type in the declaration order of DistributionTypes, the
    /// bounds and defaults of its parameters and their labels.
    /// </summary>
    public sealed class DistributionProperty : MetaProperty, IDistributionProperty
    {
        /// <summary>
        /// One row per DistributionTypes member: alpha min, max, default, beta min, max, default,
        /// gamma min, max, default. Uniform types take (minimum, maximum), Normal takes (mean,
        /// standard deviation).
        /// </summary>
        public static double[][] Bounds = new double[][]
        {
            new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 0 },
            new double[] { double.MinValue, double.MaxValue, 0, double.MinValue, double.MaxValue, 1, 0, 0, 0 },
            new double[] { int.MinValue, int.MaxValue, 0, int.MinValue, int.MaxValue, 1, 0, 0, 0 },
            new double[] { double.MinValue, double.MaxValue, 0, 0, double.MaxValue, 1, 0, 0, 0 },
        };

        /// <summary>
        /// Names of the parameters each distribution type uses, in the row order of Bounds.
        /// </summary>
        public static string[][] Labels = new string[][]
        {
            new string[0],
            new string[] { "Minimum", "Maximum" },
            new string[] { "Minimum", "Maximum" },
            new string[] { "Mean", "Std. Deviation" },
        };

        private DistributionTypes mSupported;
        private DistributionTypes mDefaultType;
        private DoublePair mLimits;

        /// <summary>
        /// Builds the property from its saved definition. A default type that is not supported
        /// gives None; a limit given on one side only leaves the other side open.
        /// </summary>
        public DistributionProperty(Ser::DistributionProperty definition)
            : base(definition)
        {
            Type = PropertyType.Distribution;
            if (definition != null)
            {
                mSupported = BrixFactory.GetDistribution(definition.types);
                mDefaultType = (DistributionTypes)Enum.Parse(typeof(DistributionTypes), definition.@default.ToString(), true);
                if ((mSupported & mDefaultType) == 0)
                    mDefaultType = DistributionTypes.None;
                if (definition.lowerSpecified || definition.upperSpecified)
                    mLimits = new DoublePair(definition.lowerSpecified ? definition.lower : double.MinValue,
                        definition.upperSpecified ? definition.upper : double.MaxValue);
            }
        }

        private DistributionProperty(DistributionProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mSupported = rhs.mSupported;
                mDefaultType = rhs.mDefaultType;
                if (rhs.mLimits != null)
                    mLimits = new DoublePair(rhs.mLimits.First, rhs.mLimits.Second);
            }
        }

        /// <summary>
        /// Number of parameters (0 to 3) a distribution type uses.
        /// </summary>
        public static int GetValueCount(DistributionTypes type)
        {
            int row = GetRow(type);
            return (row < Labels.Length) ? Labels[row].Length : 0;
        }

        // Row of a type in Bounds and Labels: its position in the declaration order.
        private static int GetRow(DistributionTypes type)
        {
            return Array.IndexOf(Enum.GetValues(typeof(DistributionTypes)), type);
        }

        /// <summary>
        /// A new distribution of the default type with that type's default parameters.
        /// </summary>
        public override object Default
        {
            get
            {
                Triplet<double, double, double> values = GetDefaultValues(mDefaultType);
                return new Distribution(mDefaultType, values.First, values.Second, values.Third);
            }
        }

        public DistributionTypes SupportedTypes
        {
            get { return mSupported; }
        }

        /// <summary>
        /// The default alpha, beta and gamma of a type (zeros for an unknown type).
        /// </summary>
        public Triplet<double, double, double> GetDefaultValues(DistributionTypes type)
        {
            int row = GetRow(type);
            if (row < 0)
                return new Triplet<double, double, double>(0, 0, 0);
            return new Triplet<double, double, double>(Bounds[row][2], Bounds[row][5], Bounds[row][8]);
        }

        /// <summary>
        /// The limits of the drawn values for a supported type, or null when there are none.
        /// </summary>
        public DoublePair GetValueLimits(DistributionTypes type)
        {
            if ((mSupported & type) == 0)
                return null;
            return mLimits;
        }

        /// <summary>
        /// A distribution is valid when its type is None or supported and each parameter it uses
        /// lies within the bounds of that type.
        /// </summary>
        public override bool IsValid(object val)
        {
            Distribution d = val as Distribution;
            if (d != null)
            {
                if (d.DistributionType == DistributionTypes.None)
                    return true;
                int row = GetRow(d.DistributionType);
                if (row < 0 || (mSupported & d.DistributionType) == 0)
                    return false;
                double[] p = new double[] { d.Alpha, d.Beta, d.Gamma };
                int count = GetValueCount(d.DistributionType);
                for (int i = 0; i < count; i++)
                {
                    if (p[i] < Bounds[row][3 * i] || p[i] > Bounds[row][3 * i + 1])
                        return false;
                }
                return true;
            }
            return IsExternalValue(val);
        }

        /// <summary>
        /// Writes the type (left out for None) and the three parameters.
        /// </summary>
        public override object ValueToXml(object value)
        {
            Distribution d = value as Distribution;
            if (d != null)
            {
                Ser::DistributionValue xml = new Ser::DistributionValue();
                if (d.DistributionType != DistributionTypes.None)
                {
                    xml.type = (Ser::DistributionType)Enum.Parse(typeof(Ser::DistributionType), d.DistributionType.ToString(), true);
                    xml.typeSpecified = true;
                }
                xml.alpha = d.Alpha;
                xml.beta = d.Beta;
                xml.gamma = d.Gamma;
                return xml;
            }
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            Ser::DistributionValue val = xml as Ser::DistributionValue;
            if (val != null)
            {
                DistributionTypes type = DistributionTypes.None;
                if (val.typeSpecified)
                    type = (DistributionTypes)Enum.Parse(typeof(DistributionTypes), val.type.ToString(), true);
                return new Distribution(type, val.alpha, val.beta, val.gamma);
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new DistributionProperty(this);
        }

        public override bool Equals(object obj)
        {
            IDistributionProperty dp = obj as IDistributionProperty;
            if (dp != null)
                return base.Equals(obj) && mSupported == dp.SupportedTypes && object.Equals(Default, dp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
