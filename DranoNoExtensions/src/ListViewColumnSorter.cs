using System;
using System.Collections;
using System.Windows.Forms;

namespace DranoNo.Extensions
{
	/// <summary>
	/// Sorts ListView rows by the text of one column (SortColumn) in the given Order; None keeps
	/// the rows as they came.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		public ListViewColumnSorter()
		{
			mSortColumn = 0;
			mOrder = SortOrder.None;
		}

		public int SortColumn
		{
			get { return mSortColumn; }
			set { mSortColumn = value; }
		}

		public SortOrder Order
		{
			get { return mOrder; }
			set { mOrder = value; }
		}

		public int Compare(object x, object y)
		{
			ListViewItem lx = x as ListViewItem;
			ListViewItem ly = y as ListViewItem;
			if (mOrder == SortOrder.None || lx == null || ly == null)
				return 0;

			int result = String.Compare(GetText(lx), GetText(ly), StringComparison.CurrentCultureIgnoreCase);
			return mOrder == SortOrder.Ascending ? result : -result;
		}

		private string GetText(ListViewItem item)
		{
			return mSortColumn < item.SubItems.Count ? item.SubItems[mSortColumn].Text : String.Empty;
		}

		private int mSortColumn;
		private SortOrder mOrder;
	}
}
