namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a file path.
    /// </summary>
    public interface IFileProperty : IMetaProperty
    {
        /// <summary>File dialog filter.</summary>
        string Filter { get; }

        /// <summary>True if the path is stored relative to the document.</summary>
        bool MakeRelative { get; }

        /// <summary>Default file extension.</summary>
        string DefaultExt { get; }

        /// <summary>True if the file is a sub-model document.</summary>
        bool IsSubModelDoc { get; }

        /// <summary>True if the filter accepts files with the extension.</summary>
        bool SupportsExtension(string extension);
    }
}
