namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a hyperlink.
    /// </summary>
    public interface IHyperlinkProperty : IMetaProperty
    {
        /// <summary>Kind of address the link holds.</summary>
        LinkType LinkType { get; }
    }
}
