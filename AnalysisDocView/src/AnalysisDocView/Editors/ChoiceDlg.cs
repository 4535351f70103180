using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DranoNo.Analysis;
using DranoNo.Documents;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace AnalysisDocView.Editors
{
	/// <summary>
	/// A choice of one item (or, with checks, of several) from a list; with groups, a drop-down of
	/// groups above it picks which items the list shows.
	/// </summary>
	internal class ChoiceDlg : Form
	{
		private readonly ComboBox cmbGroups;
		private readonly ListBox lstItems;
		private readonly Func<object, IEnumerable<object>> mItemsOf;
		private readonly Func<object, bool> mIsCurrent;

		/// <param name="groups">The groups, or null for a plain list of the items of null.</param>
		/// <param name="itemsOf">The items of a group.</param>
		/// <param name="isCurrent">Whether a group or item is the current choice (selected or checked at the start).</param>
		internal ChoiceDlg(string title, IEnumerable<object> groups, Func<object, IEnumerable<object>> itemsOf, Func<object, bool> isCurrent, bool checks)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(340, 300);
			mItemsOf = itemsOf;
			mIsCurrent = isCurrent ?? (o => false);

			lstItems = checks ? new CheckedListBox { CheckOnClick = true } : new ListBox();
			lstItems.Dock = DockStyle.Fill;
			lstItems.IntegralHeight = false;
			cmbGroups = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Visible = groups != null };
			Controls.Add(lstItems);
			Controls.Add(cmbGroups);
			Controls.Add(OkCancelBar(this, true));

			cmbGroups.SelectedIndexChanged += delegate { Fill(((Choice)cmbGroups.SelectedItem).Value); };
			if (groups == null)
			{
				Fill(null);
			}
			else
			{
				foreach (object g in groups)
					cmbGroups.Items.Add(new Choice(g));
				int current = cmbGroups.Items.Cast<Choice>().ToList().FindIndex(c => mIsCurrent(c.Value));
				if (cmbGroups.Items.Count > 0)
					cmbGroups.SelectedIndex = Math.Max(0, current);
			}
		}

		/// <summary>
		/// The OK and Cancel buttons of a dialog, in a bar at its bottom; Cancel is the dialog's
		/// cancel button, and OK its accept button when Enter may close it.
		/// </summary>
		internal static FlowLayoutPanel OkCancelBar(Form dialog, bool enterAccepts)
		{
			FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			Button btnCancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel };
			Button btnOK = new Button { Text = "&OK", DialogResult = DialogResult.OK };
			bottom.Controls.AddRange(new Control[] { btnCancel, btnOK });
			if (enterAccepts)
				dialog.AcceptButton = btnOK;
			dialog.CancelButton = btnCancel;
			return bottom;
		}

		/// <summary>The chosen group, or null.</summary>
		internal object Group
		{
			get { return cmbGroups.SelectedItem != null ? ((Choice)cmbGroups.SelectedItem).Value : null; }
		}

		/// <summary>The chosen item, or null.</summary>
		internal object Item
		{
			get { return lstItems.SelectedItem != null ? ((Choice)lstItems.SelectedItem).Value : null; }
		}

		/// <summary>The checked items, in list order.</summary>
		internal IList<object> CheckedItems
		{
			get
			{
				CheckedListBox list = lstItems as CheckedListBox;
				return list == null ? new List<object>() : list.CheckedItems.Cast<Choice>().Select(c => c.Value).ToList();
			}
		}

		private void Fill(object group)
		{
			lstItems.Items.Clear();
			CheckedListBox list = lstItems as CheckedListBox;
			foreach (object item in mItemsOf(group))
			{
				int i = lstItems.Items.Add(new Choice(item));
				if (mIsCurrent(item))
				{
					if (list != null)
						list.SetItemChecked(i, true);
					else
						lstItems.SelectedIndex = i;
				}
			}
		}

		/// <summary>
		/// The templates of the brix and connections of the analysis document's reference model.
		/// </summary>
		internal static IList<ITemplate> ModelTemplates(IAnalysisDocument doc)
		{
			List<ITemplate> templates = new List<ITemplate>();
			IBrixDocument model = doc != null ? doc.ReferenceDocument as IBrixDocument : null;
			if (model != null)
			{
				foreach (IBrix b in model.Brix)
					if (b.Template != null && !templates.Contains(b.Template))
						templates.Add(b.Template);
				foreach (IConnection c in model.Connections)
					if (c.ConnectionTemplate != null && !templates.Contains(c.ConnectionTemplate))
						templates.Add(c.ConnectionTemplate);
			}
			return templates;
		}

		/// <summary>A listed object, shown by its name.</summary>
		private sealed class Choice
		{
			internal Choice(object value) { Value = value; }

			internal readonly object Value;

			public override string ToString()
			{
				ITemplate t = Value as ITemplate;
				RenvoDor.Properties.IMetaProperty p = Value as RenvoDor.Properties.IMetaProperty;
				RenvoDor.Properties.IPublication pub = Value as RenvoDor.Properties.IPublication;
				IBrix b = Value as IBrix;
				return t != null ? t.Name : p != null ? p.DisplayName : pub != null ? pub.Name : b != null ? b.Name : Convert.ToString(Value);
			}
		}
	}
}
