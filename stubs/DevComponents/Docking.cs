// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Keeps the bars of a window and the dock sites they sit in; saves and loads which tabs are
    /// shown, the selected tabs and the sizes of the dock sites as a small XML file.
    /// </summary>
    public class DotNetBarManager : Component
    {
        /// <summary>Handler of <see cref="PopupItem.PopupOpen"/>.</summary>
        public delegate void PopupOpenEventHandler(object sender, PopupOpenEventArgs e);

        public DotNetBarManager()
        {
            Bars = new BarCollection(this);
        }

        public BarCollection Bars { get; private set; }

        public DockSite LeftDockSite { get; set; }

        public DockSite RightDockSite { get; set; }

        public DockSite BottomDockSite { get; set; }

        /// <summary>Raised by a bar when another of its tabs is selected (sender: the bar).</summary>
        public event DockTabChangeEventHandler DockTabChange;

        /// <summary>Raised when the user closes a bar (sender: the bar); can be cancelled.</summary>
        public event BarClosingEventHandler BarClosing;

        internal void OnDockTabChange(Bar bar, DockTabChangeEventArgs e)
        {
            DockTabChange?.Invoke(bar, e);
        }

        internal void OnBarClosing(Bar bar, BarClosingEventArgs e)
        {
            BarClosing?.Invoke(bar, e);
        }

        /// <summary>Raised when a bar is about to close one of its tabs (sender: the bar); can be cancelled.</summary>
        public event DockTabClosingEventHandler DockTabClosing;

        internal void OnDockTabClosing(Bar bar, DockTabClosingEventArgs e)
        {
            DockTabClosing?.Invoke(bar, e);
        }

        public void RemoveBar(Bar bar)
        {
            Bars.Remove(bar);
            DockSite site = bar.Parent as DockSite;
            if (site != null)
            {
                site.Controls.Remove(bar);
                site.Arrange();
            }
        }

        /// <summary>Writes the layout of the named bars to a file.</summary>
        public void SaveLayout(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Layout");
            doc.AppendChild(root);
            foreach (Bar bar in Bars)
            {
                if (string.IsNullOrEmpty(bar.Name))
                {
                    continue;
                }
                XmlElement eb = doc.CreateElement("Bar");
                eb.SetAttribute("Name", bar.Name);
                eb.SetAttribute("Selected", bar.SelectedDockTab.ToString());
                DockSite site = bar.Parent as DockSite;
                if (site != null)
                {
                    eb.SetAttribute("Width", site.Width.ToString());
                    eb.SetAttribute("Height", site.Height.ToString());
                }
                foreach (BaseItem item in bar.Items)
                {
                    if (string.IsNullOrEmpty(item.Name))
                    {
                        continue;
                    }
                    XmlElement ei = doc.CreateElement("Item");
                    ei.SetAttribute("Name", item.Name);
                    ei.SetAttribute("Visible", item.Visible.ToString());
                    eb.AppendChild(ei);
                }
                root.AppendChild(eb);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            doc.Save(fileName);
        }

        /// <summary>Applies a layout written by <see cref="SaveLayout"/> to the bars known by name.</summary>
        public void LoadLayout(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            foreach (XmlElement eb in doc.DocumentElement.GetElementsByTagName("Bar"))
            {
                Bar bar = Bars[eb.GetAttribute("Name")];
                if (bar == null)
                {
                    continue;
                }
                foreach (XmlElement ei in eb.GetElementsByTagName("Item"))
                {
                    foreach (BaseItem item in bar.Items)
                    {
                        bool visible;
                        if (item.Name == ei.GetAttribute("Name") && bool.TryParse(ei.GetAttribute("Visible"), out visible))
                        {
                            item.Visible = visible;
                        }
                    }
                }
                int value;
                if (int.TryParse(eb.GetAttribute("Selected"), out value) && value >= 0 && value < bar.Items.Count)
                {
                    bar.SelectedDockTab = value;
                }
                DockSite site = bar.Parent as DockSite;
                if (site != null)
                {
                    if (int.TryParse(eb.GetAttribute("Width"), out value) && (site.Dock == DockStyle.Left || site.Dock == DockStyle.Right))
                    {
                        site.Width = value;
                    }
                    if (int.TryParse(eb.GetAttribute("Height"), out value) && (site.Dock == DockStyle.Top || site.Dock == DockStyle.Bottom))
                    {
                        site.Height = value;
                    }
                }
            }
        }
    }

    /// <summary>The bars of a <see cref="DotNetBarManager"/>.</summary>
    public class BarCollection : CollectionBase
    {
        private readonly DotNetBarManager mOwner;

        internal BarCollection(DotNetBarManager owner)
        {
            mOwner = owner;
        }

        /// <summary>The bar with the given name, or null.</summary>
        internal Bar this[string name]
        {
            get
            {
                foreach (Bar bar in List)
                {
                    if (bar.Name == name)
                    {
                        return bar;
                    }
                }
                return null;
            }
        }

        public int Add(Bar bar)
        {
            bar.Owner = mOwner;
            return List.Add(bar);
        }

        /// <summary>Enumerates a copy, so bars can be removed while the collection is walked.</summary>
        public new IEnumerator GetEnumerator()
        {
            return ((ArrayList)InnerList.Clone()).GetEnumerator();
        }

        internal void Remove(Bar bar)
        {
            if (List.Contains(bar))
            {
                List.Remove(bar);
            }
        }
    }

    public delegate void DockTabChangeEventHandler(object sender, DockTabChangeEventArgs e);

    public delegate void BarClosingEventHandler(object sender, BarClosingEventArgs e);

    /// <summary>Arguments of a change of the selected tab of a bar.</summary>
    public class DockTabChangeEventArgs : EventArgs
    {
        public DockTabChangeEventArgs(DockContainerItem oldTab, DockContainerItem newTab)
        {
            OldTab = oldTab;
            NewTab = newTab;
        }

        public DockContainerItem OldTab { get; private set; }

        public DockContainerItem NewTab { get; private set; }
    }

    /// <summary>Arguments of the closing of a bar.</summary>
    public class BarClosingEventArgs : CancelEventArgs
    {
    }

    public delegate void DockTabClosingEventHandler(object sender, DockTabClosingEventArgs e);

    /// <summary>Arguments of the closing of a dock tab.</summary>
    public class DockTabClosingEventArgs : CancelEventArgs
    {
        public DockTabClosingEventArgs(DockContainerItem item)
        {
            DockContainerItem = item;
        }

        public DockContainerItem DockContainerItem { get; private set; }
    }

    /// <summary>An area at an edge (or the middle: Fill = document area) of a window holding bars.</summary>
    public class DockSite : Panel
    {
        private Splitter mSplitter;

        public DocumentDockUIManager GetDocumentUIManager()
        {
            return new DocumentDockUIManager(this);
        }

        internal eDockSide Side
        {
            get
            {
                switch (Dock)
                {
                    case DockStyle.Left:
                        return eDockSide.Left;
                    case DockStyle.Right:
                        return eDockSide.Right;
                    case DockStyle.Top:
                        return eDockSide.Top;
                    case DockStyle.Bottom:
                        return eDockSide.Bottom;
                    case DockStyle.Fill:
                        return eDockSide.Document;
                    default:
                        return eDockSide.None;
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            Arrange();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            Arrange();
        }

        /// <summary>Stacks the shown bars; a side site without shown bars is hidden.</summary>
        internal void Arrange()
        {
            if (Side == eDockSide.Document || Side == eDockSide.None)
            {
                return;
            }
            bool vertical = Side == eDockSide.Left || Side == eDockSide.Right;
            int count = 0;
            foreach (Control c in Controls)
            {
                if (c is Bar && ((Bar)c).Shown)
                {
                    count++;
                }
            }
            if (count > 0 && (vertical ? Width : Height) < 20)
            {
                if (vertical)
                {
                    Width = 200;
                }
                else
                {
                    Height = 150;
                }
            }
            // A hidden site is not laid out, so it is shown first at the size it had when hidden (1 pixel
            // long after a start that left it hidden); Mono unmaps what that squeezes to nothing and, as the
            // size comes back through the window's own event, never maps it again: the bar would stay empty.
            if (count > 0 && !Visible && Parent != null)
            {
                if (vertical)
                {
                    Height = Math.Max(Height, Parent.ClientSize.Height);
                }
                else
                {
                    Width = Math.Max(Width, Parent.ClientSize.Width);
                }
            }
            int i = 0;
            foreach (Control c in Controls)
            {
                Bar bar = c as Bar;
                if (bar == null)
                {
                    continue;
                }
                bar.Visible = bar.Shown;
                if (!bar.Shown)
                {
                    continue;
                }
                i++;
                if (i == count)
                {
                    bar.Dock = DockStyle.Fill;
                }
                else if (vertical)
                {
                    bar.Dock = DockStyle.Top;
                    bar.Height = Height / count;
                }
                else
                {
                    bar.Dock = DockStyle.Left;
                    bar.Width = Width / count;
                }
            }
            Visible = count > 0;
            if (Parent != null)
            {
                if (mSplitter == null)
                {
                    mSplitter = new Splitter { Dock = Dock };
                    Parent.Controls.Add(mSplitter);
                    Parent.Controls.SetChildIndex(mSplitter, Parent.Controls.GetChildIndex(this));
                }
                mSplitter.Visible = Visible;
            }
        }
    }

    /// <summary>Docks bars into a dock site.</summary>
    public class DocumentDockUIManager
    {
        private readonly DockSite mSite;

        internal DocumentDockUIManager(DockSite site)
        {
            mSite = site;
        }

        public void Dock(Bar bar)
        {
            if (mSite.Side == eDockSide.Document)
            {
                bar.Dock = DockStyle.Fill;
            }
            mSite.Controls.Add(bar);
            mSite.Arrange();
        }
    }

    /// <summary>Makes dock tabs visible or hidden.</summary>
    public static class BarUtilities
    {
        public static void SetDockContainerVisible(DockContainerItem item, bool visible)
        {
            item.Visible = visible;
        }
    }

    /// <summary>A panel that a <see cref="DockContainerItem"/> can host.</summary>
    public class PanelDockContainer : Panel
    {
    }

    /// <summary>A dock tab: hosts one control inside a tab of its bar.</summary>
    public class DockContainerItem : BaseItem
    {
        private Control mControl;
        private int mWidth;

        internal readonly TabPage Page = new TabPage();

        public DockContainerItem(string name, string text) : base(name, text)
        {
            Page.Text = text;
        }

        /// <summary>The hosted control; it fills the tab.</summary>
        public Control Control
        {
            get { return mControl; }
            set
            {
                if (mControl != null && mControl.Parent == Page)
                {
                    Page.Controls.Remove(mControl);
                }
                mControl = value;
                if (value != null)
                {
                    Form form = value as Form;
                    if (form != null)
                    {
                        form.TopLevel = false;
                        form.FormBorderStyle = FormBorderStyle.None;
                    }
                    value.Dock = DockStyle.Fill;
                    Page.Controls.Add(value);
                    value.Visible = true;
                }
            }
        }

        public Image Image { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Page.Text = value; }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                if (Host != null)
                {
                    Host.ItemsChanged();
                }
            }
        }

        /// <summary>Selects this tab in its bar.</summary>
        public bool Selected
        {
            get { return Bar != null && Bar.SelectedDockContainerItem == this; }
            set
            {
                if (value && Bar != null)
                {
                    Bar.SelectedDockContainerItem = this;
                }
            }
        }

        /// <summary>Width of the tab; a left or right dock site is made at least this wide.</summary>
        public new int Width
        {
            get { return mWidth; }
            set
            {
                mWidth = value;
                DockSite site = Bar != null ? Bar.Parent as DockSite : null;
                if (site != null && (site.Dock == DockStyle.Left || site.Dock == DockStyle.Right))
                {
                    site.Width = Math.Max(site.Width, value);
                }
            }
        }

        internal Bar Bar
        {
            get { return Host as Bar; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Page.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
