namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a pair; each element is described by its own property.
    /// </summary>
    public interface IPairProperty : IMetaProperty
    {
        /// <summary>The property of the first element.</summary>
        IMetaProperty Alpha { get; }

        /// <summary>The property of the second element.</summary>
        IMetaProperty Beta { get; }
    }
}
