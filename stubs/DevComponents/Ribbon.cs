// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Main window with a ribbon.</summary>
    public class Office2007RibbonForm : Form
    {
    }

    /// <summary>A dialog window.</summary>
    public class Office2007Form : Form
    {
    }

    /// <summary>
    /// The ribbon: a row of tab headers (its Items) above the panel of the selected tab. The tab
    /// panels are child controls of the ribbon.
    /// </summary>
    public class RibbonControl : Control, IItemHost
    {
        private readonly ItemStrip mHeader = new ItemStrip { Dock = DockStyle.Top };
        private RibbonTabItem mSelected;

        public RibbonControl()
        {
            Items = new SubItemsCollection(this, null);
            Dock = DockStyle.Top;
            Height = 130;
            Controls.Add(mHeader);
        }

        public SubItemsCollection Items { get; private set; }

        /// <summary>Layout of the quick access toolbar, kept between sessions.</summary>
        public string QatLayout { get; set; }

        public RibbonTabItem SelectedRibbonTabItem
        {
            get { return mSelected; }
            set
            {
                mSelected = value;
                foreach (BaseItem item in Items)
                {
                    RibbonTabItem tab = item as RibbonTabItem;
                    if (tab != null && tab != value && tab.Checked)
                    {
                        tab.Checked = false;
                    }
                }
                if (value != null && !value.Checked)
                {
                    value.Checked = true;
                }
                ShowSelected();
            }
        }

        public void SelectFirstVisibleRibbonTab()
        {
            foreach (BaseItem item in Items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null && tab.Visible)
                {
                    SelectedRibbonTabItem = tab;
                    return;
                }
            }
        }

        public void RecalcLayout()
        {
            ShowSelected();
            PerformLayout();
        }

        /// <summary>Makes a tab (without panel) and inserts it into Items at the given position.</summary>
        public RibbonTabItem CreateRibbonTab(string text, string name, int insertPosition)
        {
            RibbonTabItem tab = new RibbonTabItem { Name = name, Text = text };
            if (insertPosition < 0 || insertPosition > Items.Count)
            {
                insertPosition = Items.Count;
            }
            Items.Insert(insertPosition, tab);
            return tab;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != mHeader)
            {
                // the header docks first, so it stays on top of the panels
                mHeader.SendToBack();
                ShowSelected();
            }
        }

        void IItemHost.ItemsChanged()
        {
            mHeader.Show(Items);
            if (mSelected != null && !Items.Contains(mSelected))
            {
                mSelected = null;
            }
            ShowSelected();
        }

        /// <summary>Shows the panel of the selected tab, hides the others.</summary>
        internal void ShowSelected()
        {
            if (mSelected != null && !mSelected.Visible)
            {
                mSelected = null;
            }
            foreach (BaseItem item in Items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null && tab.Panel != null)
                {
                    if (tab == mSelected && tab.Panel.Parent != this)
                    {
                        Controls.Add(tab.Panel);
                    }
                    tab.Panel.Visible = tab == mSelected;
                    if (tab == mSelected)
                    {
                        tab.Panel.BringToFront();
                    }
                }
            }
        }
    }

    /// <summary>The panel of a ribbon tab; holds ribbon bars side by side.</summary>
    public class RibbonPanel : Panel
    {
        /// <summary>
        /// This stub only stores the style and draws the panel as a plain Panel, while in DotNetBar
        /// this property sets the panel's colour scheme.
        /// </summary>
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
    }

    /// <summary>A captioned group of items on a ribbon panel.</summary>
    public class RibbonBar : Control, IItemHost
    {
        private readonly ItemStrip mStrip = new ItemStrip { Dock = DockStyle.Fill, BackColor = Color.Transparent };
        private readonly Label mCaption = new Label { Dock = DockStyle.Bottom, Height = 16, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button mLauncher = new Button { Dock = DockStyle.Right, Width = 16, Text = "↘", FlatStyle = FlatStyle.Flat, Visible = false };
        private eOrientation mLayout;

        public RibbonBar()
        {
            Items = new SubItemsCollection(this, null);
            Dock = DockStyle.Left;
            Width = 100;
            mCaption.Controls.Add(mLauncher);
            mLauncher.Click += (s, e) => LaunchDialog?.Invoke(this, e);
            Controls.Add(mStrip);
            Controls.Add(mCaption);
        }

        public SubItemsCollection Items { get; private set; }

        public string LicenseKey { get; set; }

        /// <summary>
        /// ResizeItemsToFit, ItemSpacing, HorizontalItemAlignment, VerticalItemAlignment and
        /// ImageSize are only stored in this stub, and its layout reads none of them, while in
        /// DotNetBar they change how the bar sizes and places its items.
        /// </summary>
        public bool ResizeItemsToFit { get; set; }

        public bool CanCustomize { get; set; }

        public int ItemSpacing { get; set; }

        public eOrientation LayoutOrientation
        {
            get { return mLayout; }
            set
            {
                mLayout = value;
                // Vertical items fill a column, then the next one.
                mStrip.LayoutStyle = value == eOrientation.Vertical
                    ? ToolStripLayoutStyle.Flow
                    : ToolStripLayoutStyle.HorizontalStackWithOverflow;
                if (value == eOrientation.Vertical)
                {
                    ((FlowLayoutSettings)mStrip.LayoutSettings).FlowDirection = FlowDirection.TopDown;
                }
            }
        }

        public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }

        public eVerticalItemsAlignment VerticalItemAlignment { get; set; }

        public eBarImageSize ImageSize { get; set; }

        public bool DialogLauncherVisible
        {
            get { return mLauncher.Visible; }
            set { mLauncher.Visible = value; }
        }

        /// <summary>Raised by the dialog launcher button in the caption.</summary>
        public event EventHandler LaunchDialog;

        protected override void OnTextChanged(EventArgs e)
        {
            mCaption.Text = Text;
            base.OnTextChanged(e);
        }

        public void RecalcLayout()
        {
            Width = Math.Max(mLayout == eOrientation.Vertical ? ColumnsWidth() : mStrip.GetPreferredSize(Size.Empty).Width, TextRenderer.MeasureText(Text, Font).Width + 24) + 6;
            PerformLayout();
        }

        /// <summary>The width of the columns the vertical items need at the bar's height.</summary>
        private int ColumnsWidth()
        {
            int room = Math.Max(1, Height - mCaption.Height - mStrip.Padding.Vertical), width = mStrip.Padding.Horizontal, column = 0, used = 0;
            foreach (ToolStripItem view in mStrip.Items)
            {
                Size size = view.GetPreferredSize(Size.Empty) + view.Margin.Size;
                if (used > 0 && used + size.Height > room)
                {
                    width += column;
                    column = used = 0;
                }
                used += size.Height;
                column = Math.Max(column, size.Width);
            }
            return width + column;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (mLayout == eOrientation.Vertical && Width != ColumnsWidth() + 6)
            {
                RecalcLayout();
            }
        }

        void IItemHost.ItemsChanged()
        {
            mStrip.Show(Items);
            RecalcLayout();
        }
    }
}
