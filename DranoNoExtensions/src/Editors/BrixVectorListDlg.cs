/*
 * Edits a list of brix entries in a dialog and hands the edited list back through BrixSet. The
 * constructor fills the template combo and the list. After that, each change of selection runs
 * ShowSelected, which refreshes the name box and the button states. The mUpdating flag keeps the
 * name box's own TextChanged from writing back while the box is being filled. Add, Delete and the
 * move buttons change only the list's items, and BrixSet reads those items back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// The list editor of a brix vector, used when the entries may come from several templates
	/// or have properties the grid cannot edit: the entries (copies that keep their ids) are
	/// listed by name and template; Add creates one from the template chosen among those that
	/// list the reference id, Delete, Up and Down act on the selection, and the name of the
	/// selected entry is edited below the list. At most maxEntries entries when above 0.
	/// </summary>
	public class BrixVectorEditDlg : Form, IBrixVectorDlg
	{
		/// <summary>
		/// A maxEntries of 0 or below means no limit; a null mgr leaves the template combo empty,
		/// and a null brix leaves the list empty.
		/// </summary>
		public BrixVectorEditDlg(IBrixManager mgr, Guid refId, IBrixOwner owner, int maxEntries, BrixDataCollection brix)
		{
			mManager = mgr;
			mOwner = owner;
			mMax = maxEntries;
			Text = "Edit Values";
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(420, 340);

			ToolStrip tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
			cmbTemplates = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
			tsbAdd = new ToolStripButton("Add", Resources.Add, OnAdd);
			tsbDelete = new ToolStripButton("Delete", Resources.Delete, OnDelete);
			tsbMoveUp = new ToolStripButton("Up", Resources.Arrow_Up, delegate { Move(-1); });
			tsbMoveDown = new ToolStripButton("Down", Resources.Arrow_Down, delegate { Move(1); });
			tools.Items.AddRange(new ToolStripItem[] { cmbTemplates, tsbAdd, tsbDelete, new ToolStripSeparator(), tsbMoveUp, tsbMoveDown });

			lstEntries = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			Panel namePanel = new Panel { Dock = DockStyle.Bottom, Height = 28 };
			namePanel.Controls.Add(new Label { Text = "Name:", Location = new System.Drawing.Point(6, 6), AutoSize = true });
			txtName = new TextBox { Location = new System.Drawing.Point(60, 3), Width = 350, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
			namePanel.Controls.Add(txtName);

			FlowLayoutPanel bottom = ListEditDlg.OkCancelBar(this);

			// The fill list is added first, so it is laid out last and takes the space that the
			// toolbar, the name panel and the button bar leave.
			Controls.Add(lstEntries);
			Controls.Add(namePanel);
			Controls.Add(tools);
			Controls.Add(bottom);

			// Only non-abstract templates whose own id is refId, or that list refId among their
			// template ids, are offered; the first one is preselected so Add works without a
			// choice.
			if (mgr != null)
			{
				foreach (ITemplate tmpl in mgr.RegisteredTemplates)
				{
					IBrixTemplate brixTemplate = tmpl as IBrixTemplate;
					if (brixTemplate != null && brixTemplate.TemplateType != TemplateType.Abstract &&
						(brixTemplate.Id == refId || brixTemplate.TemplateIds.Contains(refId)))
						cmbTemplates.Items.Add(new TemplateItem(brixTemplate));
				}
			}
			if (cmbTemplates.Items.Count > 0)
				cmbTemplates.SelectedIndex = 0;

			if (brix != null)
			{
				foreach (IBrix item in brix)
				{
					// Rows hold copies, so the caller's collection changes only through BrixSet.
					IBrix copy = item.DeepCopy(mgr, false);
					// Setting the id back keeps each copy tied to the entry it came from; a copy
					// that is not a Brix keeps the id DeepCopy gave it, and a null copy falls back
					// to the original item.
					if (copy is Brix)
						((Brix)copy).Id = item.Id;
					lstEntries.Items.Add(new EntryItem(copy ?? item));
				}
			}

			lstEntries.SelectedIndexChanged += delegate { ShowSelected(); };
			txtName.TextChanged += OnNameChanged;
			// Runs once here so the name box and the buttons start in the right state before any
			// selection exists.
			ShowSelected();
		}

		System.Windows.Forms.DialogResult IBrixVectorDlg.ShowDialog() { return base.ShowDialog(); }

		/// <summary>
		/// Builds a new collection from the list on each read, in the order shown, so adds,
		/// deletes, moves and renames all appear in it.
		/// </summary>
		public BrixDataCollection BrixSet
		{
			get
			{
				BrixDataCollection entries = new BrixDataCollection();
				foreach (EntryItem item in lstEntries.Items)
					entries.Add(item.Brix);
				return entries;
			}
		}

		private void OnAdd(object sender, EventArgs e)
		{
			TemplateItem tmpl = cmbTemplates.SelectedItem as TemplateItem;
			// Nothing is added when no template is chosen or the limit is reached, for example
			// mMax 3 with 3 entries; ShowSelected also disables the button then.
			if (tmpl == null || (mMax > 0 && lstEntries.Items.Count >= mMax))
				return;
			IBrix brix = tmpl.Template.CreatePropertyBrix(null, null);
			if (brix == null)
				return;
			// A new entry takes the template's name, with a suffix added when that name is already
			// in use.
			string name = MakeUniqueName(brix.Name);
			if (name != brix.Name)
				brix.SetValue(Brix.NameProperty, name);
			// Selecting the new entry raises the selection change, which refreshes the name box
			// and the buttons.
			lstEntries.SelectedIndex = lstEntries.Items.Add(new EntryItem(brix));
		}

		/// <summary>
		/// Appends _1, _2 and so on until the name is free: with Box and Box_1 in the list, Box
		/// becomes Box_2. The comparison is case-sensitive.
		/// </summary>
		private string MakeUniqueName(string name)
		{
			List<string> names = new List<string>();
			foreach (EntryItem item in lstEntries.Items)
				names.Add(item.Brix.Name);
			if (!names.Contains(name))
				return name;
			int i = 1;
			while (names.Contains(name + "_" + i))
				++i;
			return name + "_" + i;
		}

		private void OnDelete(object sender, EventArgs e)
		{
			int index = lstEntries.SelectedIndex;
			if (index < 0)
				return;
			lstEntries.Items.RemoveAt(index);
			// The selection stays at the same place, or moves to the new last entry: deleting
			// index 2 of 3 selects index 1.
			if (lstEntries.Items.Count > 0)
				lstEntries.SelectedIndex = Math.Min(index, lstEntries.Items.Count - 1);
			// Called directly so the name box is cleared and the buttons are disabled when the
			// list becomes empty.
			ShowSelected();
		}

		private void Move(int step)
		{
			int index = lstEntries.SelectedIndex;
			int target = index + step;
			// Moving the first entry up or the last one down does nothing; otherwise the item is
			// removed, inserted again and reselected, so the buttons follow it.
			if (index < 0 || target < 0 || target >= lstEntries.Items.Count)
				return;
			object item = lstEntries.Items[index];
			lstEntries.Items.RemoveAt(index);
			lstEntries.Items.Insert(target, item);
			lstEntries.SelectedIndex = target;
		}

		private void ShowSelected()
		{
			EntryItem item = lstEntries.SelectedItem as EntryItem;
			// The flag stops OnNameChanged from writing the text back to the entry while the box
			// is being filled.
			mUpdating = true;
			txtName.Text = item != null ? item.Brix.Name : String.Empty;
			txtName.Enabled = item != null;
			mUpdating = false;
			int index = lstEntries.SelectedIndex;
			// Add needs a template and room under the limit; with no limit (mMax 0 or less), only
			// the template matters.
			tsbAdd.Enabled = cmbTemplates.Items.Count > 0 && (mMax <= 0 || lstEntries.Items.Count < mMax);
			tsbDelete.Enabled = item != null;
			tsbMoveUp.Enabled = index > 0;
			tsbMoveDown.Enabled = index >= 0 && index < lstEntries.Items.Count - 1;
		}

		private void OnNameChanged(object sender, EventArgs e)
		{
			EntryItem item = lstEntries.SelectedItem as EntryItem;
			// An emptied name box leaves the entry's last name unchanged.
			if (mUpdating || item == null || String.IsNullOrEmpty(txtName.Text))
				return;
			item.Brix.SetValue(Brix.NameProperty, txtName.Text);
			mUpdating = true;
			// Putting the same item back at its index makes the list show its new ToString text.
			lstEntries.Items[lstEntries.SelectedIndex] = item;
			mUpdating = false;
		}

		private sealed class TemplateItem
		{
			public TemplateItem(IBrixTemplate template) { Template = template; }
			public readonly IBrixTemplate Template;
			public override string ToString() { return Template.Name; }
		}

		private sealed class EntryItem
		{
			public EntryItem(IBrix brix) { Brix = brix; }
			public readonly IBrix Brix;
			public override string ToString()
			{
				// Shown as the name, followed by the template name in brackets when the entry has
				// a template.
				return Brix.Name + (Brix.BrixTemplate != null ? " (" + Brix.BrixTemplate.Name + ")" : String.Empty);
			}
		}

		private readonly IBrixManager mManager;
		private readonly IBrixOwner mOwner;
		private readonly int mMax;
		private bool mUpdating;
		private readonly ListBox lstEntries;
		private readonly TextBox txtName;
		private readonly ToolStripComboBox cmbTemplates;
		private readonly ToolStripButton tsbAdd;
		private readonly ToolStripButton tsbDelete;
		private readonly ToolStripButton tsbMoveUp;
		private readonly ToolStripButton tsbMoveDown;
	}
}
