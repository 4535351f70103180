// Stand-in for the DevComponents DotNetBar UI library (SuperGrid), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace DevComponents.DotNetBar.SuperGrid
{
    public enum RowHeaderVisibility { Always, Never }

    public enum ColumnHeaderClickBehavior { None, Select }

    /// <summary>Arguments of a column event.</summary>
    public class GridColumnEventArgs : EventArgs
    {
        public GridColumnEventArgs(GridPanel gridPanel)
        {
            GridPanel = gridPanel;
        }

        public GridPanel GridPanel { get; private set; }
    }

    /// <summary>A grid; its <see cref="PrimaryGrid"/> holds the columns, rows and cells shown.</summary>
    public class SuperGridControl : DataGridView
    {
        private bool mSyncing;
        private bool mPending;
        private int mFrozenRows;

        public SuperGridControl()
        {
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            PrimaryGrid = new GridPanel(this);
        }

        public GridPanel PrimaryGrid { get; private set; }

        /// <summary>
        /// This stub only stores the flag and nothing here reads it, while the library's control
        /// turns its touch support on or off with it.
        /// </summary>
        public bool TouchEnabled { get; set; }

        /// <summary>Raised when the user changed the width of a column.</summary>
        public event EventHandler<GridColumnEventArgs> ColumnResized;

        /// <summary>Asks for a <see cref="Sync"/> once the current batch of changes is done.</summary>
        internal void RequestSync()
        {
            if (mPending || !IsHandleCreated)
            {
                return;
            }
            mPending = true;
            BeginInvoke((MethodInvoker)Sync);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Sync();
        }

        /// <summary>Rebuilds the columns and the row count from the primary grid.</summary>
        internal void Sync()
        {
            mPending = false;
            mSyncing = true;
            GridPanel panel = PrimaryGrid;
            bool same = Columns.Count == panel.Columns.Count;
            for (int i = 0; same && i < Columns.Count; i++)
            {
                same = Columns[i].HeaderText == panel.Columns[i].Name;
            }
            if (!same)
            {
                RowCount = 0;
                Columns.Clear();
                foreach (GridColumn column in panel.Columns)
                {
                    Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.Name, Width = column.Width, SortMode = DataGridViewColumnSortMode.NotSortable });
                }
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].Width = Math.Max(2, panel.Columns[i].Width);
                Columns[i].Frozen = i < panel.FrozenColumnCount;
            }
            if (Columns.Count > 0)
            {
                RowCount = panel.Rows.Count;
                int frozen = Math.Max(mFrozenRows, panel.FrozenRowCount);
                for (int i = 0; i < Math.Min(RowCount, frozen); i++)
                {
                    Rows[i].Frozen = i < panel.FrozenRowCount;
                }
                mFrozenRows = panel.FrozenRowCount;
            }
            mSyncing = false;
            Invalidate();
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            GridCell cell = PrimaryGrid.CellAt(e.RowIndex, e.ColumnIndex);
            e.Value = cell != null ? cell.Value : null;
            base.OnCellValueNeeded(e);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            GridPanel panel = PrimaryGrid;
            GridCell cell = panel.CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null && cell.CellStyles.Default.Alignment == Alignment.MiddleCenter)
            {
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else if (cell != null && cell.CellStyles.Default.Alignment == Alignment.MiddleRight)
            {
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
            Font font = e.RowIndex >= 0 && e.RowIndex < panel.Rows.Count ? panel.Rows[e.RowIndex].CellStyles.Default.Font : null;
            if (font == null && e.ColumnIndex >= 0 && e.ColumnIndex < panel.Columns.Count)
            {
                font = panel.Columns[e.ColumnIndex].CellStyles.Default.Font;
            }
            if (font != null)
            {
                e.CellStyle.Font = font;
            }
            if ((cell == null || cell.Value == null) && panel.DefaultVisualStyles.CellStyles.Empty.Background != null)
            {
                e.CellStyle.BackColor = panel.DefaultVisualStyles.CellStyles.Empty.Background.Color1;
            }
            base.OnCellFormatting(e);
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (mSyncing || e.Column.Index >= PrimaryGrid.Columns.Count)
            {
                return;
            }
            GridColumn column = PrimaryGrid.Columns[e.Column.Index];
            column.Width = e.Column.Width;
            ColumnResized?.Invoke(this, new GridColumnEventArgs(PrimaryGrid));
        }
    }

    /// <summary>The table of a grid: columns, rows and their cells.</summary>
    public class GridPanel
    {
        private readonly SuperGridControl mGrid;
        private int mFrozenColumns;
        private int mFrozenRows;

        internal GridPanel(SuperGridControl grid)
        {
            mGrid = grid;
            Columns = new GridColumnCollection(this);
            Rows = new GridRowCollection(this);
            Title = new GridTitle(grid);
            DefaultVisualStyles = new GridPanelVisualStyle();
        }

        public GridColumnCollection Columns { get; private set; }

        public GridRowCollection Rows { get; private set; }

        public GridTitle Title { get; private set; }

        public GridPanelVisualStyle DefaultVisualStyles { get; private set; }

        public bool ReadOnly
        {
            get { return mGrid.ReadOnly; }
            set { mGrid.ReadOnly = value; }
        }

        /// <summary>Text shown for empty cells.</summary>
        public string NullString
        {
            get { return mGrid.DefaultCellStyle.NullValue as string; }
            set { mGrid.DefaultCellStyle.NullValue = value; }
        }

        /// <summary>
        /// AllowEmptyCellSelection, ShowRowGridIndex and ColumnHeaderClickBehavior are only stored
        /// in this stub and change nothing. In SuperGrid they decide whether empty cells can be
        /// selected, whether row numbers show in the row header, and what a header click does.
        /// </summary>
        public bool AllowEmptyCellSelection { get; set; }

        public bool ShowRowGridIndex { get; set; }

        public ColumnHeaderClickBehavior ColumnHeaderClickBehavior { get; set; }

        public int FrozenColumnCount
        {
            get { return mFrozenColumns; }
            set { mFrozenColumns = value; Changed(); }
        }

        public int FrozenRowCount
        {
            get { return mFrozenRows; }
            set { mFrozenRows = value; Changed(); }
        }

        /// <summary>Puts the selected cells on the clipboard as tab-separated text.</summary>
        public void CopySelectedCellsToClipboard(bool includeColumnHeaders, bool includeRowHeaders)
        {
            // This stub ignores includeRowHeaders and sets the header choice only from
            // includeColumnHeaders through the DataGridView copy mode.
            mGrid.ClipboardCopyMode = includeColumnHeaders
                ? DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText
                : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            DataObject data = mGrid.GetClipboardContent();
            if (data != null)
            {
                Clipboard.SetDataObject(data);
            }
        }

        public void SelectAll()
        {
            mGrid.SelectAll();
        }

        internal GridCell CellAt(int row, int column)
        {
            if (row < 0 || row >= Rows.Count || column < 0)
            {
                return null;
            }
            GridRow r = Rows[row];
            return column < r.Cells.Count ? r.Cells[column] : null;
        }

        internal void Changed()
        {
            mGrid.RequestSync();
        }

        internal void Invalidate()
        {
            mGrid.Invalidate();
        }
    }

    /// <summary>Title area of a grid panel.</summary>
    public class GridTitle
    {
        private readonly DataGridView mGrid;

        internal GridTitle(DataGridView grid)
        {
            mGrid = grid;
        }

        public RowHeaderVisibility RowHeaderVisibility
        {
            get { return mGrid.RowHeadersVisible ? RowHeaderVisibility.Always : RowHeaderVisibility.Never; }
            set { mGrid.RowHeadersVisible = value != RowHeaderVisibility.Never; }
        }
    }

    /// <summary>A column.</summary>
    public class GridColumn
    {
        public GridColumn(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public int Width { get; set; } = 100;

        public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
    }

    /// <summary>A row.</summary>
    public class GridRow
    {
        internal GridPanel Panel;

        public GridRow()
        {
            Cells = new GridCellCollection(this);
        }

        public GridCellCollection Cells { get; private set; }

        public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
    }

    /// <summary>A cell.</summary>
    public class GridCell
    {
        private object mValue;

        internal GridRow Row;

        public object Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                if (Row != null && Row.Panel != null)
                {
                    Row.Panel.Invalidate();
                }
            }
        }

        public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
    }

    public class GridColumnCollection : IEnumerable
    {
        private readonly List<GridColumn> mList = new List<GridColumn>();
        private readonly GridPanel mPanel;

        internal GridColumnCollection(GridPanel panel)
        {
            mPanel = panel;
        }

        public GridColumn this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public void Add(GridColumn column)
        {
            mList.Add(column);
            mPanel.Changed();
        }

        public void Clear()
        {
            mList.Clear();
            mPanel.Changed();
        }

        public IEnumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }

    public class GridRowCollection : IEnumerable
    {
        private readonly List<GridRow> mList = new List<GridRow>();
        private readonly GridPanel mPanel;

        internal GridRowCollection(GridPanel panel)
        {
            mPanel = panel;
        }

        public GridRow this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public void Add(GridRow row)
        {
            row.Panel = mPanel;
            mList.Add(row);
            mPanel.Changed();
        }

        public void Clear()
        {
            mList.Clear();
            mPanel.Changed();
        }

        public IEnumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }

    public class GridCellCollection : IEnumerable
    {
        private readonly List<GridCell> mList = new List<GridCell>();
        private readonly GridRow mRow;

        internal GridCellCollection(GridRow row)
        {
            mRow = row;
        }

        public GridCell this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public void Add(GridCell cell)
        {
            cell.Row = mRow;
            mList.Add(cell);
        }

        public IEnumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }
}

namespace DevComponents.DotNetBar.SuperGrid.Style
{
    /// <summary>
    /// SuperGrid's Alignment has the full set of top, middle and bottom positions, while this stub
    /// has only NotSet, MiddleCenter and MiddleRight, and OnCellFormatting maps only the last two.
    /// </summary>
    public enum Alignment { NotSet, MiddleCenter, MiddleRight }

    /// <summary>A background colour.</summary>
    public class Background
    {
        public Background(Color color)
        {
            Color1 = color;
        }

        public Color Color1 { get; set; }
    }

    /// <summary>Look of cells.</summary>
    public class CellVisualStyle
    {
        public Font Font { get; set; }

        public Alignment Alignment { get; set; }

        public Background Background { get; set; }
    }

    /// <summary>Looks of cells by state.</summary>
    public class CellVisualStyles
    {
        public CellVisualStyle Default { get; } = new CellVisualStyle();

        public CellVisualStyle Empty { get; } = new CellVisualStyle();
    }

    /// <summary>Default looks of a grid panel.</summary>
    public class GridPanelVisualStyle
    {
        public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
    }
}
