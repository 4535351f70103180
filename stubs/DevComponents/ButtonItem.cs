// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Arguments of the PopupOpen event.</summary>
    public class PopupOpenEventArgs : EventArgs
    {
    }

    /// <summary>An item that can open a popup of its sub-items.</summary>
    public class PopupItem : BaseItem
    {
        public PopupItem()
        {
        }

        public PopupItem(string name, string text) : base(name, text)
        {
        }

        /// <summary>Raised when the popup of sub-items opens.</summary>
        public event DotNetBarManager.PopupOpenEventHandler PopupOpen;

        internal override void OnPopupOpening()
        {
            PopupOpen?.Invoke(this, new PopupOpenEventArgs());
        }
    }

    /// <summary>
    /// A button; with sub-items it opens them as a drop-down. Shown as a tool strip button, a
    /// drop-down button or a menu item.
    /// </summary>
    public class ButtonItem : PopupItem
    {
        private Image mImage;
        private bool mChecked;
        private eButtonStyle mButtonStyle;
        private eImagePosition mImagePosition;
        private Color mForeColor = Color.Empty;

        public ButtonItem()
        {
        }

        public ButtonItem(string name) : base(name, string.Empty)
        {
        }

        public ButtonItem(string name, string text) : base(name, text)
        {
        }

        public Image Image
        {
            get { return mImage; }
            set
            {
                if (mImage != value)
                {
                    mImage = value;
                    UpdateView();
                    // the item changed size: what holds it fits it again
                    Host?.ItemsChanged();
                }
            }
        }

        public virtual bool Checked
        {
            get { return mChecked; }
            set { if (mChecked != value) { mChecked = value; UpdateView(); } }
        }

        public eButtonStyle ButtonStyle
        {
            get { return mButtonStyle; }
            set { mButtonStyle = value; UpdateView(); }
        }

        public eImagePosition ImagePosition
        {
            get { return mImagePosition; }
            set { mImagePosition = value; UpdateView(); }
        }

        public int ImagePaddingHorizontal { get; set; }

        public int ImagePaddingVertical { get; set; }

        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; UpdateView(); }
        }

        /// <summary>Keyboard shortcuts of the button.</summary>
        public List<eShortcut> Shortcuts { get; } = new List<eShortcut>();

        protected override ToolStripItem CreateView(bool inMenu)
        {
            if (inMenu)
            {
                return new ToolStripMenuItem();
            }
            if (SubItems.Count > 0)
            {
                return new ToolStripDropDownButton();
            }
            return new ToolStripButton();
        }

        protected override bool ViewFits(ToolStripItem view, bool inMenu)
        {
            if (inMenu)
            {
                return view is ToolStripMenuItem;
            }
            return SubItems.Count > 0 ? view is ToolStripDropDownButton : view is ToolStripButton;
        }

        /// <summary>The image shown; derived items may draw on it.</summary>
        protected virtual Image ShownImage
        {
            get { return mImage; }
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            ToolStripItem view = View;
            if (view == null)
            {
                return;
            }
            view.Image = ShownImage;
            view.DisplayStyle = mButtonStyle == eButtonStyle.TextOnlyAlways || ShownImage == null
                ? ToolStripItemDisplayStyle.Text
                : ToolStripItemDisplayStyle.ImageAndText;
            switch (mImagePosition)
            {
                case eImagePosition.Right:
                    view.TextImageRelation = TextImageRelation.TextBeforeImage;
                    break;
                case eImagePosition.Top:
                    view.TextImageRelation = TextImageRelation.ImageAboveText;
                    break;
                case eImagePosition.Bottom:
                    view.TextImageRelation = TextImageRelation.TextAboveImage;
                    break;
                default:
                    view.TextImageRelation = TextImageRelation.ImageBeforeText;
                    break;
            }
            if (!mForeColor.IsEmpty)
            {
                view.ForeColor = mForeColor;
            }
            ToolStripButton button = view as ToolStripButton;
            if (button != null)
            {
                button.Checked = mChecked;
            }
            ToolStripMenuItem menu = view as ToolStripMenuItem;
            if (menu != null)
            {
                menu.Checked = mChecked;
            }
        }
    }

    /// <summary>The "File" button of the ribbon.</summary>
    public class Office2007StartButton : ButtonItem
    {
    }

    /// <summary>Quick access toolbar customize item.</summary>
    public class QatCustomizeItem : BaseItem
    {
    }

    /// <summary>A tab header of a <see cref="SuperTabControl"/>.</summary>
    public class SuperTabItem : BaseItem
    {
    }

    /// <summary>A tab of the ribbon; checking it shows its panel.</summary>
    public class RibbonTabItem : ButtonItem
    {
        private RibbonPanel mPanel;

        public RibbonPanel Panel
        {
            get { return mPanel; }
            set { mPanel = value; Ribbon?.ShowSelected(); }
        }

        internal RibbonControl Ribbon
        {
            get { return Host as RibbonControl; }
        }

        /// <summary>Checking a tab selects it in its ribbon.</summary>
        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                base.Checked = value;
                if (value && Ribbon != null && Ribbon.SelectedRibbonTabItem != this)
                {
                    Ribbon.SelectedRibbonTabItem = this;
                }
            }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; Ribbon?.ShowSelected(); }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }
    }

    /// <summary>A button that picks a colour; the colour is drawn as a strip on its image.</summary>
    public class ColorPickerDropDown : ButtonItem
    {
        private Color mSelectedColor = Color.Empty;
        private Image mShown;
        private Image mShownFrom;
        private Color mShownColor;

        public Color SelectedColor
        {
            get { return mSelectedColor; }
            set { mSelectedColor = value; UpdateView(); }
        }

        /// <summary>Part of the image that shows the selected colour.</summary>
        public Rectangle SelectedColorImageRectangle { get; set; }

        public int PopupWidth { get; set; }

        public event EventHandler SelectedColorChanged;

        protected override Image ShownImage
        {
            get
            {
                // drawn again only when the image or the colour changed
                if (mShown == null || mShownFrom != Image || mShownColor != mSelectedColor)
                {
                    mShownFrom = Image;
                    mShownColor = mSelectedColor;
                    mShown = ColorImage.Draw(Image, mSelectedColor, SelectedColorImageRectangle);
                }
                return mShown;
            }
        }

        /// <summary>Without sub-items a click opens the colour dialog.</summary>
        protected override void OnClick(EventArgs e)
        {
            if (SubItems.Count == 0)
            {
                using (ColorDialog dlg = new ColorDialog())
                {
                    dlg.Color = mSelectedColor;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        SelectedColor = dlg.Color;
                        SelectedColorChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            base.OnClick(e);
        }
    }

    /// <summary>Draws a colour strip onto a copy of an image.</summary>
    internal static class ColorImage
    {
        internal static Image Draw(Image image, Color color, Rectangle rect)
        {
            if (color.IsEmpty)
            {
                return image;
            }
            Bitmap bmp = image != null ? new Bitmap(image) : new Bitmap(16, 16);
            if (rect.IsEmpty)
            {
                rect = new Rectangle(0, bmp.Height - 4, bmp.Width, 4);
            }
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, rect);
            }
            return bmp;
        }
    }
}
