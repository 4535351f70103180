using System;
using System.Collections.Generic;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// One ribbon bar of a view tab.
    /// </summary>
    public class TabPanel : ITabPanel
    {
        private readonly List<IPanelItem> mItems = new List<IPanelItem>();

        /// <summary>
        /// Creates a panel with the default layout.
        /// </summary>
        /// <param name="name">Caption of the panel</param>
        /// <param name="order">Place of the panel in its tab</param>
        public TabPanel(string name, int order)
        {
            Name = name;
            Order = order;
        }

        /// <summary>
        /// Creates a panel with its own layout.
        /// </summary>
        /// <param name="name">Caption of the panel</param>
        /// <param name="order">Place of the panel in its tab</param>
        /// <param name="flag">Kept for the callers' signature; no ribbon setting reads it</param>
        /// <param name="click">Handler of clicks on the panel, or null</param>
        /// <param name="dialogClick">Handler of the dialog launcher, or null for none</param>
        /// <param name="margin">Margin around the panel</param>
        /// <param name="padding">Padding inside the panel</param>
        /// <param name="itemSpacing">Spacing between items</param>
        /// <param name="imageSize">Image size of the items</param>
        /// <param name="hAlign">Horizontal alignment of the items</param>
        /// <param name="vAlign">Vertical alignment of the items</param>
        /// <param name="orientation">Layout direction of the items</param>
        public TabPanel(string name, int order, bool flag, EventHandler click, EventHandler dialogClick, int margin, int padding, int itemSpacing,
            ImageSize imageSize, HorizontalAlignment hAlign, VerticalAlignment vAlign, Orientation orientation)
            : this(name, order)
        {
            ClickEventHandler = click;
            DialogClickEventHandler = dialogClick;
            Margin = margin;
            Padding = padding;
            ItemSpacing = itemSpacing;
            ImageSize = imageSize;
            HAlign = hAlign;
            VAlign = vAlign;
            Orientation = orientation;
        }

        /// <summary>Gets the caption.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the place of the panel in its tab.</summary>
        public int Order { get; private set; }

        /// <summary>Gets the margin around the panel.</summary>
        public int Margin { get; private set; }

        /// <summary>Gets the padding inside the panel.</summary>
        public int Padding { get; private set; }

        /// <summary>Gets the spacing between items.</summary>
        public int ItemSpacing { get; private set; }

        /// <summary>Gets the layout direction of the items.</summary>
        public Orientation Orientation { get; private set; }

        /// <summary>Gets the horizontal alignment of the items.</summary>
        public HorizontalAlignment HAlign { get; private set; }

        /// <summary>Gets the vertical alignment of the items.</summary>
        public VerticalAlignment VAlign { get; private set; }

        /// <summary>Gets the image size of the items.</summary>
        public ImageSize ImageSize { get; private set; }

        /// <summary>Gets the handler of clicks on the panel.</summary>
        public EventHandler ClickEventHandler { get; private set; }

        /// <summary>Gets the handler of the dialog launcher.</summary>
        public EventHandler DialogClickEventHandler { get; private set; }

        /// <summary>Gets the items.</summary>
        public IList<IPanelItem> Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// Adds an item to the panel.
        /// </summary>
        public void AddItem(IPanelItem item)
        {
            mItems.Add(item);
        }
    }
}
