namespace RenvoDor.Properties
{
    /// <summary>
    /// Kinds of random number generator.
    /// </summary>
    public enum GeneratorType
    {
        ALF,
        MersenneTwister,
        Standard,
        XorShift128,
    }
}
