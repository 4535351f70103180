using System;

namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Shared part of the distributions: the generator that feeds them and the bounds
    /// [Minimum, Maximum] their draws are kept in.
    /// </summary>
    public abstract class RandDistribution : IDistribution
    {
        private IRandGenerator mGenerator;
        private double mMinimum;
        private double mMaximum;

        /// <summary>
        /// Builds the distribution on the given generator and bounds.
        /// </summary>
        protected RandDistribution(double minimum, double maximum, IRandGenerator generator)
        {
            mMinimum = minimum;
            mMaximum = maximum;
            mGenerator = generator ?? new MT19937Generator();
        }

        /// <summary>
        /// True when the generator can replay its draws.
        /// </summary>
        public bool CanReset
        {
            get { return mGenerator.CanReset; }
        }

        /// <summary>
        /// Upper bound of the draws.
        /// </summary>
        public double Maximum
        {
            get { return mMaximum; }
            set { mMaximum = value; }
        }

        /// <summary>
        /// Lower bound of the draws.
        /// </summary>
        public double Minimum
        {
            get { return mMinimum; }
            set { mMinimum = value; }
        }

        /// <summary>
        /// Mean of the distribution.
        /// </summary>
        public abstract double Mean { get; }

        /// <summary>
        /// Median of the distribution.
        /// </summary>
        public abstract double Median { get; }

        /// <summary>
        /// Mode(s) of the distribution.
        /// </summary>
        public abstract double[] Mode { get; }

        /// <summary>
        /// Variance of the distribution.
        /// </summary>
        public abstract double Variance { get; }

        /// <summary>
        /// Draws the next value.
        /// </summary>
        public abstract double NextDouble();

        /// <summary>
        /// Resets the generator, so the draws repeat.
        /// </summary>
        public bool Reset()
        {
            return mGenerator.Reset();
        }

        /// <summary>
        /// Random source that feeds the distribution.
        /// </summary>
        public IRandGenerator Generator
        {
            get { return mGenerator; }
            set { mGenerator = value; }
        }

        /// <summary>
        /// Keeps a value inside [Minimum, Maximum].
        /// </summary>
        protected double Clamp(double value)
        {
            return Math.Max(mMinimum, Math.Min(mMaximum, value));
        }
    }
}
