namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value names a random number generator type.
    /// </summary>
    public interface IRandGeneratorProperty : IMetaProperty
    {
        /// <summary>Gets the names of the generator types that may be chosen.</summary>
        string[] GetValues();
    }
}
