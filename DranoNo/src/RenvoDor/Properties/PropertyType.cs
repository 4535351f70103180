/*
 * Names the data kind a property descriptor reports through its Type, which each property class
 * sets in its constructor, for example IntVector or RefBrixDoubleMatrix.
 */
namespace RenvoDor.Properties
{
    /// <summary>
    /// Data types of properties; each name matches its XML definition class name without "Property".
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// As the first member, None is the enum's zero value, which an unassigned PropertyType
        /// field holds.
        /// </summary>
        None,
        Int,
        Double,
        String,
        File,
        Directory,
        Boolean,
        Enum,
        Font,
        Color,
        DateTime,
        RandGenerator,
        Distribution,
        Pair,
        Triplet,
        Hyperlink,
        Position,
        Space,
        ReferenceBrix,
        Image,
        ReferenceBrixVector,
        IntVector,
        DoubleVector,
        StringVector,
        FileList,
        EnumVector,
        DateTimeVector,
        IntMatrix,
        DoubleMatrix,
        TimeSeries,
        IntDoubleMatrix,
        CalendarSeries,
        TableFunction,
        BrixVector,
        PositionVector,
        RefBrixDoubleMatrix,
        Custom,
        ConnectorVector,
    }
}
