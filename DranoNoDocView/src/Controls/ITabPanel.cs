using System;
using System.Collections.Generic;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of one ribbon bar of a view tab.
    /// </summary>
    public interface ITabPanel
    {
        /// <summary>Gets the caption.</summary>
        string Name { get; }

        /// <summary>Gets the place of the bar among the bars of its tab.</summary>
        int Order { get; }

        /// <summary>Gets the margin around the bar.</summary>
        int Margin { get; }

        /// <summary>Gets the padding inside the bar.</summary>
        int Padding { get; }

        /// <summary>Gets the spacing between items.</summary>
        int ItemSpacing { get; }

        /// <summary>Gets the layout direction of the items.</summary>
        Orientation Orientation { get; }

        /// <summary>Gets the horizontal alignment of the items.</summary>
        HorizontalAlignment HAlign { get; }

        /// <summary>Gets the vertical alignment of the items.</summary>
        VerticalAlignment VAlign { get; }

        /// <summary>Gets the image size of the items.</summary>
        ImageSize ImageSize { get; }

        /// <summary>Gets the handler of clicks on the bar, or null.</summary>
        EventHandler ClickEventHandler { get; }

        /// <summary>Gets the handler of the dialog launcher, or null for none.</summary>
        EventHandler DialogClickEventHandler { get; }

        /// <summary>Gets the items.</summary>
        IList<IPanelItem> Items { get; }
    }
}
