namespace RenvoDor.Platform.Serialization
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// How a view narrows the properties it shows; the names parse into
    /// DranoNo.Views.PropertyFilterType.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/viewTemplate")]
    public enum PropertyFilterAction
    {
        None,
        All,
        ReadOnly,
        DefaultOverride,
        Override,
    }

    /// <summary>
    /// A view template file (*.viewtemplate).
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.dranono.com/viewTemplate")]
    [XmlRoot(Namespace = "http://www.dranono.com/viewTemplate", IsNullable = false)]
    public class viewTemplate
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Publisher publisher;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ResourceInfo image;
        /// <summary>The view class.</summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo @class;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public GuidList palettes;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("filter", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ViewFilter[] viewFilters;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("property", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public PropertyFilterEntry[] propertyFilters;

        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string[] context;

        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        [XmlAttribute] public bool supportsViewFilters;
        [XmlAttribute] public PropertyFilterAction propertyFilterAction;
        [XmlAttribute] public bool allowDrilldown;
    }

    /// <summary>
    /// A named set of brix (and their ports) that a view shows.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/viewTemplate")]
    public class ViewFilter
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public BrixFilter[] brix;
        [XmlAttribute] public string name;
        [XmlAttribute] public bool @default;
    }

    /// <summary>
    /// A brix template id and the names of its ports that pass the filter.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/viewTemplate")]
    public class BrixFilter
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string[] port;
        [XmlAttribute] public string id;
    }

    /// <summary>
    /// A property (or a whole category when name is empty) that a view shows.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/viewTemplate")]
    public class PropertyFilterEntry
    {
        [XmlAttribute] public string category;
        [XmlAttribute] public string name;
        [XmlAttribute] public bool @readonly;
    }
}
