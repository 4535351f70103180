namespace DranoNo.Simulation.Random
{
    /// <summary>
    /// Generator on top of System.Random.
    /// </summary>
    public class StandardGenerator : RandGenerator
    {
        private System.Random mRandom;

        /// <summary>
        /// Seeds with the given value; the same seed gives the same draws.
        /// </summary>
        public StandardGenerator(int seed)
            : base(seed)
        {
            Init(seed);
        }

        /// <summary>
        /// Starts a new System.Random from the seed.
        /// </summary>
        protected override void Init(int seed)
        {
            mRandom = new System.Random(seed);
        }

        /// <summary>
        /// Returns 32 bits taken from System.Random.
        /// </summary>
        protected override uint NextUInt()
        {
            return (uint)mRandom.Next(0x10000) << 16 | (uint)mRandom.Next(0x10000);
        }
    }
}
