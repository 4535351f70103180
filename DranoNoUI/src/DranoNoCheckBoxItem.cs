/*
 * Wraps a DotNetBar CheckBoxItem as an IDranoNoCheckBoxControl with an integer id and a user
 * object, and uses its SubItems collection to hold nested child controls. Children and ChildCount
 * filter SubItems by IDranoNoUIControl on each call, so they follow the current collection.
 * Children are added only through AddChildItem, which needs a MainForm to build them, while
 * RemoveChildItem and ClearChildren change SubItems directly.
 */
using System;
using System.Collections.Generic;

using DevComponents.DotNetBar;
using System.Windows.Forms;

using DranoNoDocView.Controls;
using DranoNo.Platform;

namespace DranoNoUI
{
    public class DranoNoCheckBoxItem : CheckBoxItem, IDranoNoCheckBoxControl
    {
        public DranoNoCheckBoxItem(int id) : base()
        {
            mId = id;
        }

        public DranoNoCheckBoxItem(int id, string itemName, string itemText)
            : base(itemName, itemText)
        {
            mId = id;
        }

        public DranoNoCheckBoxItem(int id, string itemName) : base(itemName)
        {
            mId = id;
        }

        /// <summary>
        /// Only the constructors assign this, and ControlId has no setter, so the id is fixed for
        /// the item's lifetime.
        /// </summary>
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
                // Only IDranoNoUIControl sub-items are counted, so the result matches
                // Children.Count rather than SubItems.Count.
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
                // A new list is built on every call, so adding to or removing from it leaves
                // SubItems unchanged; use AddChildItem or RemoveChildItem for that.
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
            // If the app is not a MainForm, nothing is built, SubItems stays the same and null is
            // returned.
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
            this.SubItems.Clear();
        }

        public void RemoveChildItem(IDranoNoUIControl child)
        {
            // A child that is not a BaseItem is ignored without error.
            BaseItem item = child as BaseItem;
            if (item != null)
            {
                this.SubItems.Remove(item);
            }
        }

        /// <summary>
        /// Gets the state of the CheckBoxItem
        /// </summary>
        public new CheckState CheckState
        {
            // The new modifier hides the base property, so a reference of this type sees only a
            // getter, while a reference typed as CheckBoxItem still binds to the base property.
            get { return base.CheckState; }
        }
    }
}
