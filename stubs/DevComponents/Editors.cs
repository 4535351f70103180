// Stand-in for the DevComponents DotNetBar UI library (DevComponents.Editors), written from the callers.
using System;
using System.Windows.Forms;

namespace DevComponents.Editors
{
    /// <summary>Finds the up/down buttons of a numeric input.</summary>
    internal static class UpDown
    {
        internal static Control Spinner(NumericUpDown input)
        {
            foreach (Control c in input.Controls)
            {
                if (!(c is TextBox))
                {
                    return c;
                }
            }
            return new Control();
        }
    }

    /// <summary>An input of whole numbers.</summary>
    public class IntegerInput : NumericUpDown
    {
        public IntegerInput()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
        }

        public new int Value
        {
            get { return (int)base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public int MinValue
        {
            get { return (int)Minimum; }
            set { Minimum = value; }
        }

        public int MaxValue
        {
            get { return (int)Maximum; }
            set { Maximum = value; }
        }

        public new int Increment
        {
            get { return (int)base.Increment; }
            set { base.Increment = value; }
        }

        /// <summary>Whether the up/down buttons are shown.</summary>
        public bool ShowUpDown
        {
            get { return UpDown.Spinner(this).Visible; }
            set { UpDown.Spinner(this).Visible = value; }
        }
    }

    /// <summary>An input of decimal numbers.</summary>
    public class DoubleInput : NumericUpDown
    {
        private string mFormat;

        public DoubleInput()
        {
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            DecimalPlaces = 2;
        }

        public new double Value
        {
            get { return (double)base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, ToDecimal(value))); }
        }

        public double MinValue
        {
            get { return (double)Minimum; }
            set { Minimum = ToDecimal(value); }
        }

        public double MaxValue
        {
            get { return (double)Maximum; }
            set { Maximum = ToDecimal(value); }
        }

        public new double Increment
        {
            get { return (double)base.Increment; }
            set { base.Increment = ToDecimal(value); }
        }

        public bool ShowUpDown
        {
            get { return UpDown.Spinner(this).Visible; }
            set { UpDown.Spinner(this).Visible = value; }
        }

        /// <summary>A .NET number format ("0.000", "F3", "N2"); it sets the shown decimals.</summary>
        public string DisplayFormat
        {
            get { return mFormat; }
            // Only the number of decimals is taken from the format. "0.000" gives three decimals,
            // and "N2" gives two but no group separators. DotNetBar's DoubleInput instead formats
            // the shown value with the whole .NET format string.
            set
            {
                mFormat = value;
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                int dot = value.IndexOf('.');
                int digits;
                if (dot >= 0)
                {
                    DecimalPlaces = Math.Min(10, value.Length - dot - 1);
                }
                else if (value.Length > 1 && int.TryParse(value.Substring(1), out digits))
                {
                    DecimalPlaces = Math.Min(10, digits);
                }
            }
        }

        private static decimal ToDecimal(double value)
        {
            if (value >= (double)decimal.MaxValue)
            {
                return decimal.MaxValue;
            }
            if (value <= (double)decimal.MinValue)
            {
                return decimal.MinValue;
            }
            return (decimal)value;
        }
    }
}
