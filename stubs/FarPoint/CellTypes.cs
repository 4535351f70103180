// Stand-in for the FarPoint Spread grid library (FarPoint.Win.Spread.CellType), written from the callers.
using System;
using System.Globalization;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>How a cell shows, edits and checks its value.</summary>
    public interface ICellType
    {
    }

    /// <summary>Numbers between MinimumValue and MaximumValue, shown with DecimalPlaces decimals.</summary>
    public class NumberCellType : ICellType
    {
        public NumberCellType()
        {
            DecimalPlaces = 2;
            MinimumValue = double.MinValue;
            MaximumValue = double.MaxValue;
            SpinIntegerIncrement = 1;
            SpinDecimalIncrement = 0.1f;
        }

        public int DecimalPlaces { get; set; }
        public double MinimumValue { get; set; }
        public double MaximumValue { get; set; }
        /// <summary>The mouse wheel step while editing a cell with no decimals.</summary>
        public int SpinIntegerIncrement { get; set; }
        /// <summary>The mouse wheel step while editing a cell with decimals.</summary>
        public float SpinDecimalIncrement { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>A choice among Items.</summary>
    public class ComboBoxCellType : ICellType
    {
        public string[] Items { get; set; }
    }

    /// <summary>
    /// Spread's DateTimeFormat has more formats than these three, such as long date and
    /// user-defined. Here any value other than ShortDateWithTime and TimeOnly falls back to the
    /// short date pattern in Pattern.
    /// </summary>
    public enum DateTimeFormat
    {
        ShortDate,
        ShortDateWithTime,
        TimeOnly
    }

    /// <summary>Dates between MinimumDate and MaximumDate, edited with a date picker.</summary>
    public class DateTimeCellType : ICellType
    {
        public DateTimeCellType()
        {
            MinimumDate = DateTime.MinValue;
            MaximumDate = DateTime.MaxValue;
        }

        public DateTime MinimumDate { get; set; }
        public DateTime MaximumDate { get; set; }
        /// <summary>Whether the picker drops a calendar down (else it spins).</summary>
        public bool DropDownButton { get; set; }
        public DateTimeFormat DateTimeFormat { get; set; }

        internal string Pattern
        {
            get
            {
                DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
                switch (DateTimeFormat)
                {
                    case DateTimeFormat.ShortDateWithTime: return f.ShortDatePattern + " " + f.ShortTimePattern;
                    case DateTimeFormat.TimeOnly: return f.LongTimePattern;
                    default: return f.ShortDatePattern;
                }
            }
        }
    }
}

namespace FarPoint.Win.Spread
{
    /// <summary>Shows and reads values the way each cell type does.</summary>
    internal static class CellFormat
    {
        internal static string Format(ICellType type, object value)
        {
            if (value == null) return string.Empty;
            if (type is NumberCellType n && !(value is string))
            {
                try { return Convert.ToDouble(value).ToString("F" + Math.Max(0, n.DecimalPlaces), CultureInfo.CurrentCulture); }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { }
            }
            if (type is DateTimeCellType d && value is DateTime)
            {
                return ((DateTime)value).ToString(d.Pattern, CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Reads text as the type's value; an empty text is no value.</summary>
        internal static bool TryParse(ICellType type, string text, out object value, out string error)
        {
            value = null;
            error = null;
            if (string.IsNullOrWhiteSpace(text)) return true;
            if (type is NumberCellType n)
            {
                double v;
                if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out v))
                {
                    error = "Not a number.";
                    return false;
                }
                if (v < n.MinimumValue || v > n.MaximumValue)
                {
                    error = string.Format("Enter a number from {0} to {1}.", n.MinimumValue, n.MaximumValue);
                    return false;
                }
                value = n.DecimalPlaces >= 0 && n.DecimalPlaces <= 15 ? Math.Round(v, n.DecimalPlaces) : v;
                return true;
            }
            if (type is DateTimeCellType d)
            {
                DateTime v;
                if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out v))
                {
                    error = "Not a date.";
                    return false;
                }
                if (v < d.MinimumDate || v > d.MaximumDate)
                {
                    error = string.Format("Enter a date from {0} to {1}.", d.MinimumDate, d.MaximumDate);
                    return false;
                }
                value = v;
                return true;
            }
            if (type is ComboBoxCellType c && c.Items != null && Array.IndexOf(c.Items, text) < 0)
            {
                error = "Choose one of the list.";
                return false;
            }
            value = text;
            return true;
        }

        /// <summary>A grid cell of the kind that edits this type.</summary>
        internal static DataGridViewCell NewGridCell(ICellType type)
        {
            if (type is ComboBoxCellType) return new DataGridViewComboBoxCell { FlatStyle = FlatStyle.Flat };
            if (type is DateTimeCellType) return new DateCell();
            return new DataGridViewTextBoxCell();
        }

        internal static bool Fits(ICellType type, DataGridViewCell cell)
        {
            return NewGridCell(type).GetType() == cell.GetType();
        }
    }

    /// <summary>A grid cell edited with a date picker.</summary>
    internal class DateCell : DataGridViewTextBoxCell
    {
        public override Type EditType { get { return typeof(DateEditor); } }

        /// <summary>Mono's text box cell would put a TextBox in place of the picker the grid has made; the picker sets itself up.</summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle style)
        {
            if (Type.GetType("Mono.Runtime") == null) base.InitializeEditingControl(rowIndex, initialFormattedValue, style);
        }
    }

    /// <summary>The date picker that edits a DateCell, set up from the cell's DateTimeCellType.</summary>
    internal class DateEditor : DateTimePicker, IDataGridViewEditingControl
    {
        private bool mLoading;

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor { get { return Cursor; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public object EditingControlFormattedValue
        {
            get { return Value.ToString(CustomFormat); }
            set { Load(Convert.ToString(value)); }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) { return EditingControlFormattedValue; }
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style) { Font = style.Font; }

        /// <summary>The picker keeps the arrow, Home, End and page keys.</summary>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            Keys k = key & Keys.KeyCode;
            return (k >= Keys.PageUp && k <= Keys.Down) || !dataGridViewWantsInputKey;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            DataGridViewCell cell = EditingControlDataGridView?.CurrentCell;
            if (cell == null) return;
            var type = (EditingControlDataGridView.Parent as FpSpread)?.TypeAt(cell.RowIndex, cell.ColumnIndex) as DateTimeCellType ?? new DateTimeCellType();
            mLoading = true;
            Format = DateTimePickerFormat.Custom;
            CustomFormat = type.Pattern;
            ShowUpDown = !type.DropDownButton;
            MinDate = DateTimePicker.MinimumDateTime;
            MaxDate = type.MaximumDate > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : type.MaximumDate;
            MinDate = type.MinimumDate < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : type.MinimumDate;
            mLoading = false;
            Load(Convert.ToString(cell.FormattedValue));
        }

        private void Load(string text)
        {
            DateTime v;
            if (!DateTime.TryParse(text, out v)) v = DateTime.Today;
            mLoading = true;
            Value = v < MinDate ? MinDate : v > MaxDate ? MaxDate : v;
            mLoading = false;
            EditingControlValueChanged = false;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            if (!mLoading)
            {
                EditingControlValueChanged = true;
                EditingControlDataGridView?.NotifyCurrentCellDirty(true);
            }
            base.OnValueChanged(e);
        }
    }
}
