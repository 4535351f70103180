using System;
using System.Drawing;
using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// List view whose cells can be edited in place: a click (or double click) on a cell raises
    /// SubItemClicked, and the handler places an editor control over the cell with StartEditing.
    /// Enter or leaving the editor accepts the edit, Escape cancels it.
    /// </summary>
    public class EditListView : ListView
    {
        private Control mEditor;
        private ListViewItem mEditItem;
        private int mEditSubItem;

        /// <summary>
        /// Occurs when the user clicks a cell.
        /// </summary>
        public event SubItemEventHandler SubItemClicked;

        /// <summary>
        /// Occurs when the editing of a cell ends.
        /// </summary>
        public event SubItemEndEditingEventHandler SubItemEndEditing;

        /// <summary>
        /// Gets or sets whether a double click, rather than a single click, starts editing.
        /// </summary>
        public bool DoubleClickActivation { get; set; }

        /// <summary>
        /// Places the editor over a cell, shows it and gives it the focus.
        /// </summary>
        public void StartEditing(Control editor, ListViewItem item, int subItem)
        {
            EndEditing(true);
            if (editor == null || item == null)
            {
                return;
            }

            Rectangle cell = item.SubItems[subItem].Bounds;
            if (subItem == 0 && Columns.Count > 0)
            {
                cell.Width = Columns[0].Width;
            }
            cell = RectangleToScreen(cell);
            if (editor.Parent != null)
            {
                cell = editor.Parent.RectangleToClient(cell);
            }

            mEditor = editor;
            mEditItem = item;
            mEditSubItem = subItem;
            editor.Bounds = cell;
            editor.Visible = true;
            editor.BringToFront();
            editor.Focus();
            editor.Leave += OnEditorLeave;
            editor.KeyPress += OnEditorKeyPress;
        }

        /// <summary>
        /// Ends the editing of the current cell. An accepted edit hands the editor's text to
        /// SubItemEndEditing and then into the cell, unless the handler cancelled it or wrote the
        /// cell itself.
        /// </summary>
        public void EndEditing(bool acceptChanges)
        {
            if (mEditor == null)
            {
                return;
            }

            Control editor = mEditor;
            ListViewItem item = mEditItem;
            int subItem = mEditSubItem;
            mEditor = null;
            mEditItem = null;
            editor.Leave -= OnEditorLeave;
            editor.KeyPress -= OnEditorKeyPress;

            string oldText = item.SubItems[subItem].Text;
            SubItemEndEditingEventArgs e = new SubItemEndEditingEventArgs(item, subItem, acceptChanges ? editor.Text : oldText, !acceptChanges);
            if (SubItemEndEditing != null)
            {
                SubItemEndEditing(this, e);
            }
            if (!e.Cancel && item.SubItems[subItem].Text == oldText)
            {
                item.SubItems[subItem].Text = e.DisplayText;
            }
            editor.Visible = false;
        }

        /// <summary>
        /// Starts editing on a single click unless a double click is required.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!DoubleClickActivation && e.Button == MouseButtons.Left)
            {
                RaiseSubItemClicked(e.Location);
            }
        }

        /// <summary>
        /// Starts editing on a double click when that is required.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (DoubleClickActivation && e.Button == MouseButtons.Left)
            {
                RaiseSubItemClicked(e.Location);
            }
        }

        private void RaiseSubItemClicked(Point location)
        {
            ListViewHitTestInfo hit = HitTest(location);
            if (hit.Item != null && hit.SubItem != null && SubItemClicked != null)
            {
                SubItemClicked(this, new SubItemEventArgs(hit.Item, hit.Item.SubItems.IndexOf(hit.SubItem)));
            }
        }

        private void OnEditorLeave(object sender, EventArgs e)
        {
            EndEditing(true);
        }

        private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                e.Handled = true;
                EndEditing(true);
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                e.Handled = true;
                EndEditing(false);
            }
        }
    }
}
