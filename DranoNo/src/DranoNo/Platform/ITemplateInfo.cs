/*
 * Template source, given either as XML text or as class info, as Format states.
 */
using RenvoDor.Platform;

namespace DranoNo.Platform
{
    public interface ITemplateInfo
    {
        TemplateInfoFormat Format { get;}
        string XmlSource { get;}
        IClassInfo ClassSource { get; }
    }
}
