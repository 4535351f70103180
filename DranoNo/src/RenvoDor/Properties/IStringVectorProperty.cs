namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of strings.
    /// </summary>
    public interface IStringVectorProperty : IMetaProperty
    {
        /// <summary>Largest length of each string.</summary>
        int MaxLength { get; }
    }
}
