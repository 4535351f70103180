// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Base of all bar items. An item is shown through a Windows Forms <see cref="ToolStripItem"/>
    /// that is made on first use; its events are raised from that view.
    /// </summary>
    public class BaseItem : Component, IItemHost
    {
        private string mText = string.Empty;
        private bool mVisible = true;
        private bool mEnabled = true;
        private bool mBeginGroup;
        private string mTooltip;
        private int mWidth;
        private ToolStripItem mView;
        private bool mViewInMenu;
        private bool mOpening;

        internal IItemHost Host;
        internal eItemDock ItemDock = eItemDock.Left;

        public BaseItem()
        {
            SubItems = new SubItemsCollection(this, this);
        }

        public BaseItem(string name, string text) : this()
        {
            Name = name;
            mText = text ?? string.Empty;
        }

        public string Name { get; set; }

        /// <summary>Text; a simple markup (&lt;br/&gt;, &lt;font&gt;, &lt;a&gt;...) is shown as plain text.</summary>
        public virtual string Text
        {
            get { return mText; }
            set { if (mText != (value ?? string.Empty)) { mText = value ?? string.Empty; UpdateView(); } }
        }

        public object Tag { get; set; }

        public virtual bool Visible
        {
            get { return mVisible; }
            set { if (mVisible != value) { mVisible = value; UpdateView(); } }
        }

        public virtual bool Enabled
        {
            get { return mEnabled; }
            set { if (mEnabled != value) { mEnabled = value; UpdateView(); } }
        }

        /// <summary>Puts a separator before the item.</summary>
        public bool BeginGroup
        {
            get { return mBeginGroup; }
            set { mBeginGroup = value; if (Host != null) Host.ItemsChanged(); }
        }

        public bool CanCustomize { get; set; }

        /// <summary>Whether the item's popup is open.</summary>
        public virtual bool Expanded
        {
            get
            {
                ToolStripDropDownItem dd = mView as ToolStripDropDownItem;
                return dd != null && dd.DropDown.Visible;
            }
            set
            {
                ToolStripDropDownItem dd = mView as ToolStripDropDownItem;
                if (dd == null)
                {
                    return;
                }
                if (value)
                {
                    dd.ShowDropDown();
                }
                else
                {
                    dd.HideDropDown();
                }
            }
        }

        public string Tooltip
        {
            get { return mTooltip; }
            set { if (mTooltip != value) { mTooltip = value; UpdateView(); } }
        }

        public eDotNetBarStyle Style { get; set; }

        /// <summary>Fixed width; 0 sizes the item to its content.</summary>
        public int Width
        {
            get { return mWidth; }
            set { if (mWidth != value) { mWidth = value; UpdateView(); } }
        }

        public eOrientation Orientation { get; set; }

        public string Description { get; set; }

        public BaseItem Parent { get; internal set; }

        public SubItemsCollection SubItems { get; private set; }

        public event EventHandler Click;
        public event EventHandler DoubleClick;

        public void RecalcSize()
        {
            if (mView != null && mView.Owner != null)
            {
                mView.Owner.PerformLayout();
            }
        }

        public void Refresh()
        {
            if (mView != null)
            {
                mView.Invalidate();
            }
        }

        /// <summary>Raises Click.</summary>
        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        /// <summary>The view of the item, made or re-made for a tool strip or a drop-down menu.</summary>
        internal ToolStripItem GetView(bool inMenu)
        {
            if (mView == null || mViewInMenu != inMenu || !ViewFits(mView, inMenu))
            {
                if (mView != null && mView.Owner != null)
                {
                    // dropped, not disposed: a hosted control stays usable
                    mView.Owner.Items.Remove(mView);
                }
                mViewInMenu = inMenu;
                mView = CreateView(inMenu);
                // disposed with its strip or its item; a finalizer would run after the window system shut down
                GC.SuppressFinalize(mView);
                mView.Tag = this;
                mView.Click += (s, e) => OnClick(EventArgs.Empty);
                mView.DoubleClickEnabled = true;
                mView.DoubleClick += (s, e) => DoubleClick?.Invoke(this, EventArgs.Empty);
                ToolStripDropDownItem dd = mView as ToolStripDropDownItem;
                if (dd != null)
                {
                    dd.DropDownOpening += (s, e) =>
                    {
                        // The opening view stays while a popup handler rebuilds the sub-items: a new one would leave it without a strip to drop down from.
                        mOpening = true;
                        try
                        {
                            OnPopupOpening();
                        }
                        finally
                        {
                            mOpening = false;
                        }
                    };
                }
            }
            UpdateView();
            FillDropDown();
            return mView;
        }

        internal ToolStripItem View
        {
            get { return mView; }
        }

        /// <summary>Makes the Windows Forms item that shows this item.</summary>
        protected virtual ToolStripItem CreateView(bool inMenu)
        {
            return new ToolStripLabel();
        }

        /// <summary>Whether the current view still suits the item (e.g. after sub-items were added).</summary>
        protected virtual bool ViewFits(ToolStripItem view, bool inMenu)
        {
            return true;
        }

        internal virtual void OnPopupOpening()
        {
        }

        /// <summary>
        /// Copies the item's state onto its view. The setters call it only on a change, so
        /// state written on every idle pass does not repaint the bars.
        /// </summary>
        protected virtual void UpdateView()
        {
            if (mView == null)
            {
                return;
            }
            if (!(mView is ToolStripControlHost))
            {
                mView.Text = Markup.Strip(mText);
            }
            if (mView.Available != mVisible)
            {
                // An item shown again takes its place in its strip (Mono's strip keeps it hidden until laid out).
                mView.Available = mVisible;
                mView.Owner?.PerformLayout();
            }
            mView.Enabled = mEnabled;
            mView.ToolTipText = mTooltip;
            if (mWidth > 0)
            {
                mView.AutoSize = false;
                mView.Width = mWidth;
            }
            mView.Alignment = ItemDock == eItemDock.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }

        private void FillDropDown()
        {
            ToolStripDropDownItem dd = mView as ToolStripDropDownItem;
            if (dd != null)
            {
                ItemStrip.Fill(dd.DropDownItems, SubItems, true);
            }
        }

        void IItemHost.ItemsChanged()
        {
            OnSubItemsChanged();
        }

        /// <summary>Called when sub-items were added or removed.</summary>
        internal virtual void OnSubItemsChanged()
        {
            if (mView == null)
            {
                return;
            }
            if (!mOpening && !ViewFits(mView, mViewInMenu))
            {
                if (Host != null)
                {
                    Host.ItemsChanged();
                }
                return;
            }
            FillDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mView != null)
            {
                mView.Dispose();
                mView = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Something that shows a collection of items and rebuilds when it changes.</summary>
    internal interface IItemHost
    {
        void ItemsChanged();
    }

    /// <summary>Ordered collection of items of a bar, panel or parent item.</summary>
    public class SubItemsCollection : CollectionBase
    {
        private readonly IItemHost mHost;
        private readonly BaseItem mParent;

        internal SubItemsCollection(IItemHost host, BaseItem parent)
        {
            mHost = host;
            mParent = parent;
        }

        public BaseItem this[int index]
        {
            get { return (BaseItem)List[index]; }
        }

        public int Add(BaseItem item)
        {
            return List.Add(item);
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                List.Add(item);
            }
        }

        public void Insert(int index, BaseItem item)
        {
            List.Insert(index, item);
        }

        public void Remove(BaseItem item)
        {
            if (List.Contains(item))
            {
                List.Remove(item);
            }
        }

        public bool Contains(BaseItem item)
        {
            return List.Contains(item);
        }

        /// <summary>Enumerates a copy, so items can be removed while the collection is walked.</summary>
        public new IEnumerator GetEnumerator()
        {
            return ((ArrayList)InnerList.Clone()).GetEnumerator();
        }

        public int IndexOf(BaseItem item)
        {
            return List.IndexOf(item);
        }

        protected override void OnValidate(object value)
        {
            if (!(value is BaseItem))
            {
                throw new ArgumentException("Only items can be added.");
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            BaseItem item = (BaseItem)value;
            item.Parent = mParent;
            item.Host = mHost;
            mHost.ItemsChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            BaseItem item = (BaseItem)value;
            if (item.Host == mHost)
            {
                item.Host = null;
                item.Parent = null;
            }
            mHost.ItemsChanged();
        }

        protected override void OnClear()
        {
            foreach (BaseItem item in InnerList)
            {
                if (item.Host == mHost)
                {
                    item.Host = null;
                    item.Parent = null;
                }
            }
        }

        protected override void OnClearComplete()
        {
            mHost.ItemsChanged();
        }
    }

    /// <summary>Tool strip that shows a collection of items.</summary>
    internal class ItemStrip : ToolStrip
    {
        public ItemStrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            CanOverflow = false;
        }

        /// <summary>Takes a mnemonic only with Alt, as a DotNetBar bar does (Mono's strip takes a plain letter too).</summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            return (ModifierKeys & Keys.Alt) == Keys.Alt && base.ProcessMnemonic(charCode);
        }

        /// <summary>Fills a strip's item list with the views of the items, separating groups.</summary>
        internal static void Fill(ToolStripItemCollection target, SubItemsCollection items, bool inMenu)
        {
            List<ToolStripItem> views = items.Cast<BaseItem>().Select(i => i.GetView(inMenu)).ToList();
            // Unchanged menu items stay: Mono loses a control hosted in a menu that is taken out and
            // put back.
            if (inMenu && views.SequenceEqual(target.Cast<ToolStripItem>().Where(v => !(v is ToolStripSeparator))))
            {
                return;
            }
            target.Clear();
            for (int i = 0; i < views.Count; i++)
            {
                if (items[i].BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                ToolStripItem view = views[i];
                // Mono leaves a moved view in its old strip too, which then disposes it with itself.
                if (view.Owner != null && view.Owner.Items != target)
                {
                    view.Owner.Items.Remove(view);
                }
                target.Add(view);
            }
        }

        internal void Show(SubItemsCollection items)
        {
            SuspendLayout();
            Fill(Items, items, false);
            ResumeLayout(true);
        }

        /// <summary>Size that shows all items (Mono gives a horizontal strip a fixed height).</summary>
        internal Size ItemsSize()
        {
            Size size = GetPreferredSize(Size.Empty);
            foreach (ToolStripItem view in Items)
            {
                if (view.Available)
                {
                    size.Height = Math.Max(size.Height, view.GetPreferredSize(Size.Empty).Height + view.Margin.Vertical + Padding.Vertical);
                }
            }
            return size;
        }
    }

    /// <summary>Turns item text markup into plain text.</summary>
    internal static class Markup
    {
        private static readonly Regex Break = new Regex(@"<br\s*/?>", RegexOptions.IgnoreCase);
        private static readonly Regex Tag = new Regex(@"<[^>]*>");

        internal static string Strip(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return Tag.Replace(Break.Replace(text, "\n"), string.Empty);
        }
    }

    /// <summary>Appearance values of an element; kept, not drawn.</summary>
    public class ElementStyle
    {
        public string Name { get; set; }

        public Color TextColor { get; set; }

        public int PaddingRight { get; set; }

        public string Class { get; set; }
    }
}
