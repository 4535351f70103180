using System.Collections.Generic;

using DranoNo.Platform;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon control built from a panel item, as seen by the view that defined it.
    /// </summary>
    public interface IDranoNoUIControl
    {
        /// <summary>Gets the id of the panel item the control was built from.</summary>
        int ControlId { get; }

        /// <summary>Gets the object attached to the panel item.</summary>
        object UserObject { get; }

        /// <summary>Gets or sets whether the control is checked.</summary>
        bool Checked { get; set; }

        /// <summary>Gets the child controls (null for controls that take none).</summary>
        IList<IDranoNoUIControl> Children { get; }

        /// <summary>Gets the number of child controls.</summary>
        int ChildCount { get; }

        /// <summary>
        /// Builds a child control from a panel item and adds it; returns null when none was added.
        /// </summary>
        IDranoNoUIControl AddChildItem(IPanelItem item, IDranoNoApp app);

        /// <summary>Removes all child controls.</summary>
        void ClearChildren();

        /// <summary>Removes a child control.</summary>
        void RemoveChildItem(IDranoNoUIControl child);
    }
}
