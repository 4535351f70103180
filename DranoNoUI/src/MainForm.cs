/*
 * Hosts the application's ribbon main window. It builds the form, demands file and printing
 * permissions, and on load installs packages, loads addins, sets the title, runs manager setup and
 * opens the first command-line argument when it names an existing file. Docked and floating view
 * frames supply the active view, and an idle handler polls that view for the state of each ribbon
 * button and registered user control. Closing walks every document tab so each frame can save or
 * cancel, and the layout, managers and user settings are saved only after all frames close.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

using RenvoDor.Model;
using RenvoDor.Platform;

using DranoNo.Documents;
using DranoNo.Licensing;
using DranoNo.Platform;
using DranoNo.Views;

using DranoNoDocView;
using DranoNoDocView.Controls;
using DranoNoDocView.Events;
using DevComponents.DotNetBar;

namespace DranoNoUI
{
    public partial class MainForm : DevComponents.DotNetBar.Office2007RibbonForm, IDranoNoAppUI, IDranoNoApp
    {
        /// <summary>
        /// Starts as a trial licence, but Create replaces it with the licence passed in. If that
        /// licence is null, Edition reports Unknown.
        /// </summary>
        private ILicenseInfo mLicense = new TempLicenseInfo() { Edition = Edition.AnalysisLaboratory, IsTrial = true };
        private IDocViewManager mDocManager;
        private IExtensionManager mExtensionManager;
        private IProcessManager mProcessManager;
        private IBrixViewManager mBrixManager;
        private string[] mRunArgs;
        private eStyle mStyle = eStyle.Office2010Blue;
        private Color mColor = Color.Black;
        private List<RibbonTabItem> mViewTabs;
        /// <summary>
        /// Ribbon items for user controls, keyed by id. GetUserControl reads this map, and the idle
        /// handler refreshes each visible item from the active view's state for that id.
        /// </summary>
        private Dictionary<Int32, BaseItem> mUserControls;
        private Dictionary<FrameworkControl, BaseItem> mFrameworkControls;
        private List<IAddinInfo> mAddins;
        private IAppSpecialization mAppSpecialization;
        private SplashDlg mSplashDlg;
        /// <summary>
        /// Docked frame with focus. The idle handler reads button states from this frame's view.
        /// </summary>
        private ViewFrame mActiveFrame;
        /// <summary>
        /// Floating view frame. When set, ActiveView prefers it over the docked frame.
        /// </summary>
        private ViewFrame mActiveFloatingView;
        private eStyle m_BaseStyle = eStyle.Office2010Silver;
        private List<IUIObserver> mObservers;
        /// <summary>
        /// Cleared when a close begins and cleared again if the user cancels it.
        /// </summary>
        private List<IDocument> mDocsThatClosed;
        /// <summary>
        /// True while the close walks the document tabs, and reset to false if a frame cancels.
        /// </summary>
        private bool mClosingApp = false;
        /// <summary>
        /// Image handed to the splash dialog on load.
        /// </summary>
        private Image mImage = null;
        private bool m_ColorSelected = false;

        private System.ComponentModel.IContainer components;
        private RibbonControl ribbonBar;
        private RibbonPanel ribbonPanel1;
        private RibbonTabItem ribbonTabHome;
        private QatCustomizeItem qatItem;
        private Bar statusBar;
        private DotNetBarManager extensionUIManager;
        private DockSite dockSite4;
        private DockSite dockSite1;
        private DockSite dockSite2;
        private DockSite dockSite3;
        private DockSite dockSite5;
        private DockSite dockSite6;
        private DockSite dockSite7;
        private DockSite dockSite8;
        private RibbonBar rgHomeClipboard;
        private ButtonItem ribbonBtnPaste;
        private ItemContainer itemContainer6;
        private ButtonItem ribbonBtnCut;
        private ButtonItem ribbonBtnCopy;
        private RibbonPanel ribbonPanel2;
        private RibbonTabItem ribbonTabView;
        private RibbonBar ribbonBarFilter;
        private RibbonBar ribbonBarViews;
        private ItemContainer itemContainer4;
        private ButtonItem ribbonBtnFilterAdd;
        private ButtonItem ribbonBtnFilterEdit;
        private ButtonItem ribbonBtnFilterDelete;
        private ItemContainer itemContainer7;
        private ButtonItem ribbonBtnFilterExport;
        private ButtonItem ribbonBtnFilterImport;
        private ItemContainer itemContainer8;
        private ButtonItem ribbonBtnFilters;
        private ButtonItem buttonItem1;
        private RibbonBar ribbonBarLinks;
        private ButtonItem btnLinks;
        private RibbonPanel ribbonPanel3;
        private RibbonTabItem ribbonTabAnalysis;
        private RibbonBar ribbonBarAnalysisDocs;
        private System.Diagnostics.EventLog mEventLog;
        private DockSite dockSite9;
        private Bar viewBar;
        private PanelDockContainer panelDockContainer1;
        private LabelItem lblActiveDocVw;
        private LabelItem lblViewStatus;
        private ItemContainer itemContainer9;
        private ButtonItem ribbonBtnUndo;
        private ButtonItem ribbonBtnRedo;
        private Office2007StartButton buttonFile;
        private ButtonItem buttonItem2;
        private ButtonItem buttonItem3;
        private DevComponents.DotNetBar.Command AppCommandTheme;
        private ButtonItem buttonItem4;
        private ButtonItem buttonItem5;
        private ButtonItem buttonItem6;
        private ButtonItem buttonItem7;
        private DevComponents.DotNetBar.ColorPickerDropDown colorPickerDropDown1;
        private StyleManager styleManager1;
        private ButtonItem buttonChangeStyle;
        private ButtonItem buttonStyleOffice2010Blue;
        private ButtonItem buttonStyleOffice2010Silver;
        private ButtonItem buttonStyleOffice2010Black;
        private ButtonItem buttonStyleVS2010;
        private ButtonItem buttonStyleWindows7Blue;
        private ButtonItem buttonStyleVistaGlass;
        private DevComponents.DotNetBar.ColorPickerDropDown buttonStyleCustom;
        private SuperTabControl superTabControl1;
        private SuperTabControlPanel superTabCPRecent;
        private PanelEx panelEx2;
        private ItemPanel recentPlacesItemsPanel;
        private LabelX labelX2;
        private PanelEx panelEx1;
        private ItemPanel recentDocsItemPanel;
        private LabelX labelX1;
        private SuperTabItem superTabRecent;
        private SuperTabControlPanel superTabControlPanel4;
        private ItemPanel itemPanel2;
        private ButtonItem btnKnowledgeBase;
        private ButtonItem btnContactUs;
        private LabelX labelX6;
        private SuperTabItem superTabCPHelp;
        private SuperTabControlPanel superTabCPPrint;
        private PanelEx pnlPrintPreview;
        private LabelX labelX5;
        private DevComponents.Editors.IntegerInput integerInput1;
        private LabelX labelX4;
        private ButtonX btnFilePrint;
        private SuperTabItem superTabPrint;
        private SuperTabControlPanel superTabCPNew;
        private ButtonItem buttonItem72;
        private SuperTabItem superTabNew;
        private ButtonItem btnFileSave;
        private ButtonItem btnFileOpen;
        private ButtonItem btnFileClose;
        private ButtonItem btnFilePrintView;
        private ButtonItem btnFileExit;
        private ButtonItem qatButtonSave;
        private ButtonItem btnFileSaveAs;
        private PanelEx panelEx4;
        private ItemPanel pnlModelTemplates;
        private LabelX lblModelTemplates;
        private ButtonX btnCreate;
        private ControlContainerItem controlContainerItem1;
        private ButtonItem btnDranonoOnline;
        private ButtonItem buttonItem65;
        private ButtonX btnPrinters;
        private ButtonItem buttonItem8;
        private LabelX lblPrinter;
        private ButtonItem buttonItem9;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private LabelItem lblPlaceSeparator;
        private LabelItem lblDocSeparator;
        private System.Windows.Forms.ToolStrip tsbTemplateTypes;
        private System.Windows.Forms.ToolStripButton tsbModels;
        private System.Windows.Forms.ToolStripButton tsbAnalysis;
        private System.Windows.Forms.ToolStripButton tsbViewer;
        private System.Windows.Forms.ToolStripButton tsbEditors;
        private ButtonX btnOrientation;
        private ButtonItem btnPOrient;
        private ButtonItem btnLOrient;
        private LabelX lblPrintSettings;
        private DevComponents.DotNetBar.Controls.Slider pgSizer;
        private System.Windows.Forms.PictureBox pictPagePreview;
        private System.Windows.Forms.Label lblPageCount;
        private System.Windows.Forms.NumericUpDown numPreviewPage;
        private ButtonItem buttonStyleMetro;
        private DockContainerItem dockContainerItem1;
        
        /// <summary>
        /// Keeps the specialization, which changes the title, the layout folder and the startup
        /// document. The other constructor leaves it null.
        /// </summary>
        internal MainForm(string[] args, ILicenseInfo license, Image image, IAppSpecialization specialization)
        {
            mAppSpecialization = specialization;
            Create(args, license, image);
        }

        internal MainForm(string[] args, ILicenseInfo license, Image image)
        {
            Create(args, license, image);
        }

        /// <summary>
        /// InitializeComponent must run first, because the next steps set images on ribbon buttons
        /// that it creates.
        /// </summary>
        private void Create(string[] args, ILicenseInfo license, Image image)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // White pixels become transparent so the undo and redo icons blend with the ribbon.
            Bitmap bitmap = Resource1.undo;
            bitmap.MakeTransparent(Color.White);
            this.ribbonBtnUndo.Image = bitmap;

            bitmap = Resource1.redo;
            bitmap.MakeTransparent(Color.White);
            this.ribbonBtnRedo.Image = bitmap;

            mLicense = new DranoNoLicense(null);
            mLicense = license;
            mImage = image;

            mRunArgs = args;

            // The set starts empty, so only full file access to the startup folder and all
            // printing are demanded. If either is not granted, Demand throws a SecurityException
            // and construction fails.
            PermissionSet permSet = new PermissionSet(PermissionState.None);
            permSet.AddPermission(new FileIOPermission(FileIOPermissionAccess.AllAccess, this.BasePath));
            permSet.AddPermission(new PrintingPermission(PrintingPermissionLevel.AllPrinting));
            permSet.Demand();

            // These collections exist before load. The addin list is only created by InitAddins,
            // so Addins returns null until then.
            mObservers = new List<IUIObserver>();
            mDocsThatClosed = new List<IDocument>();
            mViewTabs = new List<RibbonTabItem>();
            mUserControls = new Dictionary<int, BaseItem>();
            mFrameworkControls = new Dictionary<FrameworkControl, BaseItem>();
        }

        private bool ValidLicense()
        {
            bool success = false;
            try
            {
                success = true;
            }
            catch
            {
                success = false;
            }
            return success;
        }        

        /// <summary>
        /// DocManager and DocViewManager return the same object through two interfaces.
        /// BrixViewManager and BrixManager do the same for the brix manager.
        /// </summary>
        public IDocManager DocManager
        {
            get
            {
                return mDocManager;
            }
        }

        public IDocViewManager DocViewManager
        {
            get
            {
                return mDocManager;
            }
        }

        public IBrixViewManager BrixViewManager
        {
            get
            {
                return mBrixManager;
            }
        }

        public IExtensionManager ExtensionManager
        {
            get
            {
                return mExtensionManager;
            }
        }

        public IProcessManager ProcessManager
        {
            get
            {
                return mProcessManager;
            }
        }

        public IBrixManager BrixManager
        {
            get
            {
                return mBrixManager;
            }
        }

        public IAppSpecialization AppInfo
        {
            get
            {
                return mAppSpecialization;
            }
        }

        /// <summary>
        /// Startup folder. The constructor's file permission and the first addin search both use
        /// it.
        /// </summary>
        public string BasePath
        {
            get
            {
                return System.Windows.Forms.Application.StartupPath;
            }
        }

        public Edition Edition
        {
            get
            {
                // With no licence the edition is reported as Unknown.
                if (mLicense == null)
                {
                    return Edition.Unknown;
                }
                return mLicense.Edition;
            }
        }

        public ILicenseInfo LicenseInfo
        {
            get
            {
                return mLicense;
            }
        }

        public IList<IAddinInfo> Addins
        {
            get
            {
                return mAddins;
            }
        }

        /// <summary>
        /// The wrapper is read-only but still reflects later AddObserver and RemoveObserver calls.
        /// </summary>
        public ICollection<IUIObserver> Observers
        {
            get { return mObservers.AsReadOnly(); }
        }

        /// <summary>
        /// An observer already present, compared with Equals, is not added again. Removing one that
        /// is absent changes nothing.
        /// </summary>
        public void AddObserver(IUIObserver observer)
        {
            if (!this.mObservers.Contains(observer))
            {
                this.mObservers.Add(observer);
            }
        }

        public void RemoveObserver(IUIObserver observer)
        {
            this.mObservers.Remove(observer);
        }

        /// <summary>
        /// A ControlContainerItem is first unwrapped to its hosted control. Returns null when the
        /// id is unknown or when the item does not implement IDranoNoUIControl.
        /// </summary>
        public IDranoNoUIControl GetUserControl(int id)
        {
            IDranoNoUIControl control = null;

            BaseItem item = null;
            mUserControls.TryGetValue(id, out item);
            if (item != null)
            {
                ControlContainerItem cItem = item as ControlContainerItem;
                if (cItem != null)
                {
                    control = cItem.Control as IDranoNoUIControl;
                }
                else
                {
                    control = item as IDranoNoUIControl;
                }
            }

            return control;
        }

        /// <summary>
        /// A floating view wins over the docked frame. Returns null when neither is set.
        /// </summary>
        public IView ActiveView
        {
            get
            {
                if (mActiveFloatingView != null)
                {
                    return mActiveFloatingView.View;
                }
                else if (mActiveFrame != null)
                {
                    return mActiveFrame.View;
                }

                return null;
            }
        }

        private IViewFilter ActiveViewFilter
        {
            get
            {
                IView activeView = this.ActiveView;
                if (activeView == null)
                {
                    return null;
                }
                return activeView.ActiveFilter;
            }
        }

        private IDocument ActiveDocument
        {
            get
            {
                IView activeView = this.ActiveView;
                if (activeView == null)
                {
                    return null;
                }
                return activeView.Document;
            }
        }

        /// <summary>
        /// Null unless the active view is a brix view.
        /// </summary>
        private IBrix ActiveBrix
        {
            get
            {
                IBrixView activeBrixView = this.ActiveView as IBrixView;
                if (activeBrixView != null)
                {
                    return activeBrixView.ActiveBrix;
                }
                return null;
            }
        }

        /// <summary>
        /// These return the live user-settings collections, so changes to them last only if the
        /// settings are saved.
        /// </summary>
        public StringCollection AddinLocations
        {
            get 
            { 
                return DranoNoUI.Properties.Settings.Default.userAddins; 
            }
        }

        public StringCollection BrixLocations
        {
            get { return DranoNoUI.Properties.Settings.Default.brixLocations; }
        }

        public StringCollection UserBrixLocations
        {
            get { return DranoNoUI.Properties.Settings.Default.userBrixLocations; }
        }

        /// <summary>
        /// Creates the list on first use and skips a path already present, using an exact
        /// case-sensitive match. The settings are not saved here.
        /// </summary>
        public void RegisterUserTemplate(string path)
        {
            if (DranoNoUI.Properties.Settings.Default.userBrixFiles == null)
            {
                DranoNoUI.Properties.Settings.Default.userBrixFiles = new StringCollection();
            }

            if (!DranoNoUI.Properties.Settings.Default.userBrixFiles.Contains(path))
            {
                DranoNoUI.Properties.Settings.Default.userBrixFiles.Add(path);
            }
        }

        public string SupportEmail
        {
            get { return DranoNoUI.Properties.Settings.Default.supportEmail; }
        }

        public event EventHandler<AppUIEventArgs> AppItemSelected;

        #region Static Methods

        /// <summary>
        /// Handler for unhandled UI-thread exceptions. If showing the error dialog itself throws, a
        /// short fatal message is shown and the finally exits the program even if that message
        /// fails. In that case result stays Cancel. Otherwise the program exits only when the user
        /// picks Abort.
        /// </summary>
        public static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs args)
        {
            DialogResult result = DialogResult.Cancel;
            try
            {
                result = ShowThreadExceptionDialog(Resource1.exUIError, args.Exception);
            }
            catch (Exception ex)
            {
                try
                {
                    AppErrorDlg.Show(Resource1.exFatalUIError + "\r\n" + ex.Message, null);
                }
                finally
                {
                    Application.Exit();
                }
            }

            // Exits the program when the user clicks Abort.
            if (result == DialogResult.Abort)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// The message joins four parts in order: resource text, the exception message, a
        /// stack-trace label and the stack trace.
        /// </summary>
        private static DialogResult ShowThreadExceptionDialog(string title, Exception e)
        {
            return AppErrorDlg.Show(Resource1.exApplicationError + e.Message + Resource1.exStackTrace + e.StackTrace, null);
        }

        #endregion

        /// <summary>
        /// Order matters here. Packages are installed into the shared and per-user folders before
        /// InitAddins searches them, and the edition reaches PluginManager before addins load.
        /// Manager setup also runs before the idle handler, configuration and startup document use
        /// the managers.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (!ValidLicense())
            {
                // The return stops the rest of the load from running once the form is closed.
                Close();
                Application.Exit();
                return;
            }

            // initialize the splash dialog, make it visible
            mSplashDlg = new SplashDlg(mImage, this.Edition);
            // DoEvents lets the splash paint before the slow work below.
            mSplashDlg.Show();
            Application.DoEvents();

            // clear the view bar
            this.viewBar.Items.Clear();
            this.viewBar.BackColor = Color.LightGray;
            this.viewBar.RecalcLayout();

            this.mSplashDlg.SetLabel("Installing new packages...");
            this.InstallPackages();
            this.mSplashDlg.SetPercent(5);

            PluginManager.ActiveEdition = this.Edition;
            
            this.InitAddins();

            if(this.mAppSpecialization != null)
            {
                // A specialization replaces the whole title, with a trailing space. Otherwise only
                // AnalysisLaboratory and ModelCreator add a suffix to the designer title, and other editions
                // keep it as is.
                this.Text = this.mAppSpecialization.Name + " ";
            }
            else
            {
                switch (this.Edition)
                {
                    case Edition.AnalysisLaboratory :
                        this.Text = this.Text + " Analysis Laboratory";
                        break;
                    case Edition.ModelCreator :
                        this.Text = this.Text + " Model Creator";
                        break;
                }
            }
            // Pumps messages until the splash reports full opacity, so it is fully shown before
            // layout is suspended.
            while (this.mSplashDlg.Opacity < 1.0)
            {
                Application.DoEvents();
            }

            // Layout stays suspended while managers and the ribbon are set up, then resumes once
            // with a layout pass.
            this.SuspendLayout();

            this.InitializeManagers();
            // If setup left the managers missing, the program exits. MainForm_Closed checks the
            // same flag and skips shutdown and saving.
            if (this.ManagersMissing)
            {
                Application.Exit();
                return;
            }
            if (this.mAppSpecialization != null)
            {
                this.AdjustRegisteredTemplates();
            }
            this.WindowState = FormWindowState.Maximized;
            // Hooked only after manager setup, because the idle handler reads the active frame's
            // view on every idle.
            Application.Idle += new EventHandler(this.OnIdleUpdateUI);
            this.ConfigureApp();
            // Sending these to the back of the z-order makes them dock first, so they take the
            // outer edges before the other docked controls.
            this.statusBar.SendToBack();
            this.ribbonBar.SendToBack();
            this.ResumeLayout(true);
            
            // hide splash
            mSplashDlg.SetHideTimer();
            // The hide timer is started before the reference is dropped, so later code cannot
            // reach the splash.
            mSplashDlg = null;
            if (this.mAppSpecialization != null)
            {
                // With a specialization, the program starts with a new document open.
                this.OnNewDocument(this, null);
            }
            this.mBrixManager.GetIdsFromClass("HelloDranoNo.Account, HelloDranoNo");

            // The recent lists are loaded now, so files opened before the File menu is first
            // shown join the stored lists instead of replacing them.
            this.SetupRecentTab();

            // Only the first argument is used, and only if it names an existing file. Otherwise no
            // file is opened.
            if (mRunArgs != null && mRunArgs.Length > 0 && File.Exists(mRunArgs[0]))
            {
                this.LoadUserFile(mRunArgs[0]);
            }
        }

        /// <summary>
        /// Path of the saved layout under the current user's local application data. With a
        /// specialization, the file sits in a subfolder named after it, and reading this property
        /// creates that subfolder when absent. For example, a specialization named "Lab" gives
        /// LocalAppData\Lab plus the layout file name.
        /// </summary>
        private string LayoutConfigFilePath
        {
            get
            {
                string commonAppPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string filepath = String.Empty;
                if (this.mAppSpecialization != null)
                {
                    string appPath = System.IO.Path.Combine(commonAppPath, this.mAppSpecialization.Name);
                    if (!System.IO.Directory.Exists(appPath))
                    {
                        System.IO.Directory.CreateDirectory(appPath);
                    }
                    filepath = System.IO.Path.Combine(appPath, Resource1.fileLayoutConfig);
                }
                else
                {
                    filepath = System.IO.Path.Combine(commonAppPath, Resource1.fileLayoutConfig);
                }
                return filepath;
            }
        }

        /// <summary>
        /// Only document-side bars are walked. Closing tabs and removing bars change both
        /// collections, so each is copied into an ArrayList before looping.
        /// </summary>
        private void MainForm_Closing(object sender, FormClosingEventArgs e)
        {
            this.mDocsThatClosed.Clear();
            this.mClosingApp = true;

            // Find all DranoNoViewFrame instances and give the user a chance to save
            // any dirty documents...driving document closure from the app main so that
            // the user can cancel app exit as well as doc closures.
            foreach (Bar bar in new System.Collections.ArrayList(this.extensionUIManager.Bars))
            {
                if (bar.DockSide == eDockSide.Document && bar.Items != null && bar.Items.Count > 0)
                {
                    foreach (DockContainerItem item in new System.Collections.ArrayList(bar.Items))
                    {
                        ViewFrame frame = item.Control as ViewFrame;
                        if (frame != null)
                        {
                            // Close lets the frame ask to save, and CancelClose reports whether
                            // the user cancelled. Frames closed before a cancelling one stay
                            // closed.
                            frame.Close();
                            if (frame.CancelClose)
                            {
                                // The program stays open: its documents ask again when closed.
                                e.Cancel = true;
                                this.mClosingApp = false;
                                this.mDocsThatClosed.Clear();
                                return;
                            }
                            item.Control = null;
                            bar.CloseDockTab(item);
                            // A bar left empty is removed, except viewBar, which is kept even when
                            // empty.
                            if (bar.Items.Count == 0 && bar != this.viewBar)
                            {
                                this.extensionUIManager.RemoveBar(bar);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Nothing is saved when the licence is not valid. Otherwise the layout is saved first,
        /// then the document, brix and extension managers shut down in that order, then user
        /// settings are saved.
        /// </summary>
        private void MainForm_Closed(object sender, FormClosedEventArgs e)
        {
            // Without its managers the program closed while loading: there is nothing to shut down or save.
            if (this.ManagersMissing)
            {
                return;
            }
            if (this.LicenseInfo.IsValid)
            {
                this.extensionUIManager.SaveLayout(this.LayoutConfigFilePath);
                this.mDocManager.Shutdown();
                this.mBrixManager.Shutdown();
                this.mExtensionManager.Shutdown();
                this.SaveUserSettings();
            }
        }

        /// <summary>
        /// Runs on each Application.Idle. Button states come from the docked frame's view, while
        /// the filter buttons use ActiveView, which prefers a floating view.
        /// </summary>
        private void OnIdleUpdateUI(object sender, EventArgs e)
        {
            ViewFrame frame = this.mActiveFrame;
            if (frame != null && frame.View != null)
            {
                // Only visible items are refreshed. UpdateControl hides an item whose state has
                // ControlHidden, so an item hidden that way is not refreshed here again.
                foreach(KeyValuePair<int,BaseItem> item in this.mUserControls)
                {
                    if (item.Value.Visible)
                    {
                        UpdateControl(frame.View.GetControlState(item.Key), item.Value);
                    }
                }

                UpdateControl(frame.View.GetControlState(FrameworkControl.Cut), this.ribbonBtnCut);
                UpdateControl(frame.View.GetControlState(FrameworkControl.Copy), this.ribbonBtnCopy);
                UpdateControl(frame.View.GetControlState(FrameworkControl.Paste), this.ribbonBtnPaste);
                UpdateControl(frame.View.GetControlState(FrameworkControl.FileSave), this.btnFileSave);
                // The File menu Save button and the quick-access Save button share the FileSave
                // state.
                UpdateControl(frame.View.GetControlState(FrameworkControl.FileSave), this.qatButtonSave);
                UpdateControl(frame.View.GetControlState(FrameworkControl.FileSaveAs), this.btnFileSaveAs);
                UpdateControl(frame.View.GetControlState(FrameworkControl.Print), this.btnFilePrintView);
                // Close is enabled whenever the docked frame has a view.
                UpdateControl(ControlStates.ControlEnabled, this.btnFileClose);
                UpdateControl(frame.View.GetControlState(FrameworkControl.Undo), this.ribbonBtnUndo);
                UpdateControl(frame.View.GetControlState(FrameworkControl.Redo), this.ribbonBtnRedo);

                // Filter buttons change only while their ribbon bar is shown. Add and Import are
                // always enabled, Edit and Delete need an editable active filter, and Export needs
                // a document that has view filters.
                if (this.ribbonBarFilter.Visible)
                {
                    IViewFilter filter = this.ActiveViewFilter;
                    IDocument document = this.ActiveDocument;

                    this.ribbonBtnFilterAdd.Enabled = true;

                    if (filter != null && filter.Editable)
                    {
                        this.ribbonBtnFilterEdit.Enabled = true;
                        this.ribbonBtnFilterDelete.Enabled = true;
                    }
                    else
                    {
                        this.ribbonBtnFilterEdit.Enabled = false;
                        this.ribbonBtnFilterDelete.Enabled = false;
                    }

                    if (document != null)
                    {
                        this.ribbonBtnFilterExport.Enabled = (document.HasViewFilters ? true : false);
                    }
                    else
                    {
                        this.ribbonBtnFilterExport.Enabled = false;
                    }
                    this.ribbonBtnFilterImport.Enabled = true;
                }
            }
            else
            {
                // With no framed view, all ten framework buttons are disabled, and UpdateControl
                // also makes them visible. User controls and filter buttons keep their last state.
                UpdateControl(ControlStates.ControlDisabled, this.ribbonBtnCut);
                UpdateControl(ControlStates.ControlDisabled, this.ribbonBtnCopy);
                UpdateControl(ControlStates.ControlDisabled, this.ribbonBtnPaste);
                UpdateControl(ControlStates.ControlDisabled, this.btnFileSave);
                UpdateControl(ControlStates.ControlDisabled, this.qatButtonSave);
                UpdateControl(ControlStates.ControlDisabled, this.btnFileSaveAs);
                UpdateControl(ControlStates.ControlDisabled, this.btnFilePrintView);
                UpdateControl(ControlStates.ControlDisabled, this.btnFileClose);
                UpdateControl(ControlStates.ControlDisabled, this.ribbonBtnUndo);
                UpdateControl(ControlStates.ControlDisabled, this.ribbonBtnRedo);
            }
        }

        /// <summary>
        /// Applies a combination of state flags to one item. Enabled takes precedence over
        /// Disabled, and with neither flag the enabled state is left as it was. A ButtonItem takes
        /// Checked over Unchecked, but a CheckBoxItem applies both in turn, so Unchecked wins when
        /// both are set. Visible is always written: false only with ControlHidden, true otherwise.
        /// For example, ControlEnabled with ControlChecked enables, checks and shows a ButtonItem.
        /// A ControlContainerItem has both the item and its hosted control switched.
        /// </summary>
        private static void UpdateControl(ControlStates state, BaseItem ctrl)
        {
            ButtonItem btnItem = ctrl as ButtonItem;
            CheckBoxItem chkItem = ctrl as CheckBoxItem;
            ControlContainerItem ctrlItem = ctrl as ControlContainerItem;

            if ((state & ControlStates.ControlEnabled) > 0)
            {
                if (ctrlItem != null)
                {
                    ctrlItem.Enabled = true;
                    ctrlItem.Control.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = true;
                }
            }
            else if ((state & ControlStates.ControlDisabled) > 0)
            {
                if (ctrlItem != null)
                {
                    ctrlItem.Enabled = false;
                    ctrlItem.Control.Enabled = false;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }

            if (btnItem != null)
            {
                if ((state & ControlStates.ControlChecked) > 0)
                {
                    btnItem.Checked = true;
                }
                else if ((state & ControlStates.ControlUnchecked) > 0)
                {
                    btnItem.Checked = false;
                }
            }

            if (chkItem != null)
            {
                if ((state & ControlStates.ControlChecked) != 0)
                {
                    chkItem.Checked = true;
                }
                if ((state & ControlStates.ControlUnchecked) != 0)
                {
                    chkItem.Checked = false;
                }
            }

            if ((state & ControlStates.ControlHidden) != 0)
            {
                ctrl.Visible = false;
            }
            else
            {
                ctrl.Visible = true;
            }
        }

        /// <summary>
        /// Runs twice: for the machine-wide CommonApplicationData and for the current user's
        /// ApplicationData. Each time, packages move from the package folder to the program folder
        /// under the same root, which is the folder InitAddins later searches.
        /// </summary>
        private void  InstallPackages()
        {
            string csPkgPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Resource1.strDranoNoPkgDir);
            string csPkgDestPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Resource1.strDranoNoDir);
            PackageSetup.PkgInstaller.InstallPackages(csPkgPath, csPkgDestPath);

            // Also install the packages found in the current user's application data.
            string uPkgPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Resource1.strDranoNoPkgDir);
            string uPkgDestPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Resource1.strDranoNoDir);
            PackageSetup.PkgInstaller.InstallPackages(uPkgPath, uPkgDestPath);
        }

        /// <summary>
        /// Builds the private probing path, then loads addins from the startup folder, the shared
        /// folder and the user folder, in that order, into one list.
        /// </summary>
        private void InitAddins()
        {
            Logger logger = new Logger(this);
            StringBuilder addinPath = new StringBuilder();

            BuildBinPath(addinPath, this.BasePath);

            string sharedAddinDir = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Resource1.strDranoNoDir);
            // The shared and user folders join the path even when they do not exist. Addins are
            // loaded from them only if they do.
            addinPath.Append(sharedAddinDir + ";");
            BuildBinPath(addinPath, sharedAddinDir);
            string userAddinDir = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Resource1.strDranoNoDir);
            addinPath.Append(userAddinDir + ";");
            BuildBinPath(addinPath, userAddinDir);

            // The path is stored as the AppDomain's PRIVATE_BINPATH data before any addin loads.
            AppDomain.CurrentDomain.SetData("PRIVATE_BINPATH", addinPath.ToString());
            // Load addin assemblies
            mAddins = new List<IAddinInfo>();
            PluginManager.LoadAddins(this.BasePath, this.mAddins, logger);

            if (Directory.Exists(sharedAddinDir))
            {
                PluginManager.LoadAddins(sharedAddinDir, this.mAddins, logger);
            }

            if (Directory.Exists(userAddinDir))
            {
                PluginManager.LoadAddins(userAddinDir, this.mAddins, logger);
            }
        }

        /// <summary>
        /// Looks one level down only. Each direct subfolder holding at least one file with the
        /// addin extension, compared case-insensitively, adds its relative path plus ';' once,
        /// because of the break. For example, subfolders A with an addin file and B without one add
        /// only A's path. A missing folder adds nothing.
        /// </summary>
        private static void BuildBinPath(StringBuilder sb, string directory)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }

            foreach (string findDir in Directory.GetDirectories(directory))
            {
                foreach (string file in Directory.GetFiles(findDir))
                {
                    FileInfo fi = new FileInfo(file);
                    if (String.Compare(fi.Extension, Resource1.strAddinExt, true) == 0)
                    {
                        string relPath = PluginManager.GetRelativePath(findDir);
                        sb.Append(relPath + ";");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// baseClass is either "assembly|namespace|type" or a plain name. With exactly three parts,
        /// such as "Asm|Ns|Cls", it creates Ns.Cls from assembly Asm. Otherwise the whole string is
        /// appended to the resource namespace with no separator added, and the type is created from
        /// the default manager assembly, so "A|B" passes through unchanged. The catch rethrows, so
        /// creation and cast failures reach the caller.
        /// </summary>
        private static T CreateManager<T>(string baseClass)
        {
            try
            {
                string[] names = baseClass.Split('|');
                if (names != null && names.Length == 3)
                {
                    return (T)AppDomain.CurrentDomain.CreateInstanceAndUnwrap(names[0], names[1] + "." + names[2]);
                }
                return (T)AppDomain.CurrentDomain.CreateInstanceAndUnwrap(Resource1.managerAssembly, Resource1.managerNamespace + baseClass);
            }
            catch
            {
                throw;
            }
        }
    }
}
