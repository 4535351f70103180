using System.ComponentModel;

namespace RenvoDor.Properties.Value
{
    /// <summary>
    /// Shows a property value in the property grid as the text of its ToString, instead of the
    /// collection editor that list types get by default; the conversion to string is the one of
    /// <see cref="TypeConverter"/>.
    /// </summary>
    public class RenvoDorTypeConverter : TypeConverter
    {
    }
}
