/*
 * Builds a checked list of candidate brix for a reference vector property and reads the choice
 * back as ids. The constructor first places the stored references, checked and in their stored
 * order, then the remaining candidates, unchecked and sorted by name. Move shifts the selected row
 * and keeps its check. ReferenceBrix walks the rows top to bottom, so the list order becomes the
 * order of the ids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Chooses the brix a reference vector points at: the candidates are listed with a check box,
	/// the ones already referenced first in their stored order, the others by name; Up and Down
	/// reorder. ReferenceBrix holds the ids of the checked rows in list order.
	/// </summary>
	internal sealed class RefBrixVectorEditDlg : Form
	{
		internal RefBrixVectorEditDlg(IReferenceBrixVectorProperty meta, IList<IBrix> candidates, ReferenceBrixDataCollection data)
		{
			Text = meta != null ? meta.DisplayName : "References";
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(360, 320);

			lstBrix = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false, CheckOnClick = true };
			FlowLayoutPanel side = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 90, FlowDirection = FlowDirection.TopDown };
			Button btnUp = new Button { Text = "&Up", Width = 80 };
			Button btnDown = new Button { Text = "Do&wn", Width = 80 };
			side.Controls.Add(btnUp);
			side.Controls.Add(btnDown);
			FlowLayoutPanel bottom = ListEditDlg.OkCancelBar(this);
			Controls.Add(lstBrix);
			Controls.Add(side);
			Controls.Add(bottom);

			// This works on a copy, so taking matched brix out does not change the caller's list.
			List<IBrix> others = new List<IBrix>();
			if (candidates != null)
				others.AddRange(candidates);
			if (data != null)
			{
				// A stored id with no matching candidate is skipped. A repeated id finds nothing
				// the second time because the brix has already left others, so each brix appears
				// only once.
				foreach (Guid id in data)
				{
					IBrix brix = others.Find(b => b != null && b.Id == id);
					if (brix != null)
					{
						lstBrix.Items.Add(new BrixItem(brix), true);
						others.Remove(brix);
					}
				}
			}
			// Nulls are dropped only after matching, since Find already skips them and the sort
			// and BrixItem need real brix.
			others.RemoveAll(b => b == null);
			others.Sort(new SortBrixByName());
			foreach (IBrix brix in others)
				lstBrix.Items.Add(new BrixItem(brix), false);

			btnUp.Click += delegate { Move(-1); };
			btnDown.Click += delegate { Move(1); };
		}

		internal ReferenceBrixDataCollection ReferenceBrix
		{
			get
			{
				ReferenceBrixDataCollection ids = new ReferenceBrixDataCollection();
				for (int i = 0; i < lstBrix.Items.Count; ++i)
				{
					if (lstBrix.GetItemChecked(i))
						ids.Add(((BrixItem)lstBrix.Items[i]).Brix.Id);
				}
				return ids;
			}
		}

		private void Move(int step)
		{
			int index = lstBrix.SelectedIndex;
			int target = index + step;
			if (index < 0 || target < 0 || target >= lstBrix.Items.Count)
				return;
			object item = lstBrix.Items[index];
			// RemoveAt and Insert lose the check mark, so it is read first and restored at the new
			// row.
			bool check = lstBrix.GetItemChecked(index);
			lstBrix.Items.RemoveAt(index);
			lstBrix.Items.Insert(target, item);
			lstBrix.SetItemChecked(target, check);
			lstBrix.SelectedIndex = target;
		}

		private sealed class BrixItem
		{
			public BrixItem(IBrix brix) { Brix = brix; }
			public readonly IBrix Brix;
			/// <summary>
			/// The list box shows each row through ToString, so a row displays its brix's name.
			/// </summary>
			public override string ToString() { return Brix.Name; }
		}

		private readonly CheckedListBox lstBrix;
	}
}
