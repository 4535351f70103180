using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace DranoNo.Extensions.Editors
{
    partial class TableFunctionEditorDlg
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            FarPoint.Win.Spread.TipAppearance tipAppearance1 = new FarPoint.Win.Spread.TipAppearance();
            this.lblXMin = new System.Windows.Forms.Label();
            this.lblXMax = new System.Windows.Forms.Label();
            this.lblYMax = new System.Windows.Forms.Label();
            this.lblYMin = new System.Windows.Forms.Label();
            this.lblXAxis = new System.Windows.Forms.Label();
            this.lblYAxis = new OrientedTextLabel();
            this.spread = new FarPoint.Win.Spread.FpSpread();
            this.spread_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnStep = new DevComponents.DotNetBar.ButtonX();
            this.btnSmooth = new DevComponents.DotNetBar.ButtonX();
            this.tableRect = new GraphPanel();
            ((System.ComponentModel.ISupportInitialize)(this.spread)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spread_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblXMin
            // 
            this.lblXMin.Location = new System.Drawing.Point(55, 279);
            this.lblXMin.Name = "lblXMin";
            this.lblXMin.Size = new System.Drawing.Size(100, 16);
            this.lblXMin.TabIndex = 1;
            this.lblXMin.Text = "label1";
            // 
            // lblXMax
            // 
            this.lblXMax.Location = new System.Drawing.Point(236, 278);
            this.lblXMax.Name = "lblXMax";
            this.lblXMax.Size = new System.Drawing.Size(69, 17);
            this.lblXMax.TabIndex = 2;
            this.lblXMax.Text = "label2";
            this.lblXMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblYMax
            // 
            this.lblYMax.Location = new System.Drawing.Point(1, 22);
            this.lblYMax.Name = "lblYMax";
            this.lblYMax.Size = new System.Drawing.Size(48, 18);
            this.lblYMax.TabIndex = 3;
            this.lblYMax.Text = "label3";
            this.lblYMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblYMin
            // 
            this.lblYMin.Location = new System.Drawing.Point(1, 255);
            this.lblYMin.Name = "lblYMin";
            this.lblYMin.Size = new System.Drawing.Size(48, 17);
            this.lblYMin.TabIndex = 4;
            this.lblYMin.Text = "label4";
            this.lblYMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblXAxis
            // 
            this.lblXAxis.AutoEllipsis = true;
            this.lblXAxis.Location = new System.Drawing.Point(55, 295);
            this.lblXAxis.Name = "lblXAxis";
            this.lblXAxis.Size = new System.Drawing.Size(250, 16);
            this.lblXAxis.TabIndex = 5;
            this.lblXAxis.Text = "label5";
            this.lblXAxis.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblYAxis
            // 
            this.lblYAxis.AutoEllipsis = true;
            this.lblYAxis.Location = new System.Drawing.Point(13, 40);
            this.lblYAxis.Name = "lblYAxis";
            this.lblYAxis.RotationAngle = -90D;
            this.lblYAxis.Size = new System.Drawing.Size(36, 204);
            this.lblYAxis.TabIndex = 6;
            this.lblYAxis.Text = "label6";
            this.lblYAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblYAxis.TextDirection = Direction.AntiClockwise;
            this.lblYAxis.TextOrientation = Orientation.Rotate;
            // 
            // spread
            // 
            this.spread.About = "2.5.2008.2005";
            this.spread.AccessibleDescription = "spread, Sheet1, Row 0, Column 0, ";
            this.spread.AllowCellOverflow = true;
            this.spread.AllowEditOverflow = true;
            this.spread.AllowUserZoom = false;
            this.spread.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.spread.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.ColumnHeaders;
            this.spread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.spread.EditModeReplace = true;
            this.spread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.spread.Location = new System.Drawing.Point(324, 22);
            this.spread.Name = "spread";
            this.spread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.spread.SelectionBlockOptions = ((FarPoint.Win.Spread.SelectionBlockOptions)((FarPoint.Win.Spread.SelectionBlockOptions.Cells | FarPoint.Win.Spread.SelectionBlockOptions.Rows | FarPoint.Win.Spread.SelectionBlockOptions.Columns)));
            this.spread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spread_Sheet1});
            this.spread.Size = new System.Drawing.Size(179, 250);
            this.spread.TabIndex = 7;
            this.spread.TabStripPolicy = FarPoint.Win.Spread.TabStripPolicy.Never;
            tipAppearance1.BackColor = System.Drawing.SystemColors.Info;
            tipAppearance1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tipAppearance1.ForeColor = System.Drawing.SystemColors.InfoText;
            this.spread.TextTipAppearance = tipAppearance1;
            this.spread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.spread.EditModeOff += new System.EventHandler(this.OnEndEdit);
            this.spread.ClipboardPasting += new FarPoint.Win.Spread.ClipboardPastingEventHandler(this.OnPasting);
            this.spread.EditModeStarting += new FarPoint.Win.Spread.EditModeStartingEventHandler(this.OnStartEditMode);
            // 
            // spread_Sheet1
            // 
            this.spread_Sheet1.Reset();
            this.spread_Sheet1.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spread_Sheet1.ColumnCount = 2;
            this.spread_Sheet1.RowCount = 11;
            this.spread_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Input";
            this.spread_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Output";
            this.spread_Sheet1.RowHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            this.spread_Sheet1.RowHeader.Columns.Default.Resizable = true;
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(347, 309);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(428, 309);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnStep
            // 
            this.btnStep.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnStep.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnStep.Image = global::DranoNo.Extensions.Editors.Resources.steptable;
            this.btnStep.Location = new System.Drawing.Point(4, 302);
            this.btnStep.Name = "btnStep";
            this.btnStep.Size = new System.Drawing.Size(30, 30);
            this.btnStep.TabIndex = 10;
            this.btnStep.Tooltip = "Sets table to step-wise mode";
            this.btnStep.Click += new System.EventHandler(this.OnToggleMode);
            // 
            // btnSmooth
            // 
            this.btnSmooth.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSmooth.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnSmooth.Image = global::DranoNo.Extensions.Editors.Resources.smoothtable;
            this.btnSmooth.Location = new System.Drawing.Point(38, 302);
            this.btnSmooth.Name = "btnSmooth";
            this.btnSmooth.Size = new System.Drawing.Size(30, 30);
            this.btnSmooth.TabIndex = 11;
            this.btnSmooth.Tooltip = "Sets table to continuous mode";
            this.btnSmooth.Click += new System.EventHandler(this.OnToggleMode);
            // 
            // tableRect
            // 
            this.tableRect.BackColor = System.Drawing.Color.White;
            this.tableRect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableRect.Location = new System.Drawing.Point(55, 22);
            this.tableRect.Name = "tableRect";
            this.tableRect.Size = new System.Drawing.Size(250, 250);
            this.tableRect.TabIndex = 0;
            this.tableRect.Paint += new System.Windows.Forms.PaintEventHandler(this.OnDrawTable);
            this.tableRect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.tableRect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.tableRect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // TableFunctionEditorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 338);
            this.Controls.Add(this.btnSmooth);
            this.Controls.Add(this.btnStep);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.spread);
            this.Controls.Add(this.lblYAxis);
            this.Controls.Add(this.lblXAxis);
            this.Controls.Add(this.lblYMin);
            this.Controls.Add(this.lblYMax);
            this.Controls.Add(this.lblXMax);
            this.Controls.Add(this.lblXMin);
            this.Controls.Add(this.tableRect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableFunctionEditorDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Table Function";
            this.Load += new System.EventHandler(this.TableFunctionEditorDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spread)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spread_Sheet1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private GraphPanel tableRect;
        private System.Windows.Forms.Label lblXMin;
        private System.Windows.Forms.Label lblXMax;
        private System.Windows.Forms.Label lblYMax;
        private System.Windows.Forms.Label lblYMin;
        private System.Windows.Forms.Label lblXAxis;
        private OrientedTextLabel lblYAxis;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private FarPoint.Win.Spread.FpSpread spread;
        private FarPoint.Win.Spread.SheetView spread_Sheet1;
        private DevComponents.DotNetBar.ButtonX btnStep;
        private DevComponents.DotNetBar.ButtonX btnSmooth;
    }
}
