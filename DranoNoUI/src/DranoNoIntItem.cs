/*
 * Adapts the DevComponents IntegerInput editor to IDranoNoIntControl with a fixed integer id and a
 * user object. Its child-control members do nothing, so this item is always a leaf.
 */
using System;
using System.Collections.Generic;

using DevComponents.Editors;

using DranoNoDocView.Controls;
using DranoNo.Platform;

namespace DranoNoUI
{
    public sealed class DranoNoIntItem : IntegerInput, IDranoNoIntControl
    {
        int mId;
        public DranoNoIntItem(int id) : base()
        {
            mId = id;
        }

        public int ControlId
        {
            get { return mId; }
        }

        Object mObject;
        public Object UserObject
        {
            get { return mObject; }
            set { mObject = value; }
        }

        /// <summary>
        /// Explicit, so only callers holding IDranoNoIntControl go through this accessor; it
        /// forwards to the base Value.
        /// </summary>
        int IDranoNoIntControl.Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public bool Checked
        {
            get { return false; }
            // The setter ignores its value, so Checked stays false.
            set { }
        }

        public IList<IDranoNoUIControl> Children
        {
            // Returns null, not an empty list, so a foreach over Children without a null check
            // throws NullReferenceException.
            get { return null; }
        }

        public int ChildCount
        {
            get { return 0; }
        }

        public IDranoNoUIControl AddChildItem(IPanelItem item, IDranoNoApp app)
        {
            // Nothing is built or added, whatever app is passed.
            return null;
        }

        public void ClearChildren()
        {
        }

        public void RemoveChildItem(IDranoNoUIControl child)
        {
        }
    }
}
