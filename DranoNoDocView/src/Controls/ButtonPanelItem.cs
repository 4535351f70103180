using System;
using System.Linq;
using System.Drawing;

namespace DranoNoDocView.Controls {
    /// <summary>
    /// Panel Item used to implement a standard button
    /// </summary>
    public sealed class ButtonPanelItem : PanelItem, IButtonPanelItem {
        /// <summary>
        /// Defaults to zero when a constructor without padding arguments is used; only the
        /// image-taking constructors set 8 and 4.
        /// </summary>
        int mHPadding;
        int mVPadding;
        /// <summary>
        /// Left at the enum's default value unless a constructor taking a style or the setter
        /// assigns it.
        /// </summary>
        ButtonStyle mStyle;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of image (see documentation)</param>
        /// <param name="id">Id to identify this item</param>
        public ButtonPanelItem(string name, int id) : base(name, id, PanelItemType.Button) {

        }
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="name">Name of the image (see documentation)</param>
        /// <param name="id">Id to identify this item</param>
        public ButtonPanelItem(string name, int id, EventHandler clickEvent) : base(name, id, PanelItemType.Button, null, ImagePosition.Left, clickEvent) { }
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="image">Image of this control</param>
        /// <param name="position">Position of the image</param>
        /// <param name="clickEvent">Click Event</param>
        public ButtonPanelItem(string name, int id, Image image, ImagePosition position, EventHandler clickEvent) : base(name, id, PanelItemType.Button, image, position, clickEvent) {
            // Fixed defaults of 8 horizontal and 4 vertical pixels when the caller gives no
            // padding.
            mHPadding = 8;
            mVPadding = 4;
        }
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="image">Image of this control</param>
        /// <param name="position">Position of the image</param>
        /// <param name="style">Style of button</param>
        /// <param name="clickEvent">Event Handler</param>
        public ButtonPanelItem(string name, int id, Image image, ImagePosition position, ButtonStyle style, EventHandler clickEvent) : base(name, id, PanelItemType.Button, image, position, clickEvent) {
            mHPadding = 8;
            mVPadding = 4;
            mStyle = style;
        }
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="image">Image of this control</param>
        /// <param name="position">Position of the image</param>
        /// <param name="style">Style of button</param>
        /// <param name="clickEvent">Event Handler</param>
        /// <param name="shortcut">Shortcut to activate button</param>
        public ButtonPanelItem(string name, int id, Image image, ImagePosition position, ButtonStyle style, EventHandler clickEvent, string shortcut) : base(name, id, PanelItemType.Button, image, position, clickEvent) {
            mHPadding = 8;
            mVPadding = 4;
            mStyle = style;
            // Shortcut is stored on the base item; this constructor is the only one that sets it.
            this.Shortcut = shortcut;
        }
        /// <summary>
        /// Constructor w/Event Handler, allows adjustment to padding for image and text
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="image">Image of this control</param>
        /// <param name="position">Position of the image</param>
        /// <param name="clickEvent">Event Handler</param>
        public ButtonPanelItem(string name, int id, Image image, ImagePosition position, EventHandler clickEvent, int hpadding, int vpadding) : base(name, id, PanelItemType.Button, image, position, clickEvent) {
            // Clamped to the range 0 to 20, so -5 becomes 0 and 35 becomes 20.
            mHPadding = Math.Max(0, Math.Min(20, hpadding));
            mVPadding = Math.Max(0, Math.Min(20, vpadding));
        }
        /// <summary>
        /// Constructor w/Event Handler, allows adjustment to padding for image and text
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="image">Image of this control</param>
        /// <param name="position">Position of the image</param>
        /// <param name="clickEvent">Event Handler</param>
        public ButtonPanelItem(string name, int id, string tooltip, Image image, ImagePosition position, EventHandler clickEvent, int hpadding, int vpadding) : base(name, id, PanelItemType.Button, tooltip, image, position, clickEvent) {
            // Same 0 to 20 clamp as the overload without a tooltip; this one also passes the
            // tooltip to the base.
            mHPadding = Math.Max(0, Math.Min(20, hpadding));
            mVPadding = Math.Max(0, Math.Min(20, vpadding));
        }
        /// <summary>
        /// Horizontal padding between the image and the text
        /// </summary>
        public int HPadding {
            get {
                return mHPadding;
            }
            // Unlike the constructors, the setter does not clamp, so values outside 0 to 20 are
            // kept as given.
            set {
                mHPadding = value;
            }
        }
        /// <summary>
        /// Vertical padding between text and image
        /// </summary>
        public int VPadding {
            get {
                return mVPadding;
            }
            // No clamp here either; a negative value is stored unchanged.
            set {
                mVPadding = value;
            }
        }
        /// <summary>
        /// Style of the button.
        /// </summary>
        public ButtonStyle ButtonStyle {
            get {
                return mStyle;
            }
            set {
                mStyle = value;
            }
        }
    }
}
