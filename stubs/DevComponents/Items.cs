// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A text label.</summary>
    public class LabelItem : BaseItem
    {
        private int mPaddingTop;
        private int mPaddingBottom;

        public LabelItem()
        {
        }

        public LabelItem(string name) : base(name, string.Empty)
        {
        }

        public LabelItem(string name, string text) : base(name, text)
        {
        }

        public int PaddingTop
        {
            get { return mPaddingTop; }
            set { mPaddingTop = value; UpdateView(); }
        }

        public int PaddingBottom
        {
            get { return mPaddingBottom; }
            set { mPaddingBottom = value; UpdateView(); }
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            if (View != null)
            {
                View.Padding = new Padding(0, mPaddingTop, 0, mPaddingBottom);
            }
        }
    }

    /// <summary>A check box (or radio button) item.</summary>
    public class CheckBoxItem : BaseItem
    {
        private CheckState mState = CheckState.Unchecked;
        private eCheckBoxPosition mPosition;
        private eCheckBoxStyle mStyle;
        private CheckBox mBox;

        public CheckBoxItem()
        {
        }

        public CheckBoxItem(string name) : base(name, string.Empty)
        {
        }

        public CheckBoxItem(string name, string text) : base(name, text)
        {
        }

        public bool Checked
        {
            get { return mState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public CheckState CheckState
        {
            get { return mState; }
            set { if (mState != value) { mState = value; UpdateView(); } }
        }

        public eCheckBoxPosition CheckBoxPosition
        {
            get { return mPosition; }
            set { mPosition = value; UpdateView(); }
        }

        public eCheckBoxStyle CheckBoxStyle
        {
            get { return mStyle; }
            set { mStyle = value; UpdateView(); }
        }

        protected override ToolStripItem CreateView(bool inMenu)
        {
            mBox = new Box { AutoSize = true, BackColor = Color.Transparent, UseMnemonic = true };
            mBox.CheckStateChanged += (s, e) => mState = mBox.CheckState;
            // Mono's host does not pass on a click on the box it holds.
            mBox.Click += (s, e) => OnClick(EventArgs.Empty);
            ToolStripControlHost host = new ToolStripControlHost(mBox);
            // The strip takes the box's mnemonic by clicking the host: the box is checked as a click on it would.
            host.Click += (s, e) => mBox.Checked = !mBox.Checked;
            return host;
        }

        /// <summary>Leaves its mnemonic to its strip (Mono's box takes a plain letter, without Alt).</summary>
        private class Box : CheckBox
        {
            protected override bool ProcessMnemonic(char charCode)
            {
                return false;
            }
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            if (mBox == null)
            {
                return;
            }
            mBox.Text = Markup.Strip(Text);
            mBox.CheckState = mState;
            // The radio-button style is shown here as a toggle button, not as the round mark that
            // DotNetBar draws for eCheckBoxStyle.RadioButton.
            mBox.Appearance = mStyle == eCheckBoxStyle.RadioButton ? Appearance.Button : Appearance.Normal;
            switch (mPosition)
            {
                case eCheckBoxPosition.Right:
                    mBox.CheckAlign = ContentAlignment.MiddleRight;
                    break;
                case eCheckBoxPosition.Top:
                    mBox.CheckAlign = ContentAlignment.TopCenter;
                    break;
                case eCheckBoxPosition.Bottom:
                    mBox.CheckAlign = ContentAlignment.BottomCenter;
                    break;
                default:
                    mBox.CheckAlign = ContentAlignment.MiddleLeft;
                    break;
            }
        }
    }

    /// <summary>A text box item.</summary>
    public class TextBoxItem : BaseItem
    {
        private readonly ToolStripTextBox mBox = new ToolStripTextBox();

        public TextBoxItem()
        {
            mBox.KeyUp += (s, e) => KeyUp?.Invoke(this, e);
            mBox.LostFocus += (s, e) => LostFocus?.Invoke(this, e);
        }

        public override string Text
        {
            get { return mBox.Text; }
            set { mBox.Text = value; }
        }

        public int TextBoxWidth
        {
            get { return mBox.Width; }
            set { mBox.Width = value; }
        }

        public int MaxLength
        {
            get { return mBox.MaxLength; }
            set { mBox.MaxLength = value; }
        }

        public event KeyEventHandler KeyUp;

        public event EventHandler LostFocus;

        protected override ToolStripItem CreateView(bool inMenu)
        {
            return mBox;
        }
    }

    /// <summary>A combo box item with an optional caption in front.</summary>
    public class ComboBoxItem : BaseItem
    {
        private readonly ComboBox mCombo = new ComboBox();
        private readonly Label mCaption = new Label { AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
        private bool mFontCombo;

        public ComboBoxItem()
        {
            mCombo.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            mCombo.TextChanged += (s, e) => TextChanged?.Invoke(this, e);
            mCombo.Click += (s, e) => OnClick(e);
        }

        public ComboBoxItem(string name) : this()
        {
            Name = name;
        }

        public ComboBoxItem(string name, string text) : this(name)
        {
            Text = text;
        }

        /// <summary>Lists the installed font families.</summary>
        public bool FontCombo
        {
            get { return mFontCombo; }
            set
            {
                mFontCombo = value;
                if (value && mCombo.Items.Count == 0)
                {
                    using (InstalledFontCollection fonts = new InstalledFontCollection())
                    {
                        foreach (FontFamily family in fonts.Families)
                        {
                            mCombo.Items.Add(family.Name);
                        }
                    }
                }
            }
        }

        public bool AlwaysShowCaption { get; set; }

        public string Caption
        {
            get { return mCaption.Text; }
            set { mCaption.Text = value; }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return mCombo.Items; }
        }

        public int ComboWidth
        {
            get { return mCombo.Width; }
            set { mCombo.Width = value; }
        }

        public object SelectedItem
        {
            get { return mCombo.SelectedItem; }
            set { mCombo.SelectedItem = value; }
        }

        public int SelectedIndex
        {
            get { return mCombo.SelectedIndex; }
            set { mCombo.SelectedIndex = value; }
        }

        public string SelectedText
        {
            get { return mCombo.SelectedItem != null ? mCombo.SelectedItem.ToString() : mCombo.Text; }
        }

        public event EventHandler SelectedIndexChanged;

        public event EventHandler TextChanged;

        protected override ToolStripItem CreateView(bool inMenu)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, BackColor = Color.Transparent, Margin = Padding.Empty };
            mCaption.Visible = AlwaysShowCaption && !string.IsNullOrEmpty(mCaption.Text);
            panel.Controls.Add(mCaption);
            panel.Controls.Add(mCombo);
            return new ToolStripControlHost(panel);
        }
    }

    /// <summary>Hosts a Windows Forms control among the items.</summary>
    public class ControlContainerItem : BaseItem
    {
        private Control mControl;

        public Control Control
        {
            get { return mControl; }
            set { mControl = value; if (Host != null) Host.ItemsChanged(); }
        }

        /// <summary>Whether the control is stretched to the width of the container.</summary>
        public bool Stretch { get; set; }

        protected override ToolStripItem CreateView(bool inMenu)
        {
            // The host keeps the control's own size: Mono sizes an up-down box by a preferred size of its arrows only.
            Control control = mControl ?? new Control();
            control.MinimumSize = control.Size;
            return new ToolStripControlHost(control) { AutoSize = false, Size = control.Size };
        }

        protected override bool ViewFits(ToolStripItem view, bool inMenu)
        {
            return ((ToolStripControlHost)view).Control == mControl;
        }
    }

    /// <summary>Lays its sub-items out in a row or a column.</summary>
    public class ItemContainer : BaseItem
    {
        private readonly ItemStrip mStrip = new ItemStrip { BackColor = Color.Transparent, Dock = DockStyle.None, AutoSize = true };
        private eOrientation mLayout;
        private int mSpacing;

        public ItemContainer()
        {
            BackgroundStyle = new ElementStyle();
            mStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
        }

        public eOrientation LayoutOrientation
        {
            get { return mLayout; }
            set
            {
                mLayout = value;
                // Mono stacks only the first item of a vertical strip; a top-down flow places them all.
                mStrip.LayoutStyle = value == eOrientation.Vertical
                    ? ToolStripLayoutStyle.Flow
                    : ToolStripLayoutStyle.HorizontalStackWithOverflow;
                if (value == eOrientation.Vertical)
                {
                    ((FlowLayoutSettings)mStrip.LayoutSettings).FlowDirection = FlowDirection.TopDown;
                }
            }
        }

        /// <summary>
        /// Nothing in this class lays the sub-items out by this value, whereas DotNetBar places
        /// them at the top, middle or bottom of the row.
        /// </summary>
        public eVerticalItemsAlignment VerticalItemAlignment { get; set; }

        /// <summary>Space between the sub-items.</summary>
        public int ItemSpacing
        {
            get { return mSpacing; }
            set { mSpacing = value; ItemsChangedCore(); }
        }

        public ElementStyle BackgroundStyle { get; private set; }

        internal ItemStrip Strip
        {
            get { return mStrip; }
        }

        protected override ToolStripItem CreateView(bool inMenu)
        {
            ItemsChangedCore();
            return new ToolStripControlHost(mStrip) { Margin = new Padding(0, 0, BackgroundStyle.PaddingRight, 0) };
        }

        internal override void OnSubItemsChanged()
        {
            ItemsChangedCore();
            if (Host != null)
            {
                Host.ItemsChanged();
            }
        }

        private void ItemsChangedCore()
        {
            mStrip.Show(SubItems);
            foreach (ToolStripItem view in mStrip.Items)
            {
                view.Margin = new Padding(0, 0, mSpacing, mSpacing);
            }
            if (mStrip.AutoSize)
            {
                // Mono fits a hosted strip into its host (empty while hidden) and never grows it back
                mStrip.MinimumSize = Size.Empty;
                mStrip.MinimumSize = mStrip.ItemsSize();
            }
        }
    }

    /// <summary>A container of fixed size for a gallery of items.</summary>
    public class GalleryContainer : ItemContainer
    {
        private Size mDefaultSize = new Size(200, 60);

        public Size DefaultSize
        {
            get { return mDefaultSize; }
            set { mDefaultSize = value; Strip.AutoSize = false; Strip.MinimumSize = value; Strip.Size = value; }
        }

        /// <summary>
        /// The flag is only kept, and GalleryPopupClose is declared here but never raised. This
        /// stub opens no popup for the gallery, unlike DotNetBar, which can show the gallery's
        /// items in a popup and raises the event when it closes.
        /// </summary>
        public bool EnableGalleryPopup { get; set; }

        public event EventHandler GalleryPopupClose;
    }

    /// <summary>A row of items where some are docked to a side and the last one fills the rest.</summary>
    public class ItemDockContainer : BaseItem
    {
        private readonly ItemStrip mStrip = new ItemStrip { BackColor = Color.Transparent, Dock = DockStyle.None, AutoSize = true };

        public bool LastChildFill { get; set; }

        /// <summary>Docks a sub-item to a side of the row.</summary>
        public static void SetDock(BaseItem item, eItemDock dock)
        {
            item.ItemDock = dock;
            if (item.Host != null)
            {
                item.Host.ItemsChanged();
            }
        }

        protected override ToolStripItem CreateView(bool inMenu)
        {
            ShowItems();
            return new ToolStripControlHost(mStrip);
        }

        /// <summary>Shows the sub-items; the row keeps their height and takes the width it is given.</summary>
        private void ShowItems()
        {
            mStrip.AutoSize = true;
            mStrip.MinimumSize = Size.Empty;
            mStrip.Show(SubItems);
            int height = mStrip.ItemsSize().Height;
            mStrip.AutoSize = false;
            mStrip.MinimumSize = new Size(0, height);
            mStrip.Height = height;
        }

        internal override void OnSubItemsChanged()
        {
            ShowItems();
            if (Host != null)
            {
                Host.ItemsChanged();
            }
        }
    }

    /// <summary>A group of items in a <see cref="SideBar"/>.</summary>
    public class SideBarPanelItem : BaseItem
    {
        internal Control Group;

        public bool FontBold { get; set; }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                if (Group != null)
                {
                    Group.Visible = value;
                }
            }
        }

        internal override void OnSubItemsChanged()
        {
            if (Host != null)
            {
                Host.ItemsChanged();
            }
        }
    }
}
