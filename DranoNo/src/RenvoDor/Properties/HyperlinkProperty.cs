using System;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a link, held as a string: a web address, or for an e-mail link the
    /// address that follows "mailto:".
    /// </summary>
    public sealed class HyperlinkProperty : MetaProperty, IHyperlinkProperty
    {
        private string mDefault;
        private LinkType mLinkType;

        /// <summary>
        /// Builds the property from its saved definition; the link type is matched by name, ignoring
        /// case, and is Web when none is given.
        /// </summary>
        public HyperlinkProperty(Ser::HyperlinkProperty definition)
            : base(definition)
        {
            Type = PropertyType.Hyperlink;
            mDefault = string.Empty;
            if (definition != null)
            {
                if (definition.@default != null)
                    mDefault = definition.@default;
                if (definition.linkType != null)
                    mLinkType = (LinkType)Enum.Parse(typeof(LinkType), definition.linkType, true);
            }
        }

        private HyperlinkProperty(HyperlinkProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mDefault = rhs.mDefault;
                mLinkType = rhs.mLinkType;
            }
        }

        public override object Default
        {
            get { return mDefault; }
        }

        public LinkType LinkType
        {
            get { return mLinkType; }
        }

        public override bool IsValid(object val)
        {
            if (val is string)
                return true;
            return IsExternalValue(val);
        }

        /// <summary>
        /// Any saved value is read back as text; null becomes an empty link.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            return (xml != null) ? xml.ToString() : string.Empty;
        }

        public override object Clone()
        {
            return new HyperlinkProperty(this);
        }

        public override bool Equals(object obj)
        {
            IHyperlinkProperty hp = obj as IHyperlinkProperty;
            if (hp != null)
                return base.Equals(obj) && mLinkType == hp.LinkType && object.Equals(mDefault, hp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
