namespace RenvoDor.Platform.Serialization
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// An add-in descriptor (*.addin): the templates, extensions and configuration classes that
    /// an add-in folder brings.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.dranono.com/addin")]
    [XmlRoot(Namespace = "http://www.dranono.com/addin", IsNullable = false)]
    public class addin
    {
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("entry", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public TemplateEntry[] docTemplates;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("entry", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public TemplateEntry[] viewTemplates;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("entry", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public TemplateEntry[] brixTemplates;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("entry", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public TemplateEntry[] connectionTemplates;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("entry", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public TemplateEntry[] paletteTemplates;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("entry", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public TemplateEntry[] extensions;

        /// <summary>Classes created at start to configure the application.</summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("class", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public ClassInfo[] config;
    }

    /// <summary>
    /// One template of an add-in: a class (ClassInfo) or the name of an XML file in the add-in
    /// folder, given without its extension (string).
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/addin")]
    public class TemplateEntry
    {
        [XmlElement("class", typeof(ClassInfo), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("file", typeof(string), Form = XmlSchemaForm.Unqualified)]
        public object Item;
    }
}
