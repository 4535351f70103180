/*
 * Lets the user edit the data points of a table function as a graph and as a two-column
 * Input/Output sheet. The constructor builds a working collection from the caller's data and a
 * matrix that maps the metadata's X and Y bounds onto the graph panel. Load fills the labels and
 * the sheet and sets the mode buttons. Output values change through mouse dragging on the graph,
 * cell edits or pasting, and each path writes both the sheet and mData and then repaints. Callers
 * read the result through Data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Editing;
using RenvoDor.Properties.Value;
using DevComponents.DotNetBar;

namespace DranoNo.Extensions.Editors
{
    /// <summary>
    /// Dialog used for editing table functions
    /// </summary>
    public sealed partial class TableFunctionEditorDlg : Office2007Form
    {
        #region public members

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="meta">Metadata</param>
        /// <param name="data">Data</param>
        public TableFunctionEditorDlg(TableFunctionProperty meta, TableFunctionDataCollection data)
        {

            InitializeComponent();
            mMeta = meta;
            // Edits go into this new collection, which Data returns, and not into the collection
            // passed in.
            mData = new TableFunctionDataCollection(data);
            mCellTypes = new ICellType[2];
            // With null metadata, mMatrix stays null.
            if (mMeta != null)
            {
                // The source rectangle starts at (LowerBoundX, UpperBoundY) and has a negative
                // height, so larger Y values appear higher on the panel. With Y bounds 0..100,
                // Y=100 maps to pixel row 0 and Y=0 maps to row Height-4.
                RectangleF graphBounds = new RectangleF((float)mMeta.LowerBoundX, (float)mMeta.UpperBoundY, (float)(mMeta.UpperBoundX - mMeta.LowerBoundX), -(float)(mMeta.UpperBoundY - mMeta.LowerBoundY));
                // These are the panel's top-left, top-right and bottom-left corners, inset by 4
                // pixels on the right and bottom.
                PointF[] dstPoints = new PointF[3]{
                new PointF(0,0),
                new PointF(tableRect.Width-4,0),
                new PointF(0,tableRect.Height-4)
            };
                mMatrix = new System.Drawing.Drawing2D.Matrix(graphBounds, dstPoints);
            }
        }

        /// <summary>
        /// Accessor for Data
        /// </summary>
        public TableFunctionDataCollection Data
        {
            get { return mData; }
        }

        #endregion

        #region private methods
        private void TableFunctionEditorDlg_Load(object sender, EventArgs e)
        {
            this.Text = "Edit " + mMeta.DisplayName;
            lblYMin.Text = mMeta.LowerBoundY.ToString();
            lblYMax.Text = mMeta.UpperBoundY.ToString();
            lblXMin.Text = mMeta.LowerBoundX.ToString();
            lblXMax.Text = mMeta.UpperBoundX.ToString();
            lblXAxis.Text = mMeta.DescriptionX;
            lblYAxis.Text = mMeta.DescriptionY;
            DisplayTableFunction();
            DrawBackgroundGrid();
            // While this flag is set, OnToggleMode does nothing, so setting Checked here only
            // mirrors StepMode.
            mInitializing = true;
            btnSmooth.Checked = !mData.StepMode;
            btnStep.Checked = mData.StepMode;
            mInitializing = false;
        }

        private void DrawBackgroundGrid()
        {
        }

        private void DisplayTableFunction()
        {
            spread.AllowRowMove = false;
            SheetView sheet = spread.ActiveSheet;

            // This replaces the designer's 11 rows with one row per data point.
            sheet.RowCount = mData.Count;
            sheet.ColumnCount = 2;
            NumberCellType ntX = new NumberCellType();
            NumberCellType ntY = new NumberCellType();
            mCellTypes[0] = ntX;
            mCellTypes[1] = ntY;
            ntX.SpinDecimalIncrement = (float)mMeta.StepX;
            ntX.DecimalPlaces = mMeta.PrecisionX;
            ntX.MaximumValue = mMeta.UpperBoundX;
            ntX.MinimumValue = mMeta.LowerBoundX;
            // Only outputs are editable: the input cells are read-only, and column 0 is also
            // locked below.
            ntX.ReadOnly = true;

            ntY.SpinDecimalIncrement = (float)mMeta.StepY;
            ntY.DecimalPlaces = mMeta.PrecisionY;
            ntY.MaximumValue = mMeta.UpperBoundY;
            ntY.MinimumValue = mMeta.LowerBoundY;
            // Cell ranges need at least one row, so an empty collection gets no cell types
            // assigned.
            if (sheet.RowCount > 0)
            {
                sheet.Cells[0, 0, sheet.RowCount - 1, 0].CellType = ntX;
                sheet.Cells[0, 1, sheet.RowCount - 1, 1].CellType = ntY;
            }

            int i = 0;
            // Row i holds mData[i]. The mouse, edit and paste handlers rely on this when they
            // index mData by row.
            foreach (DoublePair doublePair in mData)
            {
                sheet.SetValue(i, 0, doublePair.First);
                sheet.SetValue(i++, 1, doublePair.Second);
            }
            sheet.Columns[0].Locked = true;
        }

        private void OnDrawTable(object sender, PaintEventArgs e)
        {
            e.Graphics.Transform = mMatrix;

            // The pen is drawn through the world transform, so its width is scaled with it. ext is
            // 1 divided by the absolute value of the larger matrix offset, or stays 1 when that
            // value is 0.
            float ext = 1.0f;
            float sx = Math.Abs(Math.Max(e.Graphics.Transform.OffsetX, e.Graphics.Transform.OffsetY));
            if (sx > 0)
            {
                ext /= sx;
            }

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // This needs at least one entry; an empty collection draws nothing.
            if (mData.Count == 0)
            {
                return;
            }
            PointF pt = new PointF((float)mData[0].First, (float)mData[0].Second);
            for (int i = 1; i < mData.Count; i++)
            {
                PointF next = new PointF((float)mData[i].First, (float)mData[i].Second);
                if (!mData.StepMode)
                {
                    path.AddLine(pt, next);
                }
                else
                {
                    // In step mode each segment runs horizontally at the previous output and then
                    // vertically. From (1,5) to (2,8) the corner is (2,5).
                    PointF mid = new PointF(next.X, pt.Y);
                    path.AddLine(pt, mid);
                    path.AddLine(mid, next);

                }
                pt = next;
            }

            e.Graphics.DrawPath(new Pen(Color.Blue, 2 * ext), path);

        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts drawing, but OnMouseUp stops it for any button.
            if (e.Button == MouseButtons.Left)
            {
                mDrawing = true;
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mDrawing)
            {
                Graphics gr = tableRect.CreateGraphics();
                gr.Transform = mMatrix;
                // Only pts[0], the cursor position, is used afterwards.
                PointF[] pts = new PointF[3]{
                    new PointF(e.X,e.Y),
                    new PointF(e.X-20,0),
                    new PointF(e.X+20,tableRect.Height)
                };
                // This converts page pixels into data coordinates, which is the inverse of
                // mMatrix.
                gr.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.World, System.Drawing.Drawing2D.CoordinateSpace.Page, pts);
                // The row index is the clamped input's offset from LowerBoundX divided by StepX
                // and truncated. Example: lower bound 0, StepX 0.5 and input 2.3 give row 4. The
                // check below drops indexes outside the table.
                int index = (int)((Math.Max(mMeta.LowerBoundX, Math.Min(mMeta.UpperBoundX, pts[0].X)) - mMeta.LowerBoundX) / mMeta.StepX);
                if (index >= 0 && index < mData.Count)
                {
                    // The output is clamped to the Y bounds and written to both mData and the
                    // sheet, so the two stay in step.
                    mData[index].Second = Math.Max(mMeta.LowerBoundY, Math.Min(mMeta.UpperBoundY, pts[0].Y));
                    spread.ActiveSheet.SetValue(index, 1, mData[index].Second);
                }
                // The panel is repainted even when the index falls outside the table.
                tableRect.Invalidate();
            }

        }
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            mDrawing = false;
        }

        /// <summary>
        /// This keeps the cell's value from before editing, so OnEndEdit can restore it if the cell
        /// is left empty.
        /// </summary>
        private void OnStartEditMode(object sender, EditModeStartingEventArgs e)
        {
            try
            {
                SheetView sheet = spread.ActiveSheet;
                mPrevValue = sheet.GetValue(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
            }
            catch (ArgumentException) { }
            catch (System.FormatException) { }
            catch (System.OverflowException) { }
        }

        private void OnEndEdit(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = spread.ActiveSheet;
                object value = spread.ActiveSheet.GetValue(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
                // Since column 0 is locked, the value is treated as an output. A double updates
                // the matching mData row. An empty cell gets its previous value back. Any other
                // value leaves mData unchanged.
                if (value != null && value is double)
                {
                    double y = (double)value;
                    mData[sheet.ActiveRowIndex].Second = y;
                    tableRect.Invalidate();
                }
                else if (mPrevValue != null && value == null)
                {
                    spread.ActiveSheet.SetValue(sheet.ActiveRowIndex, sheet.ActiveColumnIndex, mPrevValue);
                }
            }
            catch (ArgumentException) { }
        }

        /// <summary>
        /// Setting e.Handled means the spreadsheet's own paste never runs. Only selections of
        /// exactly one column, the Output column, receive values, and other selections are ignored.
        /// </summary>
        private void OnPasting(object sender, ClipboardPastingEventArgs e)
        {
            CellRange[] ranges = spread.ActiveSheet.GetSelections();
            if (ranges != null)
            {
                foreach (CellRange range in ranges)
                {
                    if (range.Column == 1 && range.ColumnCount == 1)
                    {
                        // The clipboard is read and parsed again for each matching range.
                        List<double> data = GetDoubleData(1);
                        PasteData(range, data);
                    }
                }
                tableRect.Invalidate();
            }
            e.Handled = true;
        }

        private List<double> GetDoubleData(int col)
        {
            List<double> output = new List<double>();

            // Lines are split on CRLF and empty lines are dropped. Each line is parsed whole, so a
            // line with several tab-separated columns fails to parse and is skipped.
            string[] input = Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            NumberCellType t = mCellTypes[col] as NumberCellType;
            foreach (string s in input)
            {
                try
                {
                    double d = ParseDouble(s);
                    // ParseDouble returns NaN for text it cannot parse. Double.Equals treats NaN
                    // as equal to itself, so such lines are skipped. Parsed values are clamped to
                    // the column's bounds: with bounds 0..100, "150" becomes 100.
                    if (!d.Equals(double.NaN))
                    {
                        d = Math.Max(t.MinimumValue, Math.Min(t.MaximumValue, d));
                        output.Add(d);
                    }
                }
                catch (System.FormatException) { }
                catch (ArgumentException) { }
                catch (System.OverflowException) { }
            }
            return output;
        }

        /// <summary>
        /// This returns NaN instead of throwing. Double.Parse uses the current culture's number
        /// format.
        /// </summary>
        private double ParseDouble(string s)
        {
            double d = double.NaN;
            try
            {
                d = Double.Parse(s);
            }
            catch (System.FormatException) { }
            catch (ArgumentNullException) { }
            catch (System.OverflowException) { }
            return d;
        }

        private void PasteData(CellRange range, IList<double> data)
        {
            // If the clipboard gave no usable numbers, the range is left unchanged.
            if (data.Count > 0)
            {
                SheetView sheet = spread.ActiveSheet;
                int i = 0;
                for (int row = range.Row; row < range.Row + range.RowCount; row++)
                {
                    sheet.SetValue(row, range.Column, data[i]);
                    mData[row].Second = data[i];
                    i++;
                    // The values repeat when the range has more rows than there are values. Two
                    // values a and b pasted into five rows give a, b, a, b, a. Values beyond the
                    // range's rows are ignored.
                    if (i == data.Count)
                    {
                        i = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The two buttons behave as a radio pair. The flag stops nested calls, for example if
        /// setting Checked raises Click again, and ignores clicks made while Load is setting the
        /// buttons.
        /// </summary>
        private void OnToggleMode(object sender, EventArgs e)
        {
            if (!mInitializing)
            {
                mInitializing = true;
                if (sender == btnSmooth)
                {
                    btnSmooth.Checked = true;
                    btnStep.Checked = false;
                    mData.StepMode = false;
                }
                else if (sender == btnStep)
                {
                    btnStep.Checked = true;
                    btnSmooth.Checked = false;
                    mData.StepMode = true;
                }
                tableRect.Invalidate();
                mInitializing = false;
            }
        }

        #endregion
        #region member data

        /// <summary>
        /// Supplies the bounds, steps, precision and labels. The dialog reads it unconditionally on
        /// Load.
        /// </summary>
        private TableFunctionProperty mMeta;
        private TableFunctionDataCollection mData;
        /// <summary>
        /// True from a left-button press until any mouse button is released. While it is true,
        /// mouse moves set outputs.
        /// </summary>
        private bool mDrawing;
        private System.Drawing.Drawing2D.Matrix mMatrix;
        /// <summary>
        /// Holds the cell value captured by OnStartEditMode. It is null if no value was captured.
        /// </summary>
        private object mPrevValue;
        /// <summary>
        /// Holds the number cell types indexed by column. GetDoubleData reads their bounds to clamp
        /// pasted values.
        /// </summary>
        private ICellType[] mCellTypes;
        private bool mInitializing;

        #endregion
    }
}
