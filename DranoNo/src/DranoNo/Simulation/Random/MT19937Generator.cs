using System;

namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Mersenne Twister (MT19937) generator, period 2^19937 - 1.
    /// </summary>
    public class MT19937Generator : RandGenerator
    {
        private const int N = 624;
        private const int M = 397;
        private readonly uint[] mState = new uint[N];
        private int mIndex;

        /// <summary>
        /// Seeds from the system tick count.
        /// </summary>
        public MT19937Generator()
            : this(Environment.TickCount)
        {
        }

        /// <summary>
        /// Seeds with the given value; the same seed gives the same draws.
        /// </summary>
        public MT19937Generator(int seed)
            : base(seed)
        {
            Init(seed);
        }

        /// <summary>
        /// Fills the state from the seed with the MT19937 initialisation recurrence.
        /// </summary>
        protected override void Init(int seed)
        {
            mState[0] = (uint)seed;
            for (int i = 1; i < N; i++)
                mState[i] = (uint)(1812433253u * (mState[i - 1] ^ (mState[i - 1] >> 30)) + i);
            mIndex = N;
        }

        /// <summary>
        /// Returns the next tempered word, regenerating the state every N draws.
        /// </summary>
        protected override uint NextUInt()
        {
            if (mIndex >= N)
            {
                for (int i = 0; i < N; i++)
                {
                    uint y = (mState[i] & 0x80000000u) | (mState[(i + 1) % N] & 0x7fffffffu);
                    uint v = mState[(i + M) % N] ^ (y >> 1);
                    if ((y & 1u) != 0)
                        v ^= 0x9908b0dfu;
                    mState[i] = v;
                }
                mIndex = 0;
            }
            uint x = mState[mIndex++];
            x ^= x >> 11;
            x ^= (x << 7) & 0x9d2c5680u;
            x ^= (x << 15) & 0xefc60000u;
            x ^= x >> 18;
            return x;
        }
    }
}
