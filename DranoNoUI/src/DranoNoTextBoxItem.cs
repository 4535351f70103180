using System;
using System.Collections.Generic;

using DevComponents.DotNetBar;

using DranoNoDocView.Controls;
using DranoNo.Platform;

namespace DranoNoUI
{
    /// <summary>
    /// Text box item whose sub-items may hold child controls, following the same rules as the
    /// button item.
    /// </summary>
    public sealed class DranoNoTextBoxItem : TextBoxItem, IDranoNoUIControl
    {
        public DranoNoTextBoxItem(int id) : base()
        {
            mId = id;
        }

        int mId;

        /// <summary>
        /// Gets the id assigned to this control
        /// </summary>
        public int ControlId
        {
            get { return mId; }
        }

        /// <summary>
        /// Contains any arbitrary data that is desired
        /// to be stored with this control
        /// </summary>
        Object mUserObject;
        public Object UserObject
        {
            get { return mUserObject; }
            set { mUserObject = value; }
        }

        /// <summary>
        /// This is dummy as it does not make sense for a textboxitem
        /// to have a checked state.
        /// </summary>
        public bool Checked
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets the number of actual Controls associated with this control.  This
        /// is as opposed to sub-items that may reside on the items collectable.
        /// </summary>
        public int ChildCount
        {
            get
            {
                int num = 0;
                // With three sub-items of which two implement IDranoNoUIControl, this returns 2.
                foreach (object item in this.SubItems)
                {
                    if (item is IDranoNoUIControl)
                    {
                        num++;
                    }
                }
                return num;
            }
        }

        /// <summary>
        /// Gets the collection of child controls associated with this control.
        /// </summary>
        public IList<IDranoNoUIControl> Children
        {
            get
            {
                // A new list is built on each read, so changes to it do not affect SubItems.
                List<IDranoNoUIControl> collection = new List<IDranoNoUIControl>();

                foreach (object item in this.SubItems)
                {
                    IDranoNoUIControl control = item as IDranoNoUIControl;
                    if (control != null)
                    {
                        collection.Add(control);
                    }
                }

                return collection;
            }
        }

        /// <summary>
        /// Adds a child to this item
        /// </summary>
        public IDranoNoUIControl AddChildItem(IPanelItem item, IDranoNoApp app)
        {
            IDranoNoUIControl control = null;
            // If the app is not the MainForm, or the build returns null, nothing is added and null
            // is returned.
            MainForm form = app as MainForm;
            if (form != null)
            {
                BaseItem bitem = MainForm.BuildPanelItem(item, form.UserControls);
                if (bitem != null)
                {
                    // The built item is added before the cast, so a non-IDranoNoUIControl result
                    // stays in SubItems while null is returned.
                    this.SubItems.Add(bitem);
                    control = bitem as IDranoNoUIControl;
                }
            }
            return control;
        }

        /// <summary>
        /// Allows the caller to clear all of the child items associated with this control.
        /// </summary>
        public void ClearChildren()
        {
            // Clears all sub-items, including ones that ChildCount does not count.
            this.SubItems.Clear();
        }

        /// <summary>
        /// Removes the specified item as a child of this control.
        /// </summary>
        public void RemoveChildItem(IDranoNoUIControl child)
        {
            // Children that are not BaseItem instances are ignored silently.
            BaseItem item = child as BaseItem;
            if (item != null)
            {
                this.SubItems.Remove(item);
            }
        }

        #region IDranoNoUIControl Members
        /// <summary>
        /// Gets or sets the text that is associated with this item
        /// </summary>
        public string Text
        {
            // Public passthrough to the base Text so the text can be read and set through
            // IDranoNoUIControl.
            get { return base.Text; }
            set { base.Text = value; }
        }
        #endregion
    }
}
