/*
 * Builds the main window at startup and saves its state on exit. InitializeManagers creates the
 * document, extension, process and brix managers, hooks their events and initializes each one
 * while moving the splash dialog forward. ConfigureApp then fills the ribbon and dock sites from
 * those managers in a fixed order: framework controls, user settings, singleton component buttons,
 * extension dock bars, then add-in configuration. Because the later steps dereference mDocManager
 * and mExtensionManager, InitializeManagers has to run first. SaveUserSettings writes style, quick
 * access toolbar, MRU, disabled templates and extension settings into Settings.Default, and
 * ConfigureUserSettings and ConfigureExtensions read them back on the next start. BindViewToApp
 * places document views as tabs in viewBar and reuses a frame when one already shows that view or
 * document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNoDocView;
using DranoNoDocView.Controls;
using RenvoDor.Platform;
using DranoNoUI.Properties;

namespace DranoNoUI
{
    public partial class MainForm : Office2007RibbonForm, IDranoNoAppUI, IDranoNoApp
    {
        #region Manager Accessors

        /// <summary>
        /// True while any of the four managers is missing; everything after InitializeManagers
        /// needs all four.
        /// </summary>
        private bool ManagersMissing
        {
            get { return mDocManager == null || mExtensionManager == null || mProcessManager == null || mBrixManager == null; }
        }

        /// <summary>
        /// Creates all four managers and exits early if any is missing. It then runs each manager's
        /// Initialize in its own try block, so a failure is shown to the user and the next manager
        /// is still initialized. When a step fails, that step's splash percent is skipped.
        /// </summary>
        private void InitializeManagers()
        {
            mDocManager = CreateManager<IDocViewManager>(Resource1.defaultDocVwMgr);
            mExtensionManager = CreateManager<IExtensionManager>(Resource1.defaultExtensionMgr);
            mProcessManager = CreateManager<IProcessManager>(Resource1.defaultProcessMgr);
            mBrixManager = CreateManager<IBrixViewManager>(Resource1.defaultBrixMgr);

            // Closing happens before any event is hooked, so no handler is ever attached to a
            // partly created set of managers.
            if (ManagersMissing)
            {
                AppErrorDlg.Show(Resource1.exMissingComponent, this);
                Close();
                return;
            }

            //hook up events
            mDocManager.DocModified += OnDocModified;
            // These handlers are attached before the Initialize calls below, so any document, view
            // or brix event raised during initialization already reaches this form.
            mDocManager.DocSaved += OnDocSaved;
            mDocManager.ViewModified += OnViewModified;
            mBrixManager.BrixOpened += OnBrixOpened;

            // Initialize everything 
            try
            {
                mSplashDlg.SetLabel("Initializing extensions...");
                // Unlike the later steps, a failure here shows only the exception message, without
                // the initialization-failure prefix.
                mExtensionManager.Initialize(this);
                mSplashDlg.SetPercent(10);
            }
            catch (Exception ex)
            {
                AppErrorDlg.Show(ex.Message, this);
            }

            try
            {
                mSplashDlg.SetLabel("Initializing brix...");
                mBrixManager.Initialize(this);
                // The user templates exported in earlier sessions, which RegisterUserTemplate keeps.
                if (DranoNoUI.Properties.Settings.Default.userBrixFiles != null)
                {
                    // The setting is copied into a new list before the loop, so
                    // RegisterUserTemplate can change userBrixFiles without breaking this
                    // enumeration. Paths whose files no longer exist are skipped here but are not
                    // removed from the setting.
                    foreach (string path in new List<string>(DranoNoUI.Properties.Settings.Default.userBrixFiles.Cast<string>()))
                    {
                        if (File.Exists(path)) mBrixManager.RegisterUserTemplate(path);
                    }
                }
                mSplashDlg.SetPercent(30);
            }
            catch (Exception ex)
            {
                AppErrorDlg.Show(Resource1.exInitializationFailure + "\r\n" + ex.Message, this);
            }

            try
            {
                mSplashDlg.SetLabel("Initializing documents...");
                mDocManager.Initialize(this);
                mSplashDlg.SetPercent(40);
            }
            catch (Exception ex)
            {
                AppErrorDlg.Show(Resource1.exInitializationFailure + "\r\n" + ex.Message, this);
            }

            try
            {
                mSplashDlg.SetLabel("Initialzing simulation components...");
                mSplashDlg.SetPercent(50);
            }
            catch (Exception ex)
            {
                AppErrorDlg.Show(Resource1.exInitializationFailure + "\r\n" + ex.Message, this);
            }
        }

        /// <summary>
        /// Does nothing without an app specialization. Otherwise it visits every DocType value, and
        /// a type with no entry in SupportedTemplates gets an empty list rather than being skipped.
        /// As a result the document manager receives an adjustment call for every type.
        /// </summary>
        private void AdjustRegisteredTemplates()
        {
            if (mAppSpecialization != null)
            {
                foreach (DocType type in Enum.GetValues(typeof(DocType)))
                {
                    IList<Guid> supported = null;
                    if (!mAppSpecialization.SupportedTemplates.TryGetValue(type, out supported))
                    {
                        supported = new List<Guid>();
                    }

                    mDocManager.AdjustRegisteredTemplates(type, supported);
                }
            }
        }
        #endregion

        #region UI Configuration

        /// <summary>
        /// Configures all the basics of the app.
        /// </summary>
        private void ConfigureApp()
        {

            // register all the standard dranono framework controls
            ribbonBtnCut.Tag = FrameworkControl.Cut;
            // The Tag tells a clicked control which framework action it stands for.
            // mFrameworkControls maps each action to one control. Save is tagged on both the
            // ribbon button and the quick access button, but only btnFileSave is placed in the
            // map.
            ribbonBtnCopy.Tag = FrameworkControl.Copy;
            btnFileSave.Tag = FrameworkControl.Save;
            qatButtonSave.Tag = FrameworkControl.Save;
            btnFileSaveAs.Tag = FrameworkControl.SaveAs;
            btnFileClose.Tag = FrameworkControl.Close;
            ribbonBtnRedo.Tag = FrameworkControl.Redo;
            ribbonBtnUndo.Tag = FrameworkControl.Undo;
            mFrameworkControls.Add(FrameworkControl.Cut, ribbonBtnCut);
            mFrameworkControls.Add(FrameworkControl.Copy, ribbonBtnCopy);
            mFrameworkControls.Add(FrameworkControl.Paste, ribbonBtnPaste);
            mFrameworkControls.Add(FrameworkControl.Undo, ribbonBtnUndo);
            mFrameworkControls.Add(FrameworkControl.Redo, ribbonBtnRedo);
            mFrameworkControls.Add(FrameworkControl.Save, btnFileSave);
            mFrameworkControls.Add(FrameworkControl.SaveAs, btnFileSaveAs);
            mFrameworkControls.Add(FrameworkControl.Close, btnFileClose);
            mFrameworkControls.Add(FrameworkControl.Print, btnFilePrintView);
            // Order matters: ConfigureUserSettings sets template Accessible flags, which
            // ConfigureComponents then filters on. RunPostInitConfig runs last, so add-in
            // configuration sees the ribbon with components and extensions already in place.
            mSplashDlg.SetLabel("Loading user settings");
            ConfigureUserSettings();
            mSplashDlg.SetPercent(60);

            mSplashDlg.SetLabel("Configuring components...");
            ConfigureComponents();
            mSplashDlg.SetPercent(75);

            mSplashDlg.SetLabel("Loading extensions...");
            ConfigureExtensions();
            mSplashDlg.SetPercent(80);

            mSplashDlg.SetLabel("Finalizing configuration...");
            RunPostInitConfig();
            mSplashDlg.SetPercent(100);
        }

        /// <summary>
        /// the RibbonBar is a place holder for a given toolbar. we check for the existence of the named bar. if it does exist, all we do is clear
        /// any existing buttons on it and return the instance.
        /// 
        /// if not, we take all the existing controls off the ribbon panel, clear them, add the bar and re-add all the controls
        /// preserves ordering of the controls, which in the end is all we care about
        /// </summary>
        /// <param name="name">name of the toolbar we want back</param>
        /// <returns>the RibbonBar</returns>
        private RibbonBar CreateRibbonBar(string name, eOrientation defaultOrientation)
        {
            // A match needs both the given name and a RibbonBar type, because toRet is reassigned
            // for every control, including non-bars. A reused bar keeps its first item but loses
            // that item's child groups, which the callers then rebuild.
            RibbonBar toRet = null;
            ItemContainer mainGrp = null;

            foreach (Control c in ribbonPanel1.Controls)
            {
                toRet = c as RibbonBar;
                if (c.Name.Equals(name) && toRet != null)
                {
                    if (toRet.Items.Count > 0)
                    {
                        toRet.Items[0].SubItems.Clear(); // dump all the button groups we create
                    }
                    return toRet;
                }
            }

            // ok, we need to create a new one
            // first up, back up all the existing controls we have
            List<Control> secondRibbonBars = new List<Control>();
            // The snapshot is needed because the collection is cleared next. The new bar is added
            // first and the old controls follow it in reverse snapshot order. For example, [A, B,
            // C] becomes [new, C, B, A].
            foreach (Control c in ribbonPanel1.Controls)
            {
                secondRibbonBars.Add(c);
            }
            ribbonPanel1.Controls.Clear();

            // ok, the toolbar isn't there, add it now
            toRet = new RibbonBar();
            toRet.Name = name;
            toRet.Text = name;
            toRet.ResizeItemsToFit = true;
            toRet.LicenseKey = Resource1.DotNetBarLicense;
            toRet.MinimumSize = new Size(0, 0);
            toRet.SendToBack();
            mainGrp = new ItemContainer();
            mainGrp.Orientation = defaultOrientation;
            toRet.Items.Add(mainGrp);
            ribbonPanel1.Controls.Add(toRet);

            // now put all the other guys back on
            for (int i = secondRibbonBars.Count - 1; i >= 0; i--)
            {
                ribbonPanel1.Controls.Add(secondRibbonBars[i]);
            }

            return toRet;
        }

        /// <summary>
        /// wires up the extensions on our app.
        /// </summary>
        private void ConfigureExtensions()
        {
            RibbonBar bar = CreateRibbonBar(Resource1.panelExtensions, eOrientation.Horizontal);
            bar.SendToBack();
            // mainGrp is the ItemContainer that CreateRibbonBar put in as the bar's only item. It
            // is null if the bar holds any other number of items.
            ItemContainer mainGrp = bar.Items.Count == 1 ? bar.Items[0] as ItemContainer : null;

            foreach (IExtension extension in mExtensionManager.Extensions)
            {
                CreateExtensionBar(extension, mainGrp);
            }

            try
            {
                // A layout file saved in an earlier session can change where extension bars sit
                // and whether they show, so it is applied only after all bars exist.
                if (File.Exists(LayoutConfigFilePath))
                {
                    extensionUIManager.LoadLayout(LayoutConfigFilePath);
                }

                // Walks the groups of three built by CreateExtensionBar and resets each check box
                // from the DockContainerItem in its Tag, so the check marks match the docks after
                // the saved layout has been applied.
                foreach (BaseItem group in mainGrp.SubItems)
                {
                    foreach (BaseItem item in group.SubItems)
                    {
                        CheckBoxItem cbi = item as CheckBoxItem;
                        if (cbi != null)
                        {
                            cbi.CanCustomize = false;
                            DockContainerItem dci = item.Tag as DockContainerItem;
                            if (dci != null)
                            {
                                cbi.Checked = dci.Visible;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even if layout loading throws, so extension settings are still applied; any
                // exception still propagates afterwards.
                if (Settings.Default.extensionConfig != null)
                {
                    foreach (IExtension extension in mExtensionManager.Extensions)
                    {
                        foreach (string config in Settings.Default.extensionConfig)
                        {
                            int index = extension.Name.Length;
                            if (config.Length >= index)
                            {
                                // make sure the first part is right.  since the StringCollection doesn't do KVPs
                                // we have to fake it
                                if (config.Substring(0, index) == extension.Name)
                                {
                                    // Entries have the form "Name,settings", as written by
                                    // SaveUserSettings. For example, the name "Log" (length 3) and
                                    // the entry "Log,abc" (length 7) give start = 7 - 4 = 3, and
                                    // Substring(4, 3) yields "abc".
                                    int start = config.Length - (index + 1);
                                    string settings = config.Substring(index + 1, start);
                                    extension.ApplyUserSettings(settings);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each add-in, this creates every config entry through PluginManager and calls
        /// Configure(this) on those that implement IAppConfig. Entries of any other type are
        /// ignored. Any exception from creation or Configure is swallowed, so one failing entry
        /// does not stop the others.
        /// </summary>
        private void RunPostInitConfig()
        {
            foreach (IAddinInfo iai in mAddins)
            {
                foreach (IClassInfo ci in iai.ConfigEntries)
                {
                    try
                    {
                        IAppConfig config = PluginManager.CreateInstance(ci) as IAppConfig;
                        if (config != null)
                        {
                            config.Configure(this);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// creates a new extension bar and stores it as a container within the standard DranoNo
        /// Extensions RibbonBar
        /// </summary>
        /// <param name="extension">the extension we are adding</param>
        /// <param name="mainGrp">the ItemContainer assigned to the Extension RibbonBar</param>
        private void CreateExtensionBar(IExtension extension, ItemContainer mainGrp)
        {
            // The extension's control fills a single DockContainerItem inside its own Bar. That
            // bar is registered with extensionUIManager and docked according to DefaultPosition,
            // and cannot be docked at the top.
            Bar extenionBar = new Bar(extension.Name);
            extenionBar.AutoSyncBarCaption = true;
            extenionBar.Name = extension.Name;
            extenionBar.CanCustomize = false;
            extenionBar.LayoutType = eLayoutType.DockContainer;
            extenionBar.Stretch = true;
            extenionBar.AutoHideAnimationTime = 0;
            extenionBar.GrabHandleStyle = eGrabHandleStyle.Caption;
            extenionBar.CanHide = false;
            DockContainerItem dock = new DockContainerItem(extension.Name, extension.Name);
            dock.Image = extension.SmallImage;
            extenionBar.Items.Add(dock);
            Control extensionControl = extension.ExtensionControl;
            extensionControl.Dock = DockStyle.Fill;
            dock.Control = extensionControl;
            extensionUIManager.Bars.Add(extenionBar);
            extenionBar.CanDockTop = false;

            // Only Left and Right are honoured. Every other DockStyle, including Top and Fill,
            // docks at the bottom.
            switch (extension.DefaultPosition)
            {
                case DockStyle.Left:
                    extensionUIManager.LeftDockSite.GetDocumentUIManager().Dock(extenionBar);
                    break;
                case DockStyle.Right:
                    extensionUIManager.RightDockSite.GetDocumentUIManager().Dock(extenionBar);
                    break;
                default:
                    extensionUIManager.BottomDockSite.GetDocumentUIManager().Dock(extenionBar);
                    break;
            }
            // The width is set after docking, once the bar belongs to a dock site.
            dock.Width = 128;

            // Check boxes are stacked in vertical groups of three, and a new group starts when the
            // last one is full or is not an ItemContainer. For example, seven extensions give
            // groups of 3, 3 and 1.
            ItemContainer group = mainGrp.SubItems.Count == 0
                ? null
                : mainGrp.SubItems[mainGrp.SubItems.Count - 1] as ItemContainer;
            if (group == null || group.SubItems.Count == 3) // max images
            {
                group = new ItemContainer();
                group.BackgroundStyle.PaddingRight = 10;
                group.LayoutOrientation = eOrientation.Vertical;
                group.VerticalItemAlignment = eVerticalItemsAlignment.Top;
                group.ItemSpacing = 5;
                mainGrp.SubItems.Add(group);
            }

            // The leading ampersand makes the first letter of the name the item's access key.
            CheckBoxItem item = new CheckBoxItem(extension.Name, "&" + extension.Name);
            item.CanCustomize = false;
            item.Orientation = eOrientation.Horizontal;
            item.Click += ToggleExtension;
            // The two Tags link the check box and the dock in both directions. ToggleExtension and
            // ConfigureExtensions go from the check box to its dock.
            item.Tag = dock;
            item.Checked = dock.Visible;
            group.SubItems.Add(item);

            extenionBar.Tag = item;
        }

        /// <summary>
        /// wires up the singleton components (such as Parameters and Materials Managers) as we add them.
        /// </summary>
        private void ConfigureComponents()
        {
            // The first pass only counts eligible templates (singleton, accessible, with at least
            // one view), so the Components ribbon bar is created only when at least one button
            // will go on it. The second pass uses the same filter.
            ReadOnlyCollection<IDocTemplate> templates = mDocManager.DocumentTemplates;
            int count = 0;
            foreach (IDocTemplate template in templates)
            {
                if (template.Singleton && template.Accessible && template.Views.Count > 0)
                {
                    count++;
                }
            }

            if (count > 0)
            {
                RibbonBar bar = CreateRibbonBar(Resource1.panelComponents, eOrientation.Horizontal);
                bar.SendToBack();
                bar.CanCustomize = false;
                ItemContainer mainGrp = bar.Items.Count == 1 ? bar.Items[0] as ItemContainer : null;

                foreach (IDocTemplate template in templates)
                {
                    if (template.Singleton && template.Accessible && template.Views.Count > 0)
                    {
                        ItemContainer group = mainGrp.SubItems.Count == 0
                            ? null
                            : mainGrp.SubItems[mainGrp.SubItems.Count - 1] as ItemContainer;
                        // Buttons use the same groups of three as the extension check boxes.
                        if (group == null || group.SubItems.Count == 3) // max images
                        {
                            group = new ItemContainer();

                            group.LayoutOrientation = eOrientation.Vertical;
                            group.BackgroundStyle.PaddingRight = 10;
                            group.ItemSpacing = 5;
                            mainGrp.SubItems.Add(group);
                        }

                        ButtonItem show = new ButtonItem(template.Name, template.Name);
                        show.CanCustomize = false;
                        show.Orientation = eOrientation.Horizontal;
                        show.Style = eDotNetBarStyle.Office2007;
                        // With an image, the button shows the image left of the text; without one
                        // it is forced to text only.
                        if (template.SmallImage != null)
                        {
                            show.Image = template.SmallImage;
                            show.ImagePosition = eImagePosition.Left;
                            show.ButtonStyle = eButtonStyle.ImageAndText;
                        }
                        else
                        {
                            show.ButtonStyle = eButtonStyle.TextOnlyAlways;
                        }
                        show.Click += OnShowComponent;
                        // OnShowComponent reads the template back from this Tag.
                        show.Tag = template;
                        group.SubItems.Add(show);
                    }
                }
            }
        }
        #endregion

        #region UI Event handlers

        /// <summary>
        /// Saves the settings we want to keep track of
        /// </summary>
        private void SaveUserSettings()
        {
            // persist the style
            Settings.Default.style = (int)styleManager1.ManagerStyle;
            // The style is stored as an int; ConfigureUserSettings casts it back to eStyle.
            Settings.Default.color = styleManager1.ManagerColorTint;

            // persist the qat layout
            Settings.Default.qatLayout = ribbonBar.QatLayout;

            SaveMruSettings();

            // persist the disabled templates
            if (Settings.Default.templates == null)
            {
                Settings.Default.templates = new System.Collections.Specialized.StringCollection();
            }
            // The list is rebuilt from scratch and holds only the ids of templates the user made
            // inaccessible. ConfigureUserSettings reads these ids back as the disabled set.
            Settings.Default.templates.Clear();
            foreach (IDocTemplate template in mDocManager.DocumentTemplates)
            {
                if (!template.Accessible)
                {
                    Settings.Default.templates.Add(template.Id.ToString());
                }
            }

            // Each entry is written as "Name,settings", the format that ConfigureExtensions splits
            // on the name's length. An extension that returns empty settings gets no entry, so
            // ApplyUserSettings is not called for it on the next start.
            if (Settings.Default.extensionConfig == null)
            {
                Settings.Default.extensionConfig = new System.Collections.Specialized.StringCollection();
            }
            else
            {
                Settings.Default.extensionConfig.Clear();
            }
            foreach (IExtension extension in mExtensionManager.Extensions)
            {
                string config = extension.GetUserSettings();
                if (config.Length > 0)
                {
                    Settings.Default.extensionConfig.Add(extension.Name + "," + config);
                }
            }

            // Everything above, including the MRU lists from SaveMruSettings, is written to disk
            // only by this call.
            Settings.Default.Save();
        }

        /// <summary>
        /// Stores the recent documents and places as the File menu shows them, so that a reload
        /// of the menu (SetupRecentTab) keeps this session's entries and pins.
        /// </summary>
        private void SaveMruSettings()
        {
            // persist the MRU list
            Settings.Default.mruList = new System.Collections.Specialized.StringCollection();
            // A document entry stores the folder combined with the file name plus the pin flag,
            // for example "C:\\work\\a.dno,True". The count check runs after every panel item, so
            // at most mruCount entries are kept.
            foreach (object o in recentDocsItemPanel.Items)
            {
                MruEntryItem mruItem = o as MruEntryItem;
                if (mruItem != null)
                {
                    Settings.Default.mruList.Add(string.Format("{0},{1}", Path.Combine(mruItem.FullPath, mruItem.Name), mruItem.Pinned));
                }

                if (Settings.Default.mruList.Count >= Settings.Default.mruCount)
                {
                    break;
                }
            }

            // Places use the same "path,pinned" format and the same mruCount limit as documents.
            Settings.Default.mruPlaces = new System.Collections.Specialized.StringCollection();
            foreach (object o in recentPlacesItemsPanel.Items)
            {
                MruEntryItem mruItem = o as MruEntryItem;
                if (mruItem != null)
                {
                    // Recent places are stored by their full path.
                    Settings.Default.mruPlaces.Add(string.Format("{0},{1}", mruItem.FullPath, mruItem.Pinned));
                }

                if (Settings.Default.mruPlaces.Count >= Settings.Default.mruCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// configures everything to match the users settings as stored on disk
        /// </summary>
        private void ConfigureUserSettings()
        {
            // ChangeStyle applies the saved style and tint. The switch then checks the matching
            // style button, and styles not listed leave every style button unchecked.
            eStyle style = (eStyle)Settings.Default.style;
            StyleManager.ChangeStyle(style, Settings.Default.color);

            switch (style)
            {
                case eStyle.Metro:
                    buttonStyleMetro.Checked = true;
                    break;
                case eStyle.Office2010Blue:
                    buttonStyleOffice2010Blue.Checked = true;
                    break;
                case eStyle.Office2010Black:
                    buttonStyleOffice2010Black.Checked = true;
                    break;
                case eStyle.Office2010Silver:
                    buttonStyleOffice2010Silver.Checked = true;
                    break;
                case eStyle.VisualStudio2010Blue:
                    buttonStyleVS2010.Checked = true;
                    break;
                case eStyle.Windows7Blue:
                    buttonStyleWindows7Blue.Checked = true;
                    break;
                case eStyle.Office2007VistaGlass:
                    buttonStyleVistaGlass.Checked = true;
                    break;
                default:
                    break;
            }

            // Entries that are not valid Guids are skipped by the empty catch.
            List<Guid> disabled = new List<Guid>();
            if (Settings.Default.templates != null)
            {
                foreach (string template in Settings.Default.templates)
                {
                    try
                    {
                        Guid id = new Guid(template);
                        disabled.Add(id);
                    }
                    catch
                    { }
                }

                // Singleton templates are always made accessible, so the user cannot hide them.
                // When the setting is null this block is skipped and every template keeps its
                // current Accessible value.
                foreach (IDocTemplate dt in mDocManager.DocumentTemplates)
                {
                    if (!dt.Singleton)
                    {
                        dt.Accessible = !disabled.Contains(dt.Id);
                    }
                    else
                    {
                        dt.Accessible = true;
                    }
                }
            }

            disabled.Clear();
            disabled = null;
        }

        /// <summary>
        /// shows or hides a component view per the user's selection
        /// </summary>
        private void OnShowComponent(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;

            if (item != null && item.Tag is IDocTemplate)
            {
                // BindViewToApp selects the existing tab instead of adding another if the new view
                // is already hosted.
                BindViewToApp(DocViewManager.NewDocView(item.Tag as IDocTemplate));
            }
        }

        private void OnNewAnalysisDoc(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;

            // An analysis document needs a saved source file. If the user declines to save, or the
            // save does not return OK, nothing is created.
            if (string.IsNullOrEmpty(ActiveDocument.FilePath))
            {
                DialogResult result = RtlAwareMessageBox.Show(this,
                    "You need to save your file before creating an analysis document.  Would you like to save it now?",
                    "Save Required", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1, 0);

                if (result == DialogResult.Yes)
                {
                    if (DoSave() != DialogResult.OK)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            if (item != null && item.Parent != null)
            {
                // The template comes from the Tag of the button's parent container, not from the
                // button itself.
                IDocTemplate template = item.Parent.Tag as IDocTemplate;

                // The active view's document is passed as the source, or null when no view is
                // active. A null frame result means nothing is bound.
                IView frame = DocViewManager.NewAnalysisDocView(template, ActiveView == null ? null : ActiveView.Document);
                if (frame != null)
                {
                    BindViewToApp(frame);
                }
            }
        }

        private void OnOpenAnalysisDoc(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;

            if (item != null && item.Parent != null)
            {
                IDocTemplate template = item.Parent.Tag as IDocTemplate;
                if (template == null)
                {
                    return;
                }
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                // The dialog only offers files with the template's extension filter.
                dlg.Filter = template.FileExtension.Filter;
                dlg.FilterIndex = 0;
                dlg.Multiselect = false;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Only FileLoadException is caught and shown; the path is added to the MRU
                        // list only after the view has been bound.
                        BindViewToApp(mDocManager.OpenDocView(dlg.FileName));
                        UpdateMru(dlg.FileName);
                    }
                    catch (FileLoadException ex)
                    {
                        AppErrorDlg.Show(Resource1.exFileNotOpenTitle + "\r\n" + ex.Message, this);
                    }
                    finally
                    {
                        if(dlg!=null)
                        {
                            dlg.Dispose();
                        }
                    }
                }
            }
        }

        private void ExtensionTabChange(object sender, DockTabChangeEventArgs e)
        {
            Bar b = sender as Bar;
            if (b != null && e.NewTab != null)
            {
                // The bar caption follows the selected tab, so it always names the visible
                // extension.
                b.Text = e.NewTab.Text;
            }
        }

        private void ExtensionBarClosing(object sender, BarClosingEventArgs e)
        {
            Bar b = sender as Bar;
            if (b != null)
            {
                // With more than one visible tab, closing hides only the selected tab and cancels
                // the close, so the bar stays open with its other tabs. With a single visible tab
                // the bar closes normally.
                if (b.VisibleItemCount > 1)
                {
                    b.Items[b.SelectedDockTab].Visible = false;
                    b.PerformLayout();
                    e.Cancel = true;
                }
            }
        }

        private void ToggleExtension(object sender, EventArgs e)
        {
            CheckBoxItem cbi = sender as CheckBoxItem;
            if (cbi != null)
            {
                DockContainerItem dc = cbi.Tag as DockContainerItem;
                if (dc != null)
                {
                    // Flips the visibility of the dock that CreateExtensionBar stored in the check
                    // box's Tag.
                    BarUtilities.SetDockContainerVisible(dc, !dc.Visible);
                }
            }
        }

        /// <summary>
        /// applies a changed view filter to the frame that hosts the view
        /// </summary>
        private void OnViewModified(object sender, ViewEventArgs e)
        {
            // Only filter changes are handled. Every dock item of every bar is searched for the
            // ViewFrame hosting the view, and only the first match gets the new filter.
            if (e.Type == ViewEventArgs.ViewEventType.Filter)
            {
                // need to get the ViewFrame from the ExtensionUI
                foreach (Bar bar in extensionUIManager.Bars)
                {
                    foreach (DockContainerItem item in bar.Items)
                    {
                        ViewFrame frame = item.Control as ViewFrame;
                        if (frame != null && frame.View == e.View)
                        {
                            frame.SetViewFilter(e.Filter);
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region View Management
        /// <summary>
        /// A null view is ignored. A view already hosted in a document-side tab is only selected. A
        /// template that is not MultiView reuses the frame already showing its document, by
        /// swapping the view into it. A MultiView template always gets a new frame and tab.
        /// </summary>
        private void BindViewToApp(IView view)
        {
            ViewFrame frame = null;
            DockContainerItem item = null;
            if (view != null)
            {
                foreach (Bar bar in extensionUIManager.Bars)
                {
                    if (bar.DockSide == eDockSide.Document)
                    {
                        foreach (BaseItem tabItem in bar.Items)
                        {
                            item = tabItem as DockContainerItem;
                            if (item != null)
                            {
                                ViewFrame f = item.Control as ViewFrame;
                                if (f != null)
                                {
                                    if (view == f.View)
                                    {
                                        bar.SelectedDockContainerItem = item;
                                        return; // we are done here..its already there
                                    }
                                }
                            }
                        }
                    }
                }

                // ok. at this point, view is a distinct view.
                // actually we allowed multiple physical views with different filter/transform settings and it worked ok, but it desn't seem to
                // be a normal documen/view POM.  Views should share documents, frames host views.
                bool createNew = true;
                // createNew becomes false only when an existing frame for this document was found;
                // that frame is then reused as it is.
                if (!view.Document.DocTemplate.MultiView)
                {
                    frame = GetViewFrame(view.Document, Guid.Empty);
                    createNew = (frame == null);
                }
                if (frame == null || view.Document.DocTemplate.MultiView)
                {
                    frame = new ViewFrame(this);
                }

                // Connects the frame to brix template registrations before it receives the view.
                mBrixManager.TemplateRegistered += frame.BrixManager_TemplateRegistered;
                frame.View = view;
                frame.Text = GetViewName(view);
                if (createNew)
                {

                    // if we are a new instance we want something to dock in the extensionUIManager plus a tab in our OfficeTabs;
                    item = new DockContainerItem(frame.Text, frame.Text);
                    frame.FormClosing += OnChildViewClosing;
                    frame.WindowState = FormWindowState.Normal;
                    item.Control = frame;
                    viewBar.Items.Add(item);
                    if (!viewBar.Visible)
                    {
                        viewBar.Visible = true;
                    }
                    // After adding the tab, the new tab is selected and both bars recalculate
                    // their layout. DoEvents then lets pending messages run before the frame is
                    // activated.
                    viewBar.SelectedDockTab = viewBar.Items.IndexOf(item);
                    viewBar.RecalcLayout();
                    ribbonBar.RecalcLayout();
                    Application.DoEvents();
                } // otherwise this item is already in the bar


                // This lookup serves both the new and the reused frame, so the tab text is always
                // renamed to match the new view.
                item = GetDockContainerForFrame(frame);
                item.Text = GetViewName(view);
                // activate the view
                ActivateView(frame, false, true);
            }
        }
        #endregion

    }
}
