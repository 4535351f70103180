namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Additive lagged Fibonacci generator: x(n) = x(n-24) + x(n-55) mod 2^32.
    /// </summary>
    public class ALFGenerator : RandGenerator
    {
        private const int LongLag = 55;
        private const int ShortLag = 24;
        private readonly uint[] mLags = new uint[LongLag];
        private int mIndex;

        /// <summary>
        /// Seeds with the given value; the same seed gives the same draws.
        /// </summary>
        public ALFGenerator(int seed)
            : base(seed)
        {
            Init(seed);
        }

        /// <summary>
        /// Fills the lag table from the seed with a linear congruential sequence.
        /// </summary>
        protected override void Init(int seed)
        {
            uint s = (uint)seed;
            for (int i = 0; i < LongLag; i++)
            {
                s = 1664525u * s + 1013904223u;
                mLags[i] = s;
            }
            // at least one odd entry keeps the low bits from staying even
            mLags[0] |= 1u;
            mIndex = 0;
        }

        /// <summary>
        /// Returns the next sum of the two lagged values.
        /// </summary>
        protected override uint NextUInt()
        {
            int j = mIndex - ShortLag;
            if (j < 0)
                j += LongLag;
            uint val = unchecked(mLags[mIndex] + mLags[j]);
            mLags[mIndex] = val;
            mIndex = (mIndex + 1) % LongLag;
            return val;
        }
    }
}
