// Stand-in for the FarPoint Spread grid library (FarPoint.Win.Spread), written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>A spreadsheet control: a DataGridView showing the active (first) sheet.</summary>
    public partial class FpSpread : Control, ISupportInitialize
    {
        private readonly DataGridView mGrid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
            ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable,
            ShowCellToolTips = true
        };
        private readonly Dictionary<InputMapMode, InputMap> mMaps = new Dictionary<InputMapMode, InputMap>();
        private ScrollBarPolicy mHorizontal, mVertical;
        private SelectionBlockOptions mBlocks;
        private int mInit;
        private bool mUpdating, mEditing, mHasPending;
        private object mPending;

        public FpSpread()
        {
            Sheets = new SheetViewCollection(this);
            mGrid.CellBeginEdit += OnCellBeginEdit;
            mGrid.CellValidating += OnCellValidating;
            mGrid.CellEndEdit += OnCellEndEdit;
            mGrid.CellLeave += OnCellLeave;
            mGrid.CurrentCellChanged += OnCurrentCellChanged;
            mGrid.KeyDown += OnGridKeyDown;
            mGrid.EditingControlShowing += OnEditingControlShowing;
            mGrid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(mGrid);
            InputMap map = GetInputMap(InputMapMode.WhenFocused);
            map.Put(new Keystroke(Keys.C, Keys.Control), SpreadActions.ClipboardCopy);
            map.Put(new Keystroke(Keys.V, Keys.Control), SpreadActions.ClipboardPasteValues);
        }

        public event EditModeStartingEventHandler EditModeStarting;
        public event EventHandler EditModeOff;
        public event LeaveCellEventHandler LeaveCell;
        public event ClipboardPastingEventHandler ClipboardPasting;

        /// <summary>
        /// This stub only stores these settings: nothing in it reads them. So cell overflow, zoom,
        /// row moving, note indicators, edit replace, cross-sheet references, split boxes, the tab
        /// strip and text tips keep the DataGridView's own behaviour, whereas in Spread each of
        /// them changes the control.
        /// </summary>
        public string About { get; set; }
        public bool AllowCellOverflow { get; set; }
        public bool AllowEditOverflow { get; set; }
        public bool AllowUserZoom { get; set; }
        public bool AllowRowMove { get; set; }
        public bool CellNoteIndicatorVisible { get; set; }
        public bool EditModeReplace { get; set; }
        public bool EnableCrossSheetReference { get; set; }
        /// <summary>With ColumnHeaders, copied text starts with the column labels.</summary>
        public ClipboardOptions ClipboardOptions { get; set; }
        public SplitBoxPolicy ColumnSplitBoxPolicy { get; set; }
        public SplitBoxPolicy RowSplitBoxPolicy { get; set; }
        public TabStripPolicy TabStripPolicy { get; set; }
        public TipAppearance TextTipAppearance { get; set; }
        public SheetViewCollection Sheets { get; private set; }
        /// <summary>
        /// This is always the first sheet. In Spread, ActiveSheet is the sheet at ActiveSheetIndex,
        /// which can be any sheet of the spread.
        /// </summary>
        public SheetView ActiveSheet { get { return Sheets.Count > 0 ? Sheets[0] : null; } }

        public BorderStyle BorderStyle { get { return mGrid.BorderStyle; } set { mGrid.BorderStyle = value; } }
        public ScrollBarPolicy HorizontalScrollBarPolicy { get { return mHorizontal; } set { mHorizontal = value; ApplyOptions(); } }
        public ScrollBarPolicy VerticalScrollBarPolicy { get { return mVertical; } set { mVertical = value; ApplyOptions(); } }
        public SelectionBlockOptions SelectionBlockOptions { get { return mBlocks; } set { mBlocks = value; ApplyOptions(); } }

        /// <summary>The key bindings honoured while the grid has the focus.</summary>
        public InputMap GetInputMap(InputMapMode mode)
        {
            InputMap map;
            if (!mMaps.TryGetValue(mode, out map)) mMaps[mode] = map = new InputMap();
            return map;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            mGrid.BackgroundColor = BackColor;
            base.OnBackColorChanged(e);
        }

        void ISupportInitialize.BeginInit() { mInit++; }
        void ISupportInitialize.EndInit() { mInit = Math.Max(0, mInit - 1); Sync(); }

        private void ApplyOptions()
        {
            bool h = mHorizontal != ScrollBarPolicy.Never, v = mVertical != ScrollBarPolicy.Never;
            mGrid.ScrollBars = h && v ? ScrollBars.Both : h ? ScrollBars.Horizontal : v ? ScrollBars.Vertical : ScrollBars.None;
            mGrid.SelectionMode = (mBlocks & SelectionBlockOptions.Rows) != 0 ? DataGridViewSelectionMode.RowHeaderSelect : DataGridViewSelectionMode.CellSelect;
        }

        internal void SheetChanged(SheetView sheet, int row, int column)
        {
            if (sheet != ActiveSheet || mInit > 0) return;
            if (row < 0 || mGrid.RowCount != sheet.RowCount || mGrid.ColumnCount != sheet.ColumnCount) Sync();
            else Guarded(() => UpdateCell(sheet, row, column));
        }

        private void Guarded(Action a)
        {
            bool was = mUpdating;
            mUpdating = true;
            try { a(); }
            finally { mUpdating = was; }
        }

        /// <summary>Rebuilds the grid from the active sheet.</summary>
        private void Sync()
        {
            SheetView s = ActiveSheet;
            if (s == null || mInit > 0) return;
            Guarded(() =>
            {
                if (mGrid.ColumnCount != s.ColumnCount)
                {
                    if (s.ColumnCount == 0) mGrid.Rows.Clear();
                    mGrid.ColumnCount = s.ColumnCount;
                }
                int rows = s.ColumnCount == 0 ? 0 : s.RowCount;
                if (mGrid.RowCount != rows) mGrid.RowCount = rows;
                for (int c = 0; c < s.ColumnCount; c++)
                {
                    DataGridViewColumn col = mGrid.Columns[c];
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.HeaderText = s.ColumnHeader.Caption(c);
                    col.Width = Math.Max(2, s.Columns[c].Width);
                    col.Resizable = s.Columns[c].Resizable ? DataGridViewTriState.True : DataGridViewTriState.False;
                }
                mGrid.ColumnHeadersVisible = s.ColumnHeader.Visible;
                mGrid.RowHeadersVisible = s.RowHeader.Visible;
                mGrid.RowHeadersWidthSizeMode = s.RowHeader.Columns.Default.Resizable
                    ? DataGridViewRowHeadersWidthSizeMode.EnableResizing : DataGridViewRowHeadersWidthSizeMode.DisableResizing;
                for (int r = 0; r < rows; r++)
                {
                    mGrid.Rows[r].HeaderCell.Value = s.RowHeader.Caption(r);
                    for (int c = 0; c < s.ColumnCount; c++) UpdateCell(s, r, c);
                }
                ApplyOptions();
                if (s.DataAutoSizeColumns && rows > 0) mGrid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            });
        }

        /// <summary>Shows one sheet cell: grid cell kind, choices, text and lock.</summary>
        private void UpdateCell(SheetView s, int r, int c)
        {
            CellData d = s.At(r, c);
            DataGridViewCell cell = mGrid[c, r];
            if (!CellFormat.Fits(d.CellType, cell) && !(mEditing && cell == mGrid.CurrentCell))
            {
                cell = CellFormat.NewGridCell(d.CellType);
                mGrid.Rows[r].Cells[c] = cell;
            }
            string text = CellFormat.Format(d.CellType, d.Value);
            if (cell is DataGridViewComboBoxCell combo)
            {
                combo.Items.Clear();
                string[] items = (d.CellType as ComboBoxCellType)?.Items ?? new string[0];
                combo.Items.AddRange(items);
                if (text.Length > 0 && Array.IndexOf(items, text) < 0) combo.Items.Add(text);
            }
            cell.Value = text.Length > 0 ? text : null;
            cell.ReadOnly = IsLocked(s, r, c);
            if (d.CellType is NumberCellType) cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        private static bool IsLocked(SheetView s, int r, int c)
        {
            CellData d = s.At(r, c);
            return d.Locked || s.Columns[c].Locked || (d.CellType as NumberCellType)?.ReadOnly == true;
        }

        internal ICellType TypeAt(int row, int column)
        {
            return ActiveSheet?.At(row, column).CellType;
        }

        private void SetActive(int row, int column)
        {
            SheetView s = ActiveSheet;
            if (s == null) return;
            s.ActiveRowIndex = row;
            s.ActiveColumnIndex = column;
        }

        /// <summary>Follows the grid's current cell; a moved-away-from edit leaves no error mark.</summary>
        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in mGrid.Rows) if (!string.IsNullOrEmpty(row.ErrorText)) row.ErrorText = string.Empty;
            if (mGrid.CurrentCell != null) SetActive(mGrid.CurrentCell.RowIndex, mGrid.CurrentCell.ColumnIndex);
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (mUpdating) return;
            mEditing = true;
            mHasPending = false;
            SetActive(e.RowIndex, e.ColumnIndex);
            EditModeStarting?.Invoke(this, new EditModeStartingEventArgs());
        }

        /// <summary>The cell's type checks the edited text; a bad text keeps the cell in edit.</summary>
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!mEditing || !mGrid.IsCurrentCellInEditMode || mUpdating) return;
            object value;
            string error;
            if (CellFormat.TryParse(TypeAt(e.RowIndex, e.ColumnIndex), Convert.ToString(e.FormattedValue), out value, out error))
            {
                mPending = value;
                mHasPending = true;
                mGrid.Rows[e.RowIndex].ErrorText = string.Empty;
            }
            else
            {
                e.Cancel = true;
                mGrid.Rows[e.RowIndex].ErrorText = error;
            }
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!mEditing) return;
            mEditing = false;
            SheetView s = ActiveSheet;
            mGrid.Rows[e.RowIndex].ErrorText = string.Empty;
            if (mHasPending) s.At(e.RowIndex, e.ColumnIndex).Value = mPending;
            mHasPending = false;
            Guarded(() => UpdateCell(s, e.RowIndex, e.ColumnIndex));
            SetActive(e.RowIndex, e.ColumnIndex);
            EditModeOff?.Invoke(this, EventArgs.Empty);
            if (mGrid.CurrentCell != null) SetActive(mGrid.CurrentCell.RowIndex, mGrid.CurrentCell.ColumnIndex);
        }

        /// <summary>LeaveCell is raised once the move is done, so its handler may sort and redirect.</summary>
        private void OnCellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Spread raises LeaveCell before the focus moves, and its handler can cancel the move.
            // This stub posts the event through BeginInvoke after the move, and gives no way to
            // cancel it. It also raises nothing while the grid is updating itself, before the
            // control's handle exists, or when no handler is attached.
            if (mUpdating || LeaveCell == null || !IsHandleCreated) return;
            int row = e.RowIndex, column = e.ColumnIndex;
            BeginInvoke((Action)(() =>
            {
                DataGridViewCell now = mGrid.CurrentCell;
                if (now != null && now.RowIndex == row && now.ColumnIndex == column) return;
                var args = new LeaveCellEventArgs(row, column, now?.RowIndex ?? -1, now?.ColumnIndex ?? -1);
                LeaveCell?.Invoke(this, args);
                if (now != null && (args.NewRow != now.RowIndex || args.NewColumn != now.ColumnIndex)
                    && args.NewRow >= 0 && args.NewRow < mGrid.RowCount && args.NewColumn >= 0 && args.NewColumn < mGrid.ColumnCount)
                {
                    Guarded(() => mGrid.CurrentCell = mGrid[args.NewColumn, args.NewRow]);
                }
            }));
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            SpreadActions action;
            if (mGrid.IsCurrentCellInEditMode || !GetInputMap(InputMapMode.WhenFocused).TryGet(new Keystroke(e.KeyCode, e.Modifiers), out action)) return;
            e.Handled = e.SuppressKeyPress = true;
            if (action == SpreadActions.ClipboardCopy) Copy();
            else Paste();
        }

        /// <summary>The mouse wheel spins a number being edited by the type's increment.</summary>
        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is TextBox box)
            {
                box.MouseWheel -= OnEditWheel;
                box.MouseWheel += OnEditWheel;
            }
        }

        private void OnEditWheel(object sender, MouseEventArgs e)
        {
            var box = (TextBox)sender;
            var n = mGrid.CurrentCell == null ? null : TypeAt(mGrid.CurrentCell.RowIndex, mGrid.CurrentCell.ColumnIndex) as NumberCellType;
            if (n == null) return;
            double v;
            if (!double.TryParse(box.Text, out v)) v = Math.Max(n.MinimumValue, 0);
            v += Math.Sign(e.Delta) * (n.DecimalPlaces == 0 ? n.SpinIntegerIncrement : n.SpinDecimalIncrement);
            box.Text = Math.Max(n.MinimumValue, Math.Min(n.MaximumValue, v)).ToString("F" + Math.Max(0, n.DecimalPlaces));
        }

        /// <summary>Copies the selected block's texts, tab-separated.</summary>
        internal void Copy()
        {
            SheetView s = ActiveSheet;
            CellRange[] ranges = Selections(s);
            if (ranges.Length == 0) return;
            int r1 = ranges.Min(x => x.Row), c1 = ranges.Min(x => x.Column);
            int r2 = ranges.Max(x => x.Row + x.RowCount), c2 = ranges.Max(x => x.Column + x.ColumnCount);
            var lines = new List<IEnumerable<string>>();
            if ((ClipboardOptions & ClipboardOptions.ColumnHeaders) != 0)
                lines.Add(Enumerable.Range(c1, c2 - c1).Select(c => s.ColumnHeader.Caption(c)));
            for (int r = r1; r < r2; r++)
            {
                int row = r;
                lines.Add(Enumerable.Range(c1, c2 - c1).Select(c => s.GetText(row, c)));
            }
            string text = ClipboardText.Join(lines);
            if (text.Length > 0) Clipboard.SetText(text);
        }

        /// <summary>Pastes tab-separated values from the selection's corner, unless a handler took the paste.</summary>
        private void Paste()
        {
            var args = new ClipboardPastingEventArgs();
            ClipboardPasting?.Invoke(this, args);
            SheetView s = ActiveSheet;
            CellRange[] ranges = Selections(s);
            if (args.Handled || ranges.Length == 0 || !Clipboard.ContainsText()) return;
            List<string[]> lines = ClipboardText.Split(Clipboard.GetText());
            for (int i = 0; i < lines.Count && ranges[0].Row + i < s.RowCount; i++)
            {
                for (int j = 0; j < lines[i].Length && ranges[0].Column + j < s.ColumnCount; j++)
                {
                    int r = ranges[0].Row + i, c = ranges[0].Column + j;
                    object value;
                    string error;
                    if (!IsLocked(s, r, c) && CellFormat.TryParse(s.At(r, c).CellType, lines[i][j], out value, out error))
                        s.SetValue(r, c, value);
                }
            }
        }

        /// <summary>The grid's selected cells as blocks (one block under SelectionPolicy.Range).</summary>
        internal CellRange[] Selections(SheetView sheet)
        {
            if (sheet != ActiveSheet) return new CellRange[0];
            var cells = new HashSet<Point>();
            foreach (DataGridViewCell cell in mGrid.SelectedCells) cells.Add(new Point(cell.ColumnIndex, cell.RowIndex));
            if (cells.Count == 0 && mGrid.CurrentCell != null) cells.Add(new Point(mGrid.CurrentCell.ColumnIndex, mGrid.CurrentCell.RowIndex));
            if (cells.Count == 0) return new CellRange[0];
            if (sheet.Models.Selection != null && sheet.Models.Selection.SelectionPolicy == SelectionPolicy.Range)
            {
                int r = cells.Min(p => p.Y), c = cells.Min(p => p.X);
                return new[] { new CellRange(r, c, cells.Max(p => p.Y) - r + 1, cells.Max(p => p.X) - c + 1) };
            }
            var done = new HashSet<Point>();
            var result = new List<CellRange>();
            foreach (Point p in cells.OrderBy(p => p.Y).ThenBy(p => p.X))
            {
                if (done.Contains(p)) continue;
                int w = 1, h = 1;
                while (cells.Contains(new Point(p.X + w, p.Y)) && !done.Contains(new Point(p.X + w, p.Y))) w++;
                while (Enumerable.Range(p.X, w).All(x => cells.Contains(new Point(x, p.Y + h)) && !done.Contains(new Point(x, p.Y + h)))) h++;
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++) done.Add(new Point(p.X + x, p.Y + y));
                result.Add(new CellRange(p.Y, p.X, h, w));
            }
            return result.ToArray();
        }
    }

    /// <summary>The sheets of a spread; the first one is shown.</summary>
    public class SheetViewCollection
    {
        private readonly FpSpread mOwner;
        private readonly List<SheetView> mSheets = new List<SheetView>();

        internal SheetViewCollection(FpSpread owner) { mOwner = owner; }

        /// <summary>
        /// Count and the indexer are internal in this stub, so code outside the assembly can only
        /// AddRange. Spread's sheet collection exposes both publicly.
        /// </summary>
        internal int Count { get { return mSheets.Count; } }
        internal SheetView this[int index] { get { return mSheets[index]; } }

        public void AddRange(SheetView[] sheets)
        {
            foreach (SheetView sheet in sheets)
            {
                SheetView s = sheet;
                s.Owner = mOwner;
                s.Changed += (r, c) => mOwner.SheetChanged(s, r, c);
                mSheets.Add(s);
            }
            if (mSheets.Count > 0) mOwner.SheetChanged(mSheets[0], -1, -1);
        }
    }

    /// <summary>Key bindings: keystroke to action.</summary>
    public class InputMap
    {
        private readonly Dictionary<Keystroke, SpreadActions> mMap = new Dictionary<Keystroke, SpreadActions>();

        public void Put(Keystroke keystroke, SpreadActions action) { mMap[keystroke] = action; }
        internal bool TryGet(Keystroke keystroke, out SpreadActions action) { return mMap.TryGetValue(keystroke, out action); }
    }

    /// <summary>A key with its modifiers.</summary>
    public class Keystroke
    {
        private readonly Keys mKey, mModifiers;

        public Keystroke(Keys key, Keys modifiers)
        {
            mKey = key;
            mModifiers = modifiers;
        }

        public override bool Equals(object obj) { return obj is Keystroke k && k.mKey == mKey && k.mModifiers == mModifiers; }
        public override int GetHashCode() { return ((int)mKey * 397) ^ (int)mModifiers; }
    }

    /// <summary>Colours and font of cell text tips.</summary>
    public class TipAppearance
    {
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
    }

    public enum SpreadActions { ClipboardCopy, ClipboardPasteValues }
    public enum InputMapMode { WhenFocused }
    /// <summary>
    /// Spread also has an Always policy; this stub does not. Under AsNeeded the DataGridView
    /// decides when each bar shows.
    /// </summary>
    public enum ScrollBarPolicy { AsNeeded, Never }
    public enum SplitBoxPolicy { Never }
    public enum TabStripPolicy { Never }

    [Flags]
    public enum ClipboardOptions { ColumnHeaders = 1 }

    [Flags]
    public enum SelectionBlockOptions { Cells = 1, Rows = 2, Columns = 4 }

    public class ClipboardPastingEventArgs : EventArgs
    {
        /// <summary>Set by a handler that did the paste itself.</summary>
        public bool Handled { get; set; }
    }

    public class EditModeStartingEventArgs : EventArgs
    {
    }

    public class LeaveCellEventArgs : EventArgs
    {
        internal LeaveCellEventArgs(int row, int column, int newRow, int newColumn)
        {
            Row = row;
            Column = column;
            NewRow = newRow;
            NewColumn = newColumn;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        /// <summary>The cell moved to; a handler may change it.</summary>
        public int NewRow { get; set; }
        public int NewColumn { get; set; }
    }

    public delegate void ClipboardPastingEventHandler(object sender, ClipboardPastingEventArgs e);
    public delegate void EditModeStartingEventHandler(object sender, EditModeStartingEventArgs e);
    public delegate void LeaveCellEventHandler(object sender, LeaveCellEventArgs e);
}

namespace FarPoint.Win
{
    /// <summary>Tab-separated clipboard text: cells split by tabs, rows by line breaks.</summary>
    internal static class ClipboardText
    {
        internal static string Join(IEnumerable<IEnumerable<string>> rows)
        {
            return string.Join("\r\n", rows.Select(r => string.Join("\t", r)));
        }

        internal static List<string[]> Split(string text)
        {
            var lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n').ToList();
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0) lines.RemoveAt(lines.Count - 1);
            return lines.Select(l => l.Split('\t')).ToList();
        }
    }
}

namespace FarPoint.Win.Spread
{
    /// <summary>A column's new width (the spread raises no such event here).</summary>
    public class ColumnWidthChangedEventArgs : EventArgs
    {
    }
}
