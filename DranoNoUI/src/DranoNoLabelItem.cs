/*
 * Extends a DotNetBar LabelItem as an IDranoNoUIControl with an id, a user object and a stored
 * Checked flag, and lets it hold nested controls in its SubItems collection. Children and
 * ChildCount rescan SubItems on each call and keep only the IDranoNoUIControl entries.
 * AddChildItem builds children through MainForm.BuildPanelItem with the form's UserControls, so it
 * only works when given a MainForm. RemoveChildItem and ClearChildren change SubItems directly.
 */
using System;
using System.Collections.Generic;

using DevComponents.DotNetBar;

using DranoNoDocView.Controls;
using DranoNo.Platform;

namespace DranoNoUI
{
    public sealed class DranoNoLabelItem : LabelItem, IDranoNoUIControl
    {
        
        public DranoNoLabelItem(int id) : base()
        {
            mId = id;
        }

        public DranoNoLabelItem(int id, string itemName, string itemText)
            : base(itemName, itemText)
        {
            mId = id;
        }

        public DranoNoLabelItem(int id, string itemName) : base(itemName)
        {
            mId = id;
        }

        /// <summary>
        /// An auto-property, so a value that is set is kept and read back; it starts as false.
        /// </summary>
        public bool Checked { get; set; }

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

        public int ChildCount
        {
            get
            {
                int num = 0;
                // Counts only IDranoNoUIControl sub-items, matching Children.Count.
                foreach (Object item in this.SubItems)
                {
                    if (item as IDranoNoUIControl != null)
                    {
                        num++;
                    }
                }
                return num;
            }
        }

        public IList<IDranoNoUIControl> Children
        {
            get
            {
                // A new list is built on each call, so changing it does not change SubItems.
                List<IDranoNoUIControl> list = new List<IDranoNoUIControl>();
                foreach (Object item in this.SubItems)
                {
                    IDranoNoUIControl control = item as IDranoNoUIControl;
                    if (control != null)
                    {
                        list.Add(control);
                    }
                }

                return list;
            }
        }

        public IDranoNoUIControl AddChildItem(IPanelItem item, IDranoNoApp app)
        {
            IDranoNoUIControl control = null;
            // If the app is not a MainForm, the method returns null and SubItems is left as it
            // was.
            MainForm form = app as MainForm;
            if (form != null)
            {
                BaseItem bitem = MainForm.BuildPanelItem(item, form.UserControls);
                if (bitem != null)
                {
                    // Added before the cast, so a built item that is not an IDranoNoUIControl
                    // stays in SubItems while null is returned.
                    this.SubItems.Add(bitem);
                    control = bitem as IDranoNoUIControl;
                }
            }
            return control;
        }

        public void ClearChildren()
        {
            // Removes every sub-item, including those that are not IDranoNoUIControl and so never
            // appeared in Children.
            this.SubItems.Clear();
        }

        public void RemoveChildItem(IDranoNoUIControl child)
        {
            // Only a BaseItem can be removed from SubItems; any other child is ignored without
            // error.
            BaseItem item = child as BaseItem;
            if (item != null)
            {
                this.SubItems.Remove(item);
            }
        }
    }
}
