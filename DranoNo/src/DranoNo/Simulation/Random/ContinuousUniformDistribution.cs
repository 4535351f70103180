namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Continuous uniform distribution over [Minimum, Maximum).
    /// </summary>
    public class ContinuousUniformDistribution : RandDistribution
    {
        /// <summary>
        /// Uniform distribution between min and max drawing from the given generator.
        /// </summary>
        public ContinuousUniformDistribution(double min, double max, IRandGenerator generator)
            : base(min, max, generator)
        {
        }

        /// <inheritdoc/>
        public override double Mean
        {
            get { return (Minimum + Maximum) / 2.0; }
        }

        /// <inheritdoc/>
        public override double Median
        {
            get { return Mean; }
        }

        /// <inheritdoc/>
        public override double[] Mode
        {
            get { return new double[0]; }
        }

        /// <inheritdoc/>
        public override double Variance
        {
            get { return (Maximum - Minimum) * (Maximum - Minimum) / 12.0; }
        }

        /// <inheritdoc/>
        public override double NextDouble()
        {
            return Minimum + Generator.NextDouble() * (Maximum - Minimum);
        }
    }
}
