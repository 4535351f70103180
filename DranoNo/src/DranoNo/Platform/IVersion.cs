/*
 * Three-part version: major, minor and revision integers.
 */
namespace DranoNo.Platform
{
    public interface IVersion
    {
        int Major { get; }
        int Minor { get; }
        int Revision { get; }
    }
}
