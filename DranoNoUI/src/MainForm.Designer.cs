using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DranoNoUI
{
    public partial class MainForm
    {
        /// <summary>
        /// Disposes the components of the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls of the window: the ribbon (File menu with the backstage pages,
        /// Home, View and Analysis tabs, style menu, quick-access Save), the dock sites of the
        /// extension and document bars, and the status bar; and joins them to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ribbonBar = new RibbonControl();
            this.ribbonPanel1 = new RibbonPanel();
            this.ribbonPanel2 = new RibbonPanel();
            this.ribbonPanel3 = new RibbonPanel();
            this.ribbonTabHome = new RibbonTabItem();
            this.ribbonTabView = new RibbonTabItem();
            this.ribbonTabAnalysis = new RibbonTabItem();
            this.qatItem = new QatCustomizeItem();
            this.qatButtonSave = new ButtonItem("qatButtonSave", "Save");
            this.buttonFile = new Office2007StartButton();
            this.rgHomeClipboard = new RibbonBar();
            this.ribbonBtnPaste = new ButtonItem("ribbonBtnPaste", "Paste");
            this.itemContainer6 = new ItemContainer();
            this.ribbonBtnCut = new ButtonItem("ribbonBtnCut", "Cut");
            this.ribbonBtnCopy = new ButtonItem("ribbonBtnCopy", "Copy");
            this.itemContainer9 = new ItemContainer();
            this.ribbonBtnUndo = new ButtonItem("ribbonBtnUndo", "Undo");
            this.ribbonBtnRedo = new ButtonItem("ribbonBtnRedo", "Redo");
            this.ribbonBarViews = new RibbonBar();
            this.ribbonBarLinks = new RibbonBar();
            this.btnLinks = new ButtonItem("btnLinks", "Links");
            this.ribbonBarFilter = new RibbonBar();
            this.itemContainer8 = new ItemContainer();
            this.ribbonBtnFilters = new ButtonItem("ribbonBtnFilters", "Filter");
            this.buttonItem1 = new ButtonItem("buttonItem1", "None");
            this.itemContainer4 = new ItemContainer();
            this.ribbonBtnFilterAdd = new ButtonItem("ribbonBtnFilterAdd", "Add");
            this.ribbonBtnFilterEdit = new ButtonItem("ribbonBtnFilterEdit", "Edit");
            this.ribbonBtnFilterDelete = new ButtonItem("ribbonBtnFilterDelete", "Delete");
            this.itemContainer7 = new ItemContainer();
            this.ribbonBtnFilterExport = new ButtonItem("ribbonBtnFilterExport", "Export");
            this.ribbonBtnFilterImport = new ButtonItem("ribbonBtnFilterImport", "Import");
            this.ribbonBarAnalysisDocs = new RibbonBar();
            this.buttonChangeStyle = new ButtonItem("buttonChangeStyle", "Style");
            this.buttonStyleOffice2010Blue = new ButtonItem("buttonStyleOffice2010Blue", "Office 2010 Blue");
            this.buttonStyleOffice2010Silver = new ButtonItem("buttonStyleOffice2010Silver", "Office 2010 Silver");
            this.buttonStyleOffice2010Black = new ButtonItem("buttonStyleOffice2010Black", "Office 2010 Black");
            this.buttonStyleVS2010 = new ButtonItem("buttonStyleVS2010", "Visual Studio 2010");
            this.buttonStyleWindows7Blue = new ButtonItem("buttonStyleWindows7Blue", "Windows 7 Blue");
            this.buttonStyleVistaGlass = new ButtonItem("buttonStyleVistaGlass", "Vista Glass");
            this.buttonStyleMetro = new ButtonItem("buttonStyleMetro", "Metro");
            this.buttonStyleCustom = new ColorPickerDropDown();
            this.colorPickerDropDown1 = new ColorPickerDropDown();
            this.AppCommandTheme = new DevComponents.DotNetBar.Command();
            this.styleManager1 = new StyleManager();
            this.buttonItem2 = new ButtonItem("buttonItem2", "Options");
            this.buttonItem3 = new ButtonItem("buttonItem3", "About");
            this.buttonItem4 = new ButtonItem("buttonItem4");
            this.buttonItem5 = new ButtonItem("buttonItem5");
            this.buttonItem6 = new ButtonItem("buttonItem6");
            this.buttonItem7 = new ButtonItem("buttonItem7");
            this.buttonItem72 = new ButtonItem("buttonItem72", "New...");
            this.btnFileOpen = new ButtonItem("btnFileOpen", "Open");
            this.btnFileSave = new ButtonItem("btnFileSave", "Save");
            this.btnFileSaveAs = new ButtonItem("btnFileSaveAs", "Save As");
            this.btnFileClose = new ButtonItem("btnFileClose", "Close");
            // Runs the active view's print command (FrameworkControl.Print).
            this.btnFilePrintView = new ButtonItem("btnFilePrintView", "Print");
            this.btnFileExit = new ButtonItem("btnFileExit", "Exit");
            this.controlContainerItem1 = new ControlContainerItem();
            this.superTabControl1 = new SuperTabControl();
            this.superTabCPRecent = new SuperTabControlPanel();
            this.superTabCPNew = new SuperTabControlPanel();
            this.superTabCPPrint = new SuperTabControlPanel();
            this.superTabControlPanel4 = new SuperTabControlPanel();
            this.superTabRecent = new SuperTabItem();
            this.superTabNew = new SuperTabItem();
            this.superTabPrint = new SuperTabItem();
            this.superTabCPHelp = new SuperTabItem();
            this.panelEx1 = new PanelEx();
            this.labelX1 = new LabelX();
            this.recentDocsItemPanel = new ItemPanel();
            this.panelEx2 = new PanelEx();
            this.labelX2 = new LabelX();
            this.recentPlacesItemsPanel = new ItemPanel();
            this.lblDocSeparator = new LabelItem("lblDocSeparator");
            this.lblPlaceSeparator = new LabelItem("lblPlaceSeparator");
            this.tsbTemplateTypes = new ToolStrip();
            this.tsbModels = new ToolStripButton();
            this.tsbAnalysis = new ToolStripButton();
            this.tsbViewer = new ToolStripButton();
            this.tsbEditors = new ToolStripButton();
            this.panelEx4 = new PanelEx();
            this.lblModelTemplates = new LabelX();
            this.pnlModelTemplates = new ItemPanel();
            this.btnCreate = new ButtonX();
            this.pnlPrintPreview = new PanelEx();
            this.pictPagePreview = new PictureBox();
            this.labelX5 = new LabelX();
            this.numPreviewPage = new NumericUpDown();
            this.lblPageCount = new Label();
            this.pgSizer = new DevComponents.DotNetBar.Controls.Slider();
            this.btnFilePrint = new ButtonX();
            this.labelX4 = new LabelX();
            this.integerInput1 = new DevComponents.Editors.IntegerInput();
            this.lblPrinter = new LabelX();
            this.btnPrinters = new ButtonX();
            this.buttonItem8 = new ButtonItem("buttonItem8");
            this.buttonItem9 = new ButtonItem("buttonItem9");
            this.linkLabel1 = new LinkLabel();
            this.lblPrintSettings = new LabelX();
            this.btnOrientation = new ButtonX();
            this.btnPOrient = new ButtonItem("btnPOrient", "Portrait Orientation");
            this.btnLOrient = new ButtonItem("btnLOrient", "Landscape Orientation");
            this.labelX6 = new LabelX();
            this.itemPanel2 = new ItemPanel();
            this.btnKnowledgeBase = new ButtonItem("btnKnowledgeBase", "Knowledge Base");
            this.btnContactUs = new ButtonItem("btnContactUs", "Contact Us");
            this.btnDranonoOnline = new ButtonItem("btnDranonoOnline", "DranoNo Online");
            this.buttonItem65 = new ButtonItem("buttonItem65", "About DranoNo");
            this.extensionUIManager = new DotNetBarManager();
            this.dockSite1 = new DockSite();
            this.dockSite2 = new DockSite();
            this.dockSite3 = new DockSite();
            this.dockSite4 = new DockSite();
            this.dockSite5 = new DockSite();
            this.dockSite6 = new DockSite();
            this.dockSite7 = new DockSite();
            this.dockSite8 = new DockSite();
            this.dockSite9 = new DockSite();
            this.viewBar = new Bar();
            this.panelDockContainer1 = new PanelDockContainer();
            this.dockContainerItem1 = new DockContainerItem("dockContainerItem1", "Start");
            this.statusBar = new Bar();
            this.lblActiveDocVw = new LabelItem("lblActiveDocVw");
            this.lblViewStatus = new LabelItem("lblViewStatus");
            this.mEventLog = new System.Diagnostics.EventLog();
            this.SuspendLayout();
            //
            // Home tab: Clipboard (Paste; Cut, Copy; Undo, Redo)
            //
            this.ribbonBtnPaste.ButtonStyle = eButtonStyle.ImageAndText;
            this.ribbonBtnPaste.ImagePosition = eImagePosition.Top;
            this.itemContainer6.LayoutOrientation = eOrientation.Vertical;
            this.itemContainer6.SubItems.AddRange(new BaseItem[] { this.ribbonBtnCut, this.ribbonBtnCopy });
            this.itemContainer9.LayoutOrientation = eOrientation.Vertical;
            this.itemContainer9.SubItems.AddRange(new BaseItem[] { this.ribbonBtnUndo, this.ribbonBtnRedo });
            this.rgHomeClipboard.Name = "rgHomeClipboard";
            this.rgHomeClipboard.Text = "Clipboard";
            this.rgHomeClipboard.Items.AddRange(new BaseItem[] { this.ribbonBtnPaste, this.itemContainer6, this.itemContainer9 });
            this.ribbonBtnUndo.Click += new EventHandler(this.OnUndo);
            this.ribbonBtnRedo.Click += new EventHandler(this.OnRedo);
            this.ribbonPanel1.Name = "ribbonPanel1";
            this.ribbonPanel1.Dock = DockStyle.Fill;
            this.ribbonPanel1.Controls.Add(this.rgHomeClipboard);
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Text = "Home";
            this.ribbonTabHome.Panel = this.ribbonPanel1;
            //
            // View tab: Views, Help links, Filters
            //
            this.ribbonBarViews.Name = "ribbonBarViews";
            this.ribbonBarViews.Text = "Views";
            this.btnLinks.ButtonStyle = eButtonStyle.ImageAndText;
            this.btnLinks.ImagePosition = eImagePosition.Top;
            this.ribbonBarLinks.Name = "ribbonBarLinks";
            this.ribbonBarLinks.Text = "Help";
            this.ribbonBarLinks.Items.Add(this.btnLinks);
            this.buttonItem1.Click += new EventHandler(this.OnSelectFilter);
            this.ribbonBtnFilters.SubItems.Add(this.buttonItem1);
            this.itemContainer8.SubItems.Add(this.ribbonBtnFilters);
            this.itemContainer4.LayoutOrientation = eOrientation.Vertical;
            this.itemContainer4.SubItems.AddRange(new BaseItem[] { this.ribbonBtnFilterAdd, this.ribbonBtnFilterEdit, this.ribbonBtnFilterDelete });
            this.itemContainer7.LayoutOrientation = eOrientation.Vertical;
            this.itemContainer7.SubItems.AddRange(new BaseItem[] { this.ribbonBtnFilterExport, this.ribbonBtnFilterImport });
            this.ribbonBtnFilterAdd.Click += new EventHandler(this.OnAddFilter);
            this.ribbonBtnFilterEdit.Click += new EventHandler(this.OnEditFilter);
            this.ribbonBtnFilterDelete.Click += new EventHandler(this.OnDeleteFilter);
            this.ribbonBtnFilterExport.Click += new EventHandler(this.OnExportFilters);
            this.ribbonBtnFilterImport.Click += new EventHandler(this.OnImportFilters);
            this.ribbonBarFilter.Name = "ribbonBarFilter";
            this.ribbonBarFilter.Text = "Filters";
            this.ribbonBarFilter.Items.AddRange(new BaseItem[] { this.itemContainer8, this.itemContainer4, this.itemContainer7 });
            this.ribbonPanel2.Name = "ribbonPanel2";
            this.ribbonPanel2.Dock = DockStyle.Fill;
            this.ribbonPanel2.Controls.Add(this.ribbonBarFilter);
            this.ribbonPanel2.Controls.Add(this.ribbonBarLinks);
            this.ribbonPanel2.Controls.Add(this.ribbonBarViews);
            this.ribbonTabView.Name = "ribbonTabView";
            this.ribbonTabView.Text = "View";
            this.ribbonTabView.Panel = this.ribbonPanel2;
            //
            // Analysis tab
            //
            this.ribbonBarAnalysisDocs.Name = "ribbonBarAnalysisDocs";
            this.ribbonBarAnalysisDocs.Text = "Analysis Documents";
            this.ribbonPanel3.Name = "ribbonPanel3";
            this.ribbonPanel3.Dock = DockStyle.Fill;
            this.ribbonPanel3.Controls.Add(this.ribbonBarAnalysisDocs);
            this.ribbonTabAnalysis.Name = "ribbonTabAnalysis";
            this.ribbonTabAnalysis.Text = "Analysis";
            this.ribbonTabAnalysis.Panel = this.ribbonPanel3;
            this.ribbonTabAnalysis.Visible = false;
            //
            // Style menu
            //
            this.buttonStyleCustom.Name = "buttonStyleCustom";
            this.buttonStyleCustom.Text = "Custom Color";
            this.buttonStyleCustom.BeginGroup = true;
            this.buttonStyleCustom.SelectedColorChanged += new EventHandler(this.buttonStyleCustom_SelectedColorChanged);
            this.colorPickerDropDown1.Name = "colorPickerDropDown1";
            this.colorPickerDropDown1.Text = "Color";
            this.buttonChangeStyle.SubItems.AddRange(new BaseItem[] {
                this.buttonStyleOffice2010Blue, this.buttonStyleOffice2010Silver, this.buttonStyleOffice2010Black,
                this.buttonStyleVS2010, this.buttonStyleWindows7Blue, this.buttonStyleVistaGlass, this.buttonStyleMetro,
                this.buttonStyleCustom });
            foreach (ButtonItem style in new ButtonItem[] { this.buttonStyleOffice2010Blue, this.buttonStyleOffice2010Silver, this.buttonStyleOffice2010Black,
                this.buttonStyleVS2010, this.buttonStyleWindows7Blue, this.buttonStyleVistaGlass, this.buttonStyleMetro })
            {
                style.Click += new EventHandler(this.AppCommandTheme_Executed);
            }
            this.styleManager1.ManagerStyle = eStyle.Office2010Blue;
            //
            // File menu and its backstage pages (Recent, New, Print, Help)
            //
            this.labelX1.Text = "Recent Documents";
            this.labelX1.Dock = DockStyle.Top;
            this.recentDocsItemPanel.Name = "recentDocsItemPanel";
            this.recentDocsItemPanel.Dock = DockStyle.Fill;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Controls.Add(this.recentDocsItemPanel);
            this.panelEx1.Controls.Add(this.labelX1);
            this.labelX2.Text = "Recent Places";
            this.labelX2.Dock = DockStyle.Top;
            this.recentPlacesItemsPanel.Name = "recentPlacesItemsPanel";
            this.recentPlacesItemsPanel.Dock = DockStyle.Fill;
            this.panelEx2.Dock = DockStyle.Right;
            this.panelEx2.Width = 260;
            this.panelEx2.Controls.Add(this.recentPlacesItemsPanel);
            this.panelEx2.Controls.Add(this.labelX2);
            // The separators stand below the pinned entries (see SetupRecentTab).
            this.lblDocSeparator.BeginGroup = true;
            this.lblPlaceSeparator.BeginGroup = true;
            this.superTabCPRecent.Text = "Recent";
            this.superTabCPRecent.Controls.Add(this.panelEx1);
            this.superTabCPRecent.Controls.Add(this.panelEx2);
            this.superTabRecent.Name = "superTabRecent";
            this.superTabRecent.Text = "Recent";

            this.tsbModels.Text = "Models";
            this.tsbModels.CheckOnClick = true;
            this.tsbModels.Checked = true;
            this.tsbAnalysis.Text = "Analysis";
            this.tsbAnalysis.CheckOnClick = true;
            this.tsbViewer.Text = "Viewers";
            this.tsbViewer.CheckOnClick = true;
            this.tsbEditors.Text = "Editors";
            this.tsbEditors.CheckOnClick = true;
            this.tsbModels.Click += new EventHandler(this.AvailTemplate_Click);
            this.tsbAnalysis.Click += new EventHandler(this.AvailTemplate_Click);
            this.tsbViewer.Click += new EventHandler(this.AvailTemplate_Click);
            this.tsbEditors.Click += new EventHandler(this.AvailTemplate_Click);
            this.tsbTemplateTypes.Dock = DockStyle.Top;
            this.tsbTemplateTypes.GripStyle = ToolStripGripStyle.Hidden;
            this.tsbTemplateTypes.Items.AddRange(new ToolStripItem[] { this.tsbModels, this.tsbAnalysis, this.tsbViewer, this.tsbEditors });
            this.lblModelTemplates.Text = "Available Templates";
            this.lblModelTemplates.Dock = DockStyle.Top;
            this.pnlModelTemplates.Name = "pnlModelTemplates";
            this.pnlModelTemplates.Dock = DockStyle.Fill;
            this.btnCreate.Text = "Create";
            this.btnCreate.Dock = DockStyle.Bottom;
            this.btnCreate.Click += new EventHandler(this.OnCreateFromTemplate);
            this.panelEx4.Dock = DockStyle.Fill;
            this.panelEx4.Controls.Add(this.pnlModelTemplates);
            this.panelEx4.Controls.Add(this.lblModelTemplates);
            this.panelEx4.Controls.Add(this.btnCreate);
            this.superTabCPNew.Text = "New";
            this.superTabCPNew.Controls.Add(this.panelEx4);
            this.superTabCPNew.Controls.Add(this.tsbTemplateTypes);
            this.superTabNew.Name = "superTabNew";
            this.superTabNew.Text = "New";

            this.pictPagePreview.Dock = DockStyle.Fill;
            this.pictPagePreview.SizeMode = PictureBoxSizeMode.Zoom;
            this.labelX5.Text = "Page";
            this.labelX5.AutoSize = true;
            this.numPreviewPage.Minimum = 1;
            this.numPreviewPage.Maximum = 1;
            this.numPreviewPage.Width = 50;
            this.lblPageCount.Text = "of 1";
            this.lblPageCount.AutoSize = true;
            this.pgSizer.Text = "Zoom";
            this.pgSizer.Size = new Size(200, 24);
            this.pgSizer.Value = 100;
            FlowLayoutPanel pageBar = new FlowLayoutPanel();
            pageBar.Dock = DockStyle.Bottom;
            pageBar.Height = 30;
            pageBar.Controls.AddRange(new Control[] { this.labelX5, this.numPreviewPage, this.lblPageCount, this.pgSizer });
            this.pnlPrintPreview.Dock = DockStyle.Fill;
            this.pnlPrintPreview.Controls.Add(this.pictPagePreview);
            this.pnlPrintPreview.Controls.Add(pageBar);
            this.btnFilePrint.Text = "Print";
            this.btnFilePrint.Height = 48;
            this.btnFilePrint.Click += new EventHandler(this.OnPrintActiveView);
            this.labelX4.Text = "Copies";
            this.integerInput1.MinValue = 1;
            this.integerInput1.MaxValue = 999;
            this.integerInput1.Value = 1;
            this.integerInput1.ShowUpDown = true;
            this.lblPrinter.Text = "Printer";
            this.buttonItem8.Text = "Printer";
            this.buttonItem9.Text = "Printer";
            this.btnPrinters.Text = "Printer";
            this.btnPrinters.Height = 40;
            this.btnPrinters.SubItems.AddRange(new BaseItem[] { this.buttonItem8, this.buttonItem9 });
            this.linkLabel1.Text = "Printer Properties";
            this.linkLabel1.Click += new EventHandler(this.OnDisplayPrinterProperties);
            this.lblPrintSettings.Text = "Settings";
            this.btnOrientation.Text = "Portrait Orientation";
            this.btnOrientation.SubItems.AddRange(new BaseItem[] { this.btnPOrient, this.btnLOrient });
            this.btnOrientation.Height = 32;
            FlowLayoutPanel printSettings = new FlowLayoutPanel();
            printSettings.Dock = DockStyle.Left;
            printSettings.Width = 240;
            printSettings.FlowDirection = FlowDirection.TopDown;
            printSettings.WrapContents = false;
            foreach (Control c in new Control[] { this.btnFilePrint, this.labelX4, this.integerInput1, this.lblPrinter, this.btnPrinters, this.linkLabel1, this.lblPrintSettings, this.btnOrientation })
            {
                c.Width = 220;
                printSettings.Controls.Add(c);
            }
            this.superTabCPPrint.Text = "Print";
            this.superTabCPPrint.Controls.Add(this.pnlPrintPreview);
            this.superTabCPPrint.Controls.Add(printSettings);
            this.superTabPrint.Name = "superTabPrint";
            this.superTabPrint.Text = "Print";

            this.labelX6.Text = "Support";
            this.labelX6.Dock = DockStyle.Top;
            this.btnKnowledgeBase.Tag = "http://www.dranono.com/support";
            this.btnContactUs.Tag = "mailto:support@dranono.com";
            this.btnDranonoOnline.Tag = "http://www.dranono.com";
            this.btnKnowledgeBase.Click += new EventHandler(this.GoToWebsite);
            this.btnContactUs.Click += new EventHandler(this.GoToWebsite);
            this.btnDranonoOnline.Click += new EventHandler(this.GoToWebsite);
            this.buttonItem65.Click += new EventHandler(this.AboutDranoNo);
            this.itemPanel2.Dock = DockStyle.Fill;
            this.itemPanel2.Items.AddRange(new BaseItem[] { this.btnKnowledgeBase, this.btnContactUs, this.btnDranonoOnline, this.buttonItem65 });
            this.superTabControlPanel4.Text = "Help";
            this.superTabControlPanel4.Controls.Add(this.itemPanel2);
            this.superTabControlPanel4.Controls.Add(this.labelX6);
            this.superTabCPHelp.Name = "superTabCPHelp";
            this.superTabCPHelp.Text = "Help";

            this.superTabControl1.Size = new Size(760, 440);
            this.superTabControl1.TabPages.AddRange(new TabPage[] { this.superTabCPRecent, this.superTabCPNew, this.superTabCPPrint, this.superTabControlPanel4 });
            this.controlContainerItem1.Control = this.superTabControl1;
            // No control of the form owns the backstage, so it is disposed with the components.
            this.components.Add(this.controlContainerItem1);

            this.buttonFile.Name = "buttonFile";
            this.buttonFile.Text = "File";
            this.buttonFile.PopupOpen += new DotNetBarManager.PopupOpenEventHandler(this.buttonFile_PopupOpen);
            this.buttonItem72.Click += new EventHandler(this.OnNewDocument);
            this.btnFileOpen.Click += new EventHandler(this.OnOpenDocument);
            this.btnFileSave.Click += new EventHandler(this.OnSave);
            this.btnFileSaveAs.Click += new EventHandler(this.OnSaveAs);
            this.btnFileClose.Click += new EventHandler(this.OnClose);
            this.buttonItem2.Click += new EventHandler(this.OnDisplayOptions);
            this.buttonItem3.Click += new EventHandler(this.AboutDranoNo);
            this.btnFileExit.Click += new EventHandler(this.OnExit);
            this.controlContainerItem1.BeginGroup = true;
            this.buttonItem2.BeginGroup = true;
            this.buttonFile.SubItems.AddRange(new BaseItem[] {
                this.buttonItem72, this.btnFileOpen, this.btnFileSave, this.btnFileSaveAs, this.btnFilePrintView, this.btnFileClose,
                this.controlContainerItem1, this.buttonItem2, this.buttonItem3, this.btnFileExit });
            this.qatButtonSave.Click += new EventHandler(this.OnSave);
            //
            // ribbonBar
            //
            this.ribbonBar.Name = "ribbonBar";
            this.ribbonBar.Items.AddRange(new BaseItem[] {
                this.buttonFile, this.ribbonTabHome, this.ribbonTabView, this.ribbonTabAnalysis,
                this.buttonChangeStyle, this.qatButtonSave, this.qatItem });
            this.ribbonBar.Controls.Add(this.ribbonPanel1);
            this.ribbonBar.Controls.Add(this.ribbonPanel2);
            this.ribbonBar.Controls.Add(this.ribbonPanel3);
            this.ribbonBar.SelectedRibbonTabItem = this.ribbonTabHome;
            //
            // Dock sites: 1-4 hold the extension bars (left, right, top, bottom), 5-8 the
            // tool bars, 9 the document bar (viewBar) in the middle.
            //
            this.dockSite1.Dock = DockStyle.Left;
            this.dockSite2.Dock = DockStyle.Right;
            this.dockSite3.Dock = DockStyle.Top;
            this.dockSite4.Dock = DockStyle.Bottom;
            this.dockSite5.Dock = DockStyle.Left;
            this.dockSite6.Dock = DockStyle.Right;
            this.dockSite7.Dock = DockStyle.Top;
            this.dockSite8.Dock = DockStyle.Bottom;
            foreach (DockSite site in new DockSite[] { this.dockSite1, this.dockSite2, this.dockSite3, this.dockSite4, this.dockSite5, this.dockSite6, this.dockSite7, this.dockSite8 })
            {
                site.Size = Size.Empty;
            }
            this.dockSite9.Dock = DockStyle.Fill;
            this.extensionUIManager.LeftDockSite = this.dockSite1;
            this.extensionUIManager.RightDockSite = this.dockSite2;
            this.extensionUIManager.BottomDockSite = this.dockSite4;
            this.extensionUIManager.DockTabChange += new DockTabChangeEventHandler(this.ExtensionTabChange);
            this.extensionUIManager.BarClosing += new BarClosingEventHandler(this.ExtensionBarClosing);
            // The manager reports tab changes and closings of every bar; the document handlers
            // act only on tabs that hold a view frame.
            this.extensionUIManager.DockTabChange += new DockTabChangeEventHandler(this.OnDockTabChanged);
            this.extensionUIManager.DockTabClosing += new DockTabClosingEventHandler(this.OnDocTabClosing);
            //
            // viewBar: the document tabs
            //
            this.dockContainerItem1.Control = this.panelDockContainer1;
            this.viewBar.Name = "viewBar";
            this.viewBar.LayoutType = eLayoutType.DockContainer;
            this.viewBar.DockTabAlignment = eTabStripAlignment.Top;
            this.viewBar.CanHide = false;
            this.viewBar.Items.Add(this.dockContainerItem1);
            this.extensionUIManager.Bars.Add(this.viewBar);
            this.dockSite9.GetDocumentUIManager().Dock(this.viewBar);
            this.viewBar.Dock = DockStyle.Fill;
            //
            // statusBar
            //
            this.lblActiveDocVw.Width = 400;
            this.statusBar.Name = "statusBar";
            this.statusBar.Dock = DockStyle.Bottom;
            this.statusBar.Height = 24;
            this.statusBar.Items.AddRange(new BaseItem[] { this.lblActiveDocVw, this.lblViewStatus });
            //
            // MainForm
            //
            this.ClientSize = new Size(1024, 700);
            this.Name = "MainForm";
            this.Text = "DranoNo";
            this.Controls.Add(this.dockSite9);
            this.Controls.Add(this.dockSite1);
            this.Controls.Add(this.dockSite2);
            this.Controls.Add(this.dockSite3);
            this.Controls.Add(this.dockSite4);
            this.Controls.Add(this.dockSite5);
            this.Controls.Add(this.dockSite6);
            this.Controls.Add(this.dockSite7);
            this.Controls.Add(this.dockSite8);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.ribbonBar);
            this.Load += new EventHandler(this.MainForm_Load);
            this.FormClosing += new FormClosingEventHandler(this.MainForm_Closing);
            this.FormClosed += new FormClosedEventHandler(this.MainForm_Closed);
            this.ResumeLayout(false);
        }
    }
}
