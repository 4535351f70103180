// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A panel showing its items in a column.</summary>
    public class ItemPanel : Control, IItemHost
    {
        private readonly ItemStrip mStrip = new ItemStrip { Dock = DockStyle.Fill, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow };

        public ItemPanel()
        {
            Items = new SubItemsCollection(this, null);
            Controls.Add(mStrip);
            mStrip.Resize += (s, e) => StretchRows();
        }

        public SubItemsCollection Items { get; private set; }

        void IItemHost.ItemsChanged()
        {
            mStrip.Show(Items);
            StretchRows();
        }

        /// <summary>Rows made of several items take the whole width.</summary>
        private void StretchRows()
        {
            foreach (ToolStripItem view in mStrip.Items)
            {
                if (view is ToolStripControlHost && view.Tag is ItemDockContainer)
                {
                    view.AutoSize = false;
                    view.Width = Math.Max(50, mStrip.DisplayRectangle.Width - 4);
                }
            }
        }
    }

    /// <summary>A column of collapsible groups of items; items can be dragged out of it.</summary>
    public class SideBar : Panel, IItemHost
    {
        private ToolStripItem mDownItem;
        private Point mDownPoint;

        public SideBar()
        {
            Panels = new SubItemsCollection(this, null);
            AutoScroll = true;
        }

        public SubItemsCollection Panels { get; private set; }

        public new eBorderType BorderStyle { get; set; }

        public eDotNetBarStyle Style { get; set; }

        /// <summary>Dragging an item starts a drag-and-drop with the item as data.</summary>
        public bool UseNativeDragDrop { get; set; }

        public SideBarPanelItem ExpandedPanel { get; set; }

        public void RecalcLayout()
        {
            ((IItemHost)this).ItemsChanged();
        }

        void IItemHost.ItemsChanged()
        {
            SuspendLayout();
            Control[] old = new Control[Controls.Count];
            Controls.CopyTo(old, 0);
            Controls.Clear();
            // docked top in reverse, so the first panel ends up on top
            for (int i = Panels.Count - 1; i >= 0; i--)
            {
                SideBarPanelItem panel = Panels[i] as SideBarPanelItem;
                if (panel == null)
                {
                    continue;
                }
                ItemStrip strip = new ItemStrip { Dock = DockStyle.Top, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow, AutoSize = true };
                strip.Show(panel.SubItems);
                // Mono sizes a vertical strip docked at the top to no height, so its height is set here.
                strip.AutoSize = false;
                strip.Height = strip.Padding.Vertical + 2 + strip.Items.Cast<ToolStripItem>().Sum(v => v.GetPreferredSize(Size.Empty).Height + v.Margin.Vertical);
                strip.MouseDown += OnStripMouseDown;
                strip.MouseMove += OnStripMouseMove;
                Button header = new Button { Dock = DockStyle.Top, Text = panel.Text, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
                if (panel.FontBold)
                {
                    header.Font = new Font(Font, FontStyle.Bold);
                }
                header.Click += (s, e) => { strip.Visible = !strip.Visible; ExpandedPanel = panel; };
                Panel group = new Panel { Dock = DockStyle.Top, AutoSize = true, Visible = panel.Visible };
                group.Controls.Add(strip);
                group.Controls.Add(header);
                panel.Group = group;
                Controls.Add(group);
            }
            // the views of the items have moved to the new groups by now
            foreach (Control c in old)
            {
                c.Dispose();
            }
            ResumeLayout(true);
        }

        private void OnStripMouseDown(object sender, MouseEventArgs e)
        {
            mDownItem = ((ToolStrip)sender).GetItemAt(e.Location);
            mDownPoint = e.Location;
        }

        private void OnStripMouseMove(object sender, MouseEventArgs e)
        {
            if (!UseNativeDragDrop || mDownItem == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - mDownPoint.X) < drag.Width && Math.Abs(e.Y - mDownPoint.Y) < drag.Height)
            {
                return;
            }
            BaseItem item = mDownItem.Tag as BaseItem;
            mDownItem = null;
            if (item != null && item.Enabled)
            {
                DoDragDrop(item, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }

    /// <summary>A splitter that collapses or expands its control on a double-click.</summary>
    public class ExpandableSplitter : Splitter
    {
        public Control ExpandableControl { get; set; }

        public eSplitterStyle Style { get; set; }

        /// <summary>
        /// These colour and scheme-part settings are only stored in this stub and are never drawn,
        /// so it paints as a plain Splitter. The library's ExpandableSplitter paints its
        /// background, grip and expand button with them.
        /// </summary>
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (ExpandableControl != null)
            {
                ExpandableControl.Visible = !ExpandableControl.Visible;
            }
            base.OnDoubleClick(e);
        }
    }

    /// <summary>A label.</summary>
    public class LabelX : Label
    {
        public int PaddingTop
        {
            get { return Padding.Top; }
            set { Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom); }
        }
    }

    /// <summary>A button; with sub-items a click opens them as a menu.</summary>
    public class ButtonX : Button, IItemHost
    {
        private readonly ToolTip mTip = new ToolTip();
        private readonly ContextMenuStrip mMenu = new ContextMenuStrip();
        private bool mChecked;

        public ButtonX()
        {
            SubItems = new SubItemsCollection(this, null);
        }

        public SubItemsCollection SubItems { get; private set; }

        public eButtonColor ColorTable { get; set; }

        public eDotNetBarStyle Style { get; set; }

        /// <summary>Text; markup is shown as plain text.</summary>
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = Markup.Strip(value); }
        }

        public string Tooltip
        {
            get { return mTip.GetToolTip(this); }
            set { mTip.SetToolTip(this, value); }
        }

        /// <summary>A checked button is drawn pressed.</summary>
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                mChecked = value;
                FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                BackColor = value ? SystemColors.ControlDark : SystemColors.Control;
            }
        }

        void IItemHost.ItemsChanged()
        {
            ItemStrip.Fill(mMenu.Items, SubItems, true);
        }

        protected override void OnClick(EventArgs e)
        {
            if (SubItems.Count > 0)
            {
                mMenu.Show(this, new Point(0, Height));
            }
            base.OnClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mTip.Dispose();
                mMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A button that picks a colour; the colour is drawn as a strip on its image.</summary>
    public class ColorPickerButton : ButtonX
    {
        private Color mSelectedColor = Color.Empty;
        private Image mImage;

        public Color SelectedColor
        {
            get { return mSelectedColor; }
            set { mSelectedColor = value; base.Image = ColorImage.Draw(mImage, value, SelectedColorImageRectangle); }
        }

        private Rectangle mRect;

        /// <summary>Part of the image that shows the selected colour.</summary>
        public Rectangle SelectedColorImageRectangle
        {
            get { return mRect; }
            set { mRect = value; SelectedColor = mSelectedColor; }
        }

        public new Image Image
        {
            get { return mImage; }
            set { mImage = value; SelectedColor = mSelectedColor; }
        }

        protected override void OnClick(EventArgs e)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = mSelectedColor;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SelectedColor = dlg.Color;
                }
            }
            base.OnClick(e);
        }
    }

    /// <summary>A panel.</summary>
    public class PanelEx : Panel
    {
    }

    /// <summary>A tab control of the File view.</summary>
    public class SuperTabControl : TabControl
    {
    }

    /// <summary>A page of a <see cref="SuperTabControl"/>.</summary>
    public class SuperTabControlPanel : TabPage
    {
    }

    /// <summary>Keeps the colour style chosen for the application.</summary>
    public class StyleManager : Component
    {
        private static eStyle sStyle = eStyle.Office2010Blue;
        private static Color sTint = Color.Empty;

        /// <summary>
        /// This only stores the style and tint, and no control is repainted here. The library's
        /// StyleManager.ChangeStyle restyles the application's DotNetBar controls.
        /// </summary>
        public static void ChangeStyle(eStyle style, Color colorTint)
        {
            sStyle = style;
            sTint = colorTint;
        }

        public eStyle ManagerStyle
        {
            get { return sStyle; }
            set { sStyle = value; }
        }

        public Color ManagerColorTint
        {
            get { return sTint; }
            set { sTint = value; }
        }
    }

    /// <summary>Shows tooltips of items.</summary>
    public class SuperTooltip : Component
    {
        public string LicenseKey { get; set; }

        public bool PositionBelowControl { get; set; }

        public void SetSuperTooltip(BaseItem item, SuperTooltipInfo info)
        {
            item.Tooltip = info == null ? null : info.ToString();
        }
    }

    /// <summary>Texts of a tooltip.</summary>
    public class SuperTooltipInfo
    {
        private readonly string mHeader;
        private readonly string mFooter;
        private readonly string mBody;

        /// <summary>
        /// This stub ignores the two images and the colour, so tooltips show text only. The
        /// library's SuperTooltip can show a body image, a footer image and a tooltip colour.
        /// </summary>
        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            mHeader = headerText;
            mFooter = footerText;
            mBody = bodyText;
        }

        public bool FooterVisible { get; set; } = true;

        public override string ToString()
        {
            string text = mHeader;
            if (!string.IsNullOrEmpty(mBody))
            {
                text += Environment.NewLine + mBody.Trim();
            }
            if (FooterVisible && !string.IsNullOrEmpty(mFooter))
            {
                text += Environment.NewLine + mFooter.Trim();
            }
            return text;
        }
    }

    /// <summary>A command shared by items.</summary>
    public class Command : Component
    {
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A track bar with a text label in front.</summary>
    public class Slider : Control
    {
        private readonly TrackBar mTrack = new TrackBar { Dock = DockStyle.Fill, Maximum = 100, TickStyle = TickStyle.None, AutoSize = false };
        private readonly Label mLabel = new Label { Dock = DockStyle.Left, Width = 60, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };

        public Slider()
        {
            Controls.Add(mTrack);
            Controls.Add(mLabel);
            mTrack.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
        }

        public int LabelWidth
        {
            get { return mLabel.Width; }
            set { mLabel.Width = value; }
        }

        public int Maximum
        {
            get { return mTrack.Maximum; }
            set { mTrack.Maximum = value; }
        }

        public int Value
        {
            get { return mTrack.Value; }
            set { mTrack.Value = Math.Max(mTrack.Minimum, Math.Min(mTrack.Maximum, value)); }
        }

        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            mLabel.Text = Text;
            base.OnTextChanged(e);
        }
    }

    /// <summary>A list view.</summary>
    public class ListViewEx : ListView
    {
        public DevComponents.DotNetBar.ElementStyle Border { get; } = new DevComponents.DotNetBar.ElementStyle();
    }
}
