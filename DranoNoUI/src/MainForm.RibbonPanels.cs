/*
 * Builds and refreshes the main form's ribbon for the current view, document and part. InitViewTab
 * fills the View tab with one button per available view template, a help-link menu and a filter
 * menu, hiding each bar, and the tab itself, when there is nothing to show in it; InitAnalysisTab
 * does the same for Analysis document templates. BuildPanel turns an ITabPanel description into a
 * DotNetBar RibbonBar and hands each item to BuildPanelItem, which maps the item's type onto a
 * DotNetBar item and records it by Id in the shared mUserControls dictionary. GetViewName formats
 * a view caption, and UpdateStartButtonControls sets which framework controls are enabled when
 * their popup opens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using DranoNo;
using DranoNo.Platform;
using DranoNo.Documents;
using DranoNo.Views;
using RenvoDor.Platform;
using RenvoDor.Model;
using DranoNoDocView;
using DranoNoDocView.Controls;

namespace DranoNoUI
{
    public partial class MainForm : Office2007RibbonForm, IDranoNoAppUI, IDranoNoApp
    {
        /// <summary>
        /// Rebuilds the View tab for the given view. The tab is made visible at the start and
        /// hidden only at the end, when its bars turn out empty, so each call starts from a visible
        /// tab. The list of view buttons comes from ActiveBrix or ActiveView, while the links and
        /// filters depend on ActiveDocument and the view argument.
        /// </summary>
        void InitViewTab(IView view)
        {
            ribbonTabView.Visible = true;
            // A selected part (ActiveBrix) takes precedence, and its available views are listed.
            // Without one, the active view's document supplies them. With neither, the list is
            // empty and the view bar is hidden below.
            IList<ViewInfo> viewInfos = ActiveBrix == null
                                            ? ActiveView == null ? new List<ViewInfo>() : DocViewManager.AvailableViews(ActiveView.Document)
                                            : DocViewManager.AvailableViews(ActiveBrix);

            // Old view buttons are disposed before the collection is cleared, so the items from a
            // previous call are released rather than only detached from the bar.
            foreach (BaseItem item in ribbonBarViews.Items)
            {
                item.Dispose();
            }

            ribbonBarViews.Items.Clear();

            // Add the view buttons if there is more than one available view
            if (viewInfos.Count > 1)
            {
                foreach (var info in viewInfos)
                {
                    int bid = 0;

                    // A view whose template the document manager cannot resolve gets no button, so
                    // the bar can hold fewer buttons than viewInfos has entries.
                    IViewTemplate vt = mDocManager.GetViewTemplate(info.ViewId);
                    if (vt != null)
                    {
                        // A null template name becomes an empty string, which is used as both the
                        // button's name and its text.
                        string name = string.IsNullOrEmpty(vt.Name) ? string.Empty : vt.Name;
                        DranoNoButtonItem button = new DranoNoButtonItem(bid++, name, name);
                        button.Image = vt.Image;
                        // The template is kept on the button, so the shared DisplayNewView handler
                        // receives it through the sender.
                        button.UserObject = vt;
                        button.Style = eDotNetBarStyle.Office2007;
                        button.ButtonStyle = eButtonStyle.ImageAndText;
                        button.ImagePosition = eImagePosition.Top;
                        // Only the button whose template Id matches the active view's template is
                        // checked. With no active view, no button is checked.
                        button.Checked = DocViewManager.ActiveView != null && DocViewManager.ActiveView.Template.Id == vt.Id;
                        button.Click += new EventHandler(DisplayNewView);
                        ribbonBarViews.Items.Add(button);
                    }
                }

                // Layout is recalculated once all buttons are added, so the bar is sized for the
                // new set.
                ribbonBarViews.RecalcLayout();
                ribbonBarViews.Show();
            }
            else
            {
                ribbonBarViews.Hide();
            }

            // Build out the help topics link button parts
            IDocument doc = ActiveDocument;
            // The link menu is emptied on every call. It is refilled only when there is an active
            // document that has help topics.
            btnLinks.SubItems.Clear();
            if (doc != null)
            {
                ICollection<WebReference> helpTopics = DocViewManager.HelpTopics(view);
                if (helpTopics.Count > 0)
                {
                    foreach (var topic in helpTopics)
                    {
                        // A single "None" entry goes ahead of the links as soon as any topic has
                        // OpenBrowser set to false. The break keeps it to one entry however many
                        // such topics exist, and its Tag stays unset.
                        if (!topic.OpenBrowser)
                        {
                            ButtonItem none = new ButtonItem("None", "None");
                            none.Click += new EventHandler(DisplayLink);
                            btnLinks.SubItems.Add(none);
                            break;
                        }
                    }

                    foreach (var topic in helpTopics)
                    {
                        ButtonItem link = new ButtonItem(topic.Name, topic.Name);
                        // Each link keeps its WebReference in Tag, while the "None" entry has
                        // none; both use the DisplayLink handler.
                        link.Tag = topic;
                        link.Click += new EventHandler(DisplayLink);
                        btnLinks.SubItems.Add(link);
                    }

                    ribbonBarLinks.Show();
                }
                else
                {
                    ribbonBarLinks.Hide();
                }
            }
            else
            {
                ribbonBarLinks.Hide();
            }

            // Build the Filters bar
            IBrix brix = ActiveBrix;
            // The entity that saved filters are matched against is the document template when
            // there is an active document. Failing that, it is the selected part's template, and
            // with neither it is Guid.Empty.
            IDocTemplate dt = doc != null ? doc.DocTemplate : null;
            IBrixTemplate bt = brix != null ? brix.Template as IBrixTemplate : null;
            // With no view, the view id is Guid.Empty, and the filter menu below stays empty
            // because the view check fails.
            Guid viewId = view != null ? view.Template.Id : Guid.Empty;
            Guid entityId = Guid.Empty;
            if (dt != null)
            {
                entityId = dt.Id;
            }
            else if (bt != null)
            {
                entityId = bt.Id;
            }

            ribbonBtnFilters.SubItems.Clear();

            if ((view != null) && view.Template.SupportsViewFilters)
            {
                // The filter menu always starts with "None", whose Tag is null, while every later
                // entry carries its filter object in Tag. All entries share OnSelectFilter.
                ButtonItem none = new ButtonItem("None", "None");
                none.Click += new EventHandler(OnSelectFilter);
                none.Tag = null;
                ribbonBtnFilters.SubItems.Add(none);
                // Filters defined by the view template come first, in the template's order.
                foreach (var filter in view.Template.ViewFilters)
                {
                    none = new ButtonItem(filter.Name, filter.Name);
                    none.Click += new EventHandler(OnSelectFilter);
                    none.Tag = filter;
                    ribbonBtnFilters.SubItems.Add(none);
                }
                if (doc.HasViewFilters)
                {
                    foreach (var filter in doc.ViewFilters)
                    {
                        // A filter saved in the document is listed only when it was saved for this
                        // exact view and this entity. For example, a filter with the same view Id
                        // but another document template's Id is skipped.
                        if (filter.ViewId == viewId && filter.EntityId == entityId)
                        {
                            none = new ButtonItem(filter.Name, filter.Name);
                            none.Click += new EventHandler(OnSelectFilter);
                            none.Tag = filter;
                            ribbonBtnFilters.SubItems.Add(none);
                        }
                    }
                }

                // We only want to see the filtering buttons only if we have a model with parts (children)
                if ((dt != null) && (dt.AllowedBrix.Count > 0))
                {
                    ribbonBarFilter.Show();
                }
                else if ((bt != null) && (bt.AllowedChildBrix.Count > 0))
                {
                    ribbonBarFilter.Show();
                }
                else
                {
                    ribbonBarFilter.Hide();
                }
            }
            else
            {
                ribbonBarFilter.Hide();
            }

            // Hide this tab if there are no views, no filters and no links in it
            if ((ribbonBarViews.Items.Count == 0) && view != null && !view.Template.SupportsViewFilters && (btnLinks.SubItems.Count == 0))
            {
                // The tab is hidden only when a view exists, no view buttons were added, its
                // template supports no filters and the link menu is empty. With a null view the
                // tab stays visible.
                ribbonTabView.Visible = false;
            }

            // The panel is laid out again after bars were shown or hidden, so the remaining bars
            // are repositioned.
            ribbonPanel2.PerformLayout();
        }

        /// <summary>
        /// Rebuilds the Analysis tab from the document templates the document manager offers for
        /// the active view's document. It reads ActiveView rather than its argument.
        /// </summary>
        void InitAnalysisTab(IView view)
        {
            // The tab starts hidden and is shown only when at least one Analysis template
            // applies. With no active document, the template list is empty.
            ribbonTabAnalysis.Visible = false;
            IList<IDocTemplate> templates = new List<IDocTemplate>();
            if (ActiveView != null && ActiveView.Document != null)
            {
                templates = mDocManager.SupportTemplates(ActiveView.Document);
            }
            // A first pass counts the Analysis templates, so the bar is rebuilt only when at least
            // one exists. When the count is zero, the bar keeps its earlier buttons and the tab
            // stays hidden.
            int count = 0;
            foreach (var template in templates)
            {
                if (template.Type == DocType.Analysis)
                {
                    count++;
                }
            }
            if (count > 0)
            {
                // Earlier buttons are disposed before the clear, as in the View tab.
                foreach (BaseItem item in ribbonBarAnalysisDocs.Items)
                {
                    item.Dispose();
                }

                ribbonBarAnalysisDocs.Items.Clear();

                foreach (var docTemplate in templates)
                {
                    if (docTemplate.Type == DocType.Analysis)
                    {
                        // Each Analysis template gets a drop-down button that shows its image
                        // above its name and keeps the template in Tag.
                        ButtonItem ribbonButtonAnalysisDoc = new ButtonItem(docTemplate.Name, docTemplate.Name);
                        ribbonButtonAnalysisDoc.Image = docTemplate.Image;
                        ribbonButtonAnalysisDoc.Text = docTemplate.Name;
                        ribbonButtonAnalysisDoc.Tag = docTemplate;
                        ribbonButtonAnalysisDoc.ImagePosition = eImagePosition.Top;

                        // Two sub-items, New... and Open..., are created through one variable. The
                        // second assignment makes a fresh item after the first has been added, so
                        // both end up in SubItems, each with its own handler.
                        ButtonItem ribbonButtonNewAnalysis = new ButtonItem("New", "New...");
                        ribbonButtonNewAnalysis.Click += new EventHandler(OnNewAnalysisDoc);

                        ribbonButtonAnalysisDoc.SubItems.Add(ribbonButtonNewAnalysis);

                        ribbonButtonNewAnalysis = new ButtonItem("Open", "Open...");
                        ribbonButtonNewAnalysis.Click += new EventHandler(OnOpenAnalysisDoc);

                        ribbonButtonAnalysisDoc.SubItems.Add(ribbonButtonNewAnalysis);
                        ribbonBarAnalysisDocs.Items.Add(ribbonButtonAnalysisDoc);
                    }
                }
                // The tab is shown only after its bar has been filled.
                ribbonTabAnalysis.Visible = true;

            }
        }

        /// <summary>
        /// Creates a ribbon bar from a panel description and fills it with the description's items.
        /// Each enumeration is translated member by member into DotNetBar's own; an unmatched value
        /// leaves the bar's default in place. Items are recorded in mUserControls through
        /// BuildPanelItem, so an item whose Id is already there is still added to the bar but not
        /// recorded again.
        /// </summary>
        RibbonBar BuildPanel(ITabPanel itp)
        {
            RibbonBar bar = new RibbonBar();
            bar.LicenseKey = Resource1.DotNetBarLicense;

            bar.Name = itp.Name;
            bar.Text = itp.Name;
            // Margin and Padding each take a single number, which the Padding(int) constructor
            // applies to all four sides.
            bar.Margin = new System.Windows.Forms.Padding(itp.Margin);
            bar.Padding = new System.Windows.Forms.Padding(itp.Padding);
            bar.ItemSpacing = itp.ItemSpacing;
            // Order is used as the bar's left coordinate.
            bar.Left = itp.Order;

            // Set orientation of bar
            switch (itp.Orientation)
            {
                case global::DranoNoDocView.Controls.Orientation.Horizontal:
                    bar.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Horizontal;
                    break;
                case global::DranoNoDocView.Controls.Orientation.Vertical:
                    bar.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
                    break;
                default:
                    break;
            }

            // Set Horizontal alignment of bar
            switch (itp.HAlign)
            {
                case global::DranoNoDocView.Controls.HorizontalAlignment.Left:
                    bar.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Left;
                    break;
                case global::DranoNoDocView.Controls.HorizontalAlignment.Center:
                    bar.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Center;
                    break;
                case global::DranoNoDocView.Controls.HorizontalAlignment.Right:
                    bar.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
                    break;
                default:
                    break;
            }

            // Set vertical alignment of bar
            switch (itp.VAlign)
            {
                case global::DranoNoDocView.Controls.VerticalAlignment.Top:
                    bar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Top;
                    break;
                case global::DranoNoDocView.Controls.VerticalAlignment.Middle:
                    bar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Middle;
                    break;
                case global::DranoNoDocView.Controls.VerticalAlignment.Bottom:
                    bar.VerticalItemAlignment = DevComponents.DotNetBar.eVerticalItemsAlignment.Bottom;
                    break;
                default:
                    break;
            }

            // Set ImageSize of bar
            switch (itp.ImageSize)
            {
                case global::DranoNoDocView.Controls.ImageSize.Small:
                    // Small maps to DotNetBar's Default image size, because no separate small
                    // member is used.
                    bar.ImageSize = DevComponents.DotNetBar.eBarImageSize.Default;
                    break;
                case global::DranoNoDocView.Controls.ImageSize.Medium:
                    bar.ImageSize = DevComponents.DotNetBar.eBarImageSize.Medium;
                    break;
                case global::DranoNoDocView.Controls.ImageSize.Large:
                    bar.ImageSize = DevComponents.DotNetBar.eBarImageSize.Large;
                    break;
                default:
                    break;
            }

            // Set the tab item click handler if it exists
            if (itp.ClickEventHandler != null)
            {
                // Handlers are attached only when they are supplied. A dialog handler also turns
                // on the bar's dialog launcher, whose click raises LaunchDialog.
                bar.Click += itp.ClickEventHandler;
            }
            if (itp.DialogClickEventHandler != null)
            {
                bar.DialogLauncherVisible = true;
                bar.LaunchDialog += itp.DialogClickEventHandler;
            }

            // Iterate through all the Item controls
            if (itp.Items != null)
            {
                // Each item is built and recorded through BuildPanelItem against this form's
                // shared dictionary.
                foreach (IPanelItem ipi in itp.Items)
                {
                    bar.Items.Add(BuildPanelItem(ipi, mUserControls));
                }
            }

            bar.Show();
            return bar;
        }

        /// <summary>
        /// Exposes the Id-to-item map that BuildPanelItem fills, so other code in the assembly can
        /// find a ribbon item by its panel item Id.
        /// </summary>
        internal Dictionary<int, BaseItem> UserControls
        {
            get { return mUserControls; }
        }

        /// <summary>
        /// Turns one panel item description into a DotNetBar item and records it in userControls
        /// under its Id. The switch on Type picks the item kind and the interface the description
        /// must implement. If the cast fails, or the type isn't handled, the result is null and
        /// nothing is recorded. Sub-items are built recursively, after their parent is recorded.
        /// </summary>
        internal static BaseItem BuildPanelItem(IPanelItem ipi, Dictionary<int, BaseItem> userControls)
        {
            BaseItem retBi = null;

            switch (ipi.Type)
            {
                case PanelItemType.ContainerItem:
                    {
                        // Every case follows the same pattern: a failed cast leaves retBi null,
                        // and the break below skips to the recording step.
                        IContainerItem ici = ipi as IContainerItem;
                        if (ici != null)
                        {
                            ItemContainer ic = new ItemContainer();

                            // Set layout of container
                            switch (ici.Orientation)
                            {
                                case global::DranoNoDocView.Controls.Orientation.Horizontal:
                                    ic.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Horizontal;
                                    break;
                                case global::DranoNoDocView.Controls.Orientation.Vertical:
                                    ic.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
                                    break;
                                default:
                                    break;
                            }

                            ic.BeginGroup = ici.BeginGroup;

                            retBi = ic;
                        }
                    }
                    break;
                case PanelItemType.GalleryPanel:
                    {
                        IGalleryContainer icn = ipi as IGalleryContainer;
                        if (icn != null)
                        {
                            GalleryContainer gallery = new GalleryContainer();

                            // Only the width comes from the description; the height is kept from
                            // the gallery's own default size.
                            gallery.DefaultSize = new Size(icn.Width, gallery.DefaultSize.Height);
                            gallery.EnableGalleryPopup = icn.EnableGalleryPopup;
                            // The popup-close handler is attached as given, with no null check.
                            gallery.GalleryPopupClose += icn.GalleryPopupClose;

                            retBi = gallery;
                        }
                    }
                    break;
                case PanelItemType.ColorPicker:
                    {
                        IColorPickerDropDown iclr = ipi as IColorPickerDropDown;
                        if (iclr != null)
                        {
                            DranoNoColorPickerItem colorPicker = new DranoNoColorPickerItem(iclr.Id);
                            if (iclr.Image != null)
                                colorPicker.Image = iclr.Image;

                            colorPicker.Text = iclr.Label;

                            // Image and text together are asked for only when both an image and a
                            // non-empty label are given. Otherwise the picker keeps its default
                            // button style.
                            if (iclr.Image != null && !string.IsNullOrEmpty(iclr.Label))
                            {
                                colorPicker.ButtonStyle = eButtonStyle.ImageAndText;
                            }

                            // A width of zero or less keeps the picker's default popup width.
                            if (iclr.Width > 0)
                                colorPicker.PopupWidth = iclr.Width;

                            colorPicker.SelectedColorChanged += iclr.SelectedColorChanged;

                            retBi = colorPicker;
                        }
                    }
                    break;
                case PanelItemType.LabelPanelItem:
                    {
                        ILabelPanelItem ilp = ipi as ILabelPanelItem;
                        if (ilp != null)
                        {
                            DranoNoLabelItem lblItem = new DranoNoLabelItem(ilp.Id, ilp.Name, ilp.Text);
                            lblItem.Width = ilp.Width;

                            retBi = lblItem;
                        }
                    }
                    break;
                case PanelItemType.ComboBoxPanelItem:
                    {
                        IComboPanelItem icp = ipi as IComboPanelItem;
                        if (icp != null)
                        {
                            DranoNoComboItem combo = new DranoNoComboItem(icp.Id, icp.Name);
                            combo.FontCombo = icp.FontCombo;
                            // A caption is shown only when Text is not empty, and then it is
                            // always shown.
                            if (!String.IsNullOrEmpty(icp.Text))
                            {
                                combo.AlwaysShowCaption = true;
                                combo.Caption = icp.Text;
                            }

                            // Supplied items are copied only for a plain combo; for a font combo
                            // the list is ignored.
                            if (icp.Items != null && !combo.FontCombo)
                            {
                                foreach (object o in icp.Items)
                                {
                                    combo.Items.Add(o);
                                }
                            }

                            combo.ComboWidth = icp.Width;
                            // SelectedItem is set after the items are copied, so it can refer to
                            // one of them.
                            combo.SelectedItem = icp.SelectedItem;

                            combo.SelectedIndexChanged += icp.ItemSelectedEventHandler;
                            combo.TextChanged += icp.TextBoxChangedEventHandler;
                            combo.Click += icp.ClickEventHandler;
                            combo.UserObject = icp.UserObject;

                            retBi = combo;
                        }
                    }
                    break;
                case PanelItemType.IntegerPanelItem:
                    {
                        IIntegerPanelItem iip = ipi as IIntegerPanelItem;
                        if (iip != null)
                        {
                            // A numeric input is a control rather than a ribbon item, so it is
                            // hosted in a ControlContainerItem. The container, not the numeric
                            // control, is returned and recorded under the Id, and the tooltip goes
                            // on the container.
                            DranoNoIntItem nume = new DranoNoIntItem(iip.Id);
                            nume.MinValue = iip.MinValue;
                            nume.MaxValue = iip.MaxValue;
                            nume.Increment = iip.Increment;
                            nume.Value = iip.InitValue;
                            nume.ShowUpDown = iip.ShowUpDown;
                            nume.Click += iip.ClickEventHandler;
                            nume.ValueChanged += iip.ValueChanged;
                            nume.UserObject = iip.UserObject;
                            ControlContainerItem ci = new ControlContainerItem();
                            ci.Tooltip = iip.ToolTipText;
                            // With Stretch off, the container keeps the control's own width.
                            ci.Stretch = false;
                            ci.Control = nume;

                            retBi = ci;
                        }
                    }
                    break;
                case PanelItemType.DoublePanelItem:
                    {
                        IDoublePanelItem idp = ipi as IDoublePanelItem;
                        if (idp != null)
                        {
                            // This case works like the integer one, with an added display format,
                            // and the value control is again wrapped in a container.
                            DranoNoDoubleItem dite = new DranoNoDoubleItem(idp.Id);
                            dite.MinValue = idp.MinValue;
                            dite.MaxValue = idp.MaxValue;
                            dite.Increment = idp.Increment;
                            dite.Value = idp.InitValue;
                            dite.DisplayFormat = idp.Format;
                            dite.ShowUpDown = idp.ShowUpDown;
                            dite.Click += idp.ClickEventHandler;
                            dite.ValueChanged += idp.ValueChanged;
                            dite.UserObject = idp.UserObject;
                            ControlContainerItem ci = new ControlContainerItem();
                            ci.Tooltip = idp.ToolTipText;
                            ci.Stretch = false;
                            ci.Control = dite;

                            retBi = ci;
                        }
                    }
                    break;
                case PanelItemType.TextBoxItem:
                    {
                        ITextBoxItem itb = ipi as ITextBoxItem;
                        if (itb != null)
                        {
                            DranoNoTextBoxItem textBox = new DranoNoTextBoxItem(itb.Id)
                            {
                                Text = itb.Text,
                                TextBoxWidth = itb.TextBoxWidth,
                                MaxLength = itb.MaxLength
                            };
                            // The text handler is attached to KeyUp, so it runs after each
                            // released key rather than on every change of text.
                            textBox.KeyUp += itb.TextChangedEventHandler;
                            textBox.LostFocus += itb.LostFocusHandler;
                            textBox.Tooltip = itb.ToolTipText;
                            textBox.UserObject = itb.UserObject;

                            retBi = textBox;
                        }
                    }
                    break;
                case PanelItemType.CheckBoxItem:
                    {
                        ICheckBoxItem icb = ipi as ICheckBoxItem;
                        if (icb != null)
                        {
                            DranoNoCheckBoxItem check = new DranoNoCheckBoxItem(icb.Id);
                            check.Text = icb.Label;
                            switch (icb.CheckBoxPosition)
                            {
                                case global::DranoNoDocView.Controls.CheckBoxPosition.Left:
                                    check.CheckBoxPosition = DevComponents.DotNetBar.eCheckBoxPosition.Left;
                                    break;
                                case global::DranoNoDocView.Controls.CheckBoxPosition.Top:
                                    check.CheckBoxPosition = DevComponents.DotNetBar.eCheckBoxPosition.Top;
                                    break;
                                case global::DranoNoDocView.Controls.CheckBoxPosition.Right:
                                    check.CheckBoxPosition = DevComponents.DotNetBar.eCheckBoxPosition.Right;
                                    break;
                                case global::DranoNoDocView.Controls.CheckBoxPosition.Bottom:
                                    check.CheckBoxPosition = DevComponents.DotNetBar.eCheckBoxPosition.Bottom;
                                    break;
                                default:
                                    break;
                            }

                            switch (icb.CheckBoxStyle)
                            {
                                case global::DranoNoDocView.Controls.CheckBoxStyle.CheckBox:
                                    check.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.CheckBox;
                                    break;
                                case global::DranoNoDocView.Controls.CheckBoxStyle.SwitchButton:
                                    check.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                                    break;
                                default:
                                    break;
                            }

                            check.BeginGroup = icb.BeginGroup;
                            // Only CheckState.Checked gives a checked item; Indeterminate and
                            // Unchecked both leave it unchecked.
                            check.Checked = icb.State == System.Windows.Forms.CheckState.Checked ? true : false;
                            check.Click += icb.ClickEventHandler;
                            check.Tooltip = icb.ToolTipText;
                            check.UserObject = icb.UserObject;

                            retBi = check;
                        }
                    }
                    break;

                case PanelItemType.ButtonItem:
                    {
                        IButtonPanelItem ibtn = ipi as IButtonPanelItem;
                        if (ibtn != null)
                        {
                            DranoNoButtonItem button = new DranoNoButtonItem(ibtn.Id);
                            // The description's Name supplies both the button's text and its name.
                            button.Text = ipi.Name;
                            button.Name = ipi.Name;
                            button.Tooltip = ipi.ToolTipText;
                            button.ImagePaddingHorizontal = ibtn.HPadding;
                            button.ImagePaddingVertical = ibtn.VPadding;
                            button.UserObject = ibtn.UserObject;
                            if (!string.IsNullOrEmpty(ibtn.Shortcut))
                            {
                                try
                                {
                                    // The shortcut name is parsed into eShortcut without regard to
                                    // case. A name that matches no member makes Enum.Parse throw
                                    // ArgumentException, which is caught, so the button is still
                                    // built, just without a shortcut.
                                    button.Shortcuts.Add((eShortcut)Enum.Parse(typeof(eShortcut), ibtn.Shortcut, true));
                                }
                                catch (ArgumentException)
                                {
                                }
                            }

                            if (ipi.ClickEventHandler != null)
                            {
                                button.Click += ipi.ClickEventHandler;
                            }
                            if (ipi.PopupEventHandler != null)
                            {
                                // The popup handler is wrapped through its Invoke method into a
                                // DotNetBar PopupOpenEventHandler, the delegate type PopupOpen
                                // takes.
                                button.PopupOpen += new DotNetBarManager.PopupOpenEventHandler(ipi.PopupEventHandler.Invoke);
                            }

                            // Button style and image position are applied only when there is an
                            // image; a button without one keeps DotNetBar's defaults for both.
                            if (ipi.Image != null)
                            {
                                button.Image = ipi.Image;
                                switch (ibtn.ButtonStyle)
                                {
                                    case global::DranoNoDocView.Controls.ButtonStyle.Auto:
                                        button.ButtonStyle = eButtonStyle.Default;
                                        break;
                                    case global::DranoNoDocView.Controls.ButtonStyle.ImageAndText:
                                        button.ButtonStyle = eButtonStyle.ImageAndText;
                                        break;
                                    case global::DranoNoDocView.Controls.ButtonStyle.ImageOnly:
                                        button.ButtonStyle = eButtonStyle.Default;
                                        break;
                                    default:
                                        break;
                                }

                                switch (ibtn.ImagePosition)
                                {
                                    case global::DranoNoDocView.Controls.ImagePosition.Bottom:
                                        button.ImagePosition = eImagePosition.Bottom;
                                        break;
                                    case global::DranoNoDocView.Controls.ImagePosition.Left:
                                        button.ImagePosition = eImagePosition.Left;
                                        break;
                                    case global::DranoNoDocView.Controls.ImagePosition.Right:
                                        button.ImagePosition = eImagePosition.Right;
                                        break;
                                    case global::DranoNoDocView.Controls.ImagePosition.Top:
                                        button.ImagePosition = eImagePosition.Top;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            retBi = button;
                        }
                    }
                    break;
                default:
                    break;
            }

            if (retBi != null)
            {
                // An Id already in the dictionary is not recorded again, and its sub-items are not
                // built. For example, if two descriptions both use Id 7, the first is recorded
                // with its children and the second is returned with none.
                if (!userControls.ContainsKey(ipi.Id))
                {
                    userControls.Add(ipi.Id, retBi);
                    if (ipi.SubItems != null)
                    {
                        foreach (IPanelItem subItem in ipi.SubItems)
                        {
                            // The recursion passes the same dictionary, so nested items share one
                            // Id space with every top-level item.
                            retBi.SubItems.Add(BuildPanelItem(subItem, userControls));
                        }
                    }
                }
            }

            return retBi;
        }

        /// <summary>
        /// Builds a view caption: "* " marks unsaved changes, then come the document name and the
        /// template name. A dirty document named Plan in a template named Grid gives "* Plan :
        /// Grid". With no view or no document, the result is an empty string.
        /// </summary>
        static string GetViewName(IView view)
        {
            StringBuilder sb = new StringBuilder();
            if (view != null && view.Document != null)
            {
                if (view.Document.IsDirty)
                    sb.Append("* ");
                sb.Append(view.Document.DocName);
                sb.Append(" : ");
                sb.Append(view.Template.Name);
            }
            return sb.ToString();
        }

        /// <summary>
        ///     Enables or disables FrameworkControls in the UI based on the active view
        ///     and its undo state.
        /// </summary>
        private void UpdateStartButtonControls(object sender, PopupOpenEventArgs e)
        {
            // Only a ViewFrame child supplies a view. Any other MDI child leaves activeView null,
            // so Undo and Redo are disabled while Help stays enabled.
            ViewFrame active = ActiveMdiChild as ViewFrame;
            DranoNoDocView.IView activeView = null;
            if (active != null)
                activeView = active.View;

            foreach (KeyValuePair<FrameworkControl, BaseItem> kvp in mFrameworkControls)
            {
                switch (kvp.Key)
                {
                    case FrameworkControl.Panel:
                    case FrameworkControl.HelpAbout:
                        {
                            kvp.Value.Enabled = true;
                        }
                        break;
                    case FrameworkControl.Help:
                        {
                            kvp.Value.Enabled = ActiveMdiChild != null;
                        }
                        break;
                    case FrameworkControl.Undo:
                        {
                            // Undo and Redo follow the active view's UndoManager, and both are
                            // disabled when there is no view.
                            kvp.Value.Enabled = activeView != null ? activeView.UndoManager.CanUndo : false;
                        }
                        break;
                    case FrameworkControl.Redo:
                        {
                            kvp.Value.Enabled = activeView != null ? activeView.UndoManager.CanRedo : false;
                        }
                        break;
                    default:
                        {
                            // Any control kind not listed above is disabled whenever the popup
                            // opens.
                            kvp.Value.Enabled = false;
                        }
                        break;
                }
            }

        }
    }
}
