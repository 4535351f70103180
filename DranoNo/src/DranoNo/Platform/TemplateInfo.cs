/*
 * Wraps one template source for loading. The source is either class information naming a path,
 * assembly, namespace and class, or XML text. Format tells which of the two is filled in; the
 * other stays null.
 */
using System.Xml;
using RenvoDor.Platform.Serialization;
using Reflect = System.Reflection;

namespace DranoNo.Platform
{
    /// <summary>
    /// Whereas ITemplate is a representation of the BRIX template, TemplateInfo is the template's wrapper
    /// for dynamic loading and instantiation.
    /// </summary>
    public sealed class TemplateInfo : ITemplateInfo
    {
        private TemplateInfoFormat mFormat;
        private string mXmlSrc;
        private RenvoDor.Platform.IClassInfo mClassSrc;

        public TemplateInfo(TemplateEntry entry)
        {
            // An entry whose Item is the serialized ClassInfo becomes the Class format, and its
            // fields are copied into a platform ClassInfo.
            var ci = entry.Item as RenvoDor.Platform.Serialization.ClassInfo;

            if (ci != null)
            {
                mFormat = TemplateInfoFormat.Class;
                mClassSrc = new RenvoDor.Platform.ClassInfo(ci.path, ci.assembly, ci.@namespace, ci.@class);
            }
            else
            {
                // Any other item is taken as XML through its ToString.
                mFormat = TemplateInfoFormat.Xml;
                mXmlSrc = entry.Item.ToString();
            }
        }

        /// <summary>
        /// Wraps XML text directly; ClassSource stays null.
        /// </summary>
        public TemplateInfo(string template)
        {
            mFormat = TemplateInfoFormat.Xml;
            mXmlSrc = template;
        }

        public TemplateInfoFormat Format
        {
            get { return mFormat; }
        }

        public string XmlSource
        {
            get { return mXmlSrc; }
        }

        public RenvoDor.Platform.IClassInfo ClassSource
        {
            get { return mClassSrc; }
        }
    }
}
