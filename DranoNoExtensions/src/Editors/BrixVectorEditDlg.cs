/*
 * Edits an ordered collection of entries built from one reference template, for use from a
 * property grid. BrixVectorEditor checks the template's property types and how many Standard or
 * User templates list the reference id. It then opens either the grid dialog or BrixVectorEditDlg,
 * and on OK returns that dialog's BrixSet. The grid dialog copies the incoming entries into rows,
 * each row's Tag holding its copy, and builds columns from the template. It edits a cell by
 * placing one of three shared hidden controls over it. The click handler sets up the control from
 * the column's property metadata, and the end-editing handler reads the same control back into the
 * row's entry, so both must map each property type to the same control.
 */
using DranoNoDocView.Controls;
using RenvoDor.Properties;

namespace DranoNo.Extensions.Editors
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Grid editor in which each row's Tag holds one entry. Column 0 carries the delete checkboxes,
	/// and each later column's Tag holds a property key of the reference template.
	/// </summary>
	public class BrixVectorEditGridDlg : DevComponents.DotNetBar.Office2007Form, IBrixVectorDlg
	{
		#region Fields
		/// <summary>
		/// Supplies the columns, the property metadata looked up by each column's Tag, new entries
		/// for Add and the manager used to copy incoming entries.
		/// </summary>
		private RenvoDor.Model.IBrixTemplate mRefTemplate;
		/// <summary>
		/// Row limit for the built-in Add button, where zero or less means no limit; with 3 and
		/// three rows, Add does nothing.
		/// </summary>
		private int mMax;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsbAdd;
		private System.Windows.Forms.ToolStripButton tsbDelete;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private DranoNoDocView.Controls.EditListView lstEntries;
		/// <summary>
		/// numEdit, txtEdit and cmbEdit stay hidden until StartEditing places one over a cell, and
		/// each is reconfigured on every click because all cells of its types share it.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numEdit;
		private System.Windows.Forms.TextBox txtEdit;
		private System.Windows.Forms.ComboBox cmbEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbMoveUp;
		private System.Windows.Forms.ToolStripButton tsbMoveDown;
		#endregion

		#region Constructor
		public BrixVectorEditGridDlg(RenvoDor.Model.IBrixTemplate refTemplate, int max
			, RenvoDor.Properties.Value.BrixDataCollection brix)
		{
			this.InitializeComponent();

			this.mRefTemplate = refTemplate;
			this.mMax = max;
			this.lstEntries.SubItemClicked += this.lstEntries_SubItemClicked;
			this.lstEntries.SubItemEndEditing += this.lstEntries_SubItemEndEditing;

			// Columns must exist before rows are added, because PopulateBrix skips when there are
			// no columns and AddRow reads each column's Tag to fetch values.
			this.InitColumns(refTemplate);
			this.PopulateBrix(brix);

			// Delete waits for a checked row and the move buttons wait for a selection, so all
			// three start disabled.
			this.tsbDelete.Enabled = false;
			this.tsbMoveUp.Enabled = false;
			this.tsbMoveDown.Enabled = false;
		}


		/// <summary>
		/// Replaces the built-in add behaviour instead of adding to it, so only the supplied
		/// handler runs.
		/// </summary>
		public void SetAddHandler(EventHandler handler)
		{
			// The new delegate equals the one the designer subscribed, so the removal succeeds and
			// the mMax check in tsbAdd_Click no longer runs.
			this.tsbAdd.Click -= new System.EventHandler(this.tsbAdd_Click);
			this.tsbAdd.Click += handler;
		}
		#endregion

		#region Interface IBrixVectorDlg

		/// <summary>
		/// Explicit implementation that forwards to Form.ShowDialog, so callers holding only
		/// IBrixVectorDlg still get the modal result.
		/// </summary>
		System.Windows.Forms.DialogResult IBrixVectorDlg.ShowDialog() { return base.ShowDialog(); }

		#endregion
		#region Properties
		protected RenvoDor.Model.IBrixTemplate RefTemplate
		{
			get { return this.mRefTemplate; }
		}
		#endregion

		#region Event Handler
		/// <summary>
		/// The editor starts from the cell text, not from the entry, so it shows what the grid
		/// displays; property types other than the five handled open no editor.
		/// </summary>
		private void lstEntries_SubItemClicked(object sender, SubItemEventArgs e)
		{
			// Column 0 is the checkbox column and has no Tag, so it cannot be edited.
			if (e.SubItem == 0)
				return;
			System.Windows.Forms.ColumnHeader hdr = this.lstEntries.Columns[e.SubItem];
			RenvoDor.Properties.IMetaProperty prop = this.mRefTemplate.GetProperty(hdr.Tag.ToString());
			switch (prop.Type)
			{
				case RenvoDor.Properties.PropertyType.Int:
					RenvoDor.Properties.IIntProperty intProp = prop as RenvoDor.Properties.IIntProperty;
					this.numEdit.DecimalPlaces = 0;
					// Minimum and Maximum are set before Value because NumericUpDown throws when
					// Value lies outside its current range.
					this.numEdit.Minimum = intProp.LowerBound;
					this.numEdit.Maximum = intProp.UpperBound;
					this.numEdit.Value = System.Convert.ToDecimal(e.Item.SubItems[e.SubItem].Text);
					this.lstEntries.StartEditing(this.numEdit, e.Item, e.SubItem);
					break;

				case RenvoDor.Properties.PropertyType.Double:
					RenvoDor.Properties.IDoubleProperty dblProp = prop as RenvoDor.Properties.IDoubleProperty;
					this.numEdit.DecimalPlaces = dblProp.Precision;
					this.numEdit.Increment = System.Convert.ToDecimal(dblProp.Step);
					// A double bound can lie outside the decimal range, which makes Convert throw.
					// The editor then falls back to the decimal limits.
					try { this.numEdit.Minimum = System.Convert.ToDecimal(dblProp.LowerBound); }
					catch { this.numEdit.Minimum = Decimal.MinValue; }
					try { this.numEdit.Maximum = System.Convert.ToDecimal(dblProp.UpperBound); }
					catch { this.numEdit.Maximum = Decimal.MaxValue; }
					try { this.numEdit.Value = System.Convert.ToDecimal(e.Item.SubItems[e.SubItem].Text); }
					catch { this.numEdit.Value = Math.Max(this.numEdit.Minimum, Math.Min(this.numEdit.Maximum, 0)); }
					this.lstEntries.StartEditing(this.numEdit, e.Item, e.SubItem);
					break;

				case RenvoDor.Properties.PropertyType.String:
					RenvoDor.Properties.IStringProperty strProp = prop as RenvoDor.Properties.IStringProperty;
					this.txtEdit.MaxLength = strProp.MaxLength;
					string text = e.Item.SubItems[e.SubItem].Text;
					// Text longer than MaxLength is truncated so the prefilled value fits the
					// editor.
					this.txtEdit.Text = text.Length > this.txtEdit.MaxLength ? text.Substring(0, this.txtEdit.MaxLength) : text;
					this.lstEntries.StartEditing(this.txtEdit, e.Item, e.SubItem);
					break;

				case RenvoDor.Properties.PropertyType.Enum:
					RenvoDor.Properties.IEnumProperty enumProp = prop as RenvoDor.Properties.IEnumProperty;
					// cmbEdit is shared by Enum and Boolean columns, so its items are rebuilt on
					// every click.
					this.cmbEdit.Items.Clear();
					this.cmbEdit.Items.AddRange(enumProp.GetValues());
					this.cmbEdit.SelectedItem = e.Item.SubItems[e.SubItem].Text;
					this.lstEntries.StartEditing(this.cmbEdit, e.Item, e.SubItem);
					break;

				case RenvoDor.Properties.PropertyType.Boolean:
					this.cmbEdit.Items.Clear();
					this.cmbEdit.Items.Add(Boolean.TrueString);
					this.cmbEdit.Items.Add(Boolean.FalseString);
					// Converting to bool and back normalises the cell text, for example "true" to
					// "True", so it matches a combo item.
					this.cmbEdit.SelectedItem = Convert.ToBoolean(e.Item.SubItems[e.SubItem].Text).ToString();
					this.lstEntries.StartEditing(this.cmbEdit, e.Item, e.SubItem);
					break;

				default:
					return;
			}
		}

		/// <summary>
		/// Converts the shared editor's value by the same property type the click handler used and
		/// stores it on the row's entry.
		/// </summary>
		private void lstEntries_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
		{
			System.Windows.Forms.ColumnHeader hdr = this.lstEntries.Columns[e.SubItem];
			RenvoDor.Properties.IMetaProperty prop = this.mRefTemplate.GetProperty(hdr.Tag.ToString());
			// MultiSelect is off, so the edited row is the only selected item.
			RenvoDor.Model.IBrix brix = this.lstEntries.SelectedItems[0].Tag as RenvoDor.Model.IBrix;
			if (brix == null)
				return;
			switch (prop.Type)
			{
				case RenvoDor.Properties.PropertyType.Int:
					brix.SetValue(prop.Key, Convert.ToInt32(this.numEdit.Value));
					break;

				case RenvoDor.Properties.PropertyType.Double:
					brix.SetValue(prop.Key, Convert.ToDouble(this.numEdit.Value));
					break;

				case RenvoDor.Properties.PropertyType.String:
					// MakeUniqueName checks brix.Name, the name before this edit, so a clash found
					// for the stored name replaces the typed text with the generated name.
					if (prop.Key == RenvoDor.Model.Brix.NameProperty)
					{
						string name = this.MakeUniqueName(brix);
						if (String.Compare(name, brix.Name) != 0)
						{
							this.txtEdit.Text = name;
						}
					}
					brix.SetValue(prop.Key, this.txtEdit.Text);
					break;

				case RenvoDor.Properties.PropertyType.Enum:
					brix.SetValue(prop.Key, this.cmbEdit.SelectedItem.ToString());
					break;

				case RenvoDor.Properties.PropertyType.Boolean:
					brix.SetValue(prop.Key, Convert.ToBoolean(this.cmbEdit.SelectedItem));
					break;
			}
			this.tsbDelete.Enabled = this.lstEntries.SelectedItems.Count > 0;
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Only Visible and VisibleIfEmbedded properties get a column, in the order of
		/// template.Properties, each column's Tag holding the property key that the other methods
		/// look up.
		/// </summary>
		private void InitColumns(RenvoDor.Model.IBrixTemplate template)
		{
			// The "Select" column has no Tag. AddRow and the click handler rely on it being column
			// 0.
			System.Windows.Forms.ColumnHeader colHeader = new System.Windows.Forms.ColumnHeader();
			colHeader.Text = "Select";
			colHeader.Name = "Select";
			this.lstEntries.Columns.Add(colHeader);

			foreach (RenvoDor.Properties.IMetaProperty prop in template.Properties)
			{
				if (prop.Visibility == RenvoDor.Properties.Visibility.Visible || prop.Visibility == RenvoDor.Properties.Visibility.VisibleIfEmbedded)
				{
					// Same exclusions as SupportsGrid, so every shown column has a type the grid
					// can edit.
					if (prop.Key != RenvoDor.Model.Brix.NameProperty && prop.Key != RenvoDor.Model.Brix.LocationProperty && prop.Key != RenvoDor.Model.Brix.ImageProperty)
					{
						colHeader = new System.Windows.Forms.ColumnHeader();
						colHeader.Text = prop.DisplayName;
						colHeader.Tag = prop.Key;
						this.lstEntries.Columns.Add(colHeader);
					}
				}
			}
		}

		/// <summary>
		/// A null collection leaves the grid empty.
		/// </summary>
		private void PopulateBrix(RenvoDor.Properties.Value.BrixDataCollection brix)
		{
			if (brix != null && this.lstEntries.Columns.Count > 0)
			{
				foreach (RenvoDor.Model.IBrix item in brix)
				{
					// Rows hold copies, so the caller's collection is changed only through
					// BrixSet. The source Id is carried onto the copy.
					RenvoDor.Model.IBrix newItem = item.DeepCopy(this.mRefTemplate.BrixManager, false);
					((RenvoDor.Model.Brix)newItem).Id = item.Id;
					this.AddRow(newItem);
				}
			}
		}

		/// <summary>
		/// A null value shows as empty text, and the entry object goes into the row's Tag, where
		/// BrixSet, MakeUniqueName and the end-editing handler read it back.
		/// </summary>
		protected void AddRow(RenvoDor.Model.IBrix brix)
		{
			// Index 0 stays null because the checkbox column shows no value.
			string[] items = new string[this.lstEntries.Columns.Count + 1];
			// Starts at 1 because column 0 holds the checkboxes and has no Tag.
			for (int i = 1; i < this.lstEntries.Columns.Count; i++)
			{
				object value = brix.GetValue(this.lstEntries.Columns[i].Tag.ToString());
				items[i] = value != null ? value.ToString() : string.Empty;
			}
			System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(items);
			item.Tag = brix;
			this.lstEntries.Items.Add(item);
		}

		/// <summary>
		/// Built in current row order, so moves made with the arrow buttons are kept.
		/// </summary>
		public RenvoDor.Properties.Value.BrixDataCollection BrixSet
		{
			get
			{
				// A new collection is built on each read, so deleted rows are absent and the
				// current row order is kept.
				RenvoDor.Properties.Value.BrixDataCollection entries = new RenvoDor.Properties.Value.BrixDataCollection();
				foreach (System.Windows.Forms.ListViewItem value in this.lstEntries.Items)
				{
					entries.Add(value.Tag as RenvoDor.Model.IBrix);
				}
				return entries;
			}
		}

		/// <summary>
		/// CreatePropertyBrix may return null, and then no row is added.
		/// </summary>
		private void tsbAdd_Click(object sender, EventArgs e)
		{
			if (this.mMax > 0 && this.lstEntries.Items.Count >= this.mMax)
				return;
			RenvoDor.Model.IBrix brix = this.mRefTemplate.CreatePropertyBrix(null, null);
			if (brix != null)
			{
				// Naming happens before AddRow, so the new entry is compared with existing rows
				// only and not with itself.
				string name = this.MakeUniqueName(brix);
				if (String.Compare(name, brix.Name) != 0)
				{
					brix.SetValue(RenvoDor.Model.Brix.NameProperty, name);
				}
				this.AddRow(brix);
			}
		}

		/// <summary>
		/// Returns the name unchanged when no other row or template exception uses it, and
		/// otherwise builds a suffixed name. The membership test with Contains is exact and
		/// case-sensitive, while the counting step is not.
		/// </summary>
		protected string MakeUniqueName(RenvoDor.Model.IBrix brix)
		{
			string currentName = brix.Name;
			// The template's name exceptions are treated as taken names, along with every other
			// row's name. The entry itself is excluded so it does not collide with its own name.
			List<string> names = new List<string>();
			IList<string> nameExc = brix.BrixTemplate.NameExceptions;
			if (nameExc.Count > 0)
			{
				names.AddRange(nameExc);
			}
			foreach (object item in this.lstEntries.Items)
			{
				RenvoDor.Model.IBrix other = (item as System.Windows.Forms.ListViewItem).Tag as RenvoDor.Model.IBrix;
				if (other != null && other != brix)
				{
					names.Add(other.Name);
				}
			}

			if (names.Contains(currentName))
			{
				int value = 0;
				// Each taken name containing this text, in any case, raises the starting suffix,
				// including unrelated names such as "xpump" for "Pump".
				string name = currentName.ToLower();
				foreach (String n in names)
				{
					if (n.ToLower().Contains(name))
					{
						value++;
					}
				}

				// Worked example: with names "Pump" and "Pump_1" and current name "Pump", both
				// contain "pump", so value is 2. That gives "Pump_2", or "Pump2_1" when "Pump2" is
				// already taken. The count is case-insensitive and matches substrings.
				string candidate = names.Contains(currentName + value.ToString()) ? string.Format("{0}{1}{2}", currentName, value, "_1") : string.Format("{0}{1}{2}", currentName, "_", value);
				// Example: taken names "Pump" and "Pump_2" give value 2 and candidate "Pump_2",
				// which is taken, so value becomes 3 and "Pump_3" is returned.
				while (names.Contains(candidate))
				{
					value++;
					candidate = string.Format("{0}{1}{2}", currentName, "_", value);
				}
				return candidate;
			}
			return currentName;
		}

		private void tsbDelete_Click(object sender, EventArgs e)
		{
			// Closes any open cell editor before its row can be removed.
			this.lstEntries.EndEditing(false);
			// Checked rows are collected first because Items cannot be changed while it is being
			// enumerated.
			List<System.Windows.Forms.ListViewItem> selected = new List<System.Windows.Forms.ListViewItem>();
			foreach (System.Windows.Forms.ListViewItem item in this.lstEntries.Items)
			{
				if (item.Checked)
					selected.Add(item);
			}
			foreach (System.Windows.Forms.ListViewItem item in selected)
				this.lstEntries.Items.Remove(item);
			// Every checked row was just removed, so none is left to delete.
			this.tsbDelete.Enabled = false;
		}

		/// <summary>
		/// Recounts all rows on each change, so removing the last check disables Delete again.
		/// </summary>
		private void lstEntries_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			int checkedItems = 0;
			foreach (System.Windows.Forms.ListViewItem item in this.lstEntries.Items)
			{
				if (item.Checked)
					checkedItems++;
			}
			this.tsbDelete.Enabled = checkedItems > 0;
		}

		/// <summary>
		/// Follows the single selection: Move Up is off on the first row, Move Down on the last,
		/// and both are off with no selection.
		/// </summary>
		private void lstEntries_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.tsbMoveUp.Enabled = false;
			this.tsbMoveDown.Enabled = false;
			System.Windows.Forms.ListViewItem item = this.lstEntries.SelectedItems.Count > 0 ? this.lstEntries.SelectedItems[0] : null;
			if (item != null)
			{
				this.tsbMoveUp.Enabled = item.Index > 0;
				this.tsbMoveDown.Enabled = item.Index < this.lstEntries.Items.Count - 1;
			}
		}

		private void tsbMoveUp_Click(object sender, EventArgs e)
		{
			if (this.lstEntries.SelectedItems.Count > 0)
			{
				System.Windows.Forms.ListViewItem item = this.lstEntries.SelectedItems[0];
				int index = item.Index;
				if (index > 0)
				{
					// RemoveAt comes before Insert because a ListViewItem can belong to only one
					// list at a time. For rows A,B,C with C selected, removal gives A,B and
					// insertion at 1 gives A,C,B.
					this.lstEntries.Items.RemoveAt(index);
					this.lstEntries.Items.Insert(index - 1, item);
					// Reselects the moved row so repeated clicks keep moving the same entry.
					item.Selected = true;
				}
			}
		}

		private void tsbMoveDown_Click(object sender, EventArgs e)
		{
			if (this.lstEntries.SelectedItems.Count > 0)
			{
				System.Windows.Forms.ListViewItem item = this.lstEntries.SelectedItems[0];
				int index = item.Index;
				if (index < this.lstEntries.Items.Count - 1)
				{
					this.lstEntries.Items.RemoveAt(index);
					// For rows A,B,C with A selected, removal gives B,C and insertion at 1 gives
					// B,A,C, so the row lands after its former neighbour.
					this.lstEntries.Items.Insert(index + 1, item);
					// Reselecting raises SelectedIndexChanged, which updates both move buttons for
					// the new position.
					item.Selected = true;
				}
			}
		}
		#endregion

		#region Designer
		/// <summary>
		/// Disposes the designer's container before the base form releases its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout that wires tsbAdd_Click (which SetAddHandler may later detach) and the
		/// list's ItemChecked and SelectedIndexChanged handlers. The cmbEdit items set here are
		/// replaced on the first Enum or Boolean click.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsbAdd = new System.Windows.Forms.ToolStripButton();
			this.tsbDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
			this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lstEntries = new DranoNoDocView.Controls.EditListView();
			this.numEdit = new System.Windows.Forms.NumericUpDown();
			this.txtEdit = new System.Windows.Forms.TextBox();
			this.cmbEdit = new System.Windows.Forms.ComboBox();
			this.toolStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbDelete,
            this.toolStripSeparator1,
            this.tsbMoveUp,
            this.tsbMoveDown});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(454, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsbAdd
			// 
			this.tsbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbAdd.Image = global::DranoNo.Extensions.Editors.Resources.Add;
			this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAdd.Name = "tsbAdd";
			this.tsbAdd.Size = new System.Drawing.Size(23, 22);
			this.tsbAdd.Text = "Add";
			this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
			// 
			// tsbDelete
			// 
			this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDelete.Enabled = false;
			this.tsbDelete.Image = global::DranoNo.Extensions.Editors.Resources.Delete;
			this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDelete.Name = "tsbDelete";
			this.tsbDelete.Size = new System.Drawing.Size(23, 22);
			this.tsbDelete.Text = "Delete";
			this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbMoveUp
			// 
			this.tsbMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbMoveUp.Image = global::DranoNo.Extensions.Editors.Resources.Arrow_Up;
			this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMoveUp.Name = "tsbMoveUp";
			this.tsbMoveUp.Size = new System.Drawing.Size(23, 22);
			this.tsbMoveUp.Text = "toolStripButton1";
			this.tsbMoveUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
			// 
			// tsbMoveDown
			// 
			this.tsbMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbMoveDown.Image = global::DranoNo.Extensions.Editors.Resources.Arrow_Down;
			this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMoveDown.Name = "tsbMoveDown";
			this.tsbMoveDown.Size = new System.Drawing.Size(23, 22);
			this.tsbMoveDown.Text = "toolStripButton2";
			this.tsbMoveDown.Click += new System.EventHandler(this.tsbMoveDown_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 261);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(454, 30);
			this.panel1.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(367, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(286, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// lstEntries
			// 
			this.lstEntries.AllowColumnReorder = true;
			this.lstEntries.CheckBoxes = true;
			this.lstEntries.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstEntries.DoubleClickActivation = false;
			this.lstEntries.FullRowSelect = true;
			this.lstEntries.Location = new System.Drawing.Point(0, 25);
			this.lstEntries.MultiSelect = false;
			this.lstEntries.Name = "lstEntries";
			this.lstEntries.Size = new System.Drawing.Size(454, 236);
			this.lstEntries.TabIndex = 2;
			this.lstEntries.UseCompatibleStateImageBehavior = false;
			this.lstEntries.View = System.Windows.Forms.View.Details;
			this.lstEntries.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstEntries_ItemChecked);
			this.lstEntries.SelectedIndexChanged += new System.EventHandler(this.lstEntries_SelectedIndexChanged);
			// 
			// numEdit
			// 
			this.numEdit.Location = new System.Drawing.Point(45, 208);
			this.numEdit.Name = "numEdit";
			this.numEdit.Size = new System.Drawing.Size(100, 20);
			this.numEdit.TabIndex = 3;
			this.numEdit.Visible = false;
			// 
			// txtEdit
			// 
			this.txtEdit.Location = new System.Drawing.Point(45, 182);
			this.txtEdit.Name = "txtEdit";
			this.txtEdit.Size = new System.Drawing.Size(100, 20);
			this.txtEdit.TabIndex = 4;
			this.txtEdit.Visible = false;
			// 
			// cmbEdit
			// 
			this.cmbEdit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEdit.FormattingEnabled = true;
			this.cmbEdit.Items.AddRange(new object[] {
            "True",
            "False"});
			this.cmbEdit.Location = new System.Drawing.Point(44, 234);
			this.cmbEdit.Name = "cmbEdit";
			this.cmbEdit.Size = new System.Drawing.Size(101, 21);
			this.cmbEdit.TabIndex = 5;
			this.cmbEdit.Visible = false;
			// 
			// BrixVectorEditGridDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(454, 291);
			this.Controls.Add(this.cmbEdit);
			this.Controls.Add(this.txtEdit);
			this.Controls.Add(this.numEdit);
			this.Controls.Add(this.lstEntries);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolStrip1);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BrixVectorEditGridDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Values";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Property-grid editor for a collection of entries, choosing between the grid dialog and the
	/// list dialog for each edit.
	/// </summary>
	internal class BrixVectorEditor : System.Drawing.Design.UITypeEditor
	{
		internal BrixVectorEditor()
		{ }

		/// <summary>
		/// Modal makes the property grid show an ellipsis button that opens EditValue.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// The dialog is offered only when there is an object being edited.
			if (context != null && context.Instance != null)

				return System.Drawing.Design.UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
		}


		/// <summary>
		/// The dialog opens only when a value, a vector property, the application and the host are
		/// all present, and otherwise the base editor handles the value. A non-null value that is
		/// not a BrixDataCollection gives null data, which leaves the grid empty.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IBrixVectorDlg dlg = null;
			try
			{
				RenvoDor.Properties.IBrixVectorProperty prop = DranoNoEditor.GetProperty(context) as RenvoDor.Properties.IBrixVectorProperty;
				DranoNo.Platform.IDranoNoApp app = DranoNoEditor.GetApplication(context);
				DranoNoEditor.GetOwner(context);
				RenvoDor.Model.IBrixOwner owner = DranoNoEditor.GetHost(context);
				RenvoDor.Properties.Value.BrixDataCollection data = value as RenvoDor.Properties.Value.BrixDataCollection;
				if (value != null && prop != null && app != null && owner != null)
				{
					// The template found by the property's ReferenceBrixId sets the grid's columns
					// and the type checks in SupportsGrid.
					RenvoDor.Model.IBrixTemplate template = app.BrixManager.GetBrixTemplate(prop.ReferenceBrixId);

					if (this.SupportsGrid(app.BrixManager, prop.ReferenceBrixId, template))
						dlg = new BrixVectorEditGridDlg(template, prop.MaxEntries, data);
					else
						dlg = new BrixVectorEditDlg(app.BrixManager, prop.ReferenceBrixId, owner, prop.MaxEntries, data);
					// On Cancel the code falls through to base.EditValue, which returns the
					// original value.
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						return dlg.BrixSet;
				}
				else
					return base.EditValue(context, provider, value);
			}
			finally
			{
				// The dialog is disposed on every path, including the returns and exceptions.
				if (dlg != null)
					dlg.Dispose();
			}

			// Reached when the dialog closes without OK, returning the value unchanged.
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// Returns false when more than one Master or Single template lists refId, because the grid
		/// builds its columns from a single template.
		/// </summary>
		private bool SupportsGrid(DranoNo.Platform.IBrixManager mgr, Guid refId, RenvoDor.Model.IBrixTemplate template)
		{
			// Counts Standard or User templates whose TemplateIds contain refId, so two such
			// templates give false before any property is checked.
			int count = 0;
			foreach (RenvoDor.Platform.ITemplate tmpl in mgr.RegisteredTemplates)
			{
				RenvoDor.Model.IBrixTemplate brixTemplate = tmpl as RenvoDor.Model.IBrixTemplate;
				if (brixTemplate != null && brixTemplate.TemplateIds.Contains(refId))
				{
					if (brixTemplate.TemplateType == RenvoDor.Platform.TemplateType.Standard || brixTemplate.TemplateType == RenvoDor.Platform.TemplateType.User)
					{
						count++;
					}
				}
			}
			if (count > 1)
				return false;

			bool allowed = true;
			// Name, Location and Image are skipped because every entry has them. String, Boolean
			// and Enum are accepted, and Int and Double only when they have no DefaultUnits. Any
			// other type sends the caller to the list dialog.
			foreach (RenvoDor.Properties.IMetaProperty prop in template.Properties)
			{
				if (prop.Key != RenvoDor.Model.Brix.NameProperty && prop.Key != RenvoDor.Model.Brix.LocationProperty && prop.Key != RenvoDor.Model.Brix.ImageProperty)
				{   // always have these
					// A rejection is seen only when the next non-skipped property is reached,
					// which gives the same result as stopping at once.
					if (!allowed)
						break;
					switch(prop.Type)
					{
						case RenvoDor.Properties.PropertyType.String:
						case RenvoDor.Properties.PropertyType.Boolean:
						case RenvoDor.Properties.PropertyType.Enum:
							// This continue moves on to the next property, not out of the switch.
							continue;
						case RenvoDor.Properties.PropertyType.Int:
							// Int and Double are accepted only when DefaultUnits is empty, for
							// example a Double with a unit name sends the caller to the list
							// dialog.
							if (String.IsNullOrEmpty((prop as RenvoDor.Properties.IIntProperty).DefaultUnits))
								continue;
							else
								allowed = false;
							break;
						case  RenvoDor.Properties.PropertyType.Double:
							if (String.IsNullOrEmpty((prop as RenvoDor.Properties.IDoubleProperty).DefaultUnits))
								continue;
							else
								allowed = false;
							break;
						default:
							allowed = false;
							break;
					}

				}
			}
			// True when no property was rejected, including a template whose only properties are
			// Name, Location and Image.
			return allowed;
		}
	}
}
