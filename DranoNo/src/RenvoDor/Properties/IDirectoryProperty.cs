namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is the path of a directory.
    /// </summary>
    public interface IDirectoryProperty : IMetaProperty
    {
    }
}
