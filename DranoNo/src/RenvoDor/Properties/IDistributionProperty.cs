using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a statistical distribution with up to three parameters.
    /// </summary>
    public interface IDistributionProperty : IMetaProperty
    {
        /// <summary>The distribution types that may be chosen.</summary>
        DistributionTypes SupportedTypes { get; }

        /// <summary>Gets the default alpha, beta and gamma of a distribution type.</summary>
        Triplet<double, double, double> GetDefaultValues(DistributionTypes type);

        /// <summary>Gets the lower (First) and upper (Second) limits of the values drawn from a
        /// distribution type, or null when they are not limited.</summary>
        DoublePair GetValueLimits(DistributionTypes type);
    }
}
