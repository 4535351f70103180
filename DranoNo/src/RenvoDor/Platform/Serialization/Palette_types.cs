namespace RenvoDor.Platform.Serialization
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// A palette file: a list of palettes.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/palettes")]
    [XmlRoot("palettes", Namespace = "http://www.dranono.com/palettes", IsNullable = false)]
    public class PaletteDefs
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public PaletteDef[] palette;
    }

    /// <summary>
    /// A palette: its entries and the contexts (view kinds) it is meant for.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/palettes")]
    public class PaletteDef
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string[] context;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public PaletteEntry[] entry;
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
    }

    /// <summary>
    /// A template on a palette; instance true takes that template only, false also the templates
    /// derived from it.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/palettes")]
    public class PaletteEntry
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public bool instance;
    }
}
