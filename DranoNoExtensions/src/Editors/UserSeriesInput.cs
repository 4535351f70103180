/*
 * Edits one typed data series (integer or double vectors, pairs of them, time series, calendar
 * series or date lists) in a single-sheet grid, and rebuilds the matching collection from the grid
 * on demand. Init must run first: it caches the property type, picks one Display method that sizes
 * the sheet, writes units and descriptions, builds the per-column cell types kept in mCellType and
 * fills the rows. The Data getter walks the grid back into a new collection, dropping rows that do
 * not parse. Row, cell-leave and paste handlers change the grid in place, and those for time and
 * calendar series re-sort rows by column 0. Paste parses clipboard text, clamps it to the
 * cell-type bounds and writes it into the selection, with AdjustRows passing its row span to the
 * pair-paste helpers through mStartRow and mEndRow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using RenvoDor.Properties;
using DranoNo;
using RenvoDor.Properties.Value;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using FarPoint.Win.Spread.CellType;

namespace DranoNo.Extensions.Editors
{
    internal partial class UserSeriesInput: UserControl
    {
        /// <summary>
        /// Cell types indexed by column, filled by the Display methods and reused when OnAddRow,
        /// PasteData and AdjustRows create rows, so new cells get the same bounds and format. Two
        /// slots cover the widest layout, which has two columns; one-column layouts fill only slot
        /// 0. The paste readers also take their clamping bounds from these objects.
        /// </summary>
        private FarPoint.Win.Spread.CellType.ICellType[] mCellType = new FarPoint.Win.Spread.CellType.ICellType[2];
        /// <summary>
        /// Value of the active cell taken by OnStartEditMode at the moment editing begins.
        /// </summary>
        private object mPrevValue = null;
        /// <summary>
        /// Property type cached by Init; it selects the branch in Data, OnAddRow, OnLeaveCell and
        /// OnPasting. Before Init runs it holds the enum's default value.
        /// </summary>
        private PropertyType mType;
        /// <summary>
        /// Half-open row span [mStartRow, mEndRow) written by AdjustRows and read by the pair-paste
        /// loops; it is only meaningful right after an AdjustRows call.
        /// </summary>
        private int mStartRow;
        private int mEndRow;
        /// <summary>
        /// Metadata kept from Init so that the Data getter can read the DateTimeVector format when
        /// it builds the returned collection.
        /// </summary>
        private IMetaProperty mMeta;

        /// <summary>
        /// Builds only the designer-created grid; Init must follow before Data or any handler does
        /// anything type-specific.
        /// </summary>
        internal UserSeriesInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Configures the grid for one property: the type is cached, the selection is limited to a
        /// single range, copy and paste keys are remapped, the matching Display method builds and
        /// fills the sheet, and then every column is given the same width. Calling it again
        /// rebuilds the sheet for the new metadata, because each Display method resets RowCount and
        /// ColumnCount.
        /// </summary>
        internal void Init(IMetaProperty meta, object data)
        {
            //Save off the meta data
            mMeta = meta;

            //Cache off the meta data type for handling numeric checks
            mType = meta.Type;

            //Turn off multi-select - can't paste more that 1 col. - devcomponents did not paste 1d vector when multiselct
            spread_Sheet1.Models.Selection = new FarPoint.Win.Spread.Model.DefaultSheetSelectionModel() { SelectionPolicy =
                                SelectionPolicy.Range };

            //Set the copy and paste
            spread.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.X, Keys.Control), SpreadActions.ClipboardCopy);
            // Ctrl+X is also bound to copy, so cutting copies the cells without clearing them.
            // Ctrl+V pastes values only, not formulas or formatting.
            spread.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.C, Keys.Control), SpreadActions.ClipboardCopy);
            // ClipboardPasteValues is the grid's own paste action; the OnPasting handler below
            // sets Handled on a ClipboardPasting event to replace it with typed parsing.
            spread.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.V, Keys.Control), SpreadActions.ClipboardPasteValues);

            //Determine data type and display properly
            switch (meta.Type)
            {
                // Each case accepts data only when it is the collection type for this property;
                // null or a mismatched object becomes an empty collection. An empty collection
                // makes the Display method seed one default row, so the grid never starts without
                // a data row.
                case PropertyType.IntVector:
                    {
                        IntDataCollection intvector = (data as IntDataCollection) ?? new IntDataCollection();
                        this.DisplayIntVector(meta, intvector); 
                    }
                    break;

                case PropertyType.DoubleVector:
                    {
                        DoubleDataCollection dblvector = (data as DoubleDataCollection) ?? new DoubleDataCollection();
                        this.DisplayDoubleVector(meta, dblvector); 
                    }
                    break;

                case PropertyType.IntMatrix:
                    {
                        IntPairDataCollection intmatrix = (data as IntPairDataCollection) ?? new IntPairDataCollection();
                        this.DisplayIntMatrix(meta, intmatrix); 
                    }
                    break;

                case PropertyType.DoubleMatrix:
                    {
                        DoublePairDataCollection dblmatrix = (data as DoublePairDataCollection) ?? new DoublePairDataCollection();
                        this.DisplayDoubleMatrix(meta, dblmatrix); 
                    }
                    break;

                case PropertyType.IntDoubleMatrix:
                    {
                        IntDoublePairDataCollection intdblmatrix = (data as IntDoublePairDataCollection) ?? new IntDoublePairDataCollection();
                        this.DisplayIntDoubleMatrix(meta, intdblmatrix); 
                    }
                    break;
                    
                case PropertyType.TimeSeries:
                    {
                        // With no usable data, the time scale comes from the meta's DefaultUnitX
                        // parsed as a TimeScales member name (case-sensitive here, unlike the Data
                        // getter). A name that is not a member makes Enum.Parse throw
                        // ArgumentException. Metadata that is not an ITimeSeriesProperty gives
                        // TimeScales.None.
                        TimeSeriesDataCollection tsdata = (data as TimeSeriesDataCollection) ?? new TimeSeriesDataCollection(
                                    meta is ITimeSeriesProperty ? 
                                    (TimeScales)Enum.Parse(typeof(TimeScales), (meta as ITimeSeriesProperty).DefaultUnitX) :
                                    TimeScales.None);
                        this.DisplayTimeSeries(meta,  tsdata); 
                    }
                    break;

                case PropertyType.CalendarSeries:
                    {
                        CalendarSeriesDataCollection calseries = (data as CalendarSeriesDataCollection) ?? new CalendarSeriesDataCollection();
                        this.DisplayCalendarSeries(meta, calseries);
                    }
                    break;

                case PropertyType.DateTimeVector:
                    {
                        // With no usable data the default collection takes its format from the
                        // meta, so here the meta must implement IDateTimeProperty or the cast
                        // throws InvalidCastException.
                        DateTimeDataCollection dtdata = (data as DateTimeDataCollection) ?? 
                                                        new DateTimeDataCollection(((IDateTimeProperty)meta).Format);
                        this.DisplayDateVector(meta, dtdata);
                    }
                    break;
            }

            //Set column widths
            SheetView sheet = spread_Sheet1;
            // Runs after the Display method has set ColumnCount, so one or two columns get width
            // 120. A type with no case leaves the designer's default sheet in place.
            for (int col = 0; col < sheet.ColumnCount; col++ )
            {
                sheet.Columns[col].Width = 120;
            }
        }

        /// <summary>
        /// Builds a new collection from the grid on every get; edits made to the returned object
        /// never reach the grid. Row 0 holds units and data starts at row 1, except for
        /// DateTimeVector, which has no units row. Cells are read through GetText with the current
        /// culture, and a row whose text fails to parse is left out, so the result can be shorter
        /// than the visible row count. The getter returns null when mType matches no case.
        /// </summary>
        internal object Data
        {
            get
            {
                object data = null;
                object units = null;
                object unitsY = null;

                switch (mType)
                {
                    case PropertyType.IntVector:
                        {
                            IntDataCollection intdata = new IntDataCollection();

                            // The units cell's value becomes the collection's Units text; when the
                            // cell is empty the collection keeps its own default.
                            units = spread_Sheet1.Cells[0, 0].Value;
                            if (units != null)
                            {
                                intdata.Units = units.ToString();
                            }
                            // Example: rows "12", "abc" and a blank row give [12]. "abc" throws
                            // FormatException and a blank cell cannot parse either, so both rows
                            // are skipped.
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    intdata.Add(Int32.Parse(spread_Sheet1.GetText(row, 0), 
                                        System.Globalization.CultureInfo.CurrentCulture));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = intdata;
                        }
                        break;

                    case PropertyType.DoubleVector:
                        {
                            DoubleDataCollection dbldata = new DoubleDataCollection();

                            units = spread_Sheet1.Cells[0, 0].Value;
                            if (units != null)
                            {
                                dbldata.Units = units.ToString();
                            }
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    dbldata.Add(Double.Parse(spread_Sheet1.GetText(row, 0), 
                                        System.Globalization.CultureInfo.CurrentCulture));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = dbldata;
                        }
                        break;

                    case PropertyType.IntMatrix:
                        {
                            IntPairDataCollection intdata = new IntPairDataCollection();

                            units = spread_Sheet1.Cells[0, 0].Value;
                            if (units != null)
                            {
                                intdata.UnitsX = units.ToString();
                            }
                            unitsY = spread_Sheet1.Cells[0, 1].Value;
                            if (unitsY != null)
                            {
                                intdata.UnitsY = unitsY.ToString();
                            }
                            // Both columns must parse or the whole pair is dropped: a row holding
                            // "3" and an empty cell adds nothing.
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    int value1 = Int32.Parse(spread_Sheet1.GetText(row, 0), 
                                        System.Globalization.CultureInfo.CurrentCulture);
                                    int value2 = Int32.Parse(spread_Sheet1.GetText(row, 1), 
                                        System.Globalization.CultureInfo.CurrentCulture);

                                    intdata.Add(new IntPair(value1, value2));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = intdata;
                        }
                        break;

                    case PropertyType.DoubleMatrix:
                        {
                            DoublePairDataCollection dbldata = new DoublePairDataCollection();

                            units = spread_Sheet1.Cells[0, 0].Value;
                            if (units != null)
                            {
                                dbldata.UnitsX = units.ToString();
                            }
                            unitsY = spread_Sheet1.Cells[0, 1].Value;
                            if (unitsY != null)
                            {
                                dbldata.UnitsY = unitsY.ToString();
                            }
                            // Parsing follows the current culture, so a decimal typed with the
                            // other separator (for example a comma where the culture uses a point)
                            // may fail or give a different number.
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    double d1 = Double.Parse(spread_Sheet1.GetText(row, 0), 
                                        System.Globalization.CultureInfo.CurrentCulture);
                                    double d2 = Double.Parse(spread_Sheet1.GetText(row, 1), 
                                        System.Globalization.CultureInfo.CurrentCulture);

                                    dbldata.Add(new DoublePair(d1, d2));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = dbldata;
                        }
                        break;

                    case PropertyType.IntDoubleMatrix:
                        {
                            IntDoublePairDataCollection intdbldata = new IntDoublePairDataCollection();

                            units = spread_Sheet1.Cells[0, 0].Value;
                            if (units != null)
                            {
                                intdbldata.UnitsX = units.ToString();
                            }
                            unitsY = spread_Sheet1.Cells[0, 1].Value;
                            if (unitsY != null)
                            {
                                intdbldata.UnitsY = unitsY.ToString();
                            }
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    // Column 0 must parse as an integer, so a value such as "2.5"
                                    // drops the row even when column 1 is a valid double.
                                    int index = Int32.Parse(spread_Sheet1.GetText(row, 0), 
                                        System.Globalization.CultureInfo.CurrentCulture);
                                    double value = Double.Parse(spread_Sheet1.GetText(row, 1), 
                                        System.Globalization.CultureInfo.CurrentCulture);

                                    intdbldata.Add(new IntDoublePair(index, value));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = intdbldata;
                        }
                        break;

                    case PropertyType.TimeSeries:
                        {
                            // The time scale is read from the units cell of column 0 by name,
                            // ignoring case. This call is outside any try block, so a name that is
                            // not a TimeScales member makes the getter throw ArgumentException.
                            TimeScales scale = TimeScales.None;

                            if (spread_Sheet1.Cells[0, 0].Value != null)
                                scale = (TimeScales)Enum.Parse(typeof(TimeScales), spread_Sheet1.Cells[0, 0].Value.ToString(), true);
                            TimeSeriesDataCollection tsdata = new TimeSeriesDataCollection(scale);

                            unitsY = spread_Sheet1.Cells[0, 1].Value;
                            if (unitsY != null)
                            {
                                tsdata.UnitsY = unitsY.ToString();
                            }
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    int index = 0;
                                    // Row 1 is the locked row whose column 0 shows "Init", so its
                                    // index is always taken as 0 rather than parsed. Example: rows
                                    // Init/1.5 and 1/2.0 give pairs (0, 1.5) and (1, 2.0).
                                    if (row > 1) // v4.0(163 TSprefix) remove R1C1 reference
                                    {
                                        index = Int32.Parse(spread_Sheet1.GetText(row, 0),
                                            System.Globalization.CultureInfo.CurrentCulture);
                                    }
                                    double value = Double.Parse(spread_Sheet1.GetText(row, 1),
                                        System.Globalization.CultureInfo.CurrentCulture);

                                    tsdata.Add(new IntDoublePair(index, value));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = tsdata;
                        }
                        break;

                    case PropertyType.CalendarSeries:
                        {
                            CalendarSeriesDataCollection icsdata = new CalendarSeriesDataCollection();

                            // Calendar series have no X units, because DisplayCalendarSeries
                            // writes the fixed text "Date" into the units cell of column 0. Only
                            // the Y units are read back.
                            unitsY = spread_Sheet1.Cells[0, 1].Value;
                            if (unitsY != null)
                            {
                                icsdata.UnitsY = unitsY.ToString();
                            }
                            for (int row = 1; row < spread_Sheet1.RowCount; row++)
                            {
                                try
                                {
                                    // The date is parsed from the displayed text with the current
                                    // culture, so it must read back in the same form the date cell
                                    // type shows it.
                                    DateTime dt = DateTime.Parse(spread_Sheet1.GetText(row, 0), 
                                        System.Globalization.CultureInfo.CurrentCulture);
                                    double value = Double.Parse(spread_Sheet1.GetText(row, 1), 
                                        System.Globalization.CultureInfo.CurrentCulture);

                                    icsdata.Add(new DateDoublePair(dt, value));
                                }
                                catch (ArgumentException) { }
                                catch (FormatException) { }
                                catch (OverflowException) { }
                            }
                            data = icsdata;
                        }
                        break;

                    case PropertyType.DateTimeVector:
                        {
                            // The collection is built only when the stored metadata is an
                            // IDateTimeVectorProperty; otherwise the getter returns null. Reading
                            // starts at row 0 because this layout has no units row. The bare catch
                            // drops any row that fails, including the trailing empty row that
                            // DisplayDateVector leaves.
                            IDateTimeVectorProperty meta = mMeta as IDateTimeVectorProperty;
                            DateTimeDataCollection dtdata = null;
                            if (meta != null) 
                            { 
                                dtdata = new DateTimeDataCollection(meta.Format);
                                for (int row = 0; row < spread_Sheet1.RowCount; row++)
                                {
                                    try
                                    {
                                        DateTime dt = DateTime.Parse(spread_Sheet1.GetText(row, 0), 
                                            System.Globalization.CultureInfo.CurrentCulture);
                                        dtdata.Add(dt);
                                    }
                                    catch { }
                                }
                            }
                            data = dtdata;
                        }
                        break;
                }

                // Null when mType matched none of the cases above.
                return data;
            }
        }

        #region Input processing

        // Display column units
        private void InitColumnUnits(int column, IList<string> units, string defaultUnit, string description)
        {
            // The description always goes into the column header. A null units list leaves the
            // units cell untouched. Exactly one unit shows defaultUnit as plain text, not the
            // listed entry. Any other count, including zero, makes the cell a combo box whose
            // items are copied from the list.
            spread_Sheet1.ColumnHeader.Cells[0, column].Text = description;

            if (units != null)
            {
                if (units.Count == 1)
                {
                    // The single-unit cell keeps its default cell type, so the user can type any
                    // text there, and the Data getter reads that text back as the units.
                    spread_Sheet1.Cells[0, column].Text = defaultUnit;
                }
                else
                {
                    // The Items array is created at the list's size and then filled by CopyTo,
                    // which writes the whole list starting at index 0.
                    ComboBoxCellType ctype = new ComboBoxCellType();
                    ctype.Items = new string[units.Count];
                    units.CopyTo(ctype.Items, 0);

                    spread_Sheet1.Cells[0, column].CellType = ctype;
                    // The combo's value is set to defaultUnit even when that text is not one of
                    // the items.
                    spread_Sheet1.Cells[0, column].Value = defaultUnit;
                }
            }
        }

        // Add an empty row at the end
        internal void OnAddRow(object sender, EventArgs e)
        {
            // Create a new empty row at the end
            spread_Sheet1.Rows.Add(spread_Sheet1.RowCount, 1);

            // Set celltypes on new row
            for (int col = 0; col < spread_Sheet1.ColumnCount; col++)
            {
                // The new row is always the last one, so it gets the stored per-column cell types
                // and keeps the same bounds and format as the rows above it.
                spread_Sheet1.Cells[spread_Sheet1.RowCount - 1, col].CellType = mCellType[col];
            }

            // If this is a time series type, increment by one from the previous value
            if (mType == PropertyType.TimeSeries)
            {
                // The new row's index is the previous row's index plus one. When RowCount is 3
                // after adding, the previous row is the "Init" row, whose column 0 is text, so
                // lastIndex stays 0 and the new row gets 1. Example: units, Init, and a row with
                // 1; after adding, RowCount is 4, row 2 holds 1 and the new row gets 2. An empty
                // previous cell converts to 0.
                int lastIndex = 0;
                if (spread_Sheet1.RowCount > 3) // v4.0(163 TSprefix) - was =2, so add one row did not work
                {
                    lastIndex = Convert.ToInt32(spread_Sheet1.GetValue(spread_Sheet1.RowCount - 2, 0));
                }
                spread_Sheet1.SetValue(spread_Sheet1.RowCount - 1, 0, lastIndex + 1);
            }

            else if (mType  == PropertyType.CalendarSeries)
            {
                // The new row copies the previous row's value and advances its date by one day.
                // The unboxing cast needs row RowCount-2, column 0 to hold a DateTime, so it
                // throws if that cell is empty or holds any other type.
                DateTime lastDate = (DateTime)spread_Sheet1.GetValue(spread_Sheet1.RowCount - 2, 0);
                object lastValue = spread_Sheet1.GetValue(spread_Sheet1.RowCount - 2, 1);

                spread_Sheet1.SetValue(spread_Sheet1.RowCount - 1, 0, lastDate.AddDays(1));
                spread_Sheet1.SetValue(spread_Sheet1.RowCount - 1, 1, lastValue);
            }
        }

        // Delete the selected row
        internal void OnDelRow(object sender, EventArgs e)
        {
            //Make sure we are not on the init row
            if (spread_Sheet1.Cells[1, 0].Text == "Init" && spread_Sheet1.ActiveRowIndex == 1)
                return;

            // Every row in each selected range is removed; when nothing is selected, the active
            // row is removed instead. The guard above checks only the active row against the
            // "Init" row.
            if (spread_Sheet1.GetSelections().Length > 0)
            {
                foreach (CellRange range in spread_Sheet1.GetSelections())
                {
                    spread_Sheet1.RemoveRows(range.Row, range.RowCount);
                }
            }
            else
            {
                spread_Sheet1.ActiveRow.Remove();
            }
        }

        /// <summary>
        /// When the user leaves column 0 of a time or calendar series, the data rows are re-sorted
        /// ascending by column 0, and focus is moved to the value column of a matching row. Any
        /// ArgumentException raised while sorting or comparing is swallowed, so leaving the cell is
        /// never blocked.
        /// </summary>
        private void OnLeaveCell(object sender, LeaveCellEventArgs e)
        {
            try
            {
                //When leaving a cell, we want the cell to stay on the index or the timestamp
                if (mType == PropertyType.TimeSeries || mType == PropertyType.CalendarSeries)
                {
                    object val = null;

                    // Only edits to the index or date column trigger a re-sort; leaving column 1
                    // changes nothing.
                    if (e.Column == 0)
                    {
                        SortInfo[] keys = new SortInfo[1];

                        if (mType == PropertyType.CalendarSeries)
                        {
                            keys[0] = new SortInfo(0, true, new DateComparer());
                        }
                        else
                        {
                            keys[0] = new SortInfo(0, true, new IntComparer());
                        }
                        // With the "Init" row present, sorting starts at row 2 so that row stays
                        // put. Example: RowCount 5 gives SortRows(2, 3, keys). Calendar series
                        // have no "Init" row, so startRow is 1.
                        int startRow = (spread_Sheet1.Cells[1, 0].Text == "Init") ? 2 : 1;
                        if (startRow >= 2)
                        {
                            // val is captured only when startRow is 2, so for calendar series it
                            // stays null.
                            val = spread_Sheet1.GetValue(e.Row, 0);
                        }
                        spread_Sheet1.SortRows(startRow, spread_Sheet1.RowCount - startRow, keys);

                        //Find the new row of our indexstamp
                        for (int r = 1; r < spread_Sheet1.RowCount; r++)
                        {
                            // == on object is reference equality. With val null, the first row
                            // whose column 0 is null is chosen; if no row matches, focus goes
                            // wherever the grid was already sending it.
                            if (spread_Sheet1.GetValue(r, 0) == val)
                            {
                                e.NewRow = r;
                                e.NewColumn = 1;
                                break;
                            }
                        }
                    }
                }
            }
            catch (ArgumentException) { }
        }

        /// <summary>
        /// Stores the active cell's current value in mPrevValue before the editor opens. Any
        /// ArgumentException, FormatException or OverflowException is swallowed so editing still
        /// starts.
        /// </summary>
        private void OnStartEditMode(object sender, EditModeStartingEventArgs e)
        {
            try
            {
                FarPoint.Win.Spread.SheetView view = spread.ActiveSheet;
                mPrevValue = view.GetValue(view.ActiveRowIndex, view.ActiveColumnIndex);
            }
            catch (ArgumentException) { }
            catch (FormatException) { }
            catch (OverflowException) { }
        }
           
        #endregion

        #region Display Data structures

        /// <summary>
        /// Lays out a one-column integer list: row 0 holds the units and rows 1 onward hold the
        /// values. Returns without touching the grid when the meta is not an IIntVectorProperty.
        /// The row count is max(1, count) + 1, so 3 values give 4 rows and an empty list gives 2.
        /// </summary>
        private void DisplayIntVector(IMetaProperty meta, IntDataCollection intvector)
        {
            IIntVectorProperty propMeta = meta as IIntVectorProperty;
            if (intvector == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, intvector.Count) + 1;
            spread_Sheet1.ColumnCount = 1;

            // init units
            InitColumnUnits(0, propMeta.Units, (!String.IsNullOrEmpty(intvector.Units)) ? intvector.Units : propMeta.DefaultUnits, 
                            propMeta.Description);

            // The same instance is stored in mCellType before its bounds are set, so later rows
            // that take it from the array get the final bounds.
            NumberCellType cell = new NumberCellType();
            mCellType[0] = cell;

            // init cell type
            cell.DecimalPlaces = 0;
            // Zero decimal places and the property's bounds make the cell accept whole numbers
            // within range only.
            cell.MaximumValue = propMeta.UpperBound;
            cell.MinimumValue = propMeta.LowerBound;
            if (spread_Sheet1.RowCount > 0)
            {
                // The range starts at row 1, so the units cell in row 0 keeps its own text or
                // combo type.
                spread_Sheet1.Cells[1, 0, spread_Sheet1.RowCount - 1, spread_Sheet1.ColumnCount - 1].CellType = cell;
            }

            // fill data
            int row = 1;
            if (intvector.Count > 0)
            {
                foreach (int value in intvector)
                {
                    spread_Sheet1.SetValue(row++, 0, value);
                }
            }
            else
            {
                // An empty list seeds row 1 with the lower bound, so the Data getter then returns
                // one value. Example: LowerBound 0 gives [0].
                spread_Sheet1.SetValue(row, 0, cell.MinimumValue);
            }
        }

        /// <summary>
        /// Same layout as the integer list, but the cells take the property's precision and spin
        /// step, so values show with the configured number of decimals.
        /// </summary>
        private void DisplayDoubleVector(IMetaProperty meta, DoubleDataCollection dblvector)
        {
            IDoubleVectorProperty propMeta = meta as IDoubleVectorProperty; 
            if (dblvector == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, dblvector.Count) + 1;
            spread_Sheet1.ColumnCount = 1;

            // init units
            InitColumnUnits(0, propMeta.Units, (!String.IsNullOrEmpty(dblvector.Units)) ? dblvector.Units : propMeta.DefaultUnits, 
                            propMeta.Description);

            NumberCellType cell = new NumberCellType();
            mCellType[0] = cell;

            // init cell type
            cell.SpinDecimalIncrement = (float)propMeta.Step;
            // Step is narrowed to float for the spin increment, and Precision sets the number of
            // decimals shown and entered.
            cell.DecimalPlaces = propMeta.Precision;
            cell.MaximumValue = propMeta.UpperBound;
            cell.MinimumValue = propMeta.LowerBound;
            if (spread_Sheet1.RowCount > 0)
            {
                spread_Sheet1.Cells[1, 0, spread_Sheet1.RowCount - 1, spread_Sheet1.ColumnCount - 1].CellType = cell;
            }

            // fill data
            int row = 1;
            if (dblvector.Count > 0)
            {
                foreach (double value in dblvector)
                {
                    spread_Sheet1.SetValue(row++, 0, value);
                }
            }
            else
            {
                spread_Sheet1.SetValue(row, 0, cell.MinimumValue);
            }
        }

        /// <summary>
        /// Two integer columns, each with its own units, description, step and bounds. Row 0 holds
        /// the two units cells, and each pair fills one row from row 1.
        /// </summary>
        private void DisplayIntMatrix(IMetaProperty meta, IntPairDataCollection intmatrix)
        {
            IIntMatrixProperty propMeta = meta as IIntMatrixProperty; 
            if (intmatrix == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, intmatrix.Count) + 1;
            spread_Sheet1.ColumnCount = 2;

            // init units
            InitColumnUnits(0, propMeta.UnitsX, (!String.IsNullOrEmpty(intmatrix.UnitsX)) ? intmatrix.UnitsX : propMeta.DefaultUnitX, 
                            propMeta.DescriptionX);
            // Column 1 gets its units independently, so X and Y can use different unit lists.
            InitColumnUnits(1, propMeta.UnitsY, (!String.IsNullOrEmpty(intmatrix.UnitsY)) ? intmatrix.UnitsY : propMeta.DefaultUnitY,
                            propMeta.DescriptionY);

            NumberCellType cell1 = new NumberCellType();
            NumberCellType cell2 = new NumberCellType();
            mCellType[0] = cell1;
            mCellType[1] = cell2;

            // init cell type
            ((NumberCellType)cell1).SpinIntegerIncrement = propMeta.StepX;
            ((NumberCellType)cell1).DecimalPlaces = 0;
            ((NumberCellType)cell1).MaximumValue = (double)propMeta.UpperBoundX;
            ((NumberCellType)cell1).MinimumValue = propMeta.LowerBoundX;
            ((NumberCellType)cell2).SpinIntegerIncrement = propMeta.StepY;
            ((NumberCellType)cell2).DecimalPlaces = 0;
            ((NumberCellType)cell2).MaximumValue = (double)propMeta.UpperBoundY;
            ((NumberCellType)cell2).MinimumValue = (double)propMeta.LowerBoundY;
            // Each column receives its own cell type, from row 1 to the last row.
            if (spread_Sheet1.RowCount > 0)
            {
                spread_Sheet1.Cells[1, 0, spread_Sheet1.RowCount - 1, 0].CellType = cell1;
                spread_Sheet1.Cells[1, 1, spread_Sheet1.RowCount - 1, 1].CellType = cell2;
            }

            // fill data
            int row = 1;
            if (intmatrix.Count > 0)
            {
                foreach (IntPair pair in intmatrix)
                {
                    spread_Sheet1.SetValue(row, 0, pair.First);
                    spread_Sheet1.SetValue(row++, 1, pair.Second);
                }
            }
            else
            {
                // An empty collection seeds one pair made of the two lower bounds.
                spread_Sheet1.SetValue(row, 0, (cell1 as NumberCellType).MinimumValue);
                spread_Sheet1.SetValue(row, 1, (cell2 as NumberCellType).MinimumValue);
            }
        }

        /// <summary>
        /// Same two-column layout as the integer pairs, but each column has its own precision and a
        /// float spin step.
        /// </summary>
        private void DisplayDoubleMatrix(IMetaProperty meta, DoublePairDataCollection dblmatrix)
        {
            IDoubleMatrixProperty propMeta = meta as IDoubleMatrixProperty; 
            if (dblmatrix == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, dblmatrix.Count) + 1;
            spread_Sheet1.ColumnCount = 2;

            // init units
            InitColumnUnits(0, propMeta.UnitsX, (!String.IsNullOrEmpty(dblmatrix.UnitsX)) ? dblmatrix.UnitsX : propMeta.DefaultUnitX, 
                            propMeta.DescriptionX);
            InitColumnUnits(1, propMeta.UnitsY, (!String.IsNullOrEmpty(dblmatrix.UnitsY)) ? dblmatrix.UnitsY : propMeta.DefaultUnitY, 
                            propMeta.DescriptionY);

            NumberCellType cell1 = new NumberCellType();
            NumberCellType cell2 = new NumberCellType();
            mCellType[0] = cell1;
            mCellType[1] = cell2;

            // init cell type
            cell1.SpinDecimalIncrement = (float)propMeta.StepX;
            // Each column uses its own precision, so X and Y can show different numbers of
            // decimals.
            cell1.DecimalPlaces = propMeta.PrecisionX;
            cell1.MaximumValue = (double)propMeta.UpperBoundX;
            cell1.MinimumValue = propMeta.LowerBoundX;
            cell2.SpinDecimalIncrement = (float)propMeta.StepY;
            cell2.DecimalPlaces = propMeta.PrecisionY;
            cell2.MaximumValue = (double)propMeta.UpperBoundY;
            cell2.MinimumValue = (double)propMeta.LowerBoundY;
            if (spread_Sheet1.RowCount > 0)
            {
                spread_Sheet1.Cells[1, 0, spread_Sheet1.RowCount - 1, 0].CellType = cell1;
                spread_Sheet1.Cells[1, 1, spread_Sheet1.RowCount - 1, 1].CellType = cell2;
            }

            // fill data
            int row = 1;
            if (dblmatrix.Count > 0)
            {
                foreach (DoublePair pair in dblmatrix)
                {
                    spread_Sheet1.SetValue(row, 0, pair.First);
                    spread_Sheet1.SetValue(row++, 1, pair.Second);
                }
            }
            else
            {
                spread_Sheet1.SetValue(row, 0, (cell1 as NumberCellType).MinimumValue);
                spread_Sheet1.SetValue(row, 1, (cell2 as NumberCellType).MinimumValue);
            }
        }

        /// <summary>
        /// Column 0 is an integer index and column 1 a double value. The index spin step is at
        /// least 1, so a StepX of 0 or less still spins by 1.
        /// </summary>
        private void DisplayIntDoubleMatrix(IMetaProperty meta, IntDoublePairDataCollection intdblmatrix)
        {
            IIntDoubleMatrixProperty propMeta = meta as IIntDoubleMatrixProperty; 
            if (intdblmatrix == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, intdblmatrix.Count) + 1;
            spread_Sheet1.ColumnCount = 2;

            // init units
            InitColumnUnits(0, propMeta.UnitsX, (!string.IsNullOrEmpty(intdblmatrix.UnitsX)) ? intdblmatrix.UnitsX : propMeta.DefaultUnitX,
                            propMeta.DescriptionX);
            InitColumnUnits(1, propMeta.UnitsY, (!string.IsNullOrEmpty(intdblmatrix.UnitsY)) ? intdblmatrix.UnitsY : propMeta.DefaultUnitY,
                            propMeta.DescriptionY);

            NumberCellType cell1 = new NumberCellType();
            NumberCellType cell2 = new NumberCellType();
            mCellType[0] = cell1;
            mCellType[1] = cell2;

            // init cell type
            cell1.SpinIntegerIncrement = Math.Max(1, propMeta.StepX);
            cell1.DecimalPlaces = 0;
            cell1.MaximumValue = (double)propMeta.UpperBoundX;
            cell1.MinimumValue = (double)propMeta.LowerBoundX;
            cell2.SpinDecimalIncrement = (float)propMeta.StepY;
            cell2.DecimalPlaces = propMeta.PrecisionY;
            // The Y maximum is the lower of the cell type's default maximum and UpperBoundY, so it
            // never goes above that default. The minimum takes LowerBoundY directly.
            cell2.MaximumValue = Math.Min((double)cell2.MaximumValue, (double)propMeta.UpperBoundY);
            cell2.MinimumValue = (double)propMeta.LowerBoundY;
            if (spread_Sheet1.RowCount > 0)
            {
                spread_Sheet1.Cells[1, 0, spread_Sheet1.RowCount - 1, 0].CellType = cell1;
                spread_Sheet1.Cells[1, 1, spread_Sheet1.RowCount - 1, 1].CellType = cell2;
            }

            // fill data
            int row = 1;
            if (intdblmatrix.Count > 0)
            {
                foreach (IntDoublePair pair in intdblmatrix)
                {
                    spread_Sheet1.SetValue(row, 0, pair.First);
                    spread_Sheet1.SetValue(row++, 1, pair.Second);
                }
            }
            else
            {
                // With no data, row 1 gets the two lower bounds, for example an index of 0 and a
                // value of 0.0 when both bounds are zero.
                spread_Sheet1.SetValue(row, 0, (cell1 as NumberCellType).MinimumValue);
                spread_Sheet1.SetValue(row, 1, (cell2 as NumberCellType).MinimumValue);
            }
        }

        /// <summary>
        /// Column 0 has an empty header, and its units cell holds the time scale name: the
        /// collection's scale if set, else the meta's DefaultUnitX. Row 1 is a fixed "Init" row
        /// whose column 0 is locked text, so the first pair's index is never shown. Example: pairs
        /// (0, 1.5) and (1, 2.0) show as Init/1.5 and 1/2.0.
        /// </summary>
        private void DisplayTimeSeries(IMetaProperty meta, TimeSeriesDataCollection tsdata)
        {
            ITimeSeriesProperty propMeta = meta as ITimeSeriesProperty; 
            if (tsdata == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, tsdata.Count) + 1;
            spread_Sheet1.ColumnCount = 2;

            // init units
            InitColumnUnits(0, propMeta.UnitsX, (tsdata.TimeScale != TimeScales.None) ? tsdata.TimeScale.ToString() : 
                                                                                        propMeta.DefaultUnitX, 
                                                string.Empty);
            InitColumnUnits(1, propMeta.UnitsY, (!String.IsNullOrEmpty(tsdata.UnitsY)) ? tsdata.UnitsY : propMeta.DefaultUnitY, 
                            propMeta.DescriptionY);

            // This runs after the row count is set, so row 1 exists. Locking the cell keeps the
            // "Init" marker that OnDelRow, OnLeaveCell, OnPasting and the Data getter look for.
            spread_Sheet1.SetValue(1, 0, "Init");
            spread_Sheet1.Cells[1, 0].Locked = true;
            NumberCellType cell1 = new NumberCellType();
            NumberCellType cell2 = new NumberCellType();
            mCellType[0] = cell1;
            mCellType[1] = cell2;

            // init cell type
            cell1.SpinIntegerIncrement = Math.Max(1, propMeta.StepX);
            cell1.DecimalPlaces = 0;
            // Each bound is intersected with the cell type's defaults: the maximum takes the
            // smaller value and the minimum the larger.
            cell1.MaximumValue = Math.Min(cell1.MaximumValue, (double)propMeta.UpperBoundX);
            cell1.MinimumValue = Math.Max(cell1.MinimumValue, (double)propMeta.LowerBoundX);
            cell2.SpinDecimalIncrement = (float)propMeta.StepY;
            cell2.DecimalPlaces = propMeta.PrecisionY;
            cell2.MaximumValue = Math.Min(cell2.MaximumValue, (double)propMeta.UpperBoundY);
            cell2.MinimumValue = Math.Max(cell2.MinimumValue, (double)propMeta.LowerBoundY);
            // The index cell type starts at row 2 so the "Init" text cell keeps its default type.
            // The value column starts at row 1, since the "Init" row still carries a value.
            if (spread_Sheet1.RowCount > 2)
            {
                spread_Sheet1.Cells[2, 0, spread_Sheet1.RowCount-1, 0].CellType = cell1;
            }
            if (spread_Sheet1.RowCount > 1)
            {
                spread_Sheet1.Cells[1, 1, spread_Sheet1.RowCount - 1, 1].CellType = cell2;
            }

            // fill data
            int row = 1;
            if (tsdata.Count > 0)
            {
                foreach (IntDoublePair pair in tsdata)
                {
                    // The first pair's First is not written; its place is taken by the "Init"
                    // marker, and Data reads it back as 0.
                    if (row > 1)
                    {
                        spread_Sheet1.SetValue(row, 0, pair.First);
                    }
                    spread_Sheet1.SetValue(row++, 1, pair.Second);
                }
            }
            else
            {
                // The only row is the Init row: its column 0 keeps the "Init" text.
                spread_Sheet1.SetValue(row, 1, (cell2 as NumberCellType).MinimumValue);
            }
        }

        /// <summary>
        /// Column 0 holds dates and column 1 holds values. Row 0, column 0 shows the fixed text
        /// "Date" and is locked, and the first date in row 1 is also locked, so only later dates
        /// can be edited.
        /// </summary>
        private void DisplayCalendarSeries(IMetaProperty meta, CalendarSeriesDataCollection calseries)
        {
            ICalendarSeriesProperty propMeta = meta as ICalendarSeriesProperty; 
            if (calseries == null || propMeta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, calseries.Count) + 1;
            spread_Sheet1.ColumnCount = 2;

            spread_Sheet1.Cells[0, 0].Text = "Date";
            spread_Sheet1.Cells[0, 0].Locked = true;
            spread_Sheet1.Cells[1, 0].Locked = true;

            // init units
            InitColumnUnits(1, propMeta.UnitsY, (!String.IsNullOrEmpty(calseries.UnitsY)) ? calseries.UnitsY : propMeta.DefaultUnitY, 
                            propMeta.DescriptionY);

            // The date cell type stored in mCellType[0] is also what GetDateData uses for clamping
            // pasted dates.
            DateTimeCellType cell1 = new DateTimeCellType();
            NumberCellType cell2 = new NumberCellType();
            mCellType[0] = cell1;
            mCellType[1] = cell2;

            // init cell type
            cell1.MaximumDate = propMeta.UpperBoundX;
            // The dates are limited to the property's X bounds, and the drop-down button lets the
            // user pick a date.
            cell1.MinimumDate = propMeta.LowerBoundX;
            cell1.DropDownButton = true;

            cell2.SpinDecimalIncrement = (float)propMeta.StepY;
            cell2.DecimalPlaces = propMeta.PrecisionY;
            cell2.MaximumValue = Math.Min(cell2.MaximumValue, (double)propMeta.UpperBoundY);
            // Each Y bound is intersected with the number cell type's defaults.
            cell2.MinimumValue = Math.Max(cell2.MinimumValue, (double)propMeta.LowerBoundY);

            // Both column types start at row 1, so the units row keeps its text.
            if (spread_Sheet1.RowCount > 1)
            {
                spread_Sheet1.Cells[1, 0, spread_Sheet1.RowCount - 1, 0].CellType = cell1;
                spread_Sheet1.Cells[1, 1, spread_Sheet1.RowCount - 1, 1].CellType = cell2;
            }

            // fill data
            int row = 1;
            if (calseries.Count > 0)
            {
                foreach (DateDoublePair pair in calseries)
                {
                    spread_Sheet1.SetValue(row, 0, pair.First);
                    spread_Sheet1.SetValue(row++, 1, pair.Second);
                }
            }
            else
            {
                // An empty series seeds row 1 with the earliest allowed date and the lowest
                // allowed value.
                spread_Sheet1.SetValue(row, 0, (cell1 as DateTimeCellType).MinimumDate);
                spread_Sheet1.SetValue(row, 1, (cell2 as NumberCellType).MinimumValue);
            }
        }

        /// <summary>
        /// A one-column list of dates with no units row: the header shows the format name and the
        /// data starts at row 0. The row count is still max(1, count) + 1, so one empty row is left
        /// at the end, which the Data getter skips because it cannot parse.
        /// </summary>
        private void DisplayDateVector(IMetaProperty meta, DateTimeDataCollection data)
        {
            IDateTimeVectorProperty propMeta = meta as IDateTimeVectorProperty; 
            if (data == null || meta == null) return;

            // init spread table
            spread_Sheet1.RowCount = Math.Max(1, data.Count) + 1;
            spread_Sheet1.ColumnCount = 1;

            DateTimeCellType cell = new DateTimeCellType();
            mCellType[0] = cell;

            // init cell type
            cell.MaximumDate = propMeta.UpperBound;
            cell.MinimumDate = propMeta.LowerBound;
            // Maps the property's date format onto the grid's display format; any other value
            // keeps the cell type's default format.
            switch (data.Format)
            {
                case RenvoDor.Properties.DateTimeFormat.Date:
                    cell.DateTimeFormat = FarPoint.Win.Spread.CellType.DateTimeFormat.ShortDate;
                    break;
                case RenvoDor.Properties.DateTimeFormat.DateTime:
                    cell.DateTimeFormat = FarPoint.Win.Spread.CellType.DateTimeFormat.ShortDateWithTime;
                    break;
                case RenvoDor.Properties.DateTimeFormat.Time:
                    cell.DateTimeFormat = FarPoint.Win.Spread.CellType.DateTimeFormat.TimeOnly;
                    break;
            }
            // A null units list means only the header text is set to the format name, and no units
            // cell is written.
            InitColumnUnits(0, null, string.Empty, data.Format.ToString());
            if (spread_Sheet1.RowCount > 0)
            {
                // The range starts at row 0 because this layout has no units row.
                spread_Sheet1.Cells[0, 0, spread_Sheet1.RowCount - 1, 0].CellType = cell;
            }

            // fill data
            int row = 0;
            if (data.Count > 0)
            {
                foreach (DateTime value in data)
                {
                    spread_Sheet1.SetValue(row++, 0, value);
                }
            }
            else
            {
                // An empty list seeds row 0 with the earliest allowed date.
                spread_Sheet1.SetValue(row, 0, cell.MinimumDate);
            }

            // Row moving is turned off only here, in the date-list layout; no other shown code
            // changes it.
            spread.AllowRowMove = false;
        }

        #endregion

        #region Copy and Paste helper functions
        /// <summary>
        /// Replaces the grid's own paste: it reads the clipboard text for each selected range,
        /// parses it by property type and selection width, and writes it. It then sorts the data
        /// rows ascending by column 0. Calendar series sort with a date comparer, and every other
        /// type sorts with an integer comparer. Setting Handled stops the default paste from also
        /// running.
        /// </summary>
        private void OnPasting(object sender, ClipboardPastingEventArgs e)
        {
            FarPoint.Win.Spread.Model.CellRange[] ranges_sel = spread_Sheet1.GetSelections();

            List<Int32> iData = null;
            List<double> dData = null;
            List<DateTime> dtData = null;
            List<IntPair> intPairData = null;
            List<DoublePair> dblPairData = null;
            List<IntDoublePair> intDblPairData = null;
            List<DateDoublePair> dtDblPairData = null;

            if (ranges_sel != null)
            {
                foreach (CellRange range in ranges_sel)
                {
                    switch (mType)
                    {
                        case PropertyType.IntVector:
                            // Single-column types read clipboard lines using the bounds of the
                            // cell type for the pasted column.
                            iData = GetIntData(range.Column);
                            PasteData<int>(range, iData);
                            break;

                        case PropertyType.DoubleVector:
                            dData = GetDoubleData(range.Column);
                            PasteData<double>(range, dData);
                            break;

                        case PropertyType.IntMatrix:
                            // A two-column selection is read as tab-separated pairs; any other
                            // width pastes one column at range.Column.
                            if (range.ColumnCount == 2)
                            {
                                intPairData = GetIntPairData();
                                PasteIntPairData(range, intPairData);
                            }
                            else
                            {
                                iData = GetIntData(range.Column);
                                PasteData<int>(range, iData);
                            }
                            break;

                        case PropertyType.DoubleMatrix:
                            if (range.ColumnCount == 2)
                            {
                                dblPairData = GetDoublePairData();
                                PasteDoublePairData(range, dblPairData);
                            }
                            else
                            {
                                dData = GetDoubleData(range.Column);
                                PasteData<double>(range, dData);
                            }
                            break;

                        case PropertyType.IntDoubleMatrix:
                        // Time series take the index/value path. A one-column paste is an integer
                        // index if the selection starts at column 0, and a double value otherwise.
                        case PropertyType.TimeSeries:
                            if (range.ColumnCount == 2)
                            {
                                intDblPairData = GetIntDoubleData();
                                PasteIntDoubleData(range, intDblPairData);
                            }
                            else if (range.Column == 0)
                            {
                                iData = GetIntData(0);
                                PasteData<int>(range, iData);
                            }
                            else
                            {
                                dData = GetDoubleData(1);
                                PasteData<double>(range, dData);
                            }
                            break;

                        case PropertyType.CalendarSeries:
                            if (range.ColumnCount == 2)
                            {
                                dtDblPairData = GetDateDoubleData();
                                PasteDateDoubleData(range, dtDblPairData);
                            }
                            else if (range.Column == 0)
                            {
                                // Dates pasted into column 0 are clamped to the date cell type's
                                // bounds.
                                dtData = GetDateData();
                                PasteData<DateTime>(range, dtData);
                            }
                            else
                            {
                                dData = GetDoubleData(1);
                                PasteData<double>(range, dData);
                            }
                            break;
                    }

                    // v3.1(96) Sort the pasted data, only need the offset of the start row if init row is present. Problems
                    // would occur when the user selected the offset cell for the active cell when the init row was showing.
                    // that resulted in the number of rows being off by one.
                    SortInfo[] keys = new SortInfo[1];

                    if (mType == PropertyType.CalendarSeries)
                    {
                        keys[0] = new SortInfo(0, true, new DateComparer());
                    }
                    else
                    {
                        keys[0] = new SortInfo(0, true, new IntComparer());
                    }
                    // The sort starts below the "Init" row when it exists. Example: a time series
                    // with RowCount 6 sorts rows 2 to 5 and leaves "Init" at row 1.
                    int startRow = (spread_Sheet1.Cells[1, 0].Text == "Init") ? 2 : 1;
                    spread_Sheet1.SortRows(startRow, spread_Sheet1.RowCount - startRow, keys);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Returns Int32.MinValue when the text cannot be parsed, so callers treat that value as
        /// missing. Text that truly reads as Int32.MinValue is treated the same way. Int32.Parse
        /// without a provider uses the current culture.
        /// </summary>
        private int ParseInt(string s)
        {
            int val = Int32.MinValue;
            try
            {
                val = Int32.Parse(s);
            }
            catch (System.FormatException) { }
            catch (ArgumentNullException) { }
            catch (OverflowException) { }

            return val;
        }

        /// <summary>
        /// Returns NaN on failure, so any text that parses to NaN is also treated as missing by the
        /// callers.
        /// </summary>
        private double ParseDouble(string s)
        {
            double val = double.NaN;
            try
            {
                val = Double.Parse(s);
            }
            catch (System.FormatException) { }
            catch (ArgumentNullException) { }
            catch (OverflowException) { }

            return val;
        }

        /// <summary>
        /// Returns DateTime.MinValue on failure. Only ArgumentNullException and FormatException are
        /// caught here.
        /// </summary>
        private DateTime ParseDate(string s)
        {
            DateTime dt = DateTime.MinValue;
            try
            {
                dt = System.DateTime.Parse(s);
            }
            catch (ArgumentNullException) { }
            catch (System.FormatException) { }

            return dt;
        }

        /// <summary>
        /// Splits the clipboard text on CRLF and drops empty lines; each whole line must parse as
        /// one integer, so a tab-separated line is rejected. Values are clamped to the column's
        /// bounds. Example: bounds 0 to 100 and lines "5", "250", "x" give [5, 100]. If the column
        /// has no NumberCellType, the list stays empty and nothing is pasted.
        /// </summary>
        private List<int> GetIntData(int col)
        {
            List<int> data = new List<int>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (mCellType[col] is NumberCellType cell)
            {
                foreach (string v in lines)
                {
                    try
                    {
                        int val = this.ParseInt(v);
                        if (val != Int32.MinValue)
                        {
                            // The double bounds are cast to int before clamping, and the result is
                            // always inside the column's range.
                            val = Math.Max((int)cell.MinimumValue, Math.Min((int)cell.MaximumValue, val));
                            data.Add(val);
                        }
                    }
                    catch (FormatException) { }
                    catch (ArgumentException) { }
                    catch (OverflowException) { }
                }
            }

            return data;
        }

        /// <summary>
        /// Uses the date cell type of column 0. A parsed date outside its bounds is moved to the
        /// nearest bound before it is added.
        /// </summary>
        private List<DateTime> GetDateData()
        {
            List<DateTime> data = new List<DateTime>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (mCellType[0] is DateTimeCellType cell)
            {
                foreach (string v in lines)
                {
                    try
                    {
                        DateTime dt = this.ParseDate(v);
                        if (dt != DateTime.MinValue)
                        {
                            if (cell.MinimumDate > dt)
                            {
                                dt = cell.MinimumDate;
                            }
                            if (cell.MaximumDate < dt)
                            {
                                dt = cell.MaximumDate;
                            }
                            data.Add(dt);
                        }
                    }
                    catch (FormatException) { }
                    catch (ArgumentException) { }
                    catch (OverflowException) { }
                }
            }

            return data;
        }

        /// <summary>
        /// Same line handling as GetIntData, with NaN marking a failed parse and clamping done in
        /// double.
        /// </summary>
        private List<double> GetDoubleData(int col)
        {
            List<double> data = new List<double>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (mCellType[col] is NumberCellType cell)
            {
                foreach (string v in lines)
                {
                    try
                    {
                        double val = this.ParseDouble(v);
                        if (!double.IsNaN(val))
                        {
                            val = Math.Max(cell.MinimumValue, Math.Min(cell.MaximumValue, val));
                            data.Add(val);
                        }
                    }
                    catch (FormatException) { }
                    catch (ArgumentException) { }
                    catch (OverflowException) { }
                }
            }

            return data;
        }

        /// <summary>
        /// Each line is split on tabs. Two or more fields fill both parts, and extra fields are
        /// ignored; a single field leaves the second part missing. A line is kept if either part
        /// parses, and the missing part stays Int32.MinValue so that PasteIntPairData leaves that
        /// cell alone. Example: "3\tabc" gives (3, MinValue), and only column 0 is written.
        /// String.Split always returns at least one field, so one of the two branches runs for each
        /// line.
        /// </summary>
        private List<IntPair> GetIntPairData()
        {
            List<IntPair> data = new List<IntPair>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            NumberCellType cell1 = mCellType[0] as NumberCellType;
            NumberCellType cell2 = mCellType[1] as NumberCellType;
            char[] delims = new char[] { '\t' };
            int val1 = Int32.MinValue;
            int val2 = Int32.MinValue;

            foreach (string v in lines)
            {
                string[] values = v.Split(delims, StringSplitOptions.None);

                if (values.Length >= 2)
                {
                    val1 = ParseInt(values[0]);
                    val2 = ParseInt(values[1]);
                }
                else if (values.Length == 1)
                {
                    val1 = this.ParseInt(values[0]);
                    val2 = Int32.MinValue;
                }
                // Clamping is applied only to parts that parsed, so the missing marker survives
                // clamping.
                if (val1 != Int32.MinValue || val2 != Int32.MinValue)
                {
                    if (val1 != Int32.MinValue)
                    {
                        val1 = Math.Max((int)cell1.MinimumValue, Math.Min((int)cell1.MaximumValue, val1));
                    }
                    if (val2 != Int32.MinValue)
                    {
                        val2 = Math.Max((int)cell2.MinimumValue, Math.Min((int)cell2.MaximumValue, val2));
                    }
                    data.Add(new IntPair(val1, val2));
                }
            }

            return data;
        }

        /// <summary>
        /// Pair reader for two double columns, using NaN as the missing marker. Each part is
        /// clamped separately to its own column's bounds.
        /// </summary>
        private List<DoublePair> GetDoublePairData()
        {
            List<DoublePair> data = new List<DoublePair>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            NumberCellType cell1 = mCellType[0] as NumberCellType;
            NumberCellType cell2 = mCellType[1] as NumberCellType;
            char[] delims = new char[] { '\t' };
            double val1 = double.NaN;
            double val2 = double.NaN;

            foreach (string v in lines)
            {
                string[] values = v.Split(delims, StringSplitOptions.None);

                if (values.Length >= 2)
                {
                    val1 = ParseDouble(values[0]);
                    val2 = ParseDouble(values[1]);
                }
                else if (values.Length == 1)
                {
                    val1 = this.ParseDouble(values[0]);
                    val2 = double.NaN;
                }
                if (!double.IsNaN(val1) || !double.IsNaN(val2))
                {
                    if (!double.IsNaN(val1))
                    {
                        val1 = Math.Max(cell1.MinimumValue, Math.Min(cell1.MaximumValue, val1));
                    }
                    if (!double.IsNaN(val2))
                    {
                        val2 = Math.Max(cell2.MinimumValue, Math.Min(cell2.MaximumValue, val2));
                    }
                    data.Add(new DoublePair(val1, val2));
                }
            }

            return data;
        }

        /// <summary>
        /// Reads an integer index and a double value from each tab-separated line; a missing index
        /// is int.MinValue and a missing value is NaN.
        /// </summary>
        private List<IntDoublePair> GetIntDoubleData()
        {
            List<IntDoublePair> data = new List<IntDoublePair>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            NumberCellType cell1 = mCellType[0] as NumberCellType;
            NumberCellType cell2 = mCellType[1] as NumberCellType;
            char[] delims = new char[] { '\t' };
            int val1 = int.MinValue;
            double val2 = double.NaN;

            foreach (string v in lines)
            {
                string[] values = v.Split(delims, StringSplitOptions.None);

                if (values.Length >= 2)
                {
                    val1 = ParseInt(values[0]);
                    val2 = ParseDouble(values[1]);
                }
                else if (values.Length == 1)
                {
                    val1 = ParseInt(values[0]);
                    val2 = double.NaN;
                }
                if (val1 != int.MinValue || !double.IsNaN(val2))
                {
                    if (val1 != int.MinValue)
                    {
                        val1 = Math.Max((int)cell1.MinimumValue, Math.Min((int)cell1.MaximumValue, val1));
                    }
                    if (!double.IsNaN(val2))
                    {
                        val2 = Math.Max(cell2.MinimumValue, Math.Min(cell2.MaximumValue, val2));
                    }
                    data.Add(new IntDoublePair(val1, val2));
                }
            }

            return data;
        }

        /// <summary>
        /// Reads a date and a value from each tab-separated line. Only the value is clamped; the
        /// date is kept exactly as parsed, and a failed date stays DateTime.MinValue, which
        /// PasteDateDoubleData skips.
        /// </summary>
        private List<DateDoublePair> GetDateDoubleData()
        {
            List<DateDoublePair> data = new List<DateDoublePair>();

            string[] lines = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            char[] delims = new char[] { '\t' };
 
            NumberCellType cell2 = mCellType[1] as NumberCellType;
            DateTime val1 = DateTime.MinValue;
            double val2 = double.NaN;

            foreach (string v in lines)
            {
                string[] values = v.Split(delims, StringSplitOptions.None);

                if (values.Length >= 2)
                {
                    val1 = ParseDate(values[0]);
                    val2 = ParseDouble(values[1]);
                }
                else if (values.Length == 1)
                {
                    val1 = ParseDate(values[0]);
                    val2 = double.NaN;
                }
                if (val1 != DateTime.MinValue || !double.IsNaN(val2))
                {
                    if (!double.IsNaN(val2))
                    {
                        val2 = Math.Max(cell2.MinimumValue, Math.Min(cell2.MaximumValue, val2));
                    }
                    data.Add(new DateDoublePair(val1, val2));
                }
            }

            return data;
        }

        /// <summary>
        /// Writes one column of values into the selected rows, repeating the data as often as
        /// needed: a 4-row selection with [a, b] becomes a, b, a, b. Data longer than the selection
        /// is cut off, unless the selection starts on the last row. In that case rows are appended
        /// first. Example: RowCount 4, a selection at row 3 with one row and 3 items add 2 rows, so
        /// rows 3 to 5 receive the data.
        /// </summary>
        private void PasteData<T>(CellRange range, IList<T> data)
        {
            if (data.Count > 0)
            {
                SheetView view = spread_Sheet1;

                int dataIndex = 0;
                int startRow = 0;
                int endRow = 0;

                if (data.Count > range.RowCount && range.Row == view.RowCount - 1)
                {
                    startRow = view.RowCount;

                    view.AddRows(startRow, data.Count - range.RowCount);

                    // The appended rows get the stored cell type for each slot, so their bounds
                    // and format match the existing rows.
                    for (int i = 0; i < mCellType.Length; i++)
                    {
                        view.Cells[startRow, i, view.RowCount - 1, i].CellType = mCellType[i];
                    }
                    startRow = range.Row;
                    // endRow is the new RowCount, so the loop covers the selected last row and
                    // every appended row.
                    endRow = view.RowCount;
                }
                else
                {
                    startRow = range.Row;
                    endRow = range.Row + range.RowCount;
                }
                for (int r = startRow; r < endRow; r++)
                {
                    view.SetValue(r, range.Column, data[dataIndex++]);
                    if (dataIndex == data.Count)
                    {
                        dataIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Works out the rows a pair paste will fill, using the same rule as PasteData, and appends
        /// rows when the data runs past a selection that starts on the last row. It stores the span
        /// in mStartRow and mEndRow for the caller's loop and gives both columns of the new rows
        /// their stored cell types.
        /// </summary>
        private void AdjustRows(CellRange range, int ct)
        {
            SheetView view = spread_Sheet1;

            mStartRow = 0;
            mEndRow = 0;

            // If the data is larger than the range, add new rows if able
            if (ct > range.RowCount && range.Row == view.RowCount - 1)
            {
                mStartRow = view.RowCount;

                view.AddRows(mStartRow, ct - range.RowCount);

                view.Cells[mStartRow, 0, view.RowCount - 1, 0].CellType = mCellType[0];
                view.Cells[mStartRow, 1, view.RowCount - 1, 1].CellType = mCellType[1];

                mStartRow = range.Row;
                mEndRow = view.RowCount;
            }
            else
            {
                mStartRow = range.Row;
                mEndRow = range.Row + range.RowCount;
            }
        }

        /// <summary>
        /// Fills the rows from AdjustRows, writing column 0 and column 1 whatever column the
        /// selection starts in, and repeating the data like PasteData. A part equal to int.MinValue
        /// is skipped, so that cell keeps its previous value.
        /// </summary>
        private void PasteIntPairData(CellRange range, List<IntPair> data)
        {
            SheetView view = spread_Sheet1;

            if (data != null && data.Count > 0 && view != null)
            {
                int dataIndex = 0;

                AdjustRows(range, data.Count);

                // Iterate through the cells in the selection, and assign the data
                for (int row = mStartRow; row < mEndRow; row++)
                {
                    if (data[dataIndex].First != int.MinValue)
                    {
                        view.SetValue(row, 0, data[dataIndex].First);
                    }
                    if (data[dataIndex].Second != int.MinValue)
                    {
                        view.SetValue(row, 1, data[dataIndex].Second);
                    }

                    dataIndex++;
                    if (dataIndex == data.Count)
                    {
                        dataIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same loop for double pairs, with NaN parts left unwritten.
        /// </summary>
        private void PasteDoublePairData(CellRange range, List<DoublePair> data)
        {
            SheetView view = spread_Sheet1;

            if (data != null && data.Count > 0 && view != null)
            {
                AdjustRows(range, data.Count);

                int dataIndex = 0;

                // Iterate through the cells in the selection, and assign the data
                for (int row = mStartRow; row < mEndRow; row++)
                {
                    if (!double.IsNaN(data[dataIndex].First))
                    {
                        view.SetValue(row, 0, data[dataIndex].First);
                    }
                    if (!double.IsNaN(data[dataIndex].Second))
                    {
                        view.SetValue(row, 1, data[dataIndex].Second);
                    }

                    dataIndex++;
                    if (dataIndex == data.Count)
                    {
                        dataIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The index part uses int.MinValue and the value part uses NaN as the missing marker;
        /// missing parts are not written.
        /// </summary>
        private void PasteIntDoubleData(CellRange range, List<IntDoublePair> data)
        {
            SheetView view = spread_Sheet1;

            if (data != null && data.Count > 0 && view != null)
            {
                AdjustRows(range, data.Count);

                int dataIndex = 0;

                // Iterate through the cells in the selection, and assign the data
                for (int row = mStartRow; row < mEndRow; row++)
                {
                    if (data[dataIndex].First != int.MinValue)
                    {
                        view.SetValue(row, 0, data[dataIndex].First);
                    }
                    if (!double.IsNaN(data[dataIndex].Second))
                    {
                        view.SetValue(row, 1, data[dataIndex].Second);
                    }

                    dataIndex++;
                    if (dataIndex == data.Count)
                    {
                        dataIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Skips DateTime.MinValue dates and NaN values, so a line whose date failed to parse
        /// updates only the value column.
        /// </summary>
        private void PasteDateDoubleData(CellRange range, List<DateDoublePair> data)
        {
            SheetView view = spread_Sheet1;

            if (data != null && data.Count > 0 && view != null)
            {
                AdjustRows(range, data.Count);

                int dataIndex = 0;

                // Iterate through the cells in the selection, and assign the data
                for (int row = mStartRow; row < mEndRow; row++)
                {
                    if (data[dataIndex].First != DateTime.MinValue)
                    {
                        view.SetValue(row, 0, data[dataIndex].First);
                    }
                    if (!double.IsNaN(data[dataIndex].Second))
                    {
                        view.SetValue(row, 1, data[dataIndex].Second);
                    }

                    dataIndex++;
                    if (dataIndex == data.Count)
                    {
                        dataIndex = 0;
                    }
                }
            }
        }

        #endregion
    }
}
