using System;
using System.Collections.Generic;

using DevComponents.DotNetBar;

using DranoNoDocView.Controls;
using DranoNo.Platform;

namespace DranoNoUI
{
    /// <summary>
    /// Toolbar button whose sub-items double as child controls, so other IDranoNoUIControl items
    /// can be nested under it.
    /// </summary>
    public sealed class DranoNoButtonItem : ButtonItem, IDranoNoUIControl
    {
        int mId;
        Object mUserObject;

        public DranoNoButtonItem(int id)
            : base()
        {
            mId = id;
        }

        public DranoNoButtonItem(int id, string itemName, string itemText)
            : base(itemName, itemText)
        {
            mId = id;
        }

        public DranoNoButtonItem(int id, string itemName)
            : base(itemName)
        {
            mId = id;
        }

        public int ControlId
        {
            get { return mId; }
        }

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
                // Counts only sub-items that implement IDranoNoUIControl; plain DotNetBar
                // sub-items are skipped, so this can be less than SubItems.Count.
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
                // A new list on each read; adding to or removing from it leaves SubItems
                // unchanged.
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
            // Children can only be built when the app is the MainForm; any other IDranoNoApp
            // yields null and nothing is added.
            MainForm form = app as MainForm;
            if (form != null)
            {
                BaseItem bitem = MainForm.BuildPanelItem(item, form.UserControls);
                if (bitem != null)
                {
                    // The built item is added even when it does not implement IDranoNoUIControl,
                    // in which case null is returned although SubItems grew.
                    this.SubItems.Add(bitem);
                    control = bitem as IDranoNoUIControl;
                }
            }
            return control;
        }

        public void ClearChildren()
        {
            // Removes every sub-item, including any that ChildCount and Children do not report.
            this.SubItems.Clear();
        }

        public void RemoveChildItem(IDranoNoUIControl child)
        {
            // A child that is not a BaseItem cannot be held in SubItems, so it is ignored.
            BaseItem item = child as BaseItem;
            if (item != null)
            {
                this.SubItems.Remove(item);
            }
        }
    }
}
