using System;
using System.Collections.Generic;
using System.Drawing;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Base of the panel item descriptions.
    /// </summary>
    public abstract class PanelItem : IPanelItem
    {
        private readonly List<IPanelItem> mSubItems = new List<IPanelItem>();

        /// <summary>
        /// Initializes an item without image or handler.
        /// </summary>
        protected PanelItem(string name, int id, PanelItemType type)
        {
            Name = name;
            Id = id;
            Type = type;
        }

        /// <summary>
        /// Initializes an item with image and click handler.
        /// </summary>
        protected PanelItem(string name, int id, PanelItemType type, Image image, ImagePosition position, EventHandler click)
            : this(name, id, type)
        {
            Image = image;
            ImagePosition = position;
            ClickEventHandler = click;
        }

        /// <summary>
        /// Initializes an item with tooltip, image and click handler.
        /// </summary>
        protected PanelItem(string name, int id, PanelItemType type, string tooltip, Image image, ImagePosition position, EventHandler click)
            : this(name, id, type, image, position, click)
        {
            ToolTipText = tooltip;
        }

        /// <summary>
        /// Gets or sets the name (and text) of the item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the id the view knows the item by.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the kind of the item.
        /// </summary>
        public PanelItemType Type { get; private set; }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        public string ToolTipText { get; private set; }

        /// <summary>
        /// Gets the image, or null.
        /// </summary>
        public Image Image { get; private set; }

        /// <summary>
        /// Gets the position of the image.
        /// </summary>
        public ImagePosition ImagePosition { get; private set; }

        /// <summary>
        /// Gets or sets the click handler.
        /// </summary>
        public EventHandler ClickEventHandler { get; set; }

        /// <summary>
        /// Gets or sets the handler called before the item's drop-down opens.
        /// </summary>
        public EventHandler PopupEventHandler { get; set; }

        /// <summary>
        /// Gets or sets the object attached to the item.
        /// </summary>
        public object UserObject { get; set; }

        /// <summary>
        /// Gets or sets the keyboard shortcut, as a shortcut name such as "CtrlS".
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Gets the items shown below this one.
        /// </summary>
        public IList<IPanelItem> SubItems
        {
            get { return mSubItems; }
        }

        /// <summary>
        /// Adds an item below this one.
        /// </summary>
        public void AddSubItem(IPanelItem item)
        {
            mSubItems.Add(item);
        }
    }
}
