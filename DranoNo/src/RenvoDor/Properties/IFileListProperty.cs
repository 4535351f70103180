namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of file paths.
    /// </summary>
    public interface IFileListProperty : IFileProperty
    {
        /// <summary>Largest number of files.</summary>
        int MaxLength { get; }
    }
}
