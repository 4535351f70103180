namespace RenvoDor.Platform.Serialization
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// A part of a brix: the id of the brix template that is created with it.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class Component
    {
        [XmlAttribute] public string id;
    }

    /// <summary>
    /// A port of a brix: type names a RenvoDor.Model.AssociationType member, location a
    /// PortLocation member, connection the id of the connection template it takes.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class Association
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public AssociationConstraint[] constraint;
        [XmlAttribute] public string name;
        [XmlAttribute] public string type;
        [XmlAttribute] public int minimum;
        [XmlAttribute] public int maximum = int.MaxValue;
        [XmlAttribute] public string connection;
        [XmlAttribute] public string location;
    }

    /// <summary>
    /// What a publish/subscribe port carries: propertyType names a PropertyType member.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class AssociationConstraint
    {
        [XmlAttribute] public AssociationConstraintType type;
        [XmlAttribute] public string propertyType;
        [XmlAttribute] public string value;
        [XmlAttribute] public TimeScale timeScale;
        [XmlIgnore] public bool timeScaleSpecified;
    }

    /// <summary>
    /// The child brix templates a brix or document allows, with their counts.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class AllowedBrixList
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public AllowedBrix[] allowed;
    }

    /// <summary>
    /// A template id (templates derived from it count too) and how many of it may be present.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class AllowedBrix
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public int min;
        [XmlAttribute] public int max = int.MaxValue;
    }

    /// <summary>
    /// A child created with its parent: quantity brix of template brix, placed from
    /// (xloc, yloc) in rows of rowCount, joined by connector.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class AutoInclude
    {
        [XmlAttribute] public string brix;
        [XmlAttribute] public string connector;
        [XmlAttribute] public int quantity = 1;
        [XmlAttribute] public float xloc;
        [XmlAttribute] public float yloc;
        [XmlAttribute] public int rowCount;
        [XmlAttribute] public string name;
    }

    /// <summary>
    /// A connection of template connector created between two included children.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class AutoLink
    {
        [XmlAttribute] public string from;
        [XmlAttribute] public string to;
        [XmlAttribute] public string connector;
    }

    /// <summary>
    /// A view a template supports, its settings and palettes.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class ViewInfo
    {
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("setting", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public KeyValue[] settings;

        [XmlElement(Form = XmlSchemaForm.Unqualified)] public GuidList palettes;

        [XmlAttribute] public string viewId;
        [XmlAttribute] public bool defaultView;
        [XmlIgnore] public bool defaultViewSpecified;
    }

    /// <summary>
    /// A help link shown with the view viewId.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class WebReference
    {
        [XmlAttribute] public string viewId;
        [XmlAttribute] public string name;
        [XmlAttribute] public string uri;
        [XmlAttribute] public bool openBrowser;
    }
}
