/*
 * Holds the entries in a ListBox and copies them out only when Items is read, which the owning
 * editor does after OK. Add goes out through AddRequested, whose handler calls back into AddItem.
 * AddItem, OnRemove and every selection change call UpdateButtons, so Add turns off at the cap and
 * Up/Down need a single selected row. With AllowTextEdit, ShowEditor copies the selected entry
 * into the text box and TextChanged writes it back; mUpdating stops these two from feeding each
 * other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// The list dialog of FileListEditor and StringVectorEditor: a list of strings with Add,
	/// Remove, Up and Down; Add is left to the caller (AddRequested). With AllowTextEdit the
	/// selected entry is edited in the text box below the list.
	/// </summary>
	internal sealed class ListEditDlg : Form
	{
		public ListEditDlg(string title, StringDataCollection items, int maxEntries)
		{
			// A cap of 0 or less means no limit; AddItem and UpdateButtons both test it.
			mMax = maxEntries;
			Text = title;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(380, 300);

			// MultiExtended lets Remove drop several rows at once, while Move and text editing act
			// only when exactly one row is selected.
			lstItems = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, SelectionMode = SelectionMode.MultiExtended };
			txtEdit = new TextBox { Dock = DockStyle.Bottom, Visible = false };

			FlowLayoutPanel side = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 90, FlowDirection = FlowDirection.TopDown };
			btnAdd = new Button { Text = global::DranoNo.Extensions.Resources.strAddRow ?? "&Add", Width = 80 };
			btnRemove = new Button { Text = global::DranoNo.Extensions.Resources.strDeleteRow ?? "&Delete", Width = 80 };
			btnUp = new Button { Text = "&Up", Width = 80 };
			btnDown = new Button { Text = "Do&wn", Width = 80 };
			side.Controls.AddRange(new Control[] { btnAdd, btnRemove, btnUp, btnDown });

			FlowLayoutPanel bottom = OkCancelBar(this);

			// The Fill list is added first, so the docked text box, side bar and bottom bar take
			// their edges and the list gets the space left over.
			Controls.Add(lstItems);
			Controls.Add(txtEdit);
			Controls.Add(side);
			Controls.Add(bottom);

			if (items != null)
			{
				// Null entries become empty strings, because Items later calls ToString on each
				// row.
				foreach (string item in items)
					lstItems.Items.Add(item ?? String.Empty);
			}

			// The dialog does not add anything itself; with no handler attached, Add does nothing.
			btnAdd.Click += delegate { if (AddRequested != null) AddRequested(this, EventArgs.Empty); };
			btnRemove.Click += OnRemove;
			btnUp.Click += delegate { Move(-1); };
			btnDown.Click += delegate { Move(1); };
			lstItems.SelectedIndexChanged += delegate { UpdateButtons(); ShowEditor(); };
			txtEdit.TextChanged += delegate
			{
				// While ShowEditor is filling the text box, mUpdating is set, so that text is not
				// written back into the list.
				if (mAllowTextEdit && !mUpdating && lstItems.SelectedIndices.Count == 1)
				{
					mUpdating = true;
					// mUpdating is set around this write so that a selection event it may raise
					// returns from ShowEditor without resetting the text box.
					lstItems.Items[lstItems.SelectedIndex] = txtEdit.Text;
					mUpdating = false;
				}
			};
			// This sets the starting state, e.g. an initial list already at the cap starts with
			// Add disabled.
			UpdateButtons();
		}

		public event EventHandler AddRequested;

		public bool AllowTextEdit
		{
			get { return mAllowTextEdit; }
			set { mAllowTextEdit = value; txtEdit.Visible = value; }
		}

		public StringDataCollection Items
		{
			get
			{
				// Each read builds a new collection, so changing the result does not change the
				// dialog.
				StringDataCollection items = new StringDataCollection();
				foreach (object item in lstItems.Items)
					items.Add(item.ToString());
				return items;
			}
		}

		public void AddItem(string item)
		{
			// At the cap the item is dropped silently, e.g. with a cap of 3 and 3 rows, the
			// remaining files of a multi-file pick are ignored.
			if (mMax > 0 && lstItems.Items.Count >= mMax)
				return;
			int index = lstItems.Items.Add(item);
			// Clearing first leaves only the new row selected in MultiExtended mode, so
			// EditSelected sees exactly one selection.
			lstItems.ClearSelected();
			lstItems.SelectedIndex = index;
			UpdateButtons();
		}

		public void EditSelected()
		{
			if (mAllowTextEdit && lstItems.SelectedIndices.Count == 1)
			{
				txtEdit.Focus();
				txtEdit.SelectAll();
			}
		}

		private void ShowEditor()
		{
			if (!mAllowTextEdit || mUpdating)
				return;
			mUpdating = true;
			// With no row or several rows selected, the box is emptied and disabled.
			txtEdit.Enabled = lstItems.SelectedIndices.Count == 1;
			txtEdit.Text = lstItems.SelectedIndices.Count == 1 ? lstItems.SelectedItem.ToString() : String.Empty;
			mUpdating = false;
		}

		private void OnRemove(object sender, EventArgs e)
		{
			// Indices are removed from the highest down so the lower ones stay valid; e.g. with
			// rows 1 and 3 selected, row 3 goes first, then row 1.
			for (int i = lstItems.SelectedIndices.Count - 1; i >= 0; --i)
				lstItems.Items.RemoveAt(lstItems.SelectedIndices[i]);
			UpdateButtons();
			ShowEditor();
		}

		private void Move(int step)
		{
			if (lstItems.SelectedIndices.Count != 1)
				return;
			int index = lstItems.SelectedIndex;
			// A move past either end is ignored, e.g. index 0 with step -1 gives target -1.
			int target = index + step;
			if (target < 0 || target >= lstItems.Items.Count)
				return;
			object item = lstItems.Items[index];
			lstItems.Items.RemoveAt(index);
			lstItems.Items.Insert(target, item);
			// Reselecting the moved row raises SelectedIndexChanged, which refreshes the buttons
			// for its new place.
			lstItems.SelectedIndex = target;
		}

		/// <summary>
		/// The OK and Cancel buttons of the editors' dialogs, in a bar docked at the bottom; they
		/// become the dialog's accept and cancel buttons.
		/// </summary>
		internal static FlowLayoutPanel OkCancelBar(Form dialog)
		{
			// RightToLeft flow puts Cancel, added first, at the right edge and OK to its left.
			FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			Button btnCancel = new Button { Text = global::DranoNo.Extensions.Resources.strCancel ?? "&Cancel", DialogResult = DialogResult.Cancel };
			Button btnOK = new Button { Text = global::DranoNo.Extensions.Resources.strOK ?? "&OK", DialogResult = DialogResult.OK };
			bottom.Controls.AddRange(new Control[] { btnCancel, btnOK });
			dialog.AcceptButton = btnOK;
			dialog.CancelButton = btnCancel;
			return bottom;
		}

		private void UpdateButtons()
		{
			btnAdd.Enabled = mMax <= 0 || lstItems.Items.Count < mMax;
			btnRemove.Enabled = lstItems.SelectedIndices.Count > 0;
			// Up needs one selected row that is not the first; Down needs one that is not the
			// last.
			btnUp.Enabled = lstItems.SelectedIndices.Count == 1 && lstItems.SelectedIndex > 0;
			btnDown.Enabled = lstItems.SelectedIndices.Count == 1 && lstItems.SelectedIndex < lstItems.Items.Count - 1;
		}

		private readonly int mMax;
		private bool mAllowTextEdit;
		private bool mUpdating;
		private readonly ListBox lstItems;
		private readonly TextBox txtEdit;
		private readonly Button btnAdd;
		private readonly Button btnRemove;
		private readonly Button btnUp;
		private readonly Button btnDown;
	}
}
