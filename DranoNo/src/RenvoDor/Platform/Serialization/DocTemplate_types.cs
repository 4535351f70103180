namespace RenvoDor.Platform.Serialization
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// A document template file (*.doctemplate): the document class and its kind, views,
    /// processes, allowed brix, variable bindings and palettes, besides what every template has.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.dranono.com/docTemplate")]
    [XmlRoot("docTemplate", Namespace = "http://www.dranono.com/docTemplate", IsNullable = false)]
    public class DocTemplate : Template
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DocExtension fileExtension;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ResourceInfo smallImage;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ResourceInfo largeImage;
        /// <summary>The document class.</summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo doc;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("view", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ViewInfo[] views;

        /// <summary>Help links per view.</summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("reference", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public WebReference[] viewlinks;

        /// <summary>The processes an analysis runs, in order.</summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("process", typeof(ProcessInfo), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        [XmlArrayItem("simProcess", typeof(SimProcessInfo), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ProcessInfo[] processes;

        [XmlElement(Form = XmlSchemaForm.Unqualified)] public AllowedBrixList allowedBrix;
        /// <summary>Ids of the model document templates an analysis document may refer to.</summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public GuidList allowedModelDocs;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public GuidList allowedAnalysisDocs;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("include", typeof(AutoInclude), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        [XmlArrayItem("link", typeof(AutoLink), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public object[] autoInclude;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("binding", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public VariableBinding[] variableBindings;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("palette", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public PaletteDef[] paletteTemplates;

        /// <summary>Names a DranoNo.Documents.DocType member.</summary>
        [XmlAttribute] public string docType;
        [XmlAttribute] public bool singleton;
        [XmlAttribute] public bool multiView;
        /// <summary>Id of the view template opened first.</summary>
        [XmlAttribute] public string defaultView;
    }

    /// <summary>
    /// The file extension of a document kind; format names a DocFormats member.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/docTemplate")]
    public class DocExtension
    {
        [XmlAttribute] public string extension;
        [XmlAttribute] public string description;
        [XmlAttribute] public string format;
    }

    /// <summary>
    /// How analysis variables may be bound to properties of type propertyType (a PropertyType
    /// name): modes names a VariableMode member; continuous and discrete, when given, list
    /// DistributionTypes names (comma-separated).
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/docTemplate")]
    public class VariableBinding
    {
        [XmlAttribute] public string propertyType;
        [XmlAttribute] public string modes;
        [XmlAttribute] public string continuous;
        [XmlAttribute] public string discrete;
    }

    /// <summary>
    /// A process an analysis document runs.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/docTemplate")]
    public class ProcessInfo
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo @class;
    }

    /// <summary>
    /// A simulation process: the universe, scheduler and world classes, and string settings.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/docTemplate")]
    public class SimProcessInfo : ProcessInfo
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo universe;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo scheduler;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public World world;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("setting", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public KeyValue[] settings;
    }

    /// <summary>
    /// The world class of a simulation and the factories that register documents in it.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/docTemplate")]
    public class World
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo @class;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("factory", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public FactoryInfo[] factories;
    }

    /// <summary>
    /// A factory class; registerDoc and registerProperties tell what it registers.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/docTemplate")]
    public class FactoryInfo : ClassInfo
    {
        [XmlAttribute] public bool registerDoc;
        [XmlAttribute] public bool registerProperties;
    }
}
