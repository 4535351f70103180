/*
 * A WinForms control for editing a table function, a list of X/Y pairs shown both in a two-column
 * grid and as a curve on a panel. SetTable keeps the caller's collection, builds a working
 * collection from it, maps the metadata bounds onto panel pixels and fills the grid. Grid edits,
 * clipboard pastes into the output column and left-button dragging on the panel write Y values
 * into the working collection, set IsDirty and invalidate the panel so OnDrawTable repaints from
 * that collection. Data hands out the working collection only once something is dirty. The
 * handlers read mMeta and mData, so SetTable has to run first.
 */
using RenvoDor.Properties.Value;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;


namespace DranoNo.Extensions.Editors
{
    using ITableFunctionProperty = RenvoDor.Properties.ITableFunctionProperty;
    using TableFunctionDataCollection = RenvoDor.Properties.Value.TableFunctionDataCollection;
    public class TableFunctionEditCtrl : UserControl
    {
        private ITableFunctionProperty mMeta;
        /// <summary>
        /// Working collection that every edit path writes to.
        /// </summary>
        private TableFunctionDataCollection mData;
        /// <summary>
        /// Collection passed to SetTable, returned by Data while nothing has been edited.
        /// </summary>
        private TableFunctionDataCollection mRefData;
        /// <summary>
        /// True from a left-button press on the panel until the button is released; OnMouseMove
        /// edits only while it is set.
        /// </summary>
        private bool mDrawing;
        /// <summary>
        /// World-to-pixel transform for the panel; null until SetTable receives metadata, which
        /// makes OnDrawTable draw nothing.
        /// </summary>
        private Matrix mMatrix;
        /// <summary>
        /// Cell value read when editing starts, written back if the edit leaves the cell empty.
        /// </summary>
        private object mPrevValue;
        /// <summary>
        /// Number cell types for the input (index 0) and output (index 1) columns; GetDoubleData
        /// clamps pasted values to their bounds.
        /// </summary>
        private ICellType[] mCellTypes;
        /// <summary>
        /// Keeps OnToggleMode from re-entering while it changes the buttons' Checked state.
        /// </summary>
        private bool mInitializing;

        public TableFunctionEditCtrl()
        {
            InitializeComponent();
            mCellTypes = new ICellType[2];
        }
        public void SetTable(ITableFunctionProperty meta, TableFunctionDataCollection data)
        {
            mMeta = meta;
            mRefData = data;
            // Edits go to this new collection, not to data; Data exposes it once IsDirty is set.
            mData = new TableFunctionDataCollection(data);
            // check meta existence before using meta data
            if (mMeta != null)
            {
                // The rectangle's top-left corner is (LowerBoundX, UpperBoundY) and its height is
                // negative, so larger Y values plot higher. With X 0..10 and Y 0..100 it is X 0, Y
                // 100, width 10, height -100.
                var world = new RectangleF((float)mMeta.LowerBoundX, (float)mMeta.UpperBoundY,
                    (float)(mMeta.UpperBoundX - mMeta.LowerBoundX),
                    -1 * (float)(mMeta.UpperBoundY - mMeta.LowerBoundY));
                var page = new PointF[3];
                page[0] = new PointF(0, 0);
                page[1] = new PointF(tableRect.Width - 4, 0); // leave four pixels of room for border
                page[2] = new PointF(0, tableRect.Height - 4); // leave four pixels of room for border
                // The matrix maps the rectangle's top-left, top-right and bottom-left corners to
                // page[0..2]. On a 250-pixel panel, world (5, 50) lands at pixel (123, 123).
                mMatrix = new Matrix(world, page);
                lblYMin.Text = mMeta.LowerBoundY.ToString();
                lblYMax.Text = mMeta.UpperBoundY.ToString();
                lblXMin.Text = mMeta.LowerBoundX.ToString();
                lblXMax.Text = mMeta.UpperBoundX.ToString();
                lblXAxis.Text = mMeta.DescriptionX;
                lblYAxis.Text = mMeta.DescriptionY;
                DisplayTableFunction();
            }
            else
            {
                lblYMin.Text = string.Empty;
                lblYMax.Text = string.Empty;
                lblXMin.Text = string.Empty;
                lblXMax.Text = string.Empty;
                lblXAxis.Text = string.Empty;
                lblYAxis.Text = string.Empty;
            }
            // Reset last, so Data returns the caller's collection until a later edit.
            IsDirty = false;
        }
        public TableFunctionDataCollection Data
        {
            get
            {
                if (IsDirty)
                    return mData;
                return mRefData;
            }
        }
        public bool IsDirty { get; set; }
        /// <summary>
        /// Rebuilds the grid from mData; reads mMeta without a null check, and SetTable calls it
        /// only when metadata exists.
        /// </summary>
        private void DisplayTableFunction()
        {
            // configure table
            spread.AllowRowMove = false;
            var sheet = spread.ActiveSheet;
            sheet.RowCount = mData.Count;
            sheet.ColumnCount = 2;

            // configure cells
            var typeX = new NumberCellType();
            var typeY = new NumberCellType();
            mCellTypes[0] = typeX;
            mCellTypes[1] = typeY;

            // The input column is read-only and locked, so only output values can change; X values
            // come solely from the data.
            typeX.SpinDecimalIncrement = (float)mMeta.StepX;
            typeX.DecimalPlaces = mMeta.PrecisionX;
            typeX.MaximumValue = mMeta.UpperBoundX;
            typeX.MinimumValue = mMeta.LowerBoundX;
            typeX.ReadOnly = true;
            
            typeY.SpinDecimalIncrement = (float)mMeta.StepY;
            typeY.DecimalPlaces = mMeta.PrecisionY;
            typeY.MaximumValue = mMeta.UpperBoundY;
            typeY.MinimumValue = mMeta.LowerBoundY;

            // only update table if it is populated
            if (sheet.RowCount > 0)
            {
                sheet.Cells[0, 0, sheet.RowCount - 1, 0].CellType = typeX;
                sheet.Cells[0, 1, sheet.RowCount - 1, 1].CellType = typeY;
            }
            // update data
            var index = 0;
            foreach (var pair in mData)
            {
                sheet.SetValue(index, 0, pair.First);
                // The post-increment sits on the second call so both columns of a pair land in the
                // same row.
                sheet.SetValue(index++, 1, pair.Second);
            }
            // fix X column
            sheet.Columns[0].Locked = true;

            // draw
            tableRect.Invalidate();
        }

        private void OnDrawTable(object sender, PaintEventArgs e)
        {
            if (mMatrix == null || mData == null || mData.Count == 0)
                return;

            e.Graphics.Transform = mMatrix;
            // calculate 1 pixel unit
            var unit = 1.0f;
            // The pen width is in world units under the transform, so it is divided by the larger
            // matrix translation. For X 0..10 and Y 0..100 on a 250-pixel panel OffsetX is 0 and
            // OffsetY is 246, giving a unit of 1/246.
            var offset = Math.Abs(Math.Max(e.Graphics.Transform.OffsetX, e.Graphics.Transform.OffsetY));
            if (offset > 0)
                unit /= offset;

            // draw table
            var path = new GraphicsPath();

            var orig = new PointF((float)mData[0].First, (float)mData[0].Second);
            for (var i = 1; i < mData.Count; i++)
            {
                var dest = new PointF((float)mData[i].First, (float)mData[i].Second);
                // Smooth mode joins points directly; step mode holds Y until the next X. From
                // (0,1) to (2,3) the step path runs (0,1), (2,1), (2,3).
                if (!mData.StepMode)
                {
                    path.AddLine(orig, dest);
                }
                else
                {
                    var midpoint = new PointF(dest.X, orig.Y);
                    path.AddLine(orig, midpoint);
                    path.AddLine(midpoint, dest);
                }
                orig = dest;
            }
            e.Graphics.DrawPath(new Pen(Color.Blue, 2 * unit), path);
        }
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; no point changes until the mouse moves.
            if (e.Button == MouseButtons.Left)
            {
                mDrawing = true;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mDrawing)
            {
                var graphics = tableRect.CreateGraphics();
                graphics.Transform = mMatrix;
                var points = new PointF[3];
                points[0] = new PointF(e.X, e.Y);
                points[1] = new PointF(e.X - 20, 0);
                points[2] = new PointF(e.X + 20, tableRect.Height);
                // Converts the cursor position from panel pixels back into function coordinates
                // through the inverse of mMatrix.
                graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Page, points);
                // The row is the clamped X's distance from LowerBoundX divided by StepX, truncated.
                // With LowerBoundX 0 and StepX 0.5, X = 2.7 selects row 5.
                var index = (int)((Math.Max(mMeta.LowerBoundX, Math.Min(mMeta.UpperBoundX, points[0].X)) - mMeta.LowerBoundX) / mMeta.StepX);
                // The clamped X can still yield a row past the last pair, for example when the
                // data has fewer rows than the bounds and step imply, so the index is checked
                // before use.
                if (index >= 0 && index < mData.Count)
                {
                    // Y is clamped to the metadata range, then copied to the grid so both views
                    // agree.
                    mData[index].Second = Math.Max(mMeta.LowerBoundY, Math.Min(mMeta.UpperBoundY, points[0].Y));
                    spread.ActiveSheet.SetValue(index, 1, mData[index].Second);
                    IsDirty = true;
                }
                tableRect.Invalidate();
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button anywhere over the panel ends the drag.
            mDrawing = false;
        }

        private void OnStartEditMode(object sender, EditModeStartingEventArgs e)
        {
            try
            {
                var sheet = spread.ActiveSheet;
                // On an exception mPrevValue keeps whatever an earlier edit stored.
                mPrevValue = sheet.GetValue(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }
        /// <summary>
        /// A double is written to the Second of the active row's pair, whatever the column; this
        /// relies on the input column being locked.
        /// </summary>
        private void OnEndEdit(object sender, EventArgs e)
        {
            try
            {
                var sheet = spread.ActiveSheet;
                var value = spread.ActiveSheet.GetValue(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
                if (value != null && value is double)
                {
                    var tmp = (double)value;
                    mData[sheet.ActiveRowIndex].Second = tmp;
                    tableRect.Invalidate();
                }
                else if (mPrevValue != null && value == null)
                {
                    // invalid entry, revert to previous value
                    spread.ActiveSheet.SetValue(sheet.ActiveRowIndex, sheet.ActiveColumnIndex, mPrevValue);
                }
                // Set even when the value was unchanged or reverted.
                IsDirty = true; // force it to be dirty
           }
            catch (ArgumentException)
            {
            }
        }
        private void OnPasting(object sender, ClipboardPastingEventArgs e)
        {
            // Only a selection of exactly the output column receives data; the event is marked
            // handled in every case, including other selections.
            var selections = spread.ActiveSheet.GetSelections();
            if (selections != null)
            {
                foreach (var range in selections)
                {
                    if (range.Column == 1 && range.ColumnCount == 1)
                    {
                        // The clipboard is parsed again for each qualifying range.
                        var doubleData = GetDoubleData(1);
                        PasteData(range, doubleData);
                    }
                }
                tableRect.Invalidate();
                IsDirty = true;
            }
            e.Handled = true;
        }

        private List<double> GetDoubleData(int col)
        {
            var data = new List<double>();
            // Lines are split on CRLF only; a line holding several tab-separated cells fails to
            // parse and is dropped.
            var array = System.Windows.Forms.Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var cell = mCellTypes[col] as NumberCellType;
            foreach (var s in array)
            {
                try
                {
                    var x = ParseDouble(s);
                    // NaN marks a line ParseDouble rejected; Equals is used because NaN == NaN is
                    // false.
                    if (!x.Equals(Double.NaN))
                    {
                        // Clamped to the column's range: with outputs 0..100, a pasted 150 becomes
                        // 100.
                        x = Math.Max(cell.MinimumValue, Math.Min(cell.MaximumValue, x));
                        data.Add(x);
                    }
                }
                catch (FormatException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return data;
        }

        /// <summary>
        /// Parses with the current culture and returns NaN for text that is null, malformed or out
        /// of range.
        /// </summary>
        private double ParseDouble(string s)
        {
            var value = Double.NaN;
            try
            {
                value = double.Parse(s);
            }
            catch (FormatException)
            {
            }
            catch (ArgumentNullException)
            {
            }
            catch (OverflowException)
            {
            }
            return value;
        }

        /// <summary>
        /// Fills every row of the range, repeating the values when they run out: three values into
        /// five rows give 1, 2, 3, 1, 2. Both the grid and mData are updated.
        /// </summary>
        private void PasteData(CellRange range, IList<double> data)
        {
            // make sure data is not empty!
            if (data.Count > 0)
            {
                var sheet = spread.ActiveSheet;
                var index = 0;
                for (var i = range.Row; i < range.Row + range.RowCount; ++i)
                {
                    sheet.SetValue(i, range.Column, data[index]);
                    mData[i].Second = data[index++];
                    if (index == data.Count)
                        index = 0;
                }
            }
        }

        /// <summary>
        /// The two buttons act as an exclusive pair setting mData.StepMode; clicking the mode
        /// already active still marks the control dirty.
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
                IsDirty = true;
                tableRect.Invalidate();
                mInitializing = false;
            }
        }

        /// <summary>
        /// Disposes designer components; the base call disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnSmooth = new DevComponents.DotNetBar.ButtonX();
            btnStep = new DevComponents.DotNetBar.ButtonX();
            spread = new FarPoint.Win.Spread.FpSpread();
            spread_Sheet1 = new FarPoint.Win.Spread.SheetView();
            lblYAxis = new OrientedTextLabel();
            lblXAxis = new System.Windows.Forms.Label();
            lblYMin = new System.Windows.Forms.Label();
            lblYMax = new System.Windows.Forms.Label();
            lblXMax = new System.Windows.Forms.Label();
            lblXMin = new System.Windows.Forms.Label();
            tableRect = new GraphPanel();
            ((System.ComponentModel.ISupportInitialize)spread).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spread_Sheet1).BeginInit();
            SuspendLayout();
            // 
            // btnSmooth
            // 
            btnSmooth.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnSmooth.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnSmooth.Image = Resources.smoothtable;
            btnSmooth.Location = new System.Drawing.Point(45, 297);
            btnSmooth.Name = "btnSmooth";
            btnSmooth.Size = new System.Drawing.Size(30, 30);
            btnSmooth.TabIndex = 21;
            btnSmooth.Tooltip = "Sets table to continuous mode";
            btnSmooth.Click += OnToggleMode;
            // 
            // btnStep
            // 
            btnStep.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            btnStep.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnStep.Image = Resources.steptable;
            btnStep.Location = new System.Drawing.Point(11, 297);
            btnStep.Name = "btnStep";
            btnStep.Size = new System.Drawing.Size(30, 30);
            btnStep.TabIndex = 20;
            btnStep.Tooltip = "Sets table to step-wise mode";
            btnStep.Click += OnToggleMode;
            // 
            // spread
            // 
            spread.About = "2.5.2015.2005";
            spread.AccessibleDescription = "spread, Sheet1, Row 0, Column 0, ";
            spread.AllowCellOverflow = true;
            spread.AllowEditOverflow = true;
            spread.AllowUserZoom = false;
            spread.BackColor = Color.FromArgb(194, 217, 247);
            spread.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            spread.ClipboardOptions = ClipboardOptions.ColumnHeaders;
            spread.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            spread.EditModeReplace = true;
            spread.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            spread.Location = new System.Drawing.Point(331, 17);
            spread.Name = "spread";
            spread.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            spread.SelectionBlockOptions = SelectionBlockOptions.Rows | SelectionBlockOptions.Columns | SelectionBlockOptions.Cells;
            spread.Sheets.AddRange(new SheetView[] { spread_Sheet1 });
            spread.Size = new System.Drawing.Size(179, 250);
            spread.TabIndex = 19;
            spread.TabStripPolicy = TabStripPolicy.Never;
            spread.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            spread.EditModeStarting += OnStartEditMode;
            spread.EditModeOff += OnEndEdit;
            spread.ClipboardPasting += OnPasting;
            // 
            // spread_Sheet1
            // 
            spread_Sheet1.Reset();
            spread_Sheet1.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            spread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            spread_Sheet1.ColumnCount = 2;
            spread_Sheet1.RowCount = 11;
            spread_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Input";
            spread_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Output";
            spread_Sheet1.RowHeader.AutoText = HeaderAutoText.Blank;
            spread_Sheet1.RowHeader.Columns.Default.Resizable = true;
            // Column width and row height must be set after the ResetSheet method is invoked
            // Formulas and custom names must be loaded with R1C1 reference style
            spread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // lblYAxis
            // 
            lblYAxis.AutoEllipsis = true;
            lblYAxis.Location = new System.Drawing.Point(20, 35);
            lblYAxis.Name = "lblYAxis";
            lblYAxis.RotationAngle = -90D;
            lblYAxis.Size = new System.Drawing.Size(36, 204);
            lblYAxis.TabIndex = 18;
            lblYAxis.Text = "label6";
            lblYAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblYAxis.TextDirection = Direction.AntiClockwise;
            lblYAxis.TextOrientation = Orientation.Rotate;
            // 
            // lblXAxis
            // 
            lblXAxis.AutoEllipsis = true;
            lblXAxis.Location = new System.Drawing.Point(62, 290);
            lblXAxis.Name = "lblXAxis";
            lblXAxis.Size = new System.Drawing.Size(250, 16);
            lblXAxis.TabIndex = 17;
            lblXAxis.Text = "label5";
            lblXAxis.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblYMin
            // 
            lblYMin.Location = new System.Drawing.Point(8, 250);
            lblYMin.Name = "lblYMin";
            lblYMin.Size = new System.Drawing.Size(48, 17);
            lblYMin.TabIndex = 16;
            lblYMin.Text = "label4";
            lblYMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblYMax
            // 
            lblYMax.Location = new System.Drawing.Point(8, 17);
            lblYMax.Name = "lblYMax";
            lblYMax.Size = new System.Drawing.Size(48, 18);
            lblYMax.TabIndex = 15;
            lblYMax.Text = "label3";
            lblYMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblXMax
            // 
            lblXMax.Location = new System.Drawing.Point(243, 273);
            lblXMax.Name = "lblXMax";
            lblXMax.Size = new System.Drawing.Size(69, 17);
            lblXMax.TabIndex = 14;
            lblXMax.Text = "label2";
            lblXMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblXMin
            // 
            lblXMin.Location = new System.Drawing.Point(62, 274);
            lblXMin.Name = "lblXMin";
            lblXMin.Size = new System.Drawing.Size(100, 16);
            lblXMin.TabIndex = 13;
            lblXMin.Text = "label1";
            // 
            // tableRect
            // 
            tableRect.BackColor = Color.White;
            tableRect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            tableRect.Location = new System.Drawing.Point(62, 17);
            tableRect.Name = "tableRect";
            tableRect.Size = new System.Drawing.Size(250, 250);
            tableRect.TabIndex = 12;
            tableRect.Paint += OnDrawTable;
            tableRect.MouseDown += OnMouseDown;
            tableRect.MouseMove += OnMouseMove;
            tableRect.MouseUp += OnMouseUp;
            // 
            // TableFunctionEditCtrl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnSmooth);
            Controls.Add(btnStep);
            Controls.Add(spread);
            Controls.Add(lblYAxis);
            Controls.Add(lblXAxis);
            Controls.Add(lblYMin);
            Controls.Add(lblYMax);
            Controls.Add(lblXMax);
            Controls.Add(lblXMin);
            Controls.Add(tableRect);
            Name = "TableFunctionEditCtrl";
            Size = new System.Drawing.Size(521, 334);
            ((System.ComponentModel.ISupportInitialize)spread).EndInit();
            ((System.ComponentModel.ISupportInitialize)spread_Sheet1).EndInit();
            ResumeLayout(false);
        }


        private DevComponents.DotNetBar.ButtonX btnSmooth;
        private DevComponents.DotNetBar.ButtonX btnStep;
        /// <summary>
        /// Grid holding the pairs: column 0 is the input (X), column 1 the output (Y).
        /// </summary>
        private FarPoint.Win.Spread.FpSpread spread;
        private SheetView spread_Sheet1;
        private OrientedTextLabel lblYAxis;
        private System.Windows.Forms.Label lblXAxis;
        private System.Windows.Forms.Label lblYMin;
        private System.Windows.Forms.Label lblYMax;
        private System.Windows.Forms.Label lblXMax;
        private System.Windows.Forms.Label lblXMin;
        /// <summary>
        /// Panel that OnDrawTable paints and the mouse handlers edit; its size sets the pixel range
        /// of mMatrix.
        /// </summary>
        private GraphPanel tableRect;
        private IContainer components;
        #endregion
    }
}
