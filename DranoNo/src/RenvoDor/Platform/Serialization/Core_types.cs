namespace RenvoDor.Platform.Serialization
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// A class to create by name: folder below the program folder, assembly, namespace and class.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/core")]
    public class ClassInfo
    {
        [XmlAttribute] public string path;
        [XmlAttribute] public string assembly;
        [XmlAttribute] public string @namespace;
        [XmlAttribute] public string @class;
    }

    /// <summary>
    /// Author of a template; the version is that of the template.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/core")]
    public class Publisher
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public VersionInfo version;
        [XmlAttribute] public string author;
        [XmlAttribute] public string description;
        [XmlAttribute] public string firm;
        [XmlAttribute] public string phone;
        [XmlAttribute] public string web;
    }

    /// <summary>
    /// A version number: major.minor.revision.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/core")]
    public class VersionInfo
    {
        [XmlAttribute] public int major;
        [XmlAttribute] public int minor;
        [XmlAttribute] public int revision;
    }

    /// <summary>
    /// One named setting.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/core")]
    public class KeyValue
    {
        [XmlAttribute] public string key;
        [XmlAttribute] public string value;
    }
}
