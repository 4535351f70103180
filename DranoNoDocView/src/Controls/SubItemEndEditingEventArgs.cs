using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Defines the event data that is used when the user ends editing a cell in the ListView.
    /// </summary>
    public class SubItemEndEditingEventArgs : SubItemEventArgs
    {
        private string _text = string.Empty;
        private bool _cancel = true;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="item"></param>
        /// <param name="subItem"></param>
        /// <param name="display"></param>
        /// <param name="cancel"></param>
        public SubItemEndEditingEventArgs(ListViewItem item, int subItem, string display, bool cancel) : base(item, subItem)
        {
            _text = display;
            _cancel = cancel;
        }

        /// <summary>
        /// Gets the text to display
        /// </summary>
        public string DisplayText
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets whether the event should be canceled
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
