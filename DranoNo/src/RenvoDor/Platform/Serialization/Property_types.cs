/*
 * Declares the XmlSerializer object model for template property definitions and for the stored XML
 * forms of property values. Definitions derive from the abstract Property, which carries the
 * attributes every definition shares. Each subclass adds its own default, bounds, step or units,
 * and helper classes such as Units, Coordinate, SpaceAxis, NumericAxis and DateAxis describe
 * nested elements. The value classes in the last region hold what a property stores and are the
 * payload types the Override class switches between. Many scalar attributes pair with either a
 * DefaultValue equal to the field's starting value or an XmlIgnore'd ...Specified flag, so an
 * unset value is left out on write and reads back unchanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace RenvoDor.Platform.Serialization
{
    // XML definitions of template properties and the XML forms of property values (XmlSerializer
    // classes; child elements are unqualified, scalars are attributes).

    #region Property definitions

    /// <summary>Base of every property definition; subclasses are named after PropertyType + "Property".</summary>
    [Serializable]
    [XmlInclude(typeof(IntProperty)), XmlInclude(typeof(DoubleProperty)), XmlInclude(typeof(StringProperty))]
    [XmlInclude(typeof(FileProperty)), XmlInclude(typeof(DirectoryProperty)), XmlInclude(typeof(BooleanProperty))]
    [XmlInclude(typeof(EnumProperty)), XmlInclude(typeof(FontProperty)), XmlInclude(typeof(ColorProperty))]
    [XmlInclude(typeof(DateTimeProperty)), XmlInclude(typeof(RandGeneratorProperty)), XmlInclude(typeof(DistributionProperty))]
    [XmlInclude(typeof(PairProperty)), XmlInclude(typeof(TripletProperty)), XmlInclude(typeof(HyperlinkProperty))]
    [XmlInclude(typeof(PositionProperty)), XmlInclude(typeof(SpaceProperty)), XmlInclude(typeof(ReferenceBrixProperty))]
    [XmlInclude(typeof(ReferenceBrixVectorProperty)), XmlInclude(typeof(IntVectorProperty)), XmlInclude(typeof(DoubleVectorProperty))]
    [XmlInclude(typeof(StringVectorProperty)), XmlInclude(typeof(FileListProperty)), XmlInclude(typeof(EnumVectorProperty))]
    [XmlInclude(typeof(DateTimeVectorProperty)), XmlInclude(typeof(IntMatrixProperty)), XmlInclude(typeof(DoubleMatrixProperty))]
    [XmlInclude(typeof(TimeSeriesProperty)), XmlInclude(typeof(IntDoubleMatrixProperty)), XmlInclude(typeof(CalendarSeriesProperty))]
    [XmlInclude(typeof(TableFunctionProperty)), XmlInclude(typeof(BrixVectorProperty)), XmlInclude(typeof(PositionVectorProperty))]
    [XmlInclude(typeof(RefBrixDoubleMatrixProperty)), XmlInclude(typeof(CustomProperty))]
    public abstract class Property
    {
        /// <summary>
        /// XML attribute names are the field names as written, so renaming a field changes the file
        /// format. A null string attribute is simply not written.
        /// </summary>
        [XmlAttribute] public string name;
        [XmlAttribute] public string category;
        [XmlAttribute] public string display;
        [XmlAttribute] public string description;
        /// <summary>
        /// DefaultValue(0) matches the field's zero start, so an order of 0 is omitted on write and
        /// reads back as 0.
        /// </summary>
        [XmlAttribute, DefaultValue(0)] public int order;
        [XmlAttribute, DefaultValue(false)] public bool @readonly;
        /// <summary>
        /// The initializer must equal the DefaultValue. XmlSerializer skips the attribute when the
        /// value is visible, and on read a missing attribute leaves the initializer in place. With
        /// a different initializer, a saved visible would read back as that other value.
        /// </summary>
        [XmlAttribute, DefaultValue(VisibilityType.visible)] public VisibilityType visibility = VisibilityType.visible;
        /// <summary>
        /// Like every XmlElement in this namespace block, written as a child element in no
        /// namespace (Form Unqualified); a null reference writes no element.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo editor;
        /// <summary>
        /// XmlElement on an array writes one binding element per entry directly under the property,
        /// with no wrapping element; a null array writes none.
        /// </summary>
        [XmlElement("binding", Form = XmlSchemaForm.Unqualified)] public BindingType[] binding;
    }

    [Serializable]
    public enum VisibilityType
    {
        /// <summary>
        /// Members are written and parsed by name, so their spelling is part of the format;
        /// reordering them changes only their numeric values.
        /// </summary>
        hidden,
        visible,
        visibleIfEmbedded,
        visibleIfNotEmbedded,
    }

    [Serializable]
    public class IntProperty : Property
    {
        [XmlAttribute, DefaultValue(0)] public int @default;
        /// <summary>
        /// lower and upper start at the full int range, which is also the omitted value. An
        /// unbounded definition writes neither attribute and reads back as int.MinValue to
        /// int.MaxValue.
        /// </summary>
        [XmlAttribute, DefaultValue(int.MinValue)] public int lower = int.MinValue;
        [XmlAttribute, DefaultValue(int.MaxValue)] public int upper = int.MaxValue;
        [XmlAttribute, DefaultValue(1)] public int step = 1;
        /// <summary>
        /// Null when the definition has no units; otherwise one Units element holding a single list
        /// of one kind.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Units units;
    }

    /// <summary>Also the element of a triplet, which adds a label.</summary>
    [Serializable]
    public class DoubleProperty : Property
    {
        [XmlAttribute] public string label;
        [XmlAttribute, DefaultValue(0.0)] public double @default;
        [XmlAttribute, DefaultValue(double.MinValue)] public double lower = double.MinValue;
        [XmlAttribute, DefaultValue(double.MaxValue)] public double upper = double.MaxValue;
        [XmlAttribute, DefaultValue(1.0)] public double step = 1.0;
        /// <summary>
        /// A precision of 2 follows the same initializer-equals-DefaultValue rule: it is omitted on
        /// write and restored by the initializer on read.
        /// </summary>
        [XmlAttribute, DefaultValue(2)] public int precision = 2;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Units units;
    }

    [Serializable]
    public class StringProperty : Property
    {
        [XmlAttribute] public string @default;
        /// <summary>
        /// A maxlen of 0 is the omitted value and reads back as 0.
        /// </summary>
        [XmlAttribute, DefaultValue(0)] public int maxlen;
    }

    [Serializable]
    public class FileProperty : Property
    {
        [XmlAttribute] public string filter;
        [XmlAttribute] public string defaultext;
        /// <summary>
        /// Both flags are written only when true.
        /// </summary>
        [XmlAttribute, DefaultValue(false)] public bool subdoc;
        [XmlAttribute, DefaultValue(false)] public bool makerelative;
        [XmlAttribute] public string @default;
    }

    /// <summary>
    /// Inherits every FileProperty attribute. Template's properties array gives it its own
    /// fileListProperty element by its exact runtime type.
    /// </summary>
    [Serializable]
    public class FileListProperty : FileProperty
    {
        /// <summary>
        /// DataType integer requires a string field under XmlSerializer, so the count stays as text
        /// and is not turned into a number by these classes.
        /// </summary>
        [XmlAttribute(DataType = "integer")] public string len;
    }

    [Serializable]
    public class DirectoryProperty : Property
    {
        [XmlAttribute] public string @default;
    }

    [Serializable]
    public class BooleanProperty : Property
    {
        [XmlAttribute, DefaultValue(false)] public bool @default;
    }

    [Serializable]
    public class EnumProperty : Property
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public string[] values;
        [XmlAttribute] public string @default;
    }

    /// <summary>Default font as text of a FontConverter.</summary>
    [Serializable]
    public class FontProperty : Property
    {
        [XmlAttribute] public string @default;
    }

    /// <summary>Default colour as text of a ColorConverter.</summary>
    [Serializable]
    public class ColorProperty : Property
    {
        [XmlAttribute] public string @default;
    }

    [Serializable]
    public class DateTimeProperty : Property
    {
        /// <summary>
        /// An enum attribute with neither DefaultValue nor Specified flag is always written; when
        /// never set it is Date, the first member.
        /// </summary>
        [XmlAttribute] public DateTimeFormat format;
        [XmlAttribute] public DateTime @default;
        [XmlIgnore] public bool defaultSpecified;
        /// <summary>
        /// lower and upper have no flag, so both are always written, as DateTime.MinValue when
        /// unset.
        /// </summary>
        [XmlAttribute] public DateTime lower;
        [XmlAttribute] public DateTime upper;
    }

    [Serializable]
    public class RandGeneratorProperty : Property
    {
        [XmlAttribute] public GeneratorType @default;
        [XmlIgnore] public bool defaultSpecified;
    }

    [Serializable]
    public enum GeneratorType
    {
        /// <summary>
        /// These names are the text of the default attribute of RandGeneratorProperty.
        /// </summary>
        ALF,
        MersenneTwister,
        Standard,
        XorShift128,
    }

    [Serializable]
    public class DistributionProperty : Property
    {
        [XmlElement("type", Form = XmlSchemaForm.Unqualified)] public DistributionType[] types;
        /// <summary>
        /// Always written; ContinuousUniform, the first member, when unset.
        /// </summary>
        [XmlAttribute] public DistributionType @default;
        /// <summary>Limits of the drawn values.</summary>
        [XmlAttribute] public double lower;
        /// <summary>
        /// The Specified flags let a bound of 0 be told apart from no bound: lower is written only
        /// when lowerSpecified is true, and likewise for upper.
        /// </summary>
        [XmlIgnore] public bool lowerSpecified;
        [XmlAttribute] public double upper;
        [XmlIgnore] public bool upperSpecified;
    }

    [Serializable]
    public enum DistributionType
    {
        ContinuousUniform,
        DiscreteUniform,
        Normal,
    }

    [Serializable]
    public class PairProperty : Property
    {
        /// <summary>
        /// Each component is a whole IntProperty written as a child element, so alpha and beta
        /// carry their own bounds, step, units and shared Property attributes.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public IntProperty alpha;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public IntProperty beta;
    }

    [Serializable]
    public class TripletProperty : Property
    {
        /// <summary>
        /// The components are DoubleProperty children, which is where DoubleProperty's label is
        /// used.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DoubleProperty alpha;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DoubleProperty beta;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DoubleProperty gamma;
    }

    [Serializable]
    public class HyperlinkProperty : Property
    {
        [XmlAttribute] public string @default;
        [XmlAttribute] public string linkType;
    }

    [Serializable]
    public class PositionProperty : Property
    {
        /// <summary>
        /// format is always written. A null axis writes no element; which axes a given format needs
        /// is not enforced here.
        /// </summary>
        [XmlAttribute] public PositionFormat format;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Coordinate xcoord;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Coordinate ycoord;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Coordinate zcoord;
    }

    /// <summary>
    /// Adds no fields; only its runtime type differs, which selects its positionVectorProperty
    /// element name.
    /// </summary>
    [Serializable]
    public class PositionVectorProperty : PositionProperty
    {
    }

    /// <summary>One axis of a position definition: default position, units and bounds.</summary>
    [Serializable]
    public class Coordinate
    {
        /// <summary>
        /// position is always written; the bounds are written only when their Specified flags are
        /// set.
        /// </summary>
        [XmlAttribute] public double position;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DistanceUnits units;
        [XmlAttribute] public double lower;
        [XmlIgnore] public bool lowerSpecified;
        [XmlAttribute] public double upper;
        [XmlIgnore] public bool upperSpecified;
    }

    [Serializable]
    public class SpaceProperty : Property
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public SpaceCoordinateList coordinates;
        /// <summary>
        /// coordinates and axes offer the selectable systems and axis sets; a null list writes no
        /// element.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public SpaceAxesList axes;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public SpaceAxis xcoord;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public SpaceAxis ycoord;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public SpaceAxis zcoord;
    }

    [Serializable]
    public class SpaceCoordinateList
    {
        [XmlElement("system", Form = XmlSchemaForm.Unqualified)] public SpaceCoordinates[] system;
        /// <summary>
        /// The offered systems are repeated system elements. The default attribute is always
        /// written, Cartesian when unset.
        /// </summary>
        [XmlAttribute] public SpaceCoordinates @default;
    }

    [Serializable]
    public class SpaceAxesList
    {
        [XmlElement("axes", Form = XmlSchemaForm.Unqualified)] public SpaceAxes[] axes;
        /// <summary>
        /// Same shape as SpaceCoordinateList; with a single SpaceAxes member the default is always
        /// Three.
        /// </summary>
        [XmlAttribute] public SpaceAxes @default;
    }

    /// <summary>One axis of a space definition: units, limits and default bounds; latitude (x) and
    /// longitude (y) apply to LLA spaces.</summary>
    [Serializable]
    public class SpaceAxis
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DistanceUnits units;
        [XmlAttribute] public double lower;
        [XmlIgnore] public bool lowerSpecified;
        [XmlAttribute] public double upper;
        [XmlIgnore] public bool upperSpecified;
        /// <summary>
        /// Each default bound carries its own Specified flag, so defaultLower is written only while
        /// defaultLowerSpecified is true.
        /// </summary>
        [XmlAttribute] public double defaultLower;
        [XmlIgnore] public bool defaultLowerSpecified;
        [XmlAttribute] public double defaultUpper;
        [XmlIgnore] public bool defaultUpperSpecified;
        /// <summary>
        /// The latitude and longitude limits use DefaultValue(0.0) instead of a flag. A limit of
        /// exactly 0 is not written, and a missing one reads back as 0, so the two cases are
        /// indistinguishable.
        /// </summary>
        [XmlAttribute, DefaultValue(0.0)] public double lowerLatitude;
        [XmlAttribute, DefaultValue(0.0)] public double upperLatitude;
        [XmlAttribute] public double defaultLowerLatitude;
        [XmlIgnore] public bool defaultLowerLatitudeSpecified;
        [XmlAttribute] public double defaultUpperLatitude;
        [XmlIgnore] public bool defaultUpperLatitudeSpecified;
        [XmlAttribute, DefaultValue(0.0)] public double lowerLongitude;
        [XmlAttribute, DefaultValue(0.0)] public double upperLongitude;
        [XmlAttribute] public double defaultLowerLongitude;
        [XmlIgnore] public bool defaultLowerLongitudeSpecified;
        [XmlAttribute] public double defaultUpperLongitude;
        [XmlIgnore] public bool defaultUpperLongitudeSpecified;
    }

    [Serializable]
    public class ReferenceBrixProperty : Property
    {
        /// <summary>Ids of the templates whose brix may be referenced.</summary>
        [XmlElement("referenceBrix", Form = XmlSchemaForm.Unqualified)] public string[] referenceBrix;
        /// <summary>
        /// Written only when true.
        /// </summary>
        [XmlAttribute, DefaultValue(false)] public bool deepSearch;
    }

    /// <summary>
    /// Adds no fields; it is told apart from ReferenceBrixProperty only by its type and element
    /// name.
    /// </summary>
    [Serializable]
    public class ReferenceBrixVectorProperty : ReferenceBrixProperty
    {
    }

    [Serializable]
    public class IntVectorProperty : Property
    {
        /// <summary>
        /// Same bound, step and units attributes as IntProperty, but the default entries sit in
        /// NumericValues and are therefore held as doubles.
        /// </summary>
        [XmlAttribute, DefaultValue(int.MinValue)] public int lower = int.MinValue;
        [XmlAttribute, DefaultValue(int.MaxValue)] public int upper = int.MaxValue;
        [XmlAttribute, DefaultValue(1)] public int step = 1;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Units units;
        /// <summary>Default entries.</summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues values;
    }

    [Serializable]
    public class DoubleVectorProperty : Property
    {
        [XmlAttribute, DefaultValue(double.MinValue)] public double lower = double.MinValue;
        [XmlAttribute, DefaultValue(double.MaxValue)] public double upper = double.MaxValue;
        [XmlAttribute, DefaultValue(1.0)] public double step = 1.0;
        [XmlAttribute, DefaultValue(2)] public int precision = 2;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Units units;
        /// <summary>Default entries.</summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues values;
    }

    [Serializable]
    public class StringVectorProperty : Property
    {
        /// <summary>
        /// Kept as integer text like FileListProperty.len, unlike StringProperty's int maxlen with
        /// its DefaultValue of 0.
        /// </summary>
        [XmlAttribute(DataType = "integer")] public string maxlen;
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public string[] values;
    }

    [Serializable]
    public class EnumVectorProperty : Property
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public string[] values;
        /// <summary>
        /// The default selection is a repeated default element, so several defaults can be listed.
        /// </summary>
        [XmlElement("default", Form = XmlSchemaForm.Unqualified)] public string[] defaults;
    }

    [Serializable]
    public class DateTimeVectorProperty : Property
    {
        [XmlAttribute] public DateTimeFormat format;
        /// <summary>
        /// The field is named value but holds every default date, each as its own value element.
        /// </summary>
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public DateTime[] value;
        [XmlAttribute] public DateTime lower;
        [XmlAttribute] public DateTime upper;
    }

    /// <summary>Base of the definitions of pair series: first is the x axis, second the y axis.</summary>
    [Serializable]
    public abstract class SeriesProperty : Property
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericAxis first;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericAxis second;
    }

    /// <summary>
    /// The series subclasses add little or nothing. Their runtime type alone picks their XmlInclude
    /// entry and their element name in Template's properties array.
    /// </summary>
    [Serializable]
    public class IntMatrixProperty : SeriesProperty
    {
    }

    [Serializable]
    public class DoubleMatrixProperty : SeriesProperty
    {
    }

    /// <summary>The units of the first axis are time scales.</summary>
    [Serializable]
    public class TimeSeriesProperty : SeriesProperty
    {
    }

    [Serializable]
    public class IntDoubleMatrixProperty : SeriesProperty
    {
    }

    [Serializable]
    public class TableFunctionProperty : SeriesProperty
    {
        /// <summary>
        /// Written only when true.
        /// </summary>
        [XmlAttribute, DefaultValue(false)] public bool stepMode;
    }

    /// <summary>A numeric axis: description, bounds, step, precision, units and default values.</summary>
    [Serializable]
    public class NumericAxis
    {
        [XmlAttribute] public string label;
        [XmlAttribute] public string description;
        /// <summary>
        /// lower, upper and step have no DefaultValue or flag, so all three are always written, as
        /// 0 when unset. precision is integer text.
        /// </summary>
        [XmlAttribute] public double lower;
        [XmlAttribute] public double upper;
        [XmlAttribute] public double step;
        [XmlAttribute(DataType = "integer")] public string precision;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Units units;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues values;
    }

    [Serializable]
    public class CalendarSeriesProperty : Property
    {
        /// <summary>
        /// Declared outside SeriesProperty because its first axis holds dates rather than numbers.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DateAxis first;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericAxis second;
    }

    /// <summary>A date axis: label, optional bounds and default dates.</summary>
    [Serializable]
    public class DateAxis
    {
        [XmlAttribute] public string label;
        [XmlAttribute] public DateTime lower;
        /// <summary>
        /// The date bounds are written only when their Specified flags are set; values are repeated
        /// value elements.
        /// </summary>
        [XmlIgnore] public bool lowerSpecified;
        [XmlAttribute] public DateTime upper;
        [XmlIgnore] public bool upperSpecified;
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public DateTime[] values;
    }

    [Serializable]
    public class BrixVectorProperty : Property
    {
        /// <summary>
        /// A single template id as an attribute, unlike ReferenceBrixProperty's repeated
        /// referenceBrix elements. max is integer text.
        /// </summary>
        [XmlAttribute] public string referenceBrix;
        [XmlAttribute(DataType = "integer")] public string max;
    }

    [Serializable]
    public class RefBrixDoubleMatrixProperty : Property
    {
        [XmlElement("referenceBrix", Form = XmlSchemaForm.Unqualified)] public string[] referenceBrix;
        [XmlAttribute, DefaultValue(0.0)] public double @default;
        [XmlAttribute, DefaultValue(double.MinValue)] public double lower = double.MinValue;
        [XmlAttribute, DefaultValue(double.MaxValue)] public double upper = double.MaxValue;
        [XmlAttribute, DefaultValue(1.0)] public double step = 1.0;
        [XmlAttribute, DefaultValue(2)] public int precision = 2;
        /// <summary>
        /// checkSum and sum are plain attributes, omitted at false and 0.0. Nothing in these
        /// classes compares the entries with sum.
        /// </summary>
        [XmlAttribute, DefaultValue(false)] public bool checkSum;
        [XmlAttribute, DefaultValue(0.0)] public double sum;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public Units units;
    }

    /// <summary>A value of a type that implements ICustomValue, given as text.</summary>
    [Serializable]
    public class CustomProperty : Property
    {
        /// <summary>Class of the value type.</summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public ClassInfo valueClass;
        /// <summary>
        /// The default value is kept as text.
        /// </summary>
        [XmlAttribute] public string @default;
    }

    #endregion

    #region Units

    /// <summary>One list of units.</summary>
    [Serializable]
    public class Units
    {
        /// <summary>
        /// Several XmlElement attributes on one object field form a choice. On read the element
        /// name picks the class (distances gives a DistanceUnits); on write the runtime class picks
        /// the name. Every name maps to a distinct type, so no choice identifier is needed, and
        /// assigning any other type makes serialization fail.
        /// </summary>
        [XmlElement("items", typeof(ItemUnits), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("distances", typeof(DistanceUnits), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("timescales", typeof(TimescaleUnits), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("currencies", typeof(CurrencyUnits), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("speeds", typeof(SpeedUnits), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("angles", typeof(AngleUnits), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("frequencies", typeof(Frequencies), Form = XmlSchemaForm.Unqualified)]
        public object Item;
    }

    [Serializable]
    public class ItemUnits
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public string[] values;
        [XmlAttribute] public string @default;
    }

    [Serializable]
    public class DistanceUnits
    {
        /// <summary>
        /// Each units list has the same shape: the offered units as repeated value elements and an
        /// always-written default attribute. That default is the enum's first member when unset;
        /// here Picometers.
        /// </summary>
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public DistanceUnit[] values;
        [XmlAttribute] public DistanceUnit @default;
    }

    [Serializable]
    public class TimescaleUnits
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public TimeScale[] values;
        [XmlAttribute] public TimeScale @default;
    }

    [Serializable]
    public class CurrencyUnits
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public CurrencyType[] values;
        [XmlAttribute] public CurrencyType @default;
    }

    [Serializable]
    public class SpeedUnits
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public SpeedUnit[] values;
        [XmlAttribute] public SpeedUnit @default;
    }

    [Serializable]
    public class AngleUnits
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public AngleUnit[] values;
        [XmlAttribute] public AngleUnit @default;
    }

    [Serializable]
    public class Frequencies
    {
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public Frequency[] values;
        [XmlAttribute] public Frequency @default;
    }

    [Serializable]
    public enum DistanceUnit
    {
        Picometers,
        Angstromes,
        Nanometers,
        Micrometers,
        Millimeters,
        Centimeters,
        Decimeters,
        Meters,
        Hectometers,
        Kilometers,
        Megameters,
        Gigameters,
        Inches,
        Feet,
        Yards,
        Miles,
        NauticalMiles,
    }

    [Serializable]
    public enum TimeScale
    {
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Years,
        Decades,
    }

    [Serializable]
    public enum CurrencyType
    {
        /// <summary>
        /// With one member, an unset default reads and writes as Dollars.
        /// </summary>
        Dollars,
    }

    [Serializable]
    public enum SpeedUnit
    {
        CPS,
        FPS,
        Knots,
        KPH,
        MPH,
        MPS,
    }

    [Serializable]
    public enum Frequency
    {
        /// <summary>
        /// A single member, so every Frequencies default is Hertz.
        /// </summary>
        Hertz,
    }

    #endregion

    #region Formats

    [Serializable]
    public enum DateTimeFormat
    {
        Date,
        Time,
        DateTime,
    }

    [Serializable]
    public enum PositionFormat
    {
        /// <summary>
        /// These names are the text of the format attributes on position definitions and values.
        /// </summary>
        LatLong,
        LatLongAltitude,
        Cartesian3D,
        Space,
    }

    [Serializable]
    public enum SpaceCoordinates
    {
        Cartesian,
        LLA,
    }

    [Serializable]
    public enum SpaceAxes
    {
        /// <summary>
        /// The only member, so every SpaceAxes attribute holds Three.
        /// </summary>
        Three,
    }

    #endregion

    #region Values

    /// <summary>Strings (string, enum and file vectors).</summary>
    [Serializable]
    public class StringList
    {
        /// <summary>
        /// Each string is its own item element directly under the list element.
        /// </summary>
        [XmlElement("item", Form = XmlSchemaForm.Unqualified)] public string[] item;
    }

    [Serializable]
    public class DateTimeList
    {
        /// <summary>
        /// Always written; Date when unset.
        /// </summary>
        [XmlAttribute] public DateTimeFormat format;
        [XmlElement("value", Form = XmlSchemaForm.Unqualified)] public DateTime[] value;
    }

    /// <summary>Ids (brix vectors, reference vectors, document and palette ids).</summary>
    [Serializable]
    public class GuidList
    {
        /// <summary>
        /// Ids travel as text and are not parsed as Guids by these classes.
        /// </summary>
        [XmlElement("id", Form = XmlSchemaForm.Unqualified)] public string[] id;
        [XmlAttribute] public string @default;
    }

    /// <summary>Numbers with their units (int and double vectors, series axes).</summary>
    [Serializable]
    public class NumericValues
    {
        /// <summary>
        /// Every number is a double, int vectors included; for example the int entries 3 and 4 are
        /// written as two num elements, 3 and 4. units is one text attribute for the whole list.
        /// </summary>
        [XmlElement("num", Form = XmlSchemaForm.Unqualified)] public double[] num;
        [XmlAttribute] public string units;
    }

    /// <summary>Pairs of numbers: first holds the x values, second the y values.</summary>
    [Serializable]
    public class SeriesValue
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues first;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues second;
    }

    [Serializable]
    public class TableFunctionValue : SeriesValue
    {
        /// <summary>
        /// Adds the stepMode flag to a series value; written only when true.
        /// </summary>
        [XmlAttribute, DefaultValue(false)] public bool stepMode;
    }

    [Serializable]
    public class CalendarSeriesValue
    {
        /// <summary>
        /// XmlElement on the DateTime array writes one first element per date with no wrapper.
        /// second, by contrast, is a single element holding num children.
        /// </summary>
        [XmlElement("first", Form = XmlSchemaForm.Unqualified)] public DateTime[] first;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues second;
    }

    /// <summary>Referenced brix ids with one number each.</summary>
    [Serializable]
    public class RefBrixDoubleValue
    {
        [XmlElement("id", Form = XmlSchemaForm.Unqualified)] public string[] id;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public NumericValues values;
        /// <summary>
        /// Written only when true.
        /// </summary>
        [XmlAttribute, DefaultValue(false)] public bool checkSum;
    }

    [Serializable]
    public class IntPropertyValue
    {
        /// <summary>
        /// value is always written; a null units string is left out.
        /// </summary>
        [XmlAttribute] public int value;
        [XmlAttribute] public string units;
    }

    [Serializable]
    public class DoublePropertyValue
    {
        [XmlAttribute] public double value;
        [XmlAttribute] public string units;
    }

    [Serializable]
    public class PairValue
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public IntPropertyValue alpha;
        /// <summary>
        /// Each component is a child element carrying value and units attributes.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public IntPropertyValue beta;
    }

    [Serializable]
    public class TripletValue
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DoublePropertyValue alpha;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DoublePropertyValue beta;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public DoublePropertyValue gamma;
    }

    [Serializable]
    public class DistributionValue
    {
        [XmlAttribute] public DistributionType type;
        /// <summary>
        /// type is written only while typeSpecified is true. alpha, beta and gamma have no flags
        /// and are always written.
        /// </summary>
        [XmlIgnore] public bool typeSpecified;
        [XmlAttribute] public double alpha;
        [XmlAttribute] public double beta;
        [XmlAttribute] public double gamma;
    }

    [Serializable]
    public class PositionValue
    {
        /// <summary>
        /// x and y are always written. zpos is written only when zposSpecified is true, and format
        /// always.
        /// </summary>
        [XmlAttribute] public double xpos;
        [XmlAttribute] public string xunits;
        [XmlAttribute] public double ypos;
        [XmlAttribute] public string yunits;
        [XmlAttribute] public double zpos;
        [XmlIgnore] public bool zposSpecified;
        [XmlAttribute] public string zunits;
        [XmlAttribute] public PositionFormat format;
    }

    [Serializable]
    public class PositionList
    {
        [XmlElement("position", Form = XmlSchemaForm.Unqualified)] public PositionValue[] position;
    }

    [Serializable]
    public class SpaceValue
    {
        [XmlAttribute] public SpaceAxes axes;
        [XmlAttribute] public SpaceCoordinates system;
        [XmlAttribute] public double xmin;
        [XmlAttribute] public double xmax;
        [XmlAttribute] public string xunits;
        [XmlAttribute] public double ymin;
        [XmlAttribute] public double ymax;
        [XmlAttribute] public string yunits;
        [XmlAttribute] public double zmin;
        /// <summary>
        /// zmin and zmax have Specified flags and are left out unless set; the x and y limits are
        /// always written.
        /// </summary>
        [XmlIgnore] public bool zminSpecified;
        [XmlAttribute] public double zmax;
        [XmlIgnore] public bool zmaxSpecified;
        [XmlAttribute] public string zunits;
    }

    #endregion
}

#pragma warning restore 1591
