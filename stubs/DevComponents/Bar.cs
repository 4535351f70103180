// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A bar: a tool bar showing its items in a row, or - when it holds
    /// <see cref="DockContainerItem"/>s - a dock bar showing one tab per shown item.
    /// </summary>
    public class Bar : Control, ISupportInitialize, IItemHost
    {
        private readonly ItemStrip mStrip = new ItemStrip { Dock = DockStyle.Fill };
        private readonly TabControl mTabs = new TabControl { Dock = DockStyle.Fill };
        private readonly Panel mCaption = new Panel { Dock = DockStyle.Top, Height = 20 };
        private readonly Label mCaptionText = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Button mClose = new Button { Dock = DockStyle.Right, Width = 20, Text = "x", FlatStyle = FlatStyle.Flat };
        private DockContainerItem mSelected;
        private bool mTabMode;
        private bool mUpdating;
        private bool mCanHide = true;
        private eGrabHandleStyle mGrabHandle;

        internal DotNetBarManager Owner;

        public Bar()
        {
            Items = new SubItemsCollection(this, null);
            Size = new Size(200, 100);
            mCaption.Controls.Add(mCaptionText);
            mCaption.Controls.Add(mClose);
            mCaption.Visible = false;
            mClose.Click += (s, e) => CloseBar();
            mTabs.SelectedIndexChanged += (s, e) => OnTabSelected();
            mTabs.MouseUp += OnTabsMouseUp;
            Controls.Add(mStrip);
        }

        public Bar(string text) : this()
        {
            Text = text;
        }

        public SubItemsCollection Items { get; private set; }

        /// <summary>
        /// Stored only. Whatever style is set, the bar keeps the look of a plain Windows Forms tool
        /// strip or tab control.
        /// </summary>
        public eDotNetBarStyle Style { get; set; }
        public bool AutoCreateCaptionMenu { get; set; }
        /// <summary>The caption follows the text of the selected tab.</summary>
        public bool AutoSyncBarCaption { get; set; }
        /// <summary>
        /// Stored only, like the CanDock, CanUndock and AutoHideAnimationTime flags below. In this
        /// stub the user cannot drag, undock, float or auto-hide a bar. In DotNetBar these flags
        /// govern those actions.
        /// </summary>
        public bool CanAutoHide { get; set; }
        public bool CanCustomize { get; set; }
        public bool CanDockBottom { get; set; }
        public bool CanDockLeft { get; set; }
        public bool CanDockRight { get; set; }
        public bool CanDockTop { get; set; }
        public bool CanDockTab { get; set; }
        /// <summary>
        /// Stored only. Tabs cannot be dragged into a new order here, unlike in DotNetBar, where
        /// this setting allows it.
        /// </summary>
        public bool CanReorderTabs { get; set; }
        public bool CanUndock { get; set; }
        public bool Stretch { get; set; }
        public eLayoutType LayoutType { get; set; }
        /// <summary>
        /// Stored only. The tab control keeps its tabs at its default place along the top.
        /// DotNetBar places dock tabs on the side given here.
        /// </summary>
        public eTabStripAlignment DockTabAlignment { get; set; }
        public int AutoHideAnimationTime { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }

        /// <summary>Whether the caption has a close button.</summary>
        public bool CanHide
        {
            get { return mCanHide; }
            set { mCanHide = value; mClose.Visible = value; }
        }

        /// <summary>Caption shows a title bar with the bar's text above the tabs.</summary>
        public eGrabHandleStyle GrabHandleStyle
        {
            get { return mGrabHandle; }
            set { mGrabHandle = value; ItemsChangedCore(); }
        }

        /// <summary>The side of the window the bar is docked at (from its dock site).</summary>
        public eDockSide DockSide
        {
            get
            {
                DockSite site = Parent as DockSite;
                return site != null ? site.Side : eDockSide.None;
            }
        }

        /// <summary>Index in Items of the selected tab; -1 when none.</summary>
        public int SelectedDockTab
        {
            get { return mSelected != null ? Items.IndexOf(mSelected) : -1; }
            set { SelectedDockContainerItem = value >= 0 && value < Items.Count ? Items[value] as DockContainerItem : null; }
        }

        public DockContainerItem SelectedDockContainerItem
        {
            get { return mSelected; }
            set
            {
                if (value != null && Items.Contains(value) && mTabs.TabPages.Contains(value.Page))
                {
                    mTabs.SelectedTab = value.Page;
                    OnTabSelected();
                }
            }
        }

        public int VisibleItemCount
        {
            get
            {
                int count = 0;
                foreach (BaseItem item in Items)
                {
                    if (item.Visible)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>Whether a dock bar has a shown tab (a tool bar always counts as shown).</summary>
        internal bool Shown
        {
            get { return !mTabMode || VisibleItemCount > 0; }
        }

        /// <summary>Closes a tab: it is taken out of the bar unless a DockTabClosing handler cancels.</summary>
        public void CloseDockTab(DockContainerItem item)
        {
            DockTabClosingEventArgs e = new DockTabClosingEventArgs(item);
            if (Owner != null)
            {
                Owner.OnDockTabClosing(this, e);
            }
            if (!e.Cancel)
            {
                Items.Remove(item);
            }
        }

        public void RecalcLayout()
        {
            ItemsChangedCore();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            mCaptionText.Text = Text;
            base.OnTextChanged(e);
        }

        /// <summary>Disposes the items too: a hidden tab's page is out of the tab control, so its control would be left to the finalizer.</summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                foreach (BaseItem item in Items)
                {
                    item.Dispose();
                }
            }
        }

        void IItemHost.ItemsChanged()
        {
            ItemsChangedCore();
        }

        private void ItemsChangedCore()
        {
            bool tabs = LayoutType == eLayoutType.DockContainer;
            foreach (BaseItem item in Items)
            {
                tabs |= item is DockContainerItem;
            }
            mUpdating = true;
            SuspendLayout();
            if (tabs != mTabMode)
            {
                mTabMode = tabs;
                Controls.Remove(tabs ? (Control)mStrip : mTabs);
                Controls.Add(tabs ? (Control)mTabs : mStrip);
                Controls.Add(mCaption);
            }
            mCaption.Visible = tabs && mGrabHandle == eGrabHandleStyle.Caption;
            if (tabs)
            {
                DockContainerItem selected = mSelected;
                // pages are only added or taken out where needed, so hosted controls stay put
                List<TabPage> want = new List<TabPage>();
                foreach (BaseItem item in Items)
                {
                    DockContainerItem dock = item as DockContainerItem;
                    if (dock != null && dock.Visible)
                    {
                        want.Add(dock.Page);
                    }
                }
                for (int i = mTabs.TabPages.Count - 1; i >= 0; i--)
                {
                    if (!want.Contains(mTabs.TabPages[i]))
                    {
                        mTabs.TabPages.RemoveAt(i);
                    }
                }
                for (int i = 0; i < want.Count; i++)
                {
                    if (i >= mTabs.TabPages.Count || mTabs.TabPages[i] != want[i])
                    {
                        mTabs.TabPages.Remove(want[i]);
                        mTabs.TabPages.Insert(i, want[i]);
                    }
                }
                if (selected != null && mTabs.TabPages.Contains(selected.Page))
                {
                    mTabs.SelectedTab = selected.Page;
                }
            }
            else
            {
                mStrip.Show(Items);
            }
            ResumeLayout(true);
            mUpdating = false;
            OnTabSelected();
            DockSite site = Parent as DockSite;
            if (site != null)
            {
                site.Arrange();
            }
        }

        private void OnTabSelected()
        {
            if (mUpdating || !mTabMode)
            {
                return;
            }
            DockContainerItem old = mSelected;
            mSelected = null;
            foreach (BaseItem item in Items)
            {
                DockContainerItem dock = item as DockContainerItem;
                if (dock != null && dock.Page == mTabs.SelectedTab)
                {
                    mSelected = dock;
                }
            }
            if (old != mSelected)
            {
                if (AutoSyncBarCaption && mSelected != null)
                {
                    Text = mSelected.Text;
                }
                if (Owner != null)
                {
                    Owner.OnDockTabChange(this, new DockTabChangeEventArgs(old, mSelected));
                }
            }
        }

        /// <summary>
        /// In the document area a tab is closed by a middle click or its context menu: the manager
        /// is asked first, then the tab is taken out.
        /// </summary>
        private void OnTabsMouseUp(object sender, MouseEventArgs e)
        {
            if (DockSide != eDockSide.Document || (e.Button != MouseButtons.Middle && e.Button != MouseButtons.Right))
            {
                return;
            }
            for (int i = 0; i < mTabs.TabCount; i++)
            {
                if (!mTabs.GetTabRect(i).Contains(e.Location))
                {
                    continue;
                }
                DockContainerItem item = null;
                foreach (BaseItem b in Items)
                {
                    if (b is DockContainerItem && ((DockContainerItem)b).Page == mTabs.TabPages[i])
                    {
                        item = (DockContainerItem)b;
                    }
                }
                if (item == null)
                {
                    return;
                }
                if (e.Button == MouseButtons.Middle)
                {
                    CloseTab(item);
                }
                else
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    menu.Items.Add("Close", null, (s, a) => CloseTab(item));
                    menu.Show(mTabs, e.Location);
                }
                return;
            }
        }

        private void CloseTab(DockContainerItem item)
        {
            CloseDockTab(item);
        }

        /// <summary>The close button: asks the manager, then hides the shown tabs.</summary>
        private void CloseBar()
        {
            BarClosingEventArgs e = new BarClosingEventArgs();
            if (Owner != null)
            {
                Owner.OnBarClosing(this, e);
            }
            if (e.Cancel)
            {
                return;
            }
            foreach (BaseItem item in Items)
            {
                item.Visible = false;
            }
        }
    }
}
