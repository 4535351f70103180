using System;

using RenvoDor.Properties;

namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Builds the sampler for a distribution described by a property value (alpha, beta as
    /// mean and sigma for Normal, as lower and upper bound for the uniform ones).
    /// </summary>
    public static class Distribution
    {
        /// <summary>
        /// Returns the sampler for the described distribution, or null for None.
        /// </summary>
        public static IDistribution GetIDistribution(global::RenvoDor.Properties.Value.Distribution dist, IRandGenerator generator)
        {
            if (dist == null)
                return null;
            switch (dist.DistributionType)
            {
                case DistributionTypes.Normal:
                    return new NormalDistribution(dist.Alpha, dist.Beta, generator);
                case DistributionTypes.ContinuousUniform:
                    return new ContinuousUniformDistribution(dist.Alpha, dist.Beta, generator);
                case DistributionTypes.DiscreteUniform:
                    return new DiscreteUniformDistribution((int)Math.Round(dist.Alpha), (int)Math.Round(dist.Beta), generator);
            }
            return null;
        }

        /// <summary>
        /// As GetIDistribution, with the draws kept within [min, max].
        /// </summary>
        public static IDistribution GetIDistribution(global::RenvoDor.Properties.Value.Distribution dist, double min, double max, IRandGenerator generator)
        {
            IDistribution idist = GetIDistribution(dist, generator);
            if (idist != null)
            {
                idist.Minimum = Math.Max(idist.Minimum, min);
                idist.Maximum = Math.Min(idist.Maximum, max);
            }
            return idist;
        }
    }
}
