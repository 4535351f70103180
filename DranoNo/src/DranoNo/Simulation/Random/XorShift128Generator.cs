namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Marsaglia's xorshift generator with 128 bits of state, period 2^128 - 1.
    /// </summary>
    public class XorShift128Generator : RandGenerator
    {
        private uint mX, mY, mZ, mW;

        /// <summary>
        /// Seeds with the given value; the same seed gives the same draws.
        /// </summary>
        public XorShift128Generator(int seed)
            : base(seed)
        {
            Init(seed);
        }

        /// <summary>
        /// Sets the state from the seed (the state is never all zero).
        /// </summary>
        protected override void Init(int seed)
        {
            mX = (uint)seed;
            mY = 362436069u;
            mZ = 521288629u;
            mW = 88675123u;
        }

        /// <summary>
        /// Returns the next xorshift word.
        /// </summary>
        protected override uint NextUInt()
        {
            uint t = mX ^ (mX << 11);
            mX = mY;
            mY = mZ;
            mZ = mW;
            mW = mW ^ (mW >> 19) ^ t ^ (t >> 8);
            return mW;
        }
    }
}
