using System;
using System.Collections.Generic;

using DevComponents.DotNetBar;

using DranoNoDocView.Controls;
using DranoNo.Platform;

using System.Windows.Forms;

namespace DranoNoUI
{
    /// <summary>
    /// Combo box item that never holds child controls; the child members only satisfy the
    /// interface.
    /// </summary>
    public sealed class DranoNoComboItem : ComboBoxItem, IDranoNoComboControl
    {
        public DranoNoComboItem(int id)
            : base()
        {
            mId = id;
        }

        public DranoNoComboItem(int id, string name)
            : base(name)
        {
            mId = id;
        }

        public DranoNoComboItem(int id, string name, string text)
            : base(name, text)
        {
            mId = id;
        }

        int mId;
        public int ControlId
        {
            get { return mId; }
        }

        Object mUserObject;
        public object UserObject
        {
            get { return mUserObject; }
            set { mUserObject = value; }
        }

        public bool Checked
        {
            // Always false, and assignments are discarded.
            get { return false; }
            set { }
        }

        /// <summary>
        /// A dummy implemenation to allow us to inherit off the IDranoNoUIControl interface.
        /// Combo items should not have child items.
        /// </summary>
        public IList<IDranoNoUIControl> Children
        {
            // Returns null rather than an empty list, so callers must check before enumerating.
            get { return null; }
        }

        public int ChildCount
        {
            get { return 0; }
        }

        public IDranoNoUIControl AddChildItem(IPanelItem item, IDranoNoApp app)
        {
            // Never adds anything; callers always get null back.
            return null;
        }

        public void ClearChildren()
        {
        }

        public void RemoveChildItem(IDranoNoUIControl child)
        {
        }

        /// <summary>
        /// Gets the selected item in this combobox
        /// </summary>
        public new Object SelectedItem
        {
            // Re-declared with new so it is reachable through the interface; it passes straight
            // through to the base combo box.
            get { return base.SelectedItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>
        /// Gets the selected index of the item in the combobox
        /// </summary>
        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { base.SelectedIndex = value; }
        }

        /// <summary>
        /// Get the text associated with the selected item
        /// </summary>
        public new string SelectedText
        {
            // Read-only here, unlike SelectedItem and SelectedIndex.
            get { return base.SelectedText; }
        }

        /// <summary>
        /// Explicit implementation, so Items is typed as ComboBox.ObjectCollection only when
        /// accessed through IDranoNoComboControl.
        /// </summary>
        ComboBox.ObjectCollection IDranoNoComboControl.Items
        {
            get { return base.Items; }
        }
    }
}
