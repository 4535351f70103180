namespace RenvoDor.Properties
{
    /// <summary>
    /// Kind of address held by a hyperlink property.
    /// </summary>
    public enum LinkType
    {
        /// <summary>A web address.</summary>
        Web,
        /// <summary>An e-mail address.</summary>
        Email
    }
}
