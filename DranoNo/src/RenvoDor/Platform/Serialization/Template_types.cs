/*
 * Declares the XmlSerializer model for brix templates in the brix namespace. The abstract Template
 * carries what all templates share: publisher, property definitions from the property types,
 * published values, overrides of inherited defaults and identity attributes. The properties array
 * maps each definition class to its own element name. Override holds one stored value whose
 * element name comes from its ItemElementName field through ItemChoiceType. The payload classes of
 * an override come from the value region of the property types.
 */
namespace RenvoDor.Platform.Serialization
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Kinds of template; the names parse into RenvoDor.Platform.TemplateType.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public enum TemplateType
    {
        @abstract,
        standard,
        component,
        user,
        userComponent,
    }

    /// <summary>
    /// What brix, connection and document templates share: identity, publisher, property
    /// definitions, publications and overrides of inherited property defaults.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public abstract class Template
    {
        /// <summary>
        /// A null publisher writes no element.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Publisher publisher;

        /// <summary>
        /// One element per definition class, named after it (intProperty, doubleProperty ...).
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("booleanProperty", typeof(BooleanProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("brixVectorProperty", typeof(BrixVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("calendarSeriesProperty", typeof(CalendarSeriesProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("colorProperty", typeof(ColorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("customProperty", typeof(CustomProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("dateTimeProperty", typeof(DateTimeProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("dateTimeVectorProperty", typeof(DateTimeVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("directoryProperty", typeof(DirectoryProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("distributionProperty", typeof(DistributionProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("doubleProperty", typeof(DoubleProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("doubleMatrixProperty", typeof(DoubleMatrixProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("doubleVectorProperty", typeof(DoubleVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("enumProperty", typeof(EnumProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("enumVectorProperty", typeof(EnumVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("fileProperty", typeof(FileProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("fileListProperty", typeof(FileListProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("fontProperty", typeof(FontProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("hyperlinkProperty", typeof(HyperlinkProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("intProperty", typeof(IntProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("intDoubleMatrixProperty", typeof(IntDoubleMatrixProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("intMatrixProperty", typeof(IntMatrixProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("intVectorProperty", typeof(IntVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("pairProperty", typeof(PairProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("positionProperty", typeof(PositionProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("positionVectorProperty", typeof(PositionVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("randGeneratorProperty", typeof(RandGeneratorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("refBrixDoubleMatrixProperty", typeof(RefBrixDoubleMatrixProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("referenceBrixProperty", typeof(ReferenceBrixProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("referenceBrixVectorProperty", typeof(ReferenceBrixVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("spaceProperty", typeof(SpaceProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("stringProperty", typeof(StringProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("stringVectorProperty", typeof(StringVectorProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("tableFunctionProperty", typeof(TableFunctionProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("timeSeriesProperty", typeof(TimeSeriesProperty), Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("tripletProperty", typeof(TripletProperty), Form = XmlSchemaForm.Unqualified)]
        public Property[] properties;

        /// <summary>
        /// A null value writes no publications element.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Publications publications;

        /// <summary>
        /// XmlArray wraps the list in an overrides element holding one override element per entry,
        /// unlike the flattened arrays elsewhere. Entries read back in document order.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("override", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public Override[] overrides;

        /// <summary>Template id (a Guid).</summary>
        [XmlAttribute] public string id;
        /// <summary>Id of the parent template; empty for a root type.</summary>
        [XmlAttribute] public string parent;
        /// <summary>
        /// Starts as standard with no DefaultValue, so the attribute is always written, and a file
        /// without it reads back as standard.
        /// </summary>
        [XmlAttribute] public TemplateType type = TemplateType.standard;
        /// <summary>
        /// A null name is not written.
        /// </summary>
        [XmlAttribute] public string name;
    }

    /// <summary>
    /// The values a template publishes; public tells whether other brix may subscribe to them.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class Publications
    {
        /// <summary>
        /// Each published value is a property element directly under publications. public has no
        /// DefaultValue and is always written, false when unset.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Publication[] property;
        [XmlAttribute] public bool @public;
    }

    /// <summary>
    /// One published value; type names a PropertyType member.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class Publication
    {
        /// <summary>
        /// id is always written, 0 when unset. type is plain text and is not parsed into a
        /// PropertyType here.
        /// </summary>
        [XmlAttribute] public int id;
        [XmlAttribute] public string name;
        [XmlAttribute] public string description;
        [XmlAttribute] public string type;
    }

    /// <summary>
    /// Element names of an override value: one per kind of property value (the PropertyType
    /// names in lower case), and external for a data-bound value.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        boolean,
        brixVector,
        calendarSeries,
        color,
        custom,
        dateTime,
        dateTimeVector,
        directory,
        distribution,
        @double,
        doubleMatrix,
        doubleVector,
        @enum,
        enumVector,
        external,
        file,
        fileList,
        font,
        hyperlink,
        image,
        @int,
        intDoubleMatrix,
        intMatrix,
        intVector,
        pair,
        position,
        positionVector,
        randGenerator,
        refBrixDoubleMatrix,
        referenceBrix,
        referenceBrixVector,
        space,
        @string,
        stringVector,
        tableFunction,
        timeSeries,
        triplet,
    }

    /// <summary>
    /// A new default for an inherited property: key is "Category.Name", Item the value as written
    /// by the property's ValueToXml, in the element that ItemElementName names.
    /// </summary>
    [XmlType(Namespace = "http://www.dranono.com/brix")]
    public class Override
    {
        [XmlElement("boolean", typeof(bool), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("brixVector", typeof(GuidList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("calendarSeries", typeof(CalendarSeriesValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("color", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("custom", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("dateTime", typeof(DateTime), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("dateTimeVector", typeof(DateTimeList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("directory", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("distribution", typeof(DistributionValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("double", typeof(DoublePropertyValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("doubleMatrix", typeof(SeriesValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("doubleVector", typeof(NumericValues), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("enum", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("enumVector", typeof(StringList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("external", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("file", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("fileList", typeof(StringList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("font", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("hyperlink", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("image", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("int", typeof(IntPropertyValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("intDoubleMatrix", typeof(SeriesValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("intMatrix", typeof(SeriesValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("intVector", typeof(NumericValues), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("pair", typeof(PairValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("position", typeof(PositionValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("positionVector", typeof(PositionList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("randGenerator", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("refBrixDoubleMatrix", typeof(RefBrixDoubleValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("referenceBrix", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("referenceBrixVector", typeof(GuidList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("space", typeof(SpaceValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("string", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("stringVector", typeof(StringList), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("tableFunction", typeof(TableFunctionValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("timeSeries", typeof(SeriesValue), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("triplet", typeof(TripletValue), Form = XmlSchemaForm.Unqualified)]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;

        /// <summary>
        /// XmlIgnore keeps it from being written as its own node, and the serializer sets it on
        /// read from the element it found. Left unset it stays boolean, the first member, which
        /// fits only a bool Item.
        /// </summary>
        [XmlIgnore] public ItemChoiceType ItemElementName;

        /// <summary>
        /// Written as the key attribute; a null key is left out.
        /// </summary>
        [XmlAttribute] public string key;
    }
}
