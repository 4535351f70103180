namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a string of limited length.
    /// </summary>
    public interface IStringProperty : IMetaProperty
    {
        /// <summary>Maximum number of characters of a value.</summary>
        int MaxLength { get; }
    }
}
