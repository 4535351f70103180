/*
 * Shows one grid row per referenced brix, each with a double value that the user edits through a
 * hidden NumericUpDown. The EditListView places that spinner over the clicked cell. The
 * constructor takes precision, step, bounds and an optional required sum from the property
 * metadata, then fills the rows from the supplied entries or the default value. When the sum check
 * is on, a trailing Total row is recomputed as the spinner changes, and each edited cell is capped
 * by what the other rows leave. Values reads the rows back into a new collection and warns when
 * the total misses the required sum.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DevComponents.DotNetBar;
using System.ComponentModel;
using DranoNoDocView.Controls;

namespace DranoNo.Extensions.Editors
{
	public class RefBrixDoubleMatrixEditDlg : Office2007Form
	{
		private double mInitVal;
		/// <summary>
		/// Required total for the sum check, or decimal.MaxValue when the metadata's sum cannot be
		/// converted to decimal.
		/// </summary>
		private decimal mSumVal;
		private bool mIsSum;
		/// <summary>
		/// Index of the row under edit, set on click and reset to -1 when editing ends;
		/// numericUpDown1_ValueChanged uses the spinner's value in place of this row's text.
		/// </summary>
		private int mEditRow;
		/// <summary>
		/// Lower bound kept apart from the spinner, because the sum cap can change Minimum and each
		/// click restores it from here.
		/// </summary>
		private decimal mMinVal;

		public RefBrixDoubleMatrixEditDlg(IRefBrixDoubleMatrixProperty meta, DranoNo.Documents.IBrixDocument doc,
			RefBrixDoubleDataCollection entries)
		{
			InitializeComponent();

			// The order of this list becomes the row order of the grid.
			IList<IBrix> refbrix = doc.GetBrixFromTemplates(((IReferenceBrixProperty)meta).ReferenceBrixIds);

			this.lstVw.SubItemClicked += new SubItemEventHandler(lstVw_SubItemClicked);
			this.lstVw.SubItemEndEditing += new SubItemEndEditingEventHandler(lstVw_SubItemEndEditing);
			this.lstVw.ListViewItemSorter = new ListViewColumnSorter();

			mInitVal = meta.DefaultValue;
			mIsSum = meta.CheckSum;

			try
			{
				// A value that cannot be converted, or is out of decimal range, throws here and
				// falls through to the open cap below.
				this.mSumVal = Convert.ToDecimal(meta.SumValue);
			}
			catch
			{
				mSumVal = decimal.MaxValue;
			}

			this.numericUpDown1.DecimalPlaces = ((IDoubleProperty)meta).Precision;
			this.numericUpDown1.Increment = Convert.ToDecimal(((IDoubleProperty)meta).Step);
			try
			{
				this.numericUpDown1.Minimum = Convert.ToDecimal(((IDoubleProperty)meta).LowerBound);
			}
			catch
			{
				this.numericUpDown1.Minimum = decimal.MinValue;
			}
			mMinVal = this.numericUpDown1.Minimum;

			try
			{
				this.numericUpDown1.Maximum = Convert.ToDecimal(((IDoubleProperty)meta).UpperBound);
			}
			catch
			{
				this.numericUpDown1.Maximum = decimal.MaxValue;
			}

			// One array is reused for every row; each ListViewItem is built from its current two
			// strings.
			double sum = 0;
			string[] s = new string[2];
			foreach (IBrix brix in refbrix)
			{
				s[0] = brix.Name;
				// With no entries, or no pair whose First matches this brix's Id, the row shows
				// the metadata default.
				GuidDoublePair gdp = entries == null ? null :
					entries.Find(delegate(GuidDoublePair refgdp) { return refgdp.First == brix.Id; });
				double val = gdp == null ? meta.DefaultValue : gdp.Second;
				sum += val;
				s[1] = val.ToString();
				ListViewItem lvi = new ListViewItem(s);
				lvi.Tag = brix;
				lstVw.Items.Add(lvi);
			}

			// The Total row has no Tag, so Values skips it, and it is added last, which the Count
			// - 1 loops rely on.
			if (mIsSum)
			{
				s[0] = "Total";
				s[1] = sum.ToString();
				lstVw.Items.Add(new ListViewItem(s));
			}
		}

		void lstVw_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
		{
			this.mEditRow = -1;
		}

		void lstVw_SubItemClicked(object sender, SubItemEventArgs e)
		{
			Control ctrl = null;

			if (this.lstVw.SelectedIndices.Count > 0)
			{
				// Only rows with a non-empty first column react, and only the value column, index
				// 1, gets the spinner.
				if (!String.IsNullOrEmpty(e.Item.Text))
				{
					if (e.SubItem == 1)
					{
						ctrl = this.numericUpDown1;

						if (this.mIsSum)
						{
							decimal mSum = new decimal();
							// Stops before the last row so the Total row is not counted.
							for (int i = 0; i < this.lstVw.Items.Count - 1; i++)
							{
								ListViewItem temp = this.lstVw.Items[i];
								if (temp != e.Item)
								{
									mSum += Convert.ToDecimal(temp.SubItems[1].Text);
								}
							}
							// Caps the edited cell so the total cannot exceed the required sum:
							// with a required 10 and others summing 7, the maximum is 3. A
							// cap below Minimum lowers Minimum too, so the lower bound is restored first.
							this.numericUpDown1.Minimum = this.mMinVal;
							this.numericUpDown1.Maximum = this.mSumVal - mSum;

							// The Total row is the last row and is shown but never opened for
							// editing.
							if (e.Item.Index == this.lstVw.Items.Count - 1)
							{
								ctrl = null;
							}
						}
					}

					if (ctrl != null)
					{
						this.mEditRow = e.Item.Index;
						// Clamps the cell's text into Minimum..Maximum before assigning, since
						// NumericUpDown rejects values outside them: a cell of 5 with a cap of 3
						// opens at 3.
						this.numericUpDown1.Value = Math.Max(this.numericUpDown1.Minimum, Math.Min(this.numericUpDown1.Maximum, Convert.ToDecimal(e.Item.SubItems[1].Text)));
						this.lstVw.StartEditing(ctrl, e.Item, e.SubItem);
					}
				}
			}
		}

		public RefBrixDoubleDataCollection Values
		{
			get
			{
				double sum = 0.0;
				RefBrixDoubleDataCollection rv = new RefBrixDoubleDataCollection();
				foreach (ListViewItem lvi in this.lstVw.Items)
				{
					IBrix pObj = lvi.Tag as IBrix;

					if (pObj != null)
					{
						double val = Convert.ToDouble(lvi.SubItems[1].Text);
						sum += val; rv.Add(new GuidDoublePair(pObj.Id, val));
					}
				}

				// Exact double comparison against the required total; the collection is returned
				// whether or not the warning appears.
				if (mIsSum && sum != Convert.ToDouble(this.mSumVal))
				{
					MessageBox.Show("Values do not sum to required total -- you may receive an error during simulation or analysis.");
				}
				return rv;
			}
		}

		private void lstVw_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Sorting is off with the sum check, since it would move the Total row away from the
			// last position.
			if (this.mIsSum)
			{
				return;
			}

			ListView dp = sender as ListView;
			if (dp != null)
			{
				ListViewColumnSorter lvs = dp.ListViewItemSorter as ListViewColumnSorter;
				if (lvs != null)
				{
					// A second click on the same column flips the order, and a new column starts
					// ascending.
					if (e.Column == lvs.SortColumn)
					{
						if (lvs.Order == SortOrder.Ascending)
							lvs.Order = SortOrder.Descending;
						else
							lvs.Order = SortOrder.Ascending;
					}
					else
					{
						lvs.SortColumn = e.Column;
						lvs.Order = SortOrder.Ascending;
					}

					dp.Sort();
				}
			}
		}

		private void numericUpDown1_ValueChanged(object sender, EventArgs e)
		{
			if (mIsSum)
			{
				double sum = 0.0;
				// Recomputes the total on each spinner change, taking the spinner's value for the
				// edited row and the shown text for the others.
				for (int i = 0; i < this.lstVw.Items.Count - 1; i++)
				{
					if (i != this.mEditRow)
					{
						sum += Convert.ToDouble(this.lstVw.Items[i].SubItems[1].Text);
					}
					else
					{
						sum += Convert.ToDouble(this.numericUpDown1.Value);
					}
				}
				this.lstVw.Items[this.lstVw.Items.Count - 1].SubItems[1].Text = sum.ToString();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.lstVw = new DranoNoDocView.Controls.EditListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(128, 186);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(120, 20);
			this.numericUpDown1.TabIndex = 25;
			this.numericUpDown1.Visible = false;
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// lstVw
			// 
			this.lstVw.AllowColumnReorder = true;
			this.lstVw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.lstVw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstVw.DoubleClickActivation = false;
			this.lstVw.FullRowSelect = true;
			this.lstVw.Location = new System.Drawing.Point(0, 0);
			this.lstVw.MultiSelect = false;
			this.lstVw.Name = "lstVw";
			this.lstVw.Size = new System.Drawing.Size(292, 235);
			this.lstVw.TabIndex = 23;
			this.lstVw.UseCompatibleStateImageBehavior = false;
			this.lstVw.View = System.Windows.Forms.View.Details;
			this.lstVw.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstVw_ColumnClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Ref. Brix";
			this.columnHeader1.Width = 157;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Values";
			this.columnHeader2.Width = 120;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 235);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(292, 31);
			this.panel1.TabIndex = 22;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(209, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 15;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(128, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 14;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// RefBrixDoubleMatrixEditDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.lstVw);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RefBrixDoubleMatrixEditDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Values";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private NumericUpDown numericUpDown1;
		private EditListView lstVw;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private Panel panel1;
		private Button btnCancel;
		private Button btnOK;
	}
}
