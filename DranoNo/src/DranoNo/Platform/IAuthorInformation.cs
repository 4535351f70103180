namespace DranoNo.Platform
{
    /// <summary>
    /// Author record of a template.
    /// </summary>
    public interface IAuthorInformation
    {
        /// <summary>
        /// The name of the person providing the template
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The company associated with this template (designates the template maker)
        /// </summary>
        string Firm { get; }
        /// <summary>
        /// A description of what the template does
        /// </summary>
        string Description { get;}
        /// <summary>
        /// A derived version number provided to designate the current version of the template
        /// </summary>
        IVersion Version { get; }
        /// <summary>
        /// Phone number to reach designated person at the designated firm (produced by template maker)
        /// </summary>
        string Phone { get; }
        /// <summary>
        /// Website for the designated firm (produced by template maker)
        /// </summary>
        string Web { get; }
    }
}
