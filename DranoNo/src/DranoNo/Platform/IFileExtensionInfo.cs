/*
 * One document file type: extension, description, DocFormats flags, filter text and per-extension
 * format lookups.
 */
namespace DranoNo.Platform
{
    public interface IFileExtensionInfo
    {
        string Extension { get; }
        string Description { get; }
        DocFormats Format{ get; }
        DocFormats GetFormatForExtension(string extension);
        string Filter { get; }
        bool ContainsExtension(string extension, ref DocFormats format);
    }
}
