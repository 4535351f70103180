// Stand-in for VisualHint SmartPropertyGrid/SmartFieldPackEditor, written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VisualHint.SmartFieldPackEditor.LatitudeLongitude;

namespace VisualHint.SmartFieldPackEditor
{
    /// <summary>A control made of fields, each edited in its own part.</summary>
    public abstract class FieldPackEditor : Control, ISupportInitialize
    {
        public enum TabKeyNavigationModes
        {
            None,
            OnParts,
        }

        public TabKeyNavigationModes TabKeyNavigationMode { get; set; }

        public abstract FieldPack GetFieldPack(string name);

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>One field of a field pack editor, with its bounds.</summary>
    public class FieldPack
    {
        private readonly NumericUpDown mInput;

        internal FieldPack(NumericUpDown input)
        {
            mInput = input;
        }

        public decimal MinValue
        {
            get { return mInput.Minimum; }
            set { mInput.Minimum = value; }
        }

        public decimal MaxValue
        {
            get { return mInput.Maximum; }
            set { mInput.Maximum = value; }
        }
    }
}

namespace VisualHint.SmartFieldPackEditor.LatitudeLongitude
{
    public class LatitudeFieldPack
    {
        public const string FieldPackName = "Latitude";
    }

    public class LongitudeFieldPack
    {
        public const string FieldPackName = "Longitude";
    }

    /// <summary>Latitude (-90..90) and longitude (-180..180) in decimal degrees, each in a NumericUpDown; either may be empty (null).</summary>
    public class LatLongEditor : FieldPackEditor
    {
        public enum VisibleFieldsMode
        {
            All,
        }

        private readonly NumericUpDown mLat = new NumericUpDown { Minimum = -90, Maximum = 90, DecimalPlaces = 4, Increment = 0.0001m };
        private readonly NumericUpDown mLong = new NumericUpDown { Minimum = -180, Maximum = 180, DecimalPlaces = 4, Increment = 0.0001m };
        private bool mLatNull;
        private bool mLongNull;
        private bool mSetting;
        private Size mOffset;

        public LatLongEditor()
        {
            mLat.ValueChanged += (s, e) => Changed(ref mLatNull, LatitudeChanged);
            mLong.ValueChanged += (s, e) => Changed(ref mLongNull, LongitudeChanged);
            Controls.Add(mLat);
            Controls.Add(mLong);
        }

        public event EventHandler LatitudeChanged;

        public event EventHandler LongitudeChanged;

        public decimal? Latitude
        {
            get { return mLatNull ? (decimal?)null : Current(mLat); }
            set { Set(mLat, ref mLatNull, value, LatitudeNullString); }
        }

        public decimal? Longitude
        {
            get { return mLongNull ? (decimal?)null : Current(mLong); }
            set { Set(mLong, ref mLongNull, value, LongitudeNullString); }
        }

        public string LatitudeNullString { get; set; }

        public string LongitudeNullString { get; set; }

        /// <summary>Decimal places beyond the four that whole seconds need.</summary>
        public int LatitudePrecision
        {
            get { return mLat.DecimalPlaces - 4; }
            set { mLat.DecimalPlaces = 4 + Math.Max(0, value); }
        }

        public int LongitudePrecision
        {
            get { return mLong.DecimalPlaces - 4; }
            set { mLong.DecimalPlaces = 4 + Math.Max(0, value); }
        }

        public bool LatitudeVisibility
        {
            get { return mLat.Visible; }
            set { mLat.Visible = value; PerformLayout(); }
        }

        public bool LongitudeVisibility
        {
            get { return mLong.Visible; }
            set { mLong.Visible = value; PerformLayout(); }
        }

        /// <summary>Space left before the fields.</summary>
        public Size Offset
        {
            get { return mOffset; }
            set { mOffset = value; PerformLayout(); }
        }

        /// <summary>Up/down buttons; when off the arrow keys no longer step the value.</summary>
        public bool ShowUpDown
        {
            get { return mLat.InterceptArrowKeys; }
            set { mLat.InterceptArrowKeys = mLong.InterceptArrowKeys = value; }
        }

        /// <summary>The shown fields as degrees, minutes and seconds; set it to such a text or to a number.</summary>
        public override string Text
        {
            get
            {
                string lat = mLat.Visible ? (Latitude == null ? LatitudeNullString : Format(Latitude.Value, true, LatitudePrecision)) : null;
                string lon = mLong.Visible ? (Longitude == null ? LongitudeNullString : Format(Longitude.Value, false, LongitudePrecision)) : null;
                return lat != null && lon != null ? lat + " " + lon : lat ?? lon ?? string.Empty;
            }

            set
            {
                decimal? d = Parse(value);
                if (d != null && mLat.Visible)
                {
                    Latitude = d;
                }
                else if (d != null && mLong.Visible)
                {
                    Longitude = d;
                }
            }
        }

        public override FieldPack GetFieldPack(string name)
        {
            return name == LatitudeFieldPack.FieldPackName ? new FieldPack(mLat) : name == LongitudeFieldPack.FieldPackName ? new FieldPack(mLong) : null;
        }

        /// <summary>Degrees as N/S (latitude) or E/W (longitude) with degrees, minutes and seconds.</summary>
        internal static string Format(decimal degrees, bool latitude, int precision)
        {
            string hemi = latitude ? (degrees < 0 ? "S" : "N") : (degrees < 0 ? "W" : "E");
            decimal a = Math.Abs(degrees);
            int d = (int)a;
            int m = (int)((a - d) * 60);
            decimal s = Math.Round((((a - d) * 60) - m) * 60, Math.Max(0, precision));
            return string.Format(CultureInfo.CurrentCulture, "{0}{1}° {2}' {3}\"", hemi, d, m, s);
        }

        /// <summary>Reads a number, or "N12° 3' 4\"" style text; null when it is neither.</summary>
        internal static decimal? Parse(string text)
        {
            decimal n;
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out n))
            {
                return n;
            }

            Match m = Regex.Match(text.Trim(), "^([NSEW])?\\s*(\\d+(?:[.,]\\d+)?)°?\\s*(?:(\\d+)'\\s*)?(?:(\\d+(?:[.,]\\d+)?)\"?)?\\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                return null;
            }

            decimal value = decimal.Parse(m.Groups[2].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
            value += m.Groups[3].Success ? decimal.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) / 60 : 0;
            value += m.Groups[4].Success ? decimal.Parse(m.Groups[4].Value.Replace(',', '.'), CultureInfo.InvariantCulture) / 3600 : 0;
            string hemi = m.Groups[1].Value.ToUpperInvariant();
            return hemi == "S" || hemi == "W" ? -value : value;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            (mLat.Visible || !mLong.Visible ? mLat : mLong).Focus();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int left = mOffset.Width;
            int shown = (mLat.Visible ? 1 : 0) + (mLong.Visible ? 1 : 0);
            int width = shown == 0 ? 0 : (Width - left) / shown;
            foreach (NumericUpDown input in new[] { mLat, mLong })
            {
                if (input.Visible)
                {
                    input.SetBounds(left, mOffset.Height, width, Height - mOffset.Height);
                    left += width;
                }
            }
        }

        /// <summary>The value with any text still being typed taken in.</summary>
        private static decimal Current(NumericUpDown input)
        {
            decimal? typed = Parse(input.Text);
            if (typed != null && typed.Value != input.Value)
            {
                input.Value = Math.Max(input.Minimum, Math.Min(input.Maximum, typed.Value));
            }

            return input.Value;
        }

        private void Set(NumericUpDown input, ref bool isNull, decimal? value, string nullText)
        {
            mSetting = true;
            isNull = value == null;
            if (value != null)
            {
                input.Value = Math.Max(input.Minimum, Math.Min(input.Maximum, value.Value));
            }

            input.Text = value == null ? nullText ?? string.Empty : input.Value.ToString("F" + input.DecimalPlaces, CultureInfo.CurrentCulture);
            mSetting = false;
        }

        private void Changed(ref bool isNull, EventHandler handler)
        {
            if (!mSetting)
            {
                isNull = false;
            }

            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
