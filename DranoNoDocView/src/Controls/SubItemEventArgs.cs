using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Defines the event data that is used when the user clicks/ends editing a subitem.
    /// </summary>
    public class SubItemEventArgs : System.EventArgs
    {
        private ListViewItem _item;
        private int _subItemIndex = -1;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="item"></param>
        /// <param name="subItem"></param>
        public SubItemEventArgs(ListViewItem item, int subItem)
        {
            _subItemIndex = subItem;
            _item = item;
        }

        /// <summary>
        /// Gets the sub item index
        /// </summary>
        public int SubItem
        {
            get { return _subItemIndex; }
        }

        /// <summary>
        /// Gets the item or row from the list view
        /// </summary>
        public ListViewItem Item
        {
            get { return _item; }
        }
    }
}
