using System;

namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Shared part of the seeded generators: every draw is derived from the 32-bit words of
    /// NextUInt, and Reset re-seeds with the original seed so the same draws repeat.
    /// </summary>
    public abstract class RandGenerator : IRandGenerator
    {
        private const double mToUnit = 1.0 / 4294967296.0;
        private readonly int mSeed;

        /// <summary>
        /// Seeds the generator; the seed is kept for Reset.
        /// </summary>
        protected RandGenerator(int seed)
        {
            mSeed = seed;
        }

        /// <summary>
        /// Seed used at construction and by Reset.
        /// </summary>
        protected int Seed
        {
            get { return mSeed; }
        }

        /// <summary>
        /// Puts the generator state back to the one the seed gives.
        /// </summary>
        protected abstract void Init(int seed);

        /// <summary>
        /// Returns the next 32 random bits.
        /// </summary>
        protected abstract uint NextUInt();

        /// <summary>
        /// Seeded generators can always replay their draws.
        /// </summary>
        public bool CanReset
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a value from 0 to Int32.MaxValue - 1.
        /// </summary>
        public int Next()
        {
            int val;
            while ((val = (int)(NextUInt() >> 1)) == int.MaxValue)
            {
            }
            return val;
        }

        /// <summary>
        /// Returns a value from 0 to maxValue - 1 (0 when maxValue is 0).
        /// </summary>
        public int Next(int maxValue)
        {
            if (maxValue < 0)
                throw new ArgumentOutOfRangeException("maxValue");
            return (int)(NextDouble() * maxValue);
        }

        /// <summary>
        /// Returns a value from minValue to maxValue - 1 (minValue when they are equal).
        /// </summary>
        public int Next(int minValue, int maxValue)
        {
            if (minValue > maxValue)
                throw new ArgumentOutOfRangeException("maxValue");
            return minValue + (int)(NextDouble() * ((long)maxValue - minValue));
        }

        /// <summary>
        /// Returns true or false with equal chance.
        /// </summary>
        public bool NextBoolean()
        {
            return (NextUInt() & 0x80000000u) != 0;
        }

        /// <summary>
        /// Fills the buffer with random bytes.
        /// </summary>
        public void NextBytes(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = (byte)(NextUInt() >> 24);
        }

        /// <summary>
        /// Returns a value in [0, 1).
        /// </summary>
        public double NextDouble()
        {
            return NextUInt() * mToUnit;
        }

        /// <summary>
        /// Returns a value in [0, maxValue).
        /// </summary>
        public double NextDouble(double maxValue)
        {
            if (maxValue < 0.0)
                throw new ArgumentOutOfRangeException("maxValue");
            return NextDouble() * maxValue;
        }

        /// <summary>
        /// Returns a value in [minValue, maxValue).
        /// </summary>
        public double NextDouble(double minValue, double maxValue)
        {
            if (minValue > maxValue)
                throw new ArgumentOutOfRangeException("maxValue");
            return minValue + NextDouble() * (maxValue - minValue);
        }

        /// <summary>
        /// Re-seeds with the original seed, so the draws repeat from the start.
        /// </summary>
        public bool Reset()
        {
            Init(mSeed);
            return true;
        }
    }
}
