using System;
using System.Collections.Generic;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon combo box.
    /// </summary>
    public interface IComboPanelItem : IPanelItem
    {
        /// <summary>
        /// Gets the caption.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets whether the combo lists the installed fonts.
        /// </summary>
        bool FontCombo { get; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        IList<object> Items { get; }

        /// <summary>
        /// Gets the initially selected item.
        /// </summary>
        object SelectedItem { get; }

        /// <summary>
        /// Gets the width of the combo box.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Gets the handler for text changes.
        /// </summary>
        EventHandler TextBoxChangedEventHandler { get; }

        /// <summary>
        /// Gets the handler for selection changes.
        /// </summary>
        EventHandler ItemSelectedEventHandler { get; }
    }
}
