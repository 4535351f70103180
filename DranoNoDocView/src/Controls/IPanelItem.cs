using System;
using System.Collections.Generic;
using System.Drawing;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of one ribbon item that a view contributes.
    /// </summary>
    public interface IPanelItem
    {
        /// <summary>
        /// Gets the name (and text) of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id the view knows the item by.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the kind of the item.
        /// </summary>
        PanelItemType Type { get; }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        string ToolTipText { get; }

        /// <summary>
        /// Gets the image, or null.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// Gets the position of the image.
        /// </summary>
        ImagePosition ImagePosition { get; }

        /// <summary>
        /// Gets the click handler, or null.
        /// </summary>
        EventHandler ClickEventHandler { get; }

        /// <summary>
        /// Gets the handler called before the item's drop-down opens, or null.
        /// </summary>
        EventHandler PopupEventHandler { get; }

        /// <summary>
        /// Gets the items shown below this one.
        /// </summary>
        IList<IPanelItem> SubItems { get; }

        /// <summary>
        /// Gets the object the view attached to the item.
        /// </summary>
        object UserObject { get; }
    }
}
