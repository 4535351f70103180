namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Discrete uniform distribution over the integers Minimum to Maximum, both included.
    /// </summary>
    public class DiscreteUniformDistribution : RandDistribution
    {
        /// <summary>
        /// Uniform distribution over min..max (inclusive) drawing from the given generator.
        /// </summary>
        public DiscreteUniformDistribution(int min, int max, IRandGenerator generator)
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
            get
            {
                double n = Maximum - Minimum + 1.0;
                return (n * n - 1.0) / 12.0;
            }
        }

        /// <summary>
        /// Draws the next integer in Minimum..Maximum.
        /// </summary>
        public int Next()
        {
            int min = (int)Minimum;
            return min + Generator.Next((int)Maximum - min + 1);
        }

        /// <inheritdoc/>
        public override double NextDouble()
        {
            return Next();
        }
    }
}
