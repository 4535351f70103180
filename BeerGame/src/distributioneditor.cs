/*
 * Provides a modal dialog for editing how orders are split among the supplier connections of one
 * brix, with each connection's share kept as a series of (day, percent) points. The constructor
 * copies each connection's "Def.Distribution" series into mDistributions, and list edits change
 * only those copies. SaveDistributionData writes them back after OK. The trackbar picks the day
 * being edited, and the two panels draw the selected row's series as a step chart with axis labels
 * and a red marker for that day. OrderDistEditor opens the dialog from a property grid and saves
 * only when the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DranoNo;
using DranoNo.Extensions;
using DranoNo.Documents;

using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DevComponents.DotNetBar;
using DranoNoDocView.Controls;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace BeerGame
{
    /// <summary>
    /// Each list row's Tag holds its IConnection, which is also the key into mDistributions, so
    /// rows and series are matched through the connection object.
    /// </summary>
    public class DistributionEditorDlg : Office2007Form
    {
        /// <summary>
        /// Working copies of each connection's distribution, keyed by connection; they are kept
        /// sorted by day only as far as Update keeps them so.
        /// </summary>
        private Dictionary<IConnection, TimeSeriesDataCollection> mDistributions;
        private NumericUpDown numEditor;
        private ListViewEx listSupplier;
        private ColumnHeader col1;
        private ColumnHeader col2;
        private Label lblDay;
        private TrackBar trackDay;
        private Button btnOK;
        private Button btnCancel;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// Day shown before the latest OnSetDay call; RefreshDay uses it to repaint the old marker
        /// position.
        /// </summary>
        private int mPrevDay;

        public DistributionEditorDlg(IBrix brix)
        {
            InitializeComponent();

            this.listSupplier.SubItemClicked += new SubItemEventHandler(OnSubItemClicked);
            this.listSupplier.SubItemEndEditing += new SubItemEndEditingEventHandler(OnSubItemEndEditing);
            // The day range comes from the document's "Simulation.EndTime" and is truncated to
            // int, so 52.7 gives 52; when the value is not a NumberUnit<double>, the range is 365.
            trackDay.Maximum = (((IPropertyOwner)(brix.Host as IDocument)).GetValue("Simulation.EndTime") as NumberUnit<double>) is NumberUnit<double> value ? (int)value.Value : 365;

            mDistributions = new Dictionary<IConnection, TimeSeriesDataCollection>();
            
            IAssociation associationOrders = brix.BrixTemplate.GetAssociationByName("Orders");
            RenvoDor.Properties.Converter converter = new Converter();

            string[] cells = new string[3];
            TimeSeriesDataCollection timeseries;
            TimeSeriesDataCollection datadist;

            // One row is added per connection reached through the "Orders" association, with the
            // name of the connection's From end as the supplier name.
            foreach (IConnection conn in brix.GetConnectionsToMyAssociation(associationOrders))
            {
                cells[0] = (conn.From as IPropertyOwner).Name;

                timeseries = new TimeSeriesDataCollection(TimeScales.Days);
                datadist = converter.GetTimeSeriesDataCollection(conn, "Def.Distribution");

                // New IntDoublePair objects are built so that editing the copies leaves the
                // connection's stored pairs untouched until saving.
                for (int k = 0; k < datadist.Count; k++)
                {
                    timeseries.Add(new IntDoublePair(datadist[k].First, datadist[k].Second));
                }

                cells[1] = timeseries.Value(0.0).ToString();
                mDistributions.Add(conn, timeseries);

                ListViewItem lvi = new ListViewItem(cells);
                lvi.Tag = conn;

                listSupplier.Items.Add(lvi);

            }

            trackDay.Value = 0;
            // Called directly to fill every percent cell for day 0 and to set mPrevDay; the
            // handler does not read its arguments.
            OnSetDay(null, null);
        }

        /// <summary>
        /// Called by OrderDistEditor after OK. Each row's series is copied again before SetValue,
        /// so the stored value does not share pairs with this dialog's working list.
        /// </summary>
        public void SaveDistributionData()
        {
            TimeSeriesDataCollection list = null;
            IConnection link = null;
            foreach (ListViewItem lvi in listSupplier.Items)
            {
                link = lvi.Tag as IConnection;
                if (mDistributions.TryGetValue(link, out list) == true)
                {
                    TimeSeriesDataCollection newlist = new TimeSeriesDataCollection(list.TimeScale);
                    for (int k = 0; k < list.Count; k++)
                    {
                        newlist.Add(new IntDoublePair(list[k].First, list[k].Second));
                    }
                    (link as IPropertyOwner).SetValue("Def.Distribution", newlist);
                }
            }
        }

        /// <summary>
        /// Only the percent column is editable, through the hidden numEditor limited to 0–100.
        /// </summary>
        private void OnSubItemClicked(object sender, SubItemEventArgs e)
        {
            if (e.SubItem == 1)
            {
                numEditor.Minimum = 0;
                numEditor.Maximum = 100;
                listSupplier.StartEditing((Control)this.numEditor, e.Item, e.SubItem);
            }
        }

        private void OnSubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
        {
            // The edited text is parsed with the current culture, and the value is applied at the
            // day currently on the trackbar.
            double value = Convert.ToDouble(e.DisplayText);
            switch (e.SubItem)
            {
                case 1:
                    Update(e.Item.Tag as IConnection, trackDay.Value, value);
                    panel2.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Keeps one point per day and relies on the points being in ascending day order. A point
        /// on the same day is overwritten, a day strictly between two points is inserted after the
        /// first of them, and anything else, including an empty list, is appended. For example,
        /// with points at days 0 and 30, editing day 10 gives 0, 10, 30, and editing day 50 gives
        /// 0, 30, 50.
        /// </summary>
        private void Update(IConnection conn, int day, double newval)
        {
            TimeSeriesDataCollection list = null;
            if (mDistributions.TryGetValue(conn, out list) == true)
            {
                for (int k = 0; k < list.Count; k++)
                {
                    if (list[k].First == day)
                    {
                        list[k].Second = newval;
                        return;
                    }
                    else if (k + 1 < list.Count && day > list[k].First && day < list[k + 1].First)
                    {
                        list.Insert(k + 1, new IntDoublePair(day, newval));
                        return;
                    }
                }
                list.Add(new IntDoublePair(day, newval));
            }
        }

        private void OnSetDay(object sender, EventArgs e)
        {
            lblDay.Text = (trackDay.Value == 0) ? "Initial" : "Day " + trackDay.Value.ToString();

            foreach (ListViewItem lvi in this.listSupplier.Items)
            {
                IConnection conn = lvi.Tag as IConnection;
                TimeSeriesDataCollection list = null;
                if (mDistributions.TryGetValue(conn, out list) == true)
                {
                    // Scanning from the last point backward finds the latest point at or before
                    // the chosen day, which is the step-function value in force. With points at 0
                    // and 30, day 29 shows the day-0 value.
                    for(int k = list.Count -1; k >= 0; k--)
                    {
                        if(trackDay.Value >= list[k].First)
                        {
                            lvi.SubItems[1].Text = list[k].Second.ToString();
                            // A red cell marks a series with more than one point, and a black cell
                            // marks a series with a single point.
                            lvi.SubItems[1].BackColor = (list.Count == 1 ) ? Color.Black : Color.Red;
                            break;
                        }
                    }
                }
            }

            // Must run before mPrevDay is overwritten, because it needs the old day.
            this.RefreshDay();
            mPrevDay = trackDay.Value;
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            // Only panel1 is invalidated here; its paint handler then invalidates panel2, so the
            // labels and the chart both follow the selection.
            panel1.Invalidate();
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            DrawLabels(e.Graphics);
            panel2.Invalidate();
        }

        private void OnPaintChart(object sender, PaintEventArgs e)
        {
            DrawChart(e.Graphics);
        }

        private void RefreshDay()
        {

            if (trackDay.Value != mPrevDay)
            {
                // The x position is day / Maximum * panel width, so day 90 with a Maximum of 180
                // on a 350-pixel panel gives 175. Strips at the old and new positions are
                // invalidated.
                float xPos = (float)mPrevDay / (float)trackDay.Maximum * (float)panel2.Width;
                panel2.Invalidate(new Rectangle((int)xPos - 1, 1, (int)xPos + 1, panel2.Height - 2), false);
                xPos = (float)trackDay.Value / (float)trackDay.Maximum * (float)panel2.Width;
                panel2.Invalidate(new Rectangle((int)xPos - 1, 1, (int)xPos + 1, panel2.Height - 2), false);
            }
        }

        /// <summary>
        /// Uses the same min/max range padded by 1 as DrawChart, so the labels match the chart's
        /// vertical scale. For example, values 20 and 80 are labeled 19 and 81.
        /// </summary>
        private void DrawLabels(Graphics graphics)
        {
            IConnection conn = null;
            TimeSeriesDataCollection list = null;
            if (listSupplier.SelectedItems.Count > 0)
            {
                conn = listSupplier.SelectedItems[0].Tag as IConnection;
                mDistributions.TryGetValue(conn, out list);
            }

            graphics.FillRectangle(new SolidBrush(BackColor), 0, 0, this.panel1.Width, panel1.Height);

            if (conn != null && list != null)
            {
                double lower = double.MaxValue;
                double upper = double.MinValue;
                for (int k = 0; k < list.Count; k++)
                {
                    lower = Math.Min(lower, list[k].Second);
                    upper = Math.Max(upper, list[k].Second);
                }
                lower -= 1.0;
                // The padding keeps upper above lower even for a flat series, so the y scaling in
                // DrawChart never divides by zero.
                upper += 1.0;

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Far;

                Brush brushText = new SolidBrush(SystemColors.ControlText);

                graphics.DrawString(lower.ToString(), Font, brushText, new Rectangle(0, panel1.Height - 12, panel1.Width, 12), format);
                graphics.DrawString(upper.ToString(), Font, brushText, new Rectangle(0, 0, this.panel1.Width, 12), format);
            }
        }

        private void DrawChart(Graphics graphics)
        {
            IConnection conn = null;
            TimeSeriesDataCollection list = null;
            if (listSupplier.SelectedItems.Count > 0)
            {
                conn = listSupplier.SelectedItems[0].Tag as IConnection;
                mDistributions.TryGetValue(conn, out list);
            }

            if (conn != null && list != null)
            {
                double lower = double.MaxValue;
                double upper = double.MinValue;
                for (int k = 0; k < list.Count; k++)
                {
                    lower = Math.Min(lower, list[k].Second);
                    upper = Math.Max(upper, list[k].Second);
                }
                lower -= 1.0;
                upper += 1.0;

                Pen pen = new Pen(Color.Black, 1.0f);
                graphics.DrawRectangle(pen, 0, 0, this.panel2.Width, this.panel2.Height);
                graphics.FillRectangle(new SolidBrush(Color.White), 1, 1, this.panel2.Width - 2, this.panel2.Height - 2);

                // Reads list[0], so the selected series must hold at least one point. y = height *
                // (1 - (v - lower) / (upper - lower)); a single value of 50 on a 60-pixel panel
                // gives lower 49, upper 51 and y 30.
                PointF pt1 = new PointF((float)list[0].First / (float)trackDay.Maximum * (float)panel2.Width, panel2.Height * (1.0f - (float)((list[0].Second - lower) / (upper - lower))));
                PointF pt2;
                // Each segment runs horizontally from the previous point's x to this point's x at
                // the previous value's height, and then the pen moves to the new value. Only
                // horizontal steps are drawn.
                for (int k = 1; k < list.Count; k++)
                {
                    pt2 = new PointF((float)list[k].First / (float)trackDay.Maximum * (float)panel2.Width, pt1.Y);
                    graphics.DrawLine(pen, pt1, pt2);
                    pt1.X = pt2.X;
                    pt1.Y = (float)panel2.Height * (1.0f - (float)((list[k].Second - lower) / (upper - lower)));
                }
                // The last value is extended to the right edge, because it holds until the end of
                // the range.
                pt2 = new PointF(panel2.Width, pt1.Y);
                graphics.DrawLine(pen, pt1, pt2);

                // The red line marks the trackbar day, using the same x mapping as RefreshDay.
                graphics.DrawLine(
                    new Pen(Color.Red, 1.0f),
                    (float)trackDay.Value / (float)trackDay.Maximum * this.panel2.Width,
                    1.0f,
                    (float)trackDay.Value / (float)trackDay.Maximum * this.panel2.Width,
                    this.panel2.Height - 1);
            }
            else
                graphics.FillRectangle(new SolidBrush(this.BackColor), 0, 0, panel2.Width, panel2.Height);
        }


        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Maximum of 180 set here is replaced in the constructor. ValueChanged drives
        /// OnSetDay, and the panels' Paint events drive the label and chart drawing.
        /// </summary>
        private void InitializeComponent()
        {
            this.numEditor = new System.Windows.Forms.NumericUpDown();
            this.lblDay = new System.Windows.Forms.Label();
            this.trackDay = new System.Windows.Forms.TrackBar();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.listSupplier = new BeerGame.ListViewEx();
            this.col1 = new System.Windows.Forms.ColumnHeader();
            this.col2 = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.numEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackDay)).BeginInit();
            this.SuspendLayout();
            // 
            // numEditor
            // 
            this.numEditor.Location = new System.Drawing.Point(15, 295);
            this.numEditor.Name = "numEditor";
            this.numEditor.Size = new System.Drawing.Size(82, 20);
            this.numEditor.TabIndex = 35;
            this.numEditor.Visible = false;
            // 
            // lblDay
            // 
            this.lblDay.AutoSize = true;
            this.lblDay.Location = new System.Drawing.Point(12, 14);
            this.lblDay.Name = "lblDay";
            this.lblDay.Size = new System.Drawing.Size(29, 13);
            this.lblDay.TabIndex = 33;
            this.lblDay.Text = "Day:";
            // 
            // trackDay
            // 
            this.trackDay.Location = new System.Drawing.Point(66, 8);
            this.trackDay.Maximum = 180;
            this.trackDay.Name = "trackDay";
            this.trackDay.Size = new System.Drawing.Size(353, 45);
            this.trackDay.TabIndex = 32;
            this.trackDay.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackDay.ValueChanged += new System.EventHandler(this.OnSetDay);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(263, 295);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 30;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(344, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 31;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(12, 221);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(51, 68);
            this.panel1.TabIndex = 36;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(69, 224);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(350, 60);
            this.panel2.TabIndex = 0;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintChart);
            // 
            // listSupplier
            // 
            this.listSupplier.AllowColumnReorder = true;
            this.listSupplier.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col1,
            this.col2});
            this.listSupplier.FullRowSelect = true;
            this.listSupplier.HideSelection = false;
            this.listSupplier.Location = new System.Drawing.Point(12, 40);
            this.listSupplier.Name = "listSupplier";
            this.listSupplier.Size = new System.Drawing.Size(407, 175);
            this.listSupplier.TabIndex = 34;
            this.listSupplier.UseCompatibleStateImageBehavior = false;
            this.listSupplier.View = System.Windows.Forms.View.Details;
            this.listSupplier.SelectedIndexChanged += new System.EventHandler(this.OnItemSelected);
            // 
            // col1
            // 
            this.col1.Text = "Supplier";
            this.col1.Width = 138;
            // 
            // col2
            // 
            this.col2.Text = "% of Orders";
            this.col2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.col2.Width = 78;
            // 
            // DistributionEditorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 325);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.numEditor);
            this.Controls.Add(this.listSupplier);
            this.Controls.Add(this.lblDay);
            this.Controls.Add(this.trackDay);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DistributionEditorDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Order Distributions";
            ((System.ComponentModel.ISupportInitialize)(this.numEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackDay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }



    /// <summary>
    /// UI type editor that launches a dialog for editing the order distributions of the connected suppliers.
    /// </summary>
    public class OrderDistEditor : DranoNoEditor
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public OrderDistEditor() { }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Shows the modal-dialog button only when the grid has an instance being edited.
            return (context != null && context.Instance != null) ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The dialog opens only when the context's owner is an IBrix.
            IBrix brix = DranoNoEditor.GetOwner(context) as IBrix;
            if (brix != null)
            {
                DistributionEditorDlg dlg = new DistributionEditorDlg(brix);
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    dlg.SaveDistributionData();
                }
            }
            // The distributions are stored on the connections through SetValue, so the value
            // handed back to the grid comes from the base editor.
            return base.EditValue(context, provider, value);
        }
    }

}
