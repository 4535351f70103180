/*
 * Shows one optimization solution as a table and can write it back into a brix document. The
 * decoder's brix keys, its property keys and the solution's values are parallel lists that share
 * an index. The constructor adds one column per variable after the fixed DataBrix column. It then
 * places each value using FindBrixRow, which makes one row per distinct brix, and FindColumn,
 * which finds the cell for a template and property pair. The Apply button replays the same lists
 * against the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo.Documents;
using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;

namespace OptimizationDocView.Views
{
    public class SolutionViewDlg : DevComponents.DotNetBar.Office2007Form
    {
        private IBrixDocument mModel;
        private ISolutionDecoder mDecoder;
        private IOptSolution mSolution;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        
        public SolutionViewDlg(IOptSolution solution, ISolutionDecoder decoder, ICollection<IVariableBrix> variables, IDocument model)
        {
            InitializeComponent();

            mModel = model as IBrixDocument;
            mSolution = solution;
            mDecoder = decoder;
            // Applying writes into a brix document, so the button is enabled only when the model
            // is one.
            btnApply.Enabled = mModel != null;

            //Setup the listview with the proper columns
            IList<IVariableBrix> cols = variables as IList<IVariableBrix>;
            // Columns must exist before rows, since FindBrixRow sizes each row from the column
            // count; variable i lands at column i + 1, after the name column.
            for (int i = 0; i < cols.Count; ++i)
            {
                ColumnHeader col = new ColumnHeader();
                col.Name = cols[i].BoundProperty;
                col.Text = cols[i].GetValue("Configuration.Bind").ToString();
                col.Tag = cols[i];
                listView1.Columns.Add(col);
            }

            //now populate the listview with the values in the solution
            IList<BrixDecoderKey> keys = decoder.BrixKeys;
            IList<string> propKeys = decoder.PropertyKeys;
            IList<object> values = solution.Values;
            for(int i = 0; i < keys.Count; ++i)
            {
                ListViewItem row = FindBrixRow(keys[i]);
                int col;

                col = FindColumn(keys[i], propKeys[i]);
                // -1 means no variable column matches, so the value is not shown, though its row
                // has already been created.
                if (col != -1)
                    row.SubItems[col].Text = values[i].ToString();

            }
        }

        /// <summary>
        /// Matches both template id and brix id against each row's Tag, appending a row named after
        /// the key when none matches.
        /// </summary>
        private ListViewItem FindBrixRow(BrixDecoderKey key)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                BrixDecoderKey aKey = item.Tag as BrixDecoderKey;
                if ((aKey.TemplateId == key.TemplateId) && (aKey.BrixId == key.BrixId))
                    return item;

            }

            //if here, then not present, so create new row in the list
            ListViewItem lvi;
            // One string per column gives a sub-item for every column, so callers can index
            // SubItems[col] directly.
            lvi = new ListViewItem(new string[listView1.Columns.Count]);
            lvi.Text = key.Name;
            lvi.Tag = key;
            listView1.Items.Add(lvi);

            return lvi;
        }


        /// <summary>
        /// Returns the first variable column bound to this property on this template, or -1; the
        /// search starts at 1 because column 0, the name column, has no variable in its Tag.
        /// </summary>
        private int FindColumn(BrixDecoderKey brixKey, string propertyKey)
        {
            for (int i = 1; i < listView1.Columns.Count; ++i)
            {
                IVariableBrix varBrix = listView1.Columns[i].Tag as IVariableBrix;

                if (varBrix.BoundProperty == propertyKey && varBrix.BoundTemplateId == brixKey.TemplateId)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Looks up each brix by id and the property's metadata through its template, then sets int
        /// and double properties only; other types and missing brixes, templates or properties are
        /// skipped.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            IList<BrixDecoderKey> brixKeys = mDecoder.BrixKeys;
            IList<string> propKeys = mDecoder.PropertyKeys;
            IList<object> values = mSolution.Values;

            for (int i = 0; i < brixKeys.Count; ++i)
            {
                IBrix brix = mModel.GetBrixFromId(brixKeys[i].BrixId);
                if (brix != null)
                {
                    IBrixTemplate template = brix.BrixTemplate;

                    if (template != null)
                    {
                        IMetaProperty meta = template.GetProperty(propKeys[i]);
                        if (meta != null && brix != null)
                        {
                            switch (meta.Type)
                            {
                                case PropertyType.Int:
                                    {
                                        RenvoDor.Properties.IIntProperty iProp = meta as RenvoDor.Properties.IIntProperty;
                                        RenvoDor.Properties.Value.NumberUnit<int> nu = values[i] as RenvoDor.Properties.Value.NumberUnit<int>;
                                        // A value already carrying units is stored as it is;
                                        // otherwise it is converted and wrapped in the default
                                        // units if there are any, else stored bare. For example,
                                        // 3.0 with default units becomes NumberUnit<int> of 3.
                                        if (nu != null)
                                            brix.SetValue(meta.Key, nu, false);
                                        else if (!String.IsNullOrEmpty(iProp.DefaultUnits))
                                            brix.SetValue(meta.Key, new RenvoDor.Properties.Value.NumberUnit<int>(Convert.ToInt32(values[i]), iProp.DefaultUnits), false);
                                        else
                                            brix.SetValue(meta.Key, Convert.ToInt32(values[i]), false);
                                    } break;
                                case PropertyType.Double:
                                    {
                                        RenvoDor.Properties.IDoubleProperty dProp = meta as RenvoDor.Properties.IDoubleProperty;
                                        RenvoDor.Properties.Value.NumberUnit<double> n = values[i] as RenvoDor.Properties.Value.NumberUnit<double>;
                                        // Same three-way choice, with double conversion.
                                        if (n != null)
                                            brix.SetValue(meta.Key, n, false);
                                        else if (!String.IsNullOrEmpty(dProp.DefaultUnits))
                                            brix.SetValue(meta.Key, new RenvoDor.Properties.Value.NumberUnit<double>(Convert.ToDouble(values[i]), dProp.DefaultUnits), false);
                                        else
                                            brix.SetValue(meta.Key, Convert.ToDouble(values[i]), false);
                                    } break;
                            }
                        }
                    }
                }
            }
            this.Cursor = Cursors.Default;
       
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Close returns OK and is also the CancelButton, so Escape closes the dialog too.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 305);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(465, 36);
            this.panel1.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(380, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 7);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(87, 23);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply to Model";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(465, 305);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "DataBrix";
            this.columnHeader1.Width = 141;
            // 
            // SolutionViewDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(465, 341);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SolutionViewDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Solution Viewer";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
