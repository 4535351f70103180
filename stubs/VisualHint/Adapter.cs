// Stand-in for VisualHint SmartPropertyGrid/SmartFieldPackEditor, written from the callers.
using System.Windows.Forms;
using VisualHint.SmartFieldPackEditor.LatitudeLongitude;

namespace VisualHint.SmartPropertyGrid.SpgSfpeAdapter
{
    public enum LatLongContent
    {
        Latitude,
        Longitude,
    }

    /// <summary>Shows a date and time in a custom format (a pattern or a one-letter standard format).</summary>
    public class PropertyDateTimeLook : SmartPropertyGrid.PropertyDateTimeLook
    {
        public PropertyDateTimeLook()
            : base(DateTimePickerFormat.Custom)
        {
            CustomFormat = "g";
        }

        public string CustomFormat { get; set; }

        internal override string FormatString => CustomFormat;
    }

    /// <summary>Edits a date and time with a picker.</summary>
    public class PropertyDateTimeFeel : PropertyFeel
    {
        public PropertyDateTimeFeel(PropertyGrid grid)
            : base("datetime")
        {
        }
    }

    /// <summary>Edits a latitude or longitude with a LatLongEditor.</summary>
    public class PropertyLatLongFeel : PropertyFeel
    {
        public PropertyLatLongFeel(PropertyGrid grid)
            : base("latlong")
        {
        }
    }

    /// <summary>Shows a latitude or longitude in degrees, minutes and seconds.</summary>
    public class PropertyLatLongLook : PropertyLook
    {
        private readonly int mPrecision;
        private readonly string mNullString;

        public PropertyLatLongLook(LatLongContent content, int latitudePrecision, int longitudePrecision, string latitudeNullString, string longitudeNullString, LatLongEditor.VisibleFieldsMode fields)
        {
            Content = content;
            mPrecision = content == LatLongContent.Latitude ? latitudePrecision : longitudePrecision;
            mNullString = content == LatLongContent.Latitude ? latitudeNullString : longitudeNullString;
        }

        internal LatLongContent Content { get; private set; }

        internal override string Format(Property property)
        {
            object v = property.Value.GetValue();
            return v == null ? mNullString : LatLongEditor.Format(System.Convert.ToDecimal(v), Content == LatLongContent.Latitude, mPrecision);
        }
    }
}
