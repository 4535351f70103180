using System;

namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Normal (Gaussian) distribution with mean Mu and standard deviation Sigma; draws by the
    /// polar Box-Muller method and kept within [Minimum, Maximum] (unbounded by default).
    /// </summary>
    public class NormalDistribution : RandDistribution
    {
        private readonly double mMu;
        private readonly double mSigma;

        /// <summary>
        /// Normal distribution N(mu, sigma) drawing from the given generator.
        /// </summary>
        public NormalDistribution(double mu, double sigma, IRandGenerator generator)
            : base(double.NegativeInfinity, double.PositiveInfinity, generator)
        {
            mMu = mu;
            mSigma = sigma;
        }

        /// <summary>
        /// Standard deviation.
        /// </summary>
        public double Sigma
        {
            get { return mSigma; }
        }

        /// <inheritdoc/>
        public override double Mean
        {
            get { return mMu; }
        }

        /// <inheritdoc/>
        public override double Median
        {
            get { return mMu; }
        }

        /// <inheritdoc/>
        public override double[] Mode
        {
            get { return new double[] { mMu }; }
        }

        /// <inheritdoc/>
        public override double Variance
        {
            get { return mSigma * mSigma; }
        }

        /// <inheritdoc/>
        public override double NextDouble()
        {
            // One value per pair of uniform draws, so a reset generator repeats the same values.
            double u, v, s;
            do
            {
                u = 2.0 * Generator.NextDouble() - 1.0;
                v = 2.0 * Generator.NextDouble() - 1.0;
                s = u * u + v * v;
            }
            while (s >= 1.0 || s == 0.0);
            double z = u * Math.Sqrt(-2.0 * Math.Log(s) / s);
            return Clamp(mMu + mSigma * z);
        }
    }
}
