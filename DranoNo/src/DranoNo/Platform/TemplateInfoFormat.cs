/*
 * Whether template info comes from XML (0) or from a class (1).
 */
namespace DranoNo.Platform
{
    public enum TemplateInfoFormat
    {
        Xml,
        Class
    }
}
