/*
 * Frames one IView inside a child form. The view fills the first panel of a split container, and a
 * collapsible palette docks on the left. A navigation bar across the top shows breadcrumbs for the
 * drill-down path and the filter state, and the second panel holds an embedded help browser.
 * Assigning View drives the rest: it tears down the old view's palette subscriptions and controls,
 * hosts the new view, then rebuilds palettes and breadcrumbs. Breadcrumb clicks come back through
 * OnChangeLevel, which activates this frame in the hosting app and moves the brix view to the
 * chosen level.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using DranoNo;
using DranoNo.Platform.Events;
using DranoNo.Views;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;

namespace DranoNoDocView
{
    public sealed class ViewFrame : Form
    {
        private IView mView;                //-- view this frame serves as UI
        /// <summary>
        /// True while the handlers attached by BuildPalettes are subscribed; it prevents both
        /// double subscription and double removal.
        /// </summary>
        private bool mEventsSet;
        /// <summary>
        /// Active context last read from a brix view's document, used to leave out palettes that do
        /// not support it; it is kept unchanged when the view is not a brix view.
        /// </summary>
        private string mContext;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Bar mNavBar;
        private DevComponents.DotNetBar.LabelX lblFilter;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private SplitContainer splitContainer1;
        private Palette palette1;
        private DevComponents.DotNetBar.ExpandableSplitter expandableSplitter1;

        //-- construction
        public ViewFrame(IDranoNoAppUI parentApp)
        {
            ParentApp = parentApp;
            InitializeComponent();

            // Clearing TopLevel lets this form be placed inside another container as a child
            // control.
            TopLevel = false;
        }

        public void BrixManager_TemplateRegistered(object sender, TemplateEventArgs e)
        {
            if (palette1 != null)
            {
                // Passes a template replacement on to the palette so its entries follow the new
                // template.
                palette1.ResetTemplate(e.OldTemplate, e.NewTemplate);
            }
        }

        //-- public methods
        public IView View
        {
            get
            {
                return mView;
            }
            set
            {
                if (mView != value)
                {
                    if (mView != null)
                    {
                        // Unhooked before mView is reassigned, because the removal targets mView's
                        // own SelectionChanged event and must reach the old view.
                        UnhookPaletteEvents();
                        mView.Close();
                    }

                    // The controls are copied to an array first, because disposing a control
                    // removes it from its parent's collection, which would change Panel1.Controls
                    // during enumeration.
                    var oldCtrls = new Control[splitContainer1.Panel1.Controls.Count];
                    splitContainer1.Panel1.Controls.CopyTo(oldCtrls, 0);
                    foreach (Control ctrl in oldCtrls)
                    {
                        ctrl.Dispose();
                    }
                    splitContainer1.Panel1.Controls.Clear();

                    mView = value;
                    palette1.HostView = value;
                }
                
                // This part runs even when the same view is assigned again, so re-assigning
                // re-hosts it and rebuilds palettes and breadcrumbs.
                if (mView is Form)
                {
                    var form = mView as Form;
                    form.FormBorderStyle = FormBorderStyle.None;
                    form.Dock = DockStyle.Fill;

                    // A form view is not embedded itself; its child controls are moved into
                    // Panel1. The array copy is needed because adding each control to the panel
                    // takes it out of form.Controls.
                    var ctrls = new Control[form.Controls.Count];
                    form.Controls.CopyTo(ctrls, 0);
                    splitContainer1.Panel1.Controls.AddRange(ctrls);
                }
                else if (mView is Control)
                {
                    (mView as Control).Dock = DockStyle.Fill;
                    splitContainer1.Panel1.Controls.Add(mView as Control);
                    Refresh();
                }

                BuildPalettes();
                BuildCookieCrumbs();

                //-- disable filter indicator if this view doesn't support filters
                lblFilter.Visible = mView.Template.SupportsViewFilters;

                //-- this is a sequencing hack to get the navbar and palette to display with no gaps
                mNavBar.SendToBack();
                // WinForms docks controls from the back of the z-order forward. Ending with the
                // palette at the very back docks it left first at full height, then the splitter
                // beside it, then the navbar across the remaining top. With the designer sizes
                // that puts the navbar at x 116 (108 palette plus 8 splitter).
                expandableSplitter1.SendToBack();
                palette1.SendToBack();
            }
        }

        public void SetViewFilter(IViewFilter filter)
        {
            if (filter == null)
            {
                //-- un-filtered
                lblFilter.Text = "Filter: None";
            }
            else
            {
                //-- filtered
                lblFilter.Text = "Filter: " + filter.Name;
            }

            // The palette re-evaluates its item states and layout whenever the filter changes.
            palette1.UpdatePaletteItemState();
            palette1.RecalcLayout();
        }

        public void DisplayHelpTopic(WebReference webref)
        {
            // Any failure to show the page, embedded or external, sets this flag; it is reported
            // in one message box at the end.
            var noBrowser = false;
            if (webref != null)
            {
                if (!webref.OpenBrowser)
                {                   
                    WebBrowser browser = null;
                    // The embedded browser is created on first use and reused afterwards as the
                    // first control of Panel2.
                    if (splitContainer1.Panel2.Controls.Count == 0)
                    {
                        browser = new WebBrowser();
                        browser.Dock = DockStyle.Fill;
                        splitContainer1.Panel2.Controls.Add(browser);
                    }
                    else
                    {
                        // If Panel2 holds something other than a WebBrowser, browser stays null,
                        // and nothing is shown or reported.
                        browser = splitContainer1.Panel2.Controls[0] as WebBrowser;
                    }

                    if (browser != null)
                    {
                        try
                        {
                            browser.Navigate(webref.Uri);
                            // The help pane expands only after Navigate returns without throwing,
                            // so a failed call leaves it as it was.
                            splitContainer1.Panel2Collapsed = false;

                        }
                        catch (System.ObjectDisposedException)
                        {

                            noBrowser = true;
                        }
                        catch (System.InvalidOperationException)
                        {

                            noBrowser = true;
                        }
                        catch (System.ArgumentException)
                        {

                            noBrowser = true;
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Opens the reference outside the frame by handing the URI string to
                        // Process.Start.
                        Process.Start(webref.Uri.ToString());
                    }
                    catch (System.InvalidOperationException)
                    {

                        noBrowser = true;
                    }
                    catch (System.ArgumentNullException)
                    {

                        noBrowser = true;
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {

                        noBrowser = true;
                    }
                }
            }
            else
            {
                // A null reference hides the help pane.
                splitContainer1.Panel2Collapsed = true;
            }

            if (noBrowser)
            {
                DranoNoDocView.Controls.RtlAwareMessageBox.Show(Parent, "Unable to launch a web browser for the reference.", "Browser Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
            }
        }

        public bool TrainingVisible
        {
            get
            {
                // Counts as visible whenever Panel2 is expanded, whether or not a page loaded.
                return !splitContainer1.Panel2Collapsed;
            }
        }

        public void BuildCookieCrumbs()
        {
            //-- this gets called whenever we change views or levels within
            //-- a view so we need to clear out the existing cookie crumbs.

            mNavBar.Items.Clear();
            // Breadcrumbs apply only to brix documents whose template allows drilldown; otherwise
            // the bar is hidden and left empty.
            if (!(mView.Document is DranoNo.Documents.IBrixDocument) || !View.Template.AllowDrilldown)
            {
                mNavBar.Visible = false;
                return;
            }

            mNavBar.Visible = true;
            var str = string.Empty;
            var brixView = mView as IBrixView;
            // At the root level Root is plain text. Below it, Root is wrapped in <a> markup so it
            // shows as a link back to the top.
            if (brixView == null || brixView.ActiveBrix == null)
            {
                str = "Root";
            }
            else
            {
                str = "<a>Root</a>";
            }

            // Each item's name is the current item count, which gives every crumb and separator a
            // distinct index in bar order.
            var bi = new DevComponents.DotNetBar.ButtonItem(mNavBar.Items.Count.ToString(System.Globalization.CultureInfo.CurrentCulture), str);
            // Root's tag carries the document instead of a brix, so OnChangeLevel's IBrix cast
            // yields null for it unless the document is itself an IBrix.
            bi.Tag = new Pair<IView, object>(mView, mView.Document);
            bi.CanCustomize = false;
            bi.Click += this.OnChangeLevel;
            mNavBar.Items.Add(bi);
            if (brixView != null && brixView.ActiveBrix != null)
            {
                var active = brixView.ActiveBrix;

                //-- collect the ancestors so they're listed in order from the root down
                List<IBrix> ancestors = new List<IBrix>();
                // Walking Parent links and inserting at the front orders the list root-first,
                // ending with the active brix.
                while (active != null)
                {
                    ancestors.Insert(0, active);
                    active = active.Parent;
                }

                var idx = 0;
                foreach (var ancestor in ancestors)
                {
                    idx++;
                    var li = new DevComponents.DotNetBar.LabelItem(mNavBar.Items.Count.ToString(System.Globalization.CultureInfo.CurrentCulture), ":");
                    li.PaddingBottom = 3;
                    li.PaddingTop = 3;
                    mNavBar.Items.Add(li);

                    // Only the last entry, the active brix, stays plain text. For active C under B
                    // under top-level A, the bar reads Root : A : B : C with items named 0 to 6,
                    // where Root, A and B are links.
                    if (idx < ancestors.Count)
                    {
                        str = "<a>" + ancestor.Name + "</a>";
                    }
                    else
                    {
                        str = ancestor.Name;
                    }

                    bi = new DevComponents.DotNetBar.ButtonItem(mNavBar.Items.Count.ToString(System.Globalization.CultureInfo.CurrentCulture), str);
                    bi.CanCustomize = false;
                    bi.Tag = new Pair<IView, object>(mView, ancestor);
                    bi.Click += this.OnChangeLevel;
                    mNavBar.Items.Add(bi);
                }
            }

            mNavBar.RecalcLayout();
        }

        public void OnChangeLevel(object sender, System.EventArgs e)
        {
            var bi = sender as DevComponents.DotNetBar.ButtonItem;
            if (bi != null)
            {
                var pair = bi.Tag as Pair<IView, object>;
                var view = pair != null ? pair.First as DranoNoBrixView : null;
                // Only crumbs built for the view now in this frame act. A crumb from a replaced
                // view, or a view that is not a DranoNoBrixView, is ignored.
                if (pair != null && view != null && view == mView)
                {
                    //-- make sure brix most recently opened are the last ones the user saw before changing levels
                    view.SaveViewState();
                    // The hosting form must implement IDranoNoAppUI; otherwise frame is null and
                    // the next line throws.
                    var frame = this.ParentForm as IDranoNoAppUI;
                    if (frame.ActiveView != view)
                    {
                        // Asks the hosting app to activate this frame first when a different view
                        // is active there.
                        frame.ActivateView(this, false, true);
                    }

                    //-- change view level
                    var brix = pair.Second as IBrix;
                    if (view.ActiveBrix != brix)
                    {
                        // The level change goes through the double-click path, so the selection is
                        // cleared, and a brix whose children are not viewable leaves the level
                        // unchanged.
                        view.OnBrixDoubleClicked(brix);
                    }
                }
            }
        }

        public void BuildPalettes()
        {
            var brixView = mView as IBrixView;
            if (brixView != null)
            {
                // The context is read before palettes are fetched, because each palette is checked
                // against it below.
                mContext = brixView.Document.ActiveContext;
            }

            palette1.ClearPalettes();

            System.Collections.Generic.ICollection<IPalette> palettes = null;
            if (mView != null)
            {
                if (brixView != null)
                {
                    // Palettes come from the most specific source available: the active brix, then
                    // the brix document, then the plain document of a non-brix view.
                    if (brixView.ActiveBrix != null)
                    {
                        palettes = mView.ParentApp.BrixManager.Palettes(brixView.ActiveBrix, mView.Template.Id, true);
                    }
                    else
                    {
                        palettes = mView.ParentApp.BrixManager.Palettes(brixView.Document, mView.Template.Id, true);
                    }
                }
                else
                {
                    palettes = mView.ParentApp.BrixManager.Palettes(mView.Document, mView.Template.Id, true);
                }
            }

            if (palettes != null && palettes.Count > 0)
            {
                foreach (var palette in palettes)
                {
                    //-- only add non-empty palettes
                    if (palette.Entries.Count > 0)
                    {
                        //-- don't add palettes that don't support the current context
                        if (palette.SupportsContext(mContext))
                        {
                            palette1.AddPalette(palette, brixView);
                        }
                    }
                }

                // The palette and splitter are shown whenever the manager returned any palette,
                // even if every one was filtered out above.
                palette1.Visible = true;
                expandableSplitter1.Visible = true;
                // Handlers are attached only on the first non-empty build, so repeated rebuilds do
                // not subscribe the palette more than once.
                if (!mEventsSet)
                {
                    mEventsSet = true;
                    mView.ParentApp.BrixManager.BrixAdded += palette1.OnBrixAddedOrDeleted;
                    mView.ParentApp.BrixManager.BrixDeleted += palette1.OnBrixAddedOrDeleted;
                    mView.SelectionChanged += this.palette1.OnViewSelectionChanged;
                }
            }
            else
            {
                palette1.Visible = false;
                expandableSplitter1.Visible = false;
                // With nothing to show, the palette stops listening until a later build finds
                // palettes again.
                UnhookPaletteEvents();
            }
        }

        /// <summary>
        /// Removes the palette handlers that BuildPalettes subscribed, once.
        /// </summary>
        private void UnhookPaletteEvents()
        {
            if (mEventsSet)
            {
                mEventsSet = false;
                mView.ParentApp.BrixManager.BrixAdded -= palette1.OnBrixAddedOrDeleted;
                mView.ParentApp.BrixManager.BrixDeleted -= palette1.OnBrixAddedOrDeleted;
                mView.SelectionChanged -= this.palette1.OnViewSelectionChanged;
            }
        }

        public bool CancelClose
        {
            get;
            set;
        }

        public IDranoNoAppUI ParentApp
        {
            get;
            set;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; child controls are disposed with the
            // form through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the frame's fixed layout. Panel2 starts collapsed, so the help pane stays hidden
        /// until DisplayHelpTopic opens it.
        /// </summary>
        private void InitializeComponent()
        {
            this.mNavBar = new DevComponents.DotNetBar.Bar();
            this.lblFilter = new DevComponents.DotNetBar.LabelX();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.palette1 = new Palette();
            this.expandableSplitter1 = new DevComponents.DotNetBar.ExpandableSplitter();
            ((System.ComponentModel.ISupportInitialize)(this.mNavBar)).BeginInit();
            this.mNavBar.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mNavBar
            // 
            this.mNavBar.AutoCreateCaptionMenu = false;
            this.mNavBar.CanAutoHide = false;
            this.mNavBar.CanCustomize = false;
            this.mNavBar.CanDockBottom = false;
            this.mNavBar.CanDockLeft = false;
            this.mNavBar.CanDockRight = false;
            this.mNavBar.CanDockTab = false;
            this.mNavBar.CanReorderTabs = false;
            this.mNavBar.CanUndock = false;
            this.mNavBar.Controls.Add(this.lblFilter);
            this.mNavBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.mNavBar.DockTabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Top;
            this.mNavBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem1});
            this.mNavBar.Location = new System.Drawing.Point(116, 0);
            this.mNavBar.Margin = new System.Windows.Forms.Padding(0);
            this.mNavBar.Name = "mNavBar";
            this.mNavBar.PaddingLeft = 0;
            this.mNavBar.PaddingRight = 0;
            this.mNavBar.PaddingTop = 0;
            this.mNavBar.Size = new System.Drawing.Size(314, 24);
            this.mNavBar.Stretch = true;
            this.mNavBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.mNavBar.TabIndex = 5;
            this.mNavBar.TabStop = false;
            this.mNavBar.Text = "bar1";
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.BackColor = System.Drawing.Color.Transparent;
            this.lblFilter.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblFilter.Location = new System.Drawing.Point(258, 0);
            this.lblFilter.MaximumSize = new System.Drawing.Size(0, 24);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.PaddingTop = 5;
            this.lblFilter.Size = new System.Drawing.Size(56, 21);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "Filter:None";
            // 
            // buttonItem1
            // 
            this.buttonItem1.CanCustomize = false;
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(116, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel2Collapsed = true;
            this.splitContainer1.Size = new System.Drawing.Size(314, 242);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.TabIndex = 7;
            // 
            // palette1
            // 
            this.palette1.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.palette1.BorderStyle = DevComponents.DotNetBar.eBorderType.None;
            this.palette1.Dock = System.Windows.Forms.DockStyle.Left;
            this.palette1.ExpandedPanel = null;
            this.palette1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.palette1.Location = new System.Drawing.Point(0, 0);
            this.palette1.Name = "palette1";
            this.palette1.Size = new System.Drawing.Size(108, 266);
            this.palette1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.palette1.TabIndex = 8;
            this.palette1.TabStop = false;
            this.palette1.Text = "palette1";
            this.palette1.UseNativeDragDrop = true;
            // 
            // expandableSplitter1
            // 
            this.expandableSplitter1.BackColor2 = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter1.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter1.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandableSplitter1.ExpandableControl = this.palette1;
            this.expandableSplitter1.ExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter1.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter1.ExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitter1.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitter1.GripDarkColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitter1.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitter1.GripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.expandableSplitter1.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.expandableSplitter1.HotBackColor = System.Drawing.Color.FromArgb(252, 151, 61);
            this.expandableSplitter1.HotBackColor2 = System.Drawing.Color.FromArgb(255, 184, 94);
            this.expandableSplitter1.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this.expandableSplitter1.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.expandableSplitter1.HotExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter1.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter1.HotExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitter1.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitter1.HotGripDarkColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter1.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter1.HotGripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.expandableSplitter1.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.expandableSplitter1.Location = new System.Drawing.Point(108, 0);
            this.expandableSplitter1.Name = "expandableSplitter1";
            this.expandableSplitter1.Size = new System.Drawing.Size(8, 266);
            this.expandableSplitter1.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this.expandableSplitter1.TabIndex = 9;
            this.expandableSplitter1.TabStop = false;
            // 
            // ViewFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 266);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.mNavBar);
            this.Controls.Add(this.expandableSplitter1);
            this.Controls.Add(this.palette1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ViewFrame";
            ((System.ComponentModel.ISupportInitialize)(this.mNavBar)).EndInit();
            this.mNavBar.ResumeLayout(false);
            this.mNavBar.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
