// Stand-in for the FarPoint Spread grid library (FarPoint.Win.Spread), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>What one cell holds.</summary>
    internal sealed class CellData
    {
        public object Value;
        public ICellType CellType;
        public bool Locked;
    }

    /// <summary>One sheet: a table of cells with column and row headers.</summary>
    public partial class SheetView : ISupportInitialize
    {
        private readonly List<CellData[]> mRows = new List<CellData[]>();
        private readonly List<Column> mColumns = new List<Column>();
        private int mColumnCount;

        /// <summary>Told about a changed cell (row, column), or (-1, -1) when the layout changed.</summary>
        internal event Action<int, int> Changed;
        internal FpSpread Owner;

        public SheetView()
        {
            Reset();
        }

        public string SheetName { get; set; }
        /// <summary>
        /// Only stored: nothing in this stub reads it, while in Spread it decides whether formulas
        /// and cell references are written in A1 or R1C1 notation.
        /// </summary>
        public ReferenceStyle ReferenceStyle { get; set; }
        public Cells Cells { get; private set; }
        public Columns Columns { get; private set; }
        public Rows Rows { get; private set; }
        public Header ColumnHeader { get; private set; }
        public Header RowHeader { get; private set; }
        public SheetModels Models { get; private set; }
        public int ActiveRowIndex { get; internal set; }
        public int ActiveColumnIndex { get; internal set; }
        public Row ActiveRow { get { return new Row(this, ActiveRowIndex); } }

        /// <summary>Empties the sheet: no rows, no columns, headers and models as new.</summary>
        public void Reset()
        {
            mRows.Clear();
            mColumns.Clear();
            mColumnCount = 0;
            Cells = new Cells((r, c) => At(r, c), Notify);
            Columns = new Columns(mColumns, new Column(this));
            Rows = new Rows(this);
            ColumnHeader = new Header(this, true);
            RowHeader = new Header(this, false);
            Models = new SheetModels();
            ActiveRowIndex = ActiveColumnIndex = 0;
            Notify(-1, -1);
        }

        public int RowCount
        {
            get { return mRows.Count; }
            set
            {
                if (value < mRows.Count) RemoveRows(value, mRows.Count - value);
                else if (value > mRows.Count) AddRows(mRows.Count, value - mRows.Count);
            }
        }

        public int ColumnCount
        {
            get { return mColumnCount; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
                mColumnCount = value;
                for (int r = 0; r < mRows.Count; r++) mRows[r] = Resize(mRows[r]);
                while (mColumns.Count < value) mColumns.Add(new Column(this));
                if (mColumns.Count > value) mColumns.RemoveRange(value, mColumns.Count - value);
                Notify(-1, -1);
            }
        }

        private CellData[] Resize(CellData[] row)
        {
            int old = row == null ? 0 : row.Length;
            Array.Resize(ref row, mColumnCount);
            for (int c = old; c < mColumnCount; c++) row[c] = new CellData();
            return row;
        }

        internal CellData At(int row, int column)
        {
            if (row < 0 || row >= mRows.Count) throw new ArgumentOutOfRangeException(nameof(row));
            if (column < 0 || column >= mColumnCount) throw new ArgumentOutOfRangeException(nameof(column));
            return mRows[row][column];
        }

        internal Column ColumnAt(int column) { return mColumns[column]; }

        internal void Notify(int row, int column)
        {
            Changed?.Invoke(row, column);
        }

        public object GetValue(int row, int column)
        {
            return At(row, column).Value;
        }

        public void SetValue(int row, int column, object value)
        {
            At(row, column).Value = value;
            Notify(row, column);
        }

        /// <summary>The value as the cell's type shows it.</summary>
        public string GetText(int row, int column)
        {
            CellData d = At(row, column);
            return CellFormat.Format(d.CellType, d.Value);
        }

        public void AddRows(int row, int count)
        {
            if (row < 0 || row > mRows.Count || count < 0) throw new ArgumentOutOfRangeException(nameof(row));
            for (int i = 0; i < count; i++) mRows.Insert(row, Resize(null));
            Notify(-1, -1);
        }

        public void RemoveRows(int row, int count)
        {
            if (row < 0 || count < 0 || row + count > mRows.Count) throw new ArgumentOutOfRangeException(nameof(row));
            mRows.RemoveRange(row, count);
            ActiveRowIndex = Math.Max(0, Math.Min(ActiveRowIndex, mRows.Count - 1));
            Notify(-1, -1);
        }

        /// <summary>Sorts whole rows (values, types and locks move together), keeping equal rows in order.</summary>
        public void SortRows(int row, int count, SortInfo[] keys)
        {
            if (row < 0 || count < 0 || row + count > mRows.Count) throw new ArgumentOutOfRangeException(nameof(row));
            List<CellData[]> part = mRows.GetRange(row, count);
            var order = new List<int>();
            for (int i = 0; i < count; i++) order.Add(i);
            order.Sort((a, b) =>
            {
                foreach (SortInfo k in keys)
                {
                    IComparer cmp = k.Comparer ?? Comparer.Default;
                    int n = cmp.Compare(part[a][k.Index].Value, part[b][k.Index].Value);
                    if (n != 0) return k.Ascending ? n : -n;
                }
                return a.CompareTo(b);
            });
            for (int i = 0; i < count; i++) mRows[row + i] = part[order[i]];
            Notify(-1, -1);
        }

        /// <summary>The selected blocks of the grid showing the sheet, at least the active cell.</summary>
        public CellRange[] GetSelections()
        {
            return Owner != null ? Owner.Selections(this) : new CellRange[0];
        }

        /// <summary>The spread that shows the sheet defers its refresh; nothing to do here.</summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Cells addressed one at a time or as a block.</summary>
    public class Cells
    {
        private readonly Func<int, int, CellData> mAt;
        private readonly Action<int, int> mChanged;

        internal Cells(Func<int, int, CellData> at, Action<int, int> changed)
        {
            mAt = at;
            mChanged = changed;
        }

        public Cell this[int row, int column] { get { return new Cell(mAt, mChanged, row, column, row, column); } }
        public Cell this[int row, int column, int row2, int column2] { get { return new Cell(mAt, mChanged, row, column, row2, column2); } }
        public Cell Get(int row, int column) { return this[row, column]; }
    }

    /// <summary>A cell or a block of cells; reads give the first cell, writes go to all.</summary>
    public class Cell
    {
        private readonly Func<int, int, CellData> mAt;
        private readonly Action<int, int> mChanged;
        private readonly int mRow, mColumn, mRow2, mColumn2;

        internal Cell(Func<int, int, CellData> at, Action<int, int> changed, int row, int column, int row2, int column2)
        {
            // A block that ends just before it starts (no rows or no columns) holds no cells.
            if (row2 < row - 1 || column2 < column - 1) throw new ArgumentOutOfRangeException(nameof(row2));
            mAt = at;
            mChanged = changed;
            mRow = row; mColumn = column; mRow2 = row2; mColumn2 = column2;
            if (row2 < row || column2 < column) return;
            mAt(row, column);
            mAt(row2, column2);
        }

        private CellData First { get { return mAt(mRow, mColumn); } }

        private void Each(Action<CellData> set)
        {
            for (int r = mRow; r <= mRow2; r++)
                for (int c = mColumn; c <= mColumn2; c++) set(mAt(r, c));
            mChanged(mRow == mRow2 && mColumn == mColumn2 ? mRow : -1, mRow == mRow2 && mColumn == mColumn2 ? mColumn : -1);
        }

        public object Value { get { return First.Value; } set { Each(d => d.Value = value); } }
        public ICellType CellType { get { return First.CellType; } set { Each(d => d.CellType = value); } }
        public bool Locked { get { return First.Locked; } set { Each(d => d.Locked = value); } }

        /// <summary>The shown text; a text that the cell's type reads becomes its value.</summary>
        public string Text
        {
            get { return CellFormat.Format(First.CellType, First.Value); }
            set
            {
                Each(d =>
                {
                    object v;
                    string error;
                    d.Value = CellFormat.TryParse(d.CellType, value, out v, out error) ? v : value;
                });
            }
        }
    }

    /// <summary>A sheet column; a locked column cannot be edited.</summary>
    public class Column
    {
        private readonly SheetView mSheet;
        private bool mLocked, mResizable = true;
        private int mWidth = 80;

        internal Column(SheetView sheet) { mSheet = sheet; }

        public bool Locked { get { return mLocked; } set { mLocked = value; mSheet.Notify(-1, -1); } }
        public int Width { get { return mWidth; } set { mWidth = value; mSheet.Notify(-1, -1); } }
        public bool Resizable { get { return mResizable; } set { mResizable = value; mSheet.Notify(-1, -1); } }
    }

    public class Columns
    {
        private readonly IList<Column> mList;

        internal Columns(IList<Column> list, Column byDefault)
        {
            mList = list;
            Default = byDefault;
        }

        public Column this[int index] { get { return mList[index]; } }
        public Column Default { get; private set; }
    }

    public class Rows
    {
        private readonly SheetView mSheet;
        internal Rows(SheetView sheet) { mSheet = sheet; }
        public void Add(int row, int count) { mSheet.AddRows(row, count); }
    }

    public class Row
    {
        private readonly SheetView mSheet;
        private readonly int mIndex;
        internal Row(SheetView sheet, int index) { mSheet = sheet; mIndex = index; }
        public void Remove() { mSheet.RemoveRows(mIndex, 1); }
    }

    /// <summary>The column header (labels by column) or the row header (labels by row).</summary>
    public class Header
    {
        private readonly SheetView mSheet;
        private readonly Dictionary<int, CellData> mLabels = new Dictionary<int, CellData>();
        private HeaderAutoText mAutoText;
        private bool mVisible = true;

        internal Header(SheetView sheet, bool columns)
        {
            mSheet = sheet;
            IsColumnHeader = columns;
            Cells = new Cells((r, c) => Label(columns ? c : r), (r, c) => sheet.Notify(-1, -1));
            Columns = new Columns(new List<Column>(), new Column(sheet));
        }

        internal bool IsColumnHeader { get; private set; }
        public Cells Cells { get; private set; }
        public Columns Columns { get; private set; }
        public HeaderAutoText AutoText { get { return mAutoText; } set { mAutoText = value; mSheet.Notify(-1, -1); } }
        public bool Visible { get { return mVisible; } set { mVisible = value; mSheet.Notify(-1, -1); } }

        private CellData Label(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
            CellData d;
            if (!mLabels.TryGetValue(index, out d)) mLabels[index] = d = new CellData();
            return d;
        }

        /// <summary>Whether any label was set (rather than shown automatically).</summary>
        internal bool HasCustomLabels
        {
            get { foreach (CellData d in mLabels.Values) if (d.Value != null) return true; return false; }
        }

        /// <summary>The label shown: the one set, else letters for columns and numbers for rows unless blank.</summary>
        internal string Caption(int index)
        {
            CellData d;
            if (mLabels.TryGetValue(index, out d) && d.Value != null) return d.Value.ToString();
            if (mAutoText == HeaderAutoText.Blank) return string.Empty;
            if (!IsColumnHeader) return (index + 1).ToString();
            string s = string.Empty;
            for (int n = index + 1; n > 0; n = (n - 1) / 26) s = (char)('A' + (n - 1) % 26) + s;
            return s;
        }
    }

    /// <summary>The sheet's models; only the selection model.</summary>
    public class SheetModels
    {
        public DefaultSheetSelectionModel Selection { get; set; }
    }

    /// <summary>A sort key: column, direction and the comparer of its values.</summary>
    public class SortInfo
    {
        public SortInfo(int index, bool ascending, IComparer comparer)
        {
            Index = index;
            Ascending = ascending;
            Comparer = comparer;
        }

        internal int Index { get; private set; }
        internal bool Ascending { get; private set; }
        internal IComparer Comparer { get; private set; }
    }

    /// <summary>Header labels: automatic (0, letters or numbers) or blank.</summary>
    public enum HeaderAutoText { Blank = 1 }
}

namespace FarPoint.Win.Spread.Model
{
    public enum ReferenceStyle { A1, R1C1 }
    public enum SelectionPolicy { Range = 1 }

    /// <summary>With SelectionPolicy.Range, the selection is one block.</summary>
    public class DefaultSheetSelectionModel
    {
        public SelectionPolicy SelectionPolicy { get; set; }
    }

    /// <summary>A block of cells.</summary>
    public class CellRange
    {
        internal CellRange(int row, int column, int rowCount, int columnCount)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        public int RowCount { get; private set; }
        public int ColumnCount { get; private set; }
    }
}
