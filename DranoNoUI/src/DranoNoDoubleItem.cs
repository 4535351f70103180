/*
 * Adapts the DevComponents DoubleInput editor to IDranoNoDoubleControl by adding an integer id and
 * a user object. The interface's child and check members are fixed stubs, so the item reports no
 * children and Checked is always false.
 */
using System.Collections.Generic;

using DevComponents.Editors;

using DranoNoDocView.Controls;
using DranoNo.Platform;

namespace DranoNoUI
{
    public sealed class DranoNoDoubleItem : DoubleInput, IDranoNoDoubleControl
    {
        int mId;
        public DranoNoDoubleItem(int id) : base()
        {
            mId = id;
        }

        public int ControlId
        {
            get { return mId; }
        }

        object mObject;
        public object UserObject
        {
            get { return mObject; }
            set { mObject = value; }
        }

        /// <summary>
        /// Explicit, so only callers holding IDranoNoDoubleControl go through this accessor; it
        /// forwards to the base Value.
        /// </summary>
        double IDranoNoDoubleControl.Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public bool Checked
        {
            get { return false; }
            // Assigned values are discarded, so Checked still reads false after it is set to true.
            set { }
        }

        public IList<IDranoNoUIControl> Children
        {
            // Returns null rather than an empty list, so callers must check for null or rely on
            // ChildCount being 0.
            get { return null; }
        }

        public int ChildCount
        {
            get { return 0; }
        }

        public IDranoNoUIControl AddChildItem(IPanelItem item, IDranoNoApp app)
        {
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
