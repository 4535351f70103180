/*
 * Lists the templates of each palette as buttons in a side bar. AddPalette adds one panel per
 * palette and one button per displayed entry, tagging each button with its template. A button's
 * visibility follows the view's active filter. Its enabled state follows what the active brix, or
 * otherwise the document, allows. OnViewSelectionChanged and OnBrixAddedOrDeleted re-run
 * UpdatePaletteItemState, but only for events that concern HostView, so HostView must be set
 * before those handlers can react.
 */
namespace DranoNoDocView
{
    using System;
    using System.Text;
    using DevComponents.DotNetBar;
    using DranoNo.Documents;
    using DranoNo.Platform;
    using DranoNo.Platform.Events;
    using DranoNo.Views;
    using RenvoDor.Model;
    using RenvoDor.Platform;

    /// <summary>
    /// Palette class.
    /// </summary>
    public sealed class Palette : SideBar
    {
        /// <summary>
        /// One tooltip component serves every palette button; AddPalette registers each new button
        /// with it.
        /// </summary>
        private SuperTooltip mTooltip;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="Palette" /> class.
        /// </summary>
        public Palette()
        {
            InitializeComponent();
            Name = "Palette";
            mTooltip = new SuperTooltip();
            mTooltip.LicenseKey = Resources.DotNetBarLicense;
            mTooltip.PositionBelowControl = false;
        }

        /// <summary>
        /// The view whose events drive state updates; while null, OnBrixAddedOrDeleted ignores
        /// every event and UpdatePaletteItemState disables every item.
        /// </summary>
        internal IView HostView { get; set; }

        internal void AddPalette(IPalette palette, IBrixView vw)
        {
            if (palette == null)
            {
                return;
            }
            // With no view, these all stay null, and the enable chain below disables every button.
            IViewFilter viewFilter = null;
            IBrix activeBrix = null;
            IBrixDocument document = null;
            if (vw != null)
            {
                viewFilter = vw.ActiveFilter;
                document = vw.Document as IBrixDocument;
                activeBrix = vw.ActiveBrix;
            }
            SideBarPanelItem sidePanel = new SideBarPanelItem();
            sidePanel.FontBold = true;
            sidePanel.Name = palette.Name;
            sidePanel.Tag = palette;
            sidePanel.Text = palette.Name;
            sidePanel.Description = "Palette";
            sidePanel.Style = eDotNetBarStyle.Office2007;
            if (palette.Entries.Count > 0)
            {
                foreach (IPaletteEntry entry in palette.Entries)
                {
                    // Entries with Display false get no button at all, so later updates can never
                    // show them; the view filter only hides buttons that exist.
                    if (entry.Display)
                    {
                        PaletteItem buttonOne = new PaletteItem(entry.Template.Id);
                        mTooltip.SetSuperTooltip(buttonOne, BuildTooltipInfo(entry.Template));
                        buttonOne.Text = entry.Template.Name;
                        buttonOne.Image = entry.Template.Image;
                        buttonOne.Style = eDotNetBarStyle.Office2007;
                        buttonOne.ButtonStyle = eButtonStyle.ImageAndText;
                        buttonOne.Orientation = eOrientation.Horizontal;
                        buttonOne.ImagePosition = eImagePosition.Left;
                        buttonOne.Tag = entry.Template;
                        buttonOne.Visible = viewFilter == null ? true : viewFilter.BrixVisible(entry.Template.Id);
                        // Enabling is decided in this order: no view disables the button; no
                        // active brix lets the document decide; an active brix decides for itself.
                        // A view whose Document is not an IBrixDocument and that has no active
                        // brix falls through to the final branch and disables the button.
                        if (vw == null && activeBrix == null)
                        {
                            buttonOne.Enabled = false;
                        }
                        else if (activeBrix == null && document != null)
                        {
                            buttonOne.Enabled = document.AllowBrix(entry.Template);
                        }
                        else if (activeBrix != null)
                        {
                            buttonOne.Enabled = activeBrix.AllowBrix(entry.Template);
                        }
                        else
                        {
                            buttonOne.Enabled = false;
                        }
                        sidePanel.SubItems.Add(buttonOne);
                    }
                }
            }

            // The panel is added only after its buttons are in place, and RecalcLayout makes the
            // side bar re-measure to include it.
            this.Panels.Add(sidePanel);
            this.RecalcLayout();
        }

        internal void ClearPalettes()
        {
            // Panels are disposed and then removed; palettes must be added again through
            // AddPalette afterwards.
            foreach (SideBarPanelItem item in this.Panels)
            {
                item.Dispose();
            }
            this.Panels.Clear();
        }

        private SideBarPanelItem PalettePanel(IPalette palette)
        {
            SideBarPanelItem result = null;
            foreach (SideBarPanelItem panel in this.Panels)
            {
                // Matches by palette Id, not by reference, and assumes every panel Tag is an
                // IPalette, as AddPalette sets it; returns null when nothing matches.
                if ((panel.Tag as IPalette).Id == palette.Id)
                {
                    result = panel;
                    break;
                }
            }
            return result;
        }

        internal void OnViewSelectionChanged(object sender, ViewEventArgs e)
        {
            // Selection changes in other views are ignored.
            if (e.View == HostView)
            {
                UpdatePaletteItemState();
            }
        }

        internal void OnBrixAddedOrDeleted(object sender, BrixEventArgs e)
        {
            // Only additions and deletions in the host view's document affect which templates are
            // allowed.
            if (HostView != null && e.Document == HostView.Document)
            {
                UpdatePaletteItemState();
            }
        }

        internal void ResetTemplate(ITemplate oldTempl, ITemplate newTempl)
        {
            foreach (SideBarPanelItem panel in this.Panels)
            {
                foreach (BaseItem item in panel.SubItems)
                {
                    // Compares by reference and replaces only the first matching item in each
                    // panel; the text, image and tooltip keep showing the old template.
                    if (item.Tag as ITemplate == oldTempl)
                    {
                        item.Tag = newTempl;
                        break;
                    }
                }
            }
            return;
        }

        internal void UpdatePaletteItemState()
        {
            IBrixTemplate templ = null;
            IViewFilter filter = null;
            // Only an IBrixView can supply the document and active brix; any other IView type
            // takes the disable-all branch below.
            IBrixView view = HostView as IBrixView;
            if (view != null)
            {
                filter = HostView.ActiveFilter;
            }
            if (view != null)
            {
                IBrixDocument doc = view.Document as IBrixDocument;
                IBrix parentBrix = view.ActiveBrix;
                // If the document is not an IBrixDocument, the method returns and every item keeps
                // its current state.
                if (doc == null)
                    return;
                foreach (SideBarPanelItem panel in this.Panels)
                {
                    int itemCount = 0;
                    foreach (BaseItem item in panel.SubItems)
                    {
                        templ = item.Tag as IBrixTemplate;
                        if (templ != null)
                        {
                            item.Visible = filter == null ? true : filter.BrixVisible(templ.Id);
                            // Uses the same rule as AddPalette: the active brix decides when
                            // present, otherwise the document does.
                            item.Enabled = (parentBrix == null ? doc.AllowBrix(templ) : parentBrix.AllowBrix(templ));
                        }
                        else
                        {
                            item.Visible = true;
                            // Items without a brix template stay visible but disabled, so they
                            // still count toward keeping the panel shown.
                            item.Enabled = false;
                        }
                        if (item.Visible)
                        {
                            // For example, a panel with three buttons, two of them hidden by the
                            // filter, ends with itemCount 1 and stays visible.
                            ++itemCount;
                        }
                    }
                    // Var hide/show the panel based on number of visible BaseItems
                    panel.Visible = itemCount > 0;
                }
            }
            else
            {
                // Without a brix view, items are only disabled; item and panel visibility keep
                // whatever values they had before.
                foreach (SideBarPanelItem panel in this.Panels)
                {
                    foreach (BaseItem item in panel.SubItems)
                    {
                        item.Enabled = false;
                    }
                }
            }
        }

        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ButtonItem buttonItem = sender as ButtonItem;
            if (buttonItem != null && buttonItem.Enabled)
            {
                // A button's Tag may hold either kind of template, so both casts are tried.
                IBrixTemplate brixTempl = buttonItem.Tag as IBrixTemplate;
                IConnectionTemplate connTempl = buttonItem.Tag as IConnectionTemplate;
            }
        }

        /// <summary>
        /// The title is the template name. The body lists Author, Firm and Version lines taken from
        /// the publisher, each only when present. The footer holds the description followed by a
        /// blank line. The footer is shown only when the body has text, so a description without
        /// publisher details does not appear.
        /// </summary>
        private static SuperTooltipInfo BuildTooltipInfo(IBrixTemplate brix)
        {
            // Build tooltip title
            string titleText = brix.Name;

            // Build tooltip body
            StringBuilder bodyText = new StringBuilder();

            // Build tooltip footer
            StringBuilder footerText = new StringBuilder();

            if (brix.Description != null && brix.Description.Length > 0)
            {
                footerText.Append(brix.Description);
                footerText.Append(Environment.NewLine + Environment.NewLine);
            }

            if (brix.Publisher != null)
            {
                if (!String.IsNullOrEmpty(brix.Publisher.Name))
                {
                    bodyText.Append("Author: ");
                    bodyText.Append(brix.Publisher.Name);
                    bodyText.Append(Environment.NewLine);
                }

                if (!String.IsNullOrEmpty(brix.Publisher.Firm))
                {
                    bodyText.Append("Firm: ");
                    bodyText.Append(brix.Publisher.Firm);
                    bodyText.Append(Environment.NewLine);
                }

                if (brix.Publisher.Version != null)
                {
                    bodyText.Append("Version: ");
                    bodyText.Append(brix.Publisher.Version);
                }
            }

            return new SuperTooltipInfo(titleText, bodyText.ToString(), footerText.ToString(), null, null, eTooltipColor.Default)
            {
                FooterVisible = bodyText.Length > 0
            };
        }

        private static SuperTooltipInfo BuildTooltipInfo(IConnectionTemplate conn)
        {
            // Build tooltip title
            string titleText = !String.IsNullOrEmpty(conn.Name) ? conn.Name : "Connector";

            // Build tooltip body
            StringBuilder bodyText = new StringBuilder();

            // Build tooltip footer
            StringBuilder footerText = new StringBuilder();

            if (!String.IsNullOrEmpty(conn.Description))
            {
                footerText.Append(conn.Description);
                footerText.Append(Environment.NewLine);
            }

            return new SuperTooltipInfo(titleText, bodyText.ToString(), footerText.ToString(), null, null, eTooltipColor.Default)
            {
                FooterVisible = bodyText.Length > 0
            };
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only during explicit disposal, then the base side
            // bar cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the side bar fill its parent with no border, in Office 2007 style. It also enables
        /// native drag and drop and routes mouse presses to OnMouseDown.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BorderStyle = eBorderType.None;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Size = new System.Drawing.Size(86, 259);
            this.Style = eDotNetBarStyle.Office2007;
            this.TabStop = false;
            this.UseNativeDragDrop = true;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
            this.ResumeLayout(false);
        }
     }
 }
