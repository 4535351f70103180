/*
 * Shows one page of a time-series document at a time, as a ZedGraph chart, a SuperGrid table, or
 * both in a split container, and builds the ribbon tabs that edit that page's chart, grid, layout,
 * axis and export settings. Refresh is the central path. It fetches the current page from ViewDoc,
 * lays out the panels with ShowCtrls, then rebuilds the chart with FillChart and the table with
 * FillGrid. Each of those first pushes the page's values into the ribbon controls while IsIniting
 * is set. Most ribbon handlers write the chosen value into the page, mark the document dirty and
 * call Refresh again, and the currentPage index is the state almost every method reads. Export
 * draws the same page into an off-screen chart sized by the ribbon's export fields and writes its
 * image to a file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.SuperGrid.Style;
using DranoNo.Analysis;
using DranoNo.Platform;
using DranoNo.Views;
using DranoNoDocView;
using DranoNoDocView.Controls;
using RenvoDor.Model;
using RenvoDor.Properties;
using Orientation = DranoNoDocView.Controls.Orientation;
using SuperGrid = DevComponents.DotNetBar.SuperGrid;

namespace DranoNo.ChartViewer2
{
    /// <summary>
    /// A document view whose own state is small: the control references, the grid font and the
    /// index of the page on display. Everything a page shows, including its view mode, axis style,
    /// chart and grid settings and variables, is read from the TSDoc returned by ViewDoc each time
    /// a refresh runs.
    /// </summary>
    public class TSView : DranoNoView
    {
        #region Control IDs
        /// <summary>
        /// Ribbon control ids. The ordinary members take consecutive values from 0. RootPage starts
        /// a numbered range, and each page-list button gets RootPage plus its page index, so the
        /// button for the first page has id 10000 and the button for the third has 10002.
        /// GetControlState casts any incoming id to this enum, and ids that match no case go to the
        /// base view.
        /// </summary>
        enum CtrlId
        {
            ShowChart,
            ShowGrid,
            SplitVertical,
            SplitHorizontal,
            UndoZoom,
            AxisRelative,
            AxisCalendar,
            CalendarDate,
            CalendarDateTime,
            CalendarTime,

            Pages,
            AddPage,
            EditPage,
            DeletePage,
            Gallery,

            ExportPage,
            ExportAllPages,
            CreatePowerPoint,
            ExportWidth,
            ExportWidthLabel,
            ExportHeight,
            ExportHeightLabel,
            ExportFormat,

            ChartFont,
            ChartTitleSize,
            ChartLegendSize,
            ChartXAxisSize,
            ChartYAxisSize,
            ChartBackColor,
            ChartFillColor,
            ChartFontColor,
            ChartFullPath,
            ChartLegendPosition,
            ChartHStackLegend,

            GridFont,
            GridFontSize,
            GridDecimals,

            /// <summary>
            /// Set far above the ordinary ids so that ids derived from page indexes do not collide
            /// with them. RootPage plus an index only reaches RootTheme at the ten-thousandth page.
            /// </summary>
            RootPage = 10000,
            RootTheme = 20000,
        }
        #endregion

        #region Control Member Data
        protected System.Windows.Forms.SplitContainer splitContainer1;
        private ZedGraphControl graphCtrl;
        private System.ComponentModel.IContainer components;
        private SuperGrid.SuperGridControl gridResults;

        #endregion

        protected bool mZoomed;
        /// <summary>
        /// Font given to the grid rows and columns built by the current refresh. It is null until
        /// the first Refresh, which then replaces it on every call and disposes the previous
        /// instance.
        /// </summary>
        System.Drawing.Font gridFont = null;
        /// <summary>
        /// Zero-based index into ViewDoc.Pages of the page on display. Handlers read the page
        /// through GetPage with this index. Page navigation, add, delete and page-list selection
        /// change it and then call Refresh.
        /// </summary>
        int currentPage = 0;

        /// <summary>
        /// Builds the designer layout: a split container filling the view, the chart docked in
        /// Panel1 and the grid docked in Panel2, with a horizontal split so the chart sits above
        /// the grid. The chart's and grid's KeyUp events go to the same handler as the view's own
        /// KeyUp, so the page shortcuts work whichever control has focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.graphCtrl = new ZedGraph.ZedGraphControl();
            this.gridResults = new DevComponents.DotNetBar.SuperGrid.SuperGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.graphCtrl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridResults);
            this.splitContainer1.Size = new System.Drawing.Size(514, 395);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.TabIndex = 0;
            // 
            // graphCtrl
            // 
            this.graphCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphCtrl.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.graphCtrl.IsEnableHPan = false;
            this.graphCtrl.IsEnableSelection = true;
            this.graphCtrl.IsEnableVPan = false;
            this.graphCtrl.IsShowContextMenu = false;
            this.graphCtrl.IsShowPointValues = true;
            this.graphCtrl.Location = new System.Drawing.Point(0, 0);
            this.graphCtrl.Name = "graphCtrl";
            this.graphCtrl.ScrollGrace = 0D;
            this.graphCtrl.ScrollMaxX = 0D;
            this.graphCtrl.ScrollMaxY = 0D;
            this.graphCtrl.ScrollMaxY2 = 0D;
            this.graphCtrl.ScrollMinX = 0D;
            this.graphCtrl.ScrollMinY = 0D;
            this.graphCtrl.ScrollMinY2 = 0D;
            this.graphCtrl.Size = new System.Drawing.Size(514, 203);
            this.graphCtrl.TabIndex = 0;
            this.graphCtrl.ZoomEvent += new ZedGraph.ZedGraphControl.ZoomEventHandler(this.graphCtrl_ZoomEvent);
            this.graphCtrl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TSView_KeyUp);
            // 
            // gridResults
            // 
            this.gridResults.BackColor = System.Drawing.Color.White;
            this.gridResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridResults.Font = new System.Drawing.Font("Arial Narrow", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridResults.ForeColor = System.Drawing.Color.Black;
            this.gridResults.Location = new System.Drawing.Point(0, 0);
            this.gridResults.Name = "gridResults";
            // 
            // 
            // 
            this.gridResults.PrimaryGrid.ReadOnly = true;
            this.gridResults.PrimaryGrid.Title.RowHeaderVisibility = DevComponents.DotNetBar.SuperGrid.RowHeaderVisibility.Never;
            this.gridResults.Size = new System.Drawing.Size(514, 188);
            this.gridResults.TabIndex = 1;
            this.gridResults.Text = "gridResults";
            this.gridResults.TouchEnabled = false;
            this.gridResults.ColumnResized += new EventHandler<DevComponents.DotNetBar.SuperGrid.GridColumnEventArgs>(this.gridResults_ColumnResized);
            this.gridResults.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TSView_KeyUp);
            // 
            // TSView
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "TSView";
            this.Size = new System.Drawing.Size(514, 395);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TSView_KeyUp);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The ribbon is not built here. Initialize builds it once the base view has been given the
        /// document manager, template and brix.
        /// </summary>
        public TSView()
            : base()
        {
            this.InitializeComponent();
            // Starts with only the chart panel showing; ShowCtrls sets the real layout from the
            // page's view mode.
            this.splitContainer1.Panel2Collapsed = true;
        }

        /// <summary>
        /// base.Initialize runs first, so the document and application objects are in place before
        /// the grid panel is configured and InitUIComponents adds the ribbon tabs. The Fill methods
        /// look up ribbon controls by CtrlId, and they can only find them after this has run.
        /// </summary>
        public override void Initialize(IDocManager mgr, IViewTemplate template, IBrix brix)
        {
            base.Initialize(mgr, template, brix);

            GridPanel panel;
            panel = this.gridResults.PrimaryGrid;
            panel.NullString = null;
            panel.AllowEmptyCellSelection = true;
            panel.ShowRowGridIndex = true;
            panel.ColumnHeaderClickBehavior = ColumnHeaderClickBehavior.Select;

            this.InitUIComponents();
        }

        /// <summary>
        /// Rebuilds both chart and grid from the current page. The grid font is replaced first, and
        /// the old one is disposed only after the grid rows no longer refer to it.
        /// </summary>
        public override void Refresh()
        {
            // currentPage must name an existing page, because pg is dereferenced on the following
            // lines without a null check.
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            System.Drawing.Font oldFont = this.gridFont;
            // Creates a new font on every refresh; its lifetime is the time until the next
            // refresh. A page read without grid settings gets the defaults that FillGrid gives it.
            GridSettings gs = pg.GridSettings ?? new GridSettings();
            this.gridFont = new System.Drawing.Font(gs.FontName, gs.FontSize);
            this.ShowCtrls();
            this.FillChart(pg, this.graphCtrl);
            this.FillGrid(pg);
            // Disposed after FillGrid so that no row still holds the old font while the grid is
            // rebuilt.
            if (oldFont != null)
            {
                oldFont.Dispose();
            }

            // Focus goes to the grid only in grid-only mode. Chart-only and both split modes focus
            // the chart, and both controls forward KeyUp, so the page shortcuts keep working after
            // a refresh.
            if (pg.ViewMode == ViewMode.DisplayGrid)
            {
                this.gridResults.Focus();
            }
            else
            {
                this.graphCtrl.Focus();
            }
        }

        /// <summary>
        /// Read-only from outside. Only this view's own handlers move between pages.
        /// </summary>
        internal int CurrentPage
        {
            get { return this.currentPage; }
        }

        /// <summary>
        /// The base Document cast with as, so it is null if the document is not a TSDoc. Every page
        /// lookup in this class goes through it.
        /// </summary>
        internal TSDoc ViewDoc
        {
            get { return this.Document as TSDoc; }
        }

        /// <summary>
        /// Builds two ribbon tabs: Display Settings, with chart font, chart colour, legend and grid
        /// panels, and View, with layout, page settings, page management and export panels. Each
        /// functional control is created with its CtrlId, so GetControlState and the Fill methods
        /// can find it again. Containers take ids from a counter that starts at 100, above the
        /// ordinary CtrlId values and far below RootPage.
        /// </summary>
        private void InitUIComponents()
        {
            TabPanel panel;
            int id = 100;

            ViewTab tab = new ViewTab("&Display Settings");

            // First Panel: Chart Font Settings
            panel = new TabPanel("&Chart Font", 1);
            ContainerItem panelItem = new ContainerItem(id++, Orientation.Horizontal);

            List<object> fonts = new List<object>();
            // Offers only families that have a regular style. The same list feeds the grid font
            // combo, whose chosen name Refresh passes to the Font constructor that takes only a
            // name and a size.
            foreach (FontFamily family in FontFamily.Families)
            {
                if (family.IsStyleAvailable(FontStyle.Regular))
                {
                    fonts.Add(family.Name);
                }
            }

            // Chart Font
            ComboPanelItem item = new ComboPanelItem("&Font", (int)CtrlId.ChartFont, "Font", ComboBoxStyle.DropDownList, fonts, 150, null);
            // Both font combos share OnChangeFontFamily, which tells them apart by ControlId.
            item.ItemSelectedEventHandler = this.OnChangeFontFamily;
            panelItem.AddSubItem(item);

            // 1st group of chart sizes (Title & Legend)
            ContainerItem subItem = new ContainerItem(id++, Orientation.Vertical);

            // Boxed floats, the same type FillChartSettings puts back into SelectedItem. These
            // combos use the DropDown style, so other sizes can be typed in, and OnChangeFontSize
            // parses the item's text rather than casting it.
            List<object> sizes = new List<object>() { 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f, 15f, 16f };
            item = new ComboPanelItem("&TitleSize", (int)CtrlId.ChartTitleSize, "&Title Size", ComboBoxStyle.DropDown, sizes, 85, null);
            item.ItemSelectedEventHandler = this.OnChangeFontSize;
            subItem.AddSubItem(item);

            item = new ComboPanelItem("&LegendSize", (int)CtrlId.ChartLegendSize, "&Legend Size", ComboBoxStyle.DropDown, sizes, 85, null);
            item.ItemSelectedEventHandler = this.OnChangeFontSize;
            subItem.AddSubItem(item);

            panelItem.AddSubItem(subItem);

            // 2nd group of chart sizes (x-Title & y-Title)
            subItem = new ContainerItem(id++, Orientation.Vertical);

            item = new ComboPanelItem("&XAxisSize", (int)CtrlId.ChartXAxisSize, "&X-Axis Size", ComboBoxStyle.DropDown, sizes, 85, null);
            item.ItemSelectedEventHandler = this.OnChangeFontSize;
            subItem.AddSubItem(item);

            item = new ComboPanelItem("&YAxisSize", (int)CtrlId.ChartYAxisSize, "&Y-Axis Size", ComboBoxStyle.DropDown, sizes, 85, null);
            item.ItemSelectedEventHandler = this.OnChangeFontSize;
            subItem.AddSubItem(item);

            panelItem.AddSubItem(subItem);
            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Second Panel: Chart Color Settings
            panel = new TabPanel("&Chart Colors", 2);
            panelItem = new ContainerItem(id++, Orientation.Vertical);

            // Background Color
            ColorPickerDropDown colordd = new ColorPickerDropDown((int)CtrlId.ChartBackColor, "Back Color", Resources.BackColor);
            ((PanelItem)colordd).Name = "Back Color";
            // All three colour pickers share OnColorChange, which decides by ControlId which page
            // colour to change.
            colordd.SelectedColorChanged = new EventHandler(this.OnColorChange);
            panelItem.AddSubItem(colordd);

            // Fill Color
            colordd = new ColorPickerDropDown((int)CtrlId.ChartFillColor, "Fill Color", Resources.FillColor);
            colordd.SelectedColorChanged = new EventHandler(this.OnColorChange);
            ((PanelItem)colordd).Name = "Fill Color";
            panelItem.AddSubItem(colordd);

            // Font Color
            colordd = new ColorPickerDropDown((int)CtrlId.ChartFontColor, "Font Color", Resources.FontColor);
            colordd.SelectedColorChanged = new EventHandler(this.OnColorChange);
            ((PanelItem)colordd).Name = "Font Color";
            panelItem.AddSubItem(colordd);

            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Third Panel: Chart Legend Settings
            panel = new TabPanel("&Chart Legend", 3);
            panelItem = new ContainerItem(id++, Orientation.Vertical);
            List<object> pos = new List<object>();
            // The position combo lists enum names, and OnPositionChanged stores the chosen name as
            // a string in the page's chart settings.
            foreach (string name in Enum.GetNames(typeof(LegendPos)))
            {
                pos.Add(name);
            }

            // Legend Position
            item = new ComboPanelItem("&Orientation", (int)CtrlId.ChartLegendPosition, "Legend Position", ComboBoxStyle.DropDownList, pos, 120, null);
            item.ItemSelectedEventHandler = this.OnPositionChanged;
            panelItem.AddSubItem(item);

            // Legend Horizontal Stack
            CheckBoxPanelItem stacked = new CheckBoxPanelItem("&Stack Items", (int)CtrlId.ChartHStackLegend, "Horizontal Legend", CheckBoxStyle.Groupbox, CheckBoxPosition.Left, false, false, this.OnToggleHStack);
            // The checkbox is created unchecked. FillChartSettings sets it from the page on the
            // first chart fill.
            panelItem.AddSubItem(stacked);

            // Show series path names
            CheckBoxPanelItem path = new CheckBoxPanelItem("&Show Full Path", (int)CtrlId.ChartFullPath, "Show Full Path", CheckBoxStyle.Groupbox, CheckBoxPosition.Left, false, false, this.OnToggleShowPath);
            panelItem.AddSubItem(path);

            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Fourth Panel: Grid Settings
            panel = new TabPanel("&Grid Settings", 4);
            panelItem = new ContainerItem(id++, Orientation.Vertical);

            // Grid Font
            item = new ComboPanelItem("&GridFont", (int)CtrlId.GridFont, "Font", ComboBoxStyle.DropDownList, fonts, 150, null);
            item.ItemSelectedEventHandler = this.OnChangeFontFamily;
            panelItem.AddSubItem(item);

            // Grid Font Size
            item = new ComboPanelItem("&GridFontSize", (int)CtrlId.GridFontSize, "&Font Size", ComboBoxStyle.DropDown, sizes, 85, null);
            item.ItemSelectedEventHandler = this.OnChangeFontSize;
            panelItem.AddSubItem(item);

            // Grid Decimals
            List<object> decimals = new List<object>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            item = new ComboPanelItem("&Decimals", (int)CtrlId.GridDecimals, "&Decimals", ComboBoxStyle.DropDown, decimals, 45, null);
            item.ItemSelectedEventHandler = this.OnChangeDecimals;
            panelItem.AddSubItem(item);

            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            this.TabSet.Add(tab);

            // Second tab: Manage the view
            tab = new ViewTab("&View", true);

            // Manage View Panel
            panel = new TabPanel("&Layout", 1);
            ButtonPanelItem button;
            panelItem = new ContainerItem(id++, Orientation.Vertical);
            // All four layout buttons are check-style and call OnChangeDisplay. GetControlState
            // compares each id with the page's ViewMode, so the button matching the current mode
            // is the one shown checked.
            button = new ButtonPanelItem("&Chart", (int)CtrlId.ShowChart, Resources.Chart, ImagePosition.Left, OnChangeDisplay);
            button.ButtonStyle = ButtonStyle.Check;
            panelItem.AddSubItem(button);
            button = new ButtonPanelItem("&Table", (int)CtrlId.ShowGrid, Resources.Table, ImagePosition.Left, OnChangeDisplay);
            button.ButtonStyle = ButtonStyle.Check;
            panelItem.AddSubItem(button);
            panel.AddItem(panelItem);

            panelItem = new ContainerItem(id++, Orientation.Vertical);
            button = new ButtonPanelItem("Split &Vertical", (int)CtrlId.SplitVertical, Resources.VSplit, ImagePosition.Left, OnChangeDisplay);
            button.ButtonStyle = ButtonStyle.Check;
            panelItem.AddSubItem(button);
            button = new ButtonPanelItem("Split &Horizontal", (int)CtrlId.SplitHorizontal, Resources.HSplit, ImagePosition.Left, OnChangeDisplay);
            button.ButtonStyle = ButtonStyle.Check;
            panelItem.AddSubItem(button);
            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Axis Settings Panel
            panel = new TabPanel("Page &Settings", 2);
            panelItem = new ContainerItem(id++, Orientation.Horizontal);
            // Relative and Calendar switch the page's axis style. Their checked states come from
            // GetControlState, not from the handlers.
            panelItem.AddSubItem(new ButtonPanelItem("&Relative", (int)CtrlId.AxisRelative, Resources.Relative, ImagePosition.Top, this.OnAxisRelative));

            // The Calendar button carries the three display formats as sub-items, and all three
            // call OnSetCalMode.
            ButtonPanelItem timebuttons = new ButtonPanelItem("&Calendar", (int)CtrlId.AxisCalendar, Resources.Calendar, ImagePosition.Top, this.OnAxisCalendar);
            timebuttons.AddSubItem(new ButtonPanelItem("&Date", (int)CtrlId.CalendarDate, this.OnSetCalMode));
            timebuttons.AddSubItem(new ButtonPanelItem("Date+T&ime", (int)CtrlId.CalendarDateTime, this.OnSetCalMode));
            timebuttons.AddSubItem(new ButtonPanelItem("&Time", (int)CtrlId.CalendarTime, this.OnSetCalMode));
            panelItem.AddSubItem(timebuttons);
            panel.AddItem(panelItem);

            panelItem = new ContainerItem(id++, Orientation.Vertical);
            panelItem.AddSubItem(new ButtonPanelItem("Undo &Zoom", (int)CtrlId.UndoZoom, Resources.UndoZoom, ImagePosition.Top, this.OnUndoZoom));
            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Page Management Panel
            panel = new TabPanel("&Pages", 0);
            panelItem = new ContainerItem(id++, Orientation.Horizontal);
            button = new ButtonPanelItem("&Pages", (int)CtrlId.Pages, Resources.Pages, ImagePosition.Left, null);
            button.ButtonStyle = ButtonStyle.Check;
            // Placeholder child so the button shows a drop-down. Its real entries are built on
            // popup by OnExtendPageList.
            button.AddSubItem(new ButtonPanelItem(string.Empty, 0));
            button.PopupEventHandler = this.OnExtendPageList;
            panelItem.AddSubItem(button);
            panel.AddItem(panelItem);

            subItem = new ContainerItem(id++, Orientation.Vertical);
            // Add, Edit and Delete act on currentPage. Ctrl+A, Ctrl+E and Ctrl+D in TSView_KeyUp
            // call the same handlers.
            button = new ButtonPanelItem("&Add Page", (int)CtrlId.AddPage, Resources.Add, ImagePosition.Left, this.OnAddPage);
            button.ButtonStyle = ButtonStyle.Check;
            subItem.AddSubItem(button);
            button = new ButtonPanelItem("&Edit Page", (int)CtrlId.EditPage, Resources.Edit, ImagePosition.Left, this.OnEditPage);
            button.ButtonStyle = ButtonStyle.Check;
            subItem.AddSubItem(button);
            button = new ButtonPanelItem("&Delete Page", (int)CtrlId.DeletePage, Resources.Delete, ImagePosition.Left, this.OnDeletePage);
            button.ButtonStyle = ButtonStyle.Check;
            subItem.AddSubItem(button);
            panelItem.AddSubItem(subItem);
            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Export Panel
            panel = new TabPanel("&Export", 4);
            panelItem = new ContainerItem(id++, Orientation.Horizontal);
            panelItem.AddSubItem(new ButtonPanelItem("&Export", (int)CtrlId.ExportPage, Resources.Export, ImagePosition.Top, this.OnExport));
            panelItem.AddSubItem(new ButtonPanelItem("Export &All", (int)CtrlId.ExportAllPages, Resources.Export, ImagePosition.Top, this.OnExportAll));

            subItem = new ContainerItem(id++, Orientation.Vertical);
            // The ImageFormat objects are themselves the combo items. ExportPage uses their text
            // as the file extension, so a Png selection writes a file ending in .Png, and it casts
            // the selected item back to ImageFormat when saving. Emf is selected at first.
            List<object> formats = new List<object>() { ImageFormat.Emf, ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Tiff };
            subItem.AddSubItem(new ComboPanelItem("&Format", (int)CtrlId.ExportFormat, "Format:", ComboBoxStyle.DropDownList, formats, 80, formats[0]));

            ContainerItem fmtsize = new ContainerItem(id++, Orientation.Horizontal);
            fmtsize.AddSubItem(new LabelPanelItem(string.Empty, (int)CtrlId.ExportHeightLabel, "Height:"));
            // ExportPage reads this control's Value as the height of the off-screen chart, and the
            // width control built below as its width.
            fmtsize.AddSubItem(new IntegerPanelItem("&Height", (int)CtrlId.ExportHeight, 100, 9000, 800, 50, true, null));
            subItem.AddSubItem(fmtsize);

            fmtsize = new ContainerItem(id++, Orientation.Horizontal);
            fmtsize.AddSubItem(new LabelPanelItem(string.Empty, (int)CtrlId.ExportWidthLabel, "Width:"));
            fmtsize.AddSubItem(new IntegerPanelItem("&Width", (int)CtrlId.ExportWidth, 100, 9000, 1200, 50, true, null));
            subItem.AddSubItem(fmtsize);

            panelItem.AddSubItem(subItem);
            panel.AddItem(panelItem);
            tab.AddPanel(panel);

            // Finalize Tab Set
            this.TabSet.Add(tab);
        }

        /// <summary>
        /// Stores the selected legend position name in the page's chart settings. The IsIniting
        /// guard matters because FillChartSettings sets this combo's SelectedItem on every chart
        /// fill. Without the guard, each refresh would fire this handler and start another refresh.
        /// </summary>
        private void OnPositionChanged(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            IDranoNoComboControl ctrl = sender as IDranoNoComboControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && ctrl != null)
            {
                // Stored as text and not checked here. FillChart parses it on the next refresh, so
                // a name that is not a legend position fails there.
                pg.ChartSettings.LegendPosition = ctrl.SelectedItem.ToString();
                this.ViewDoc.IsDirty = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Stores the checkbox state as the legend's horizontal stacking. FillChart copies it to
        /// Legend.IsHStack.
        /// </summary>
        private void OnToggleHStack(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            IDranoNoCheckBoxControl ctrl = sender as IDranoNoCheckBoxControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && ctrl != null)
            {
                pg.ChartSettings.HStackLegend = ctrl.Checked;
                this.ViewDoc.IsDirty = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Switches legend labels between the variable name alone and the name followed by its
        /// path. FillChart builds the labels from this flag.
        /// </summary>
        private void OnToggleShowPath(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            IDranoNoCheckBoxControl ctrl = sender as IDranoNoCheckBoxControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && ctrl != null)
            {
                pg.ChartSettings.ShowFullPath = ctrl.Checked;
                this.ViewDoc.IsDirty = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Maps each picker id to one of the page's three chart colours. FillChart uses the back
        /// colour for the pane and legend fills, the fill colour for the plot area, and the font
        /// colour for every title, legend and scale text.
        /// </summary>
        private void OnColorChange(object sender, EventArgs e)
        {
            IDranoNoColorControl ctrl = sender as IDranoNoColorControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (ctrl != null && pg != null)
            {
                switch (ctrl.ControlId)
                {
                    case (int)CtrlId.ChartBackColor:
                        // Only a colour that actually changed marks the page dirty and refreshes.
                        // This also stops the loop when FillChartSettings sets the pickers, since
                        // this handler does not check IsIniting.
                        if (pg.ChartSettings.BackColor != ctrl.Color)
                        {
                            pg.ChartSettings.BackColor = ctrl.Color;
                            this.Document.IsDirty = true;
                            this.Refresh();
                        }
                        break;
                    case (int)CtrlId.ChartFillColor:
                        if (pg.ChartSettings.FillColor != ctrl.Color)
                        {
                            pg.ChartSettings.FillColor = ctrl.Color;
                            this.Document.IsDirty = true;
                            this.Refresh();
                        }
                        break;
                    case (int)CtrlId.ChartFontColor:
                        if (pg.ChartSettings.FontColor != ctrl.Color)
                        {
                            pg.ChartSettings.FontColor = ctrl.Color;
                            this.Document.IsDirty = true;
                            this.Refresh();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Any id other than ChartFont is treated as the grid font combo, the only other control
        /// wired to this handler. The chart font is used as a family name in FillChart. The grid
        /// font takes effect through Refresh, which builds a new gridFont from the stored name.
        /// </summary>
        private void OnChangeFontFamily(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            IDranoNoComboControl ctrl = sender as IDranoNoComboControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && ctrl != null)
            {
                if (ctrl.ControlId == (int)CtrlId.ChartFont)
                {
                    pg.ChartSettings.Font = ctrl.SelectedItem.ToString();
                }
                else
                {
                    // GridSettings is not null-checked here. FillGrid creates it when a page is
                    // first shown, so it exists for any page that has been displayed.
                    pg.GridSettings.FontName = ctrl.SelectedItem.ToString();
                }

                this.Document.IsDirty = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// The new digit count is applied by the full refresh, which formats every grid value again
        /// with N and this count.
        /// </summary>
        private void OnChangeDecimals(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            IDranoNoComboControl ctrl = sender as IDranoNoComboControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && ctrl != null)
            {
                // The decimals list holds boxed ints, so the unboxing cast needs an int item. Text
                // typed into the drop-down would not satisfy it.
                pg.GridSettings.Decimals = (int)ctrl.SelectedItem;
                this.Document.IsDirty = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Handles all five size combos, which FillChart and Refresh apply through ChartSettings
        /// and GridSettings. Parsing the item's text accepts both the boxed floats from the list
        /// and typed sizes. float.TryParse follows the current culture, so typed 10.5 parses to
        /// 10.5 where the period is the decimal separator.
        /// </summary>
        private void OnChangeFontSize(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            IDranoNoComboControl ctrl = sender as IDranoNoComboControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            float size;
            // The combo allows free text, so a value that does not parse as a float is ignored.
            if (pg != null && ctrl != null && float.TryParse(ctrl.SelectedItem.ToString(), out size))
            {
                switch (ctrl.ControlId)
                {
                    case (int)CtrlId.ChartTitleSize:
                        // Selecting the size already in use returns early, so the page is not
                        // marked dirty and no refresh runs.
                        if (pg.ChartSettings.TitleFontSize == size)
                        {
                            return;
                        }
                        pg.ChartSettings.TitleFontSize = size;
                        break;
                    case (int)CtrlId.ChartLegendSize:
                        if (pg.ChartSettings.LegendFontSize == size)
                        {
                            return;
                        }
                        pg.ChartSettings.LegendFontSize = size;
                        break;
                    case (int)CtrlId.ChartXAxisSize:
                        if (pg.ChartSettings.XAxisFontSize == size)
                        {
                            return;
                        }
                        pg.ChartSettings.XAxisFontSize = size;
                        break;
                    case (int)CtrlId.ChartYAxisSize:
                        if (pg.ChartSettings.YAxisFontSize == size)
                        {
                            return;
                        }
                        pg.ChartSettings.YAxisFontSize = size;
                        break;
                    case (int)CtrlId.GridFontSize:
                        // The grid size is set without an equality check, so reselecting the same
                        // size still marks the page dirty.
                        pg.GridSettings.FontSize = size;
                        break;
                }

                // Reached by a chart case whose size changed and by the grid size case. An id that
                // matches no case also falls through to here.
                this.Document.IsDirty = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Supplies OnCopy for the framework's Copy command and leaves every other framework
        /// command to the base view.
        /// </summary>
        public override EventHandler GetEventHandler(DranoNoDocView.FrameworkControl ctrlId)
        {
            if (ctrlId == DranoNoDocView.FrameworkControl.Copy)
            {
                return this.OnCopy;
            }

            return base.GetEventHandler(ctrlId);
        }

        /// <summary>
        /// Set only while FillChartSettings and FillGridSettings push page values into ribbon
        /// controls. Handlers that check it return at once, so those programmatic changes are not
        /// written back to the page.
        /// </summary>
        private bool IsIniting { get; set; }

        /// <summary>
        /// Computes each ribbon control's enabled and checked state from the current page whenever
        /// the framework asks, so the ribbon reflects the page without the handlers updating it.
        /// Ids with no case here, such as the font, colour and page-list controls, go to the base
        /// implementation.
        /// </summary>
        public override DranoNoDocView.ControlStates GetControlState(int ctrlId)
        {
            CtrlId cmdId = (CtrlId)ctrlId;
            // pg is used without a null check, so the current index must be valid whenever the
            // framework queries a state.
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            switch (cmdId)
            {
                case CtrlId.ShowChart:
                    if (pg.ViewMode == ViewMode.DisplayChart)
                    {
                        return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Checked;
                    }
                    return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Cleared;

                case CtrlId.ShowGrid:
                    if (pg.ViewMode == ViewMode.DisplayGrid)
                    {
                        return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Checked;
                    }
                    return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Cleared;

                case CtrlId.SplitHorizontal:
                    if (pg.ViewMode == ViewMode.DisplayBothHorizontal)
                    {
                        return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Checked;
                    }
                    return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Cleared;

                case CtrlId.SplitVertical:
                    if (pg.ViewMode == ViewMode.DisplayBothVertical)
                    {
                        return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Checked;
                    }
                    return DranoNoDocView.ControlStates.Enabled | DranoNoDocView.ControlStates.Cleared;

                case CtrlId.UndoZoom:
                    // Undo Zoom is enabled only when the chart is visible and there is a zoom
                    // state to pop.
                    if (pg.ViewMode != ViewMode.DisplayGrid && this.graphCtrl.GraphPane.ZoomStack.Count > 0)
                    {
                        return DranoNoDocView.ControlStates.Enabled;
                    }
                    return DranoNoDocView.ControlStates.Disabled;

                case CtrlId.AxisCalendar:
                    // Calendar is enabled only when the page allows it, and shown checked when it
                    // is the active axis style.
                    return (pg.AllowsCalendar ? DranoNoDocView.ControlStates.Enabled : DranoNoDocView.ControlStates.Disabled) | (pg.AxisStyle == Axis.Calendar ? DranoNoDocView.ControlStates.Checked : DranoNoDocView.ControlStates.Cleared);

                // The three format sub-items return only Checked or Cleared, with no Enabled flag,
                // unlike the other cases.
                case CtrlId.CalendarDate:
                    if (pg.DateTimeFormat != DateTimeFormat.Date)
                    {
                        return DranoNoDocView.ControlStates.Cleared;
                    }
                    return DranoNoDocView.ControlStates.Checked;

                case CtrlId.CalendarDateTime:
                    if (pg.DateTimeFormat != DateTimeFormat.DateTime)
                    {
                        return DranoNoDocView.ControlStates.Cleared;
                    }
                    return DranoNoDocView.ControlStates.Checked;

                case CtrlId.CalendarTime:
                    if (pg.DateTimeFormat != DateTimeFormat.Time)
                    {
                        return DranoNoDocView.ControlStates.Cleared;
                    }
                    return DranoNoDocView.ControlStates.Checked;

                case CtrlId.AxisRelative:
                    return DranoNoDocView.ControlStates.Enabled | (pg.AxisStyle == Axis.Relative ? DranoNoDocView.ControlStates.Checked : DranoNoDocView.ControlStates.Cleared);

                case CtrlId.DeletePage:
                    // At least one page must always remain.
                    if (this.ViewDoc.Pages.Count <= 1)
                    {
                        return DranoNoDocView.ControlStates.Disabled;
                    }
                    return DranoNoDocView.ControlStates.Enabled;

                // Both export buttons follow one rule: they are available unless the page shows
                // only the grid.
                case CtrlId.ExportPage:
                case CtrlId.ExportAllPages:
                    if (pg.ViewMode != ViewMode.DisplayGrid)
                    {
                        return DranoNoDocView.ControlStates.Enabled;
                    }
                    else
                    {
                        return DranoNoDocView.ControlStates.Disabled;
                    }

                case CtrlId.CreatePowerPoint:
                    // PowerPoint is disabled for grid-only pages and for documents that have no
                    // file on disk.
                    if (pg.ViewMode == ViewMode.DisplayGrid || !File.Exists(this.Document.FilePath))
                    {
                        return DranoNoDocView.ControlStates.Disabled;
                    }
                    else
                    {
                        return DranoNoDocView.ControlStates.Enabled;
                    }
            }

            return base.GetControlState(ctrlId);
        }

        /// <summary>
        /// Save is enabled only while the document is dirty. Template save, data-flow tracing and
        /// Copy are always enabled, and every other framework command defers to the base view.
        /// </summary>
        public override ControlStates GetControlState(FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                case FrameworkControl.Save:
                    if (this.ViewDoc.IsDirty)
                    {
                        return ControlStates.Enabled;
                    }
                    else
                    {
                        return ControlStates.Disabled;
                    }

                case FrameworkControl.TemplateSave:
                    return ControlStates.Enabled;
                case FrameworkControl.TraceDataFlow:
                    return ControlStates.Enabled;
                case FrameworkControl.Copy:
                    return ControlStates.Enabled;
            }

            return base.GetControlState(ctrlId);
        }

        /// <summary>
        /// Builds the page drop-down again each time it opens, so it matches the page list after
        /// adds, deletes and renames. Entries are numbered from 1, so the third page shows as "3. "
        /// followed by its name.
        /// </summary>
        private void OnExtendPageList(object sender, EventArgs e)
        {
            IDranoNoUIControl parent = sender as IDranoNoUIControl;
            if (parent != null)
            {
                parent.ClearChildren();
                int count = 0;

                foreach (Page vw in this.ViewDoc.Pages)
                {
                    // Each page button's control id is RootPage plus the page index; OnSelectPage
                    // subtracts RootPage to get the index back.
                    ButtonPanelItem item = new ButtonPanelItem((count + 1).ToString() + ". " + vw.Name, (int)CtrlId.RootPage + count, this.OnSelectPage);
                    count++;
                    parent.AddChildItem(item, this.ParentApp);
                }
            }

            int num = 0;
            // Marks only the entry for the current page as checked.
            foreach (IDranoNoUIControl item in parent.Children)
            {
                // Relies on the children being in page order, as the loop above adds them.
                item.Checked = num == this.currentPage;
                num++;
            }
        }

        /// <summary>
        /// This handler does not set IsDirty itself.
        /// </summary>
        private void OnAddPage(object sender, EventArgs e)
        {
            // AddPage returns the new page's index, and that page becomes current.
            this.currentPage = this.ViewDoc.AddPage();
            this.Refresh();
        }

        /// <summary>
        /// Opens the page dialog on the current page. On OK it copies back the title, the template
        /// flag, the variables, the axis settings and the chart and grid settings, marks the
        /// document dirty and refreshes. Being virtual, it can be replaced by a derived view.
        /// </summary>
        protected virtual void OnEditPage(object sender, EventArgs e)
        {
            Page vw = this.ViewDoc.GetPage(this.currentPage);
            using (EditPageDlg dlg = new EditPageDlg(this.ParentApp.DocManager, vw, this.ViewDoc.Pages))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (vw.Name != dlg.PageTitle)
                    {
                        vw.Name = dlg.PageTitle;
                    }

                    if (dlg.IsTemplate)
                    {
                        // Only one page may be the template. The existing template is cleared
                        // before this page is marked.
                        Page template = this.ViewDoc.Pages.FirstOrDefault(pp => pp.IsTemplate);
                        // Only a true IsTemplate from the dialog is acted on. A false value leaves
                        // the page's flag as it was.
                        if (template != vw)
                        {
                            if (template != null)
                            {
                                template.IsTemplate = false;
                            }

                            vw.IsTemplate = true;
                        }
                    }

                    vw.ResetVariables(dlg.Variables, this.ViewDoc.OnReceivePublication);
                    // Axis settings are replaced wholesale by the dialog's set, so units left out
                    // lose their stored settings.
                    vw.Axes.Clear();
                    foreach (KeyValuePair<string, AxisSettings> item in dlg.Axes)
                    {
                        vw.Axes.Add(item.Key, item.Value);
                    }
                    dlg.UpdateChartSettings(vw.ChartSettings);
                    dlg.UpdateGridSettings(vw.GridSettings);

                    this.ViewDoc.IsDirty = true;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// For example, deleting index 2 of four pages shows index 1. Deleting index 0 keeps index
        /// 0, which now holds what was the second page.
        /// </summary>
        private void OnDeletePage(object sender, EventArgs e)
        {
            this.ViewDoc.RemovePage(this.currentPage);
            // Moves to the previous page, or stays at 0 when the first page was removed. The
            // Delete button and the Ctrl+D shortcut are disabled when only one page remains.
            this.currentPage = Math.Max(this.currentPage - 1, 0);
            this.Refresh();
        }

        /// <summary>
        /// For example, the button with id 10002 selects index 2, listed as entry "3." in the
        /// drop-down.
        /// </summary>
        private void OnSelectPage(object sender, EventArgs e)
        {
            IDranoNoUIControl ctrl = sender as IDranoNoUIControl;
            if (ctrl != null)
            {
                // Turns the control id back into a page index, which is the reverse of the id
                // built in OnExtendPageList.
                this.currentPage = ctrl.ControlId - (int)CtrlId.RootPage;
                this.Refresh();
            }
        }

        /// <summary>
        /// Changes only the page's ViewMode and the panel layout. The chart is not rebuilt, the
        /// grid is rebuilt only when a split mode's count check below differs, and this handler
        /// does not set IsDirty.
        /// </summary>
        private void OnChangeDisplay(object sender, EventArgs e)
        {
            IDranoNoUIControl ctrl = sender as IDranoNoUIControl;
            if (ctrl != null)
            {
                CtrlId id = (CtrlId)ctrl.ControlId;
                Page pg = this.ViewDoc.GetPage(this.currentPage);
                if (pg == null)
                {
                    return;
                }

                switch (id)
                {
                    case CtrlId.ShowChart:
                        if (pg.ViewMode != ViewMode.DisplayChart)
                        {
                            pg.ViewMode = ViewMode.DisplayChart;
                            this.ShowCtrls();
                        }
                        break;
                    case CtrlId.ShowGrid:
                        if (pg.ViewMode != ViewMode.DisplayGrid)
                        {
                            pg.ViewMode = ViewMode.DisplayGrid;
                            this.ShowCtrls();
                        }
                        break;
                    case CtrlId.SplitVertical:
                        if (pg.ViewMode != ViewMode.DisplayBothVertical)
                        {
                            pg.ViewMode = ViewMode.DisplayBothVertical;
                            this.ShowCtrls();

                            // The split layouts use different grid shapes. In vertical mode the
                            // grid should have one column more than there are variables, and in
                            // horizontal mode one row more. The counts are compared and the grid
                            // is rebuilt when they differ.
                            if (this.gridResults.PrimaryGrid.Columns.Count != pg.Variables.Count)
                            {
                                this.FillGrid(pg);
                            }
                        }
                        break;
                    case CtrlId.SplitHorizontal:
                        if (pg.ViewMode != ViewMode.DisplayBothHorizontal)
                        {
                            pg.ViewMode = ViewMode.DisplayBothHorizontal;
                            this.ShowCtrls();

                            if (this.gridResults.PrimaryGrid.Rows.Count != pg.Variables.Count)
                            {
                                this.FillGrid(pg);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the page's ViewMode onto the split container. The chart is Panel1 and the grid is
        /// Panel2, so collapsing one shows the other alone. When there is no page, the layout is
        /// left as it is.
        /// </summary>
        private void ShowCtrls()
        {
            Page vw = this.ViewDoc.GetPage(this.currentPage);
            if (vw == null)
            {
                return;
            }

            switch (vw.ViewMode)
            {
                case ViewMode.DisplayChart:
                    this.splitContainer1.Panel1Collapsed = false;
                    this.splitContainer1.Panel2Collapsed = true;
                    break;
                case ViewMode.DisplayGrid:
                    this.splitContainer1.Panel1Collapsed = true;
                    this.splitContainer1.Panel2Collapsed = false;
                    break;
                case ViewMode.DisplayBothVertical:
                    // Only the split modes set Orientation. The single-panel modes collapse one
                    // panel and leave the orientation as it was.
                    this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
                    this.splitContainer1.Panel1Collapsed = false;
                    this.splitContainer1.Panel2Collapsed = false;
                    break;
                case ViewMode.DisplayBothHorizontal:
                    // A horizontal splitter stacks the panels, with the chart above the grid.
                    this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    this.splitContainer1.Panel1Collapsed = false;
                    this.splitContainer1.Panel2Collapsed = false;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the graph pane from the page: legend, title, colours and X axis from
        /// ChartSettings, then one Y axis per distinct unit string with that unit's curves
        /// attached. The control is a parameter so that ExportPage can draw a page into an
        /// off-screen control. A page without ChartSettings gets defaults and marks the document
        /// dirty. Being virtual, it can be replaced by a derived view.
        /// </summary>
        protected virtual void FillChart(Page pg, ZedGraphControl ctrl)
        {
            // With no page the chart is only redrawn. ResumeLayout runs here even though
            // SuspendLayout has not been called yet.
            if (pg == null)
            {
                ctrl.AxisChange();
                ctrl.Invalidate();
                ctrl.ResumeLayout();
                return;
            }

            if (pg.ChartSettings == null)
            {
                pg.ChartSettings = new ChartSettings();
                this.Document.IsDirty = true;
            }

            // Also runs for each exported page, so an export sets the ribbon controls from each
            // exported page in turn.
            this.FillChartSettings(pg);

            ctrl.SuspendLayout();
            // The master pane is sized to the control so that an off-screen control used for
            // export lays out at the export size.
            ctrl.MasterPane.Rect = ctrl.ClientRectangle;
            // Only the first pane of the master pane is used.
            GraphPane gpane = ctrl.MasterPane.PaneList[0];
            gpane.Legend.Border.IsVisible = false;
            gpane.Legend.FontSpec.Family = pg.ChartSettings.Font;
            gpane.Legend.FontSpec.Size = pg.ChartSettings.LegendFontSize;
            gpane.Legend.FontSpec.FontColor = pg.ChartSettings.FontColor;
            // The legend is filled with the back colour, the same colour as the pane around the
            // plot area.
            gpane.Legend.Fill = new Fill(pg.ChartSettings.BackColor);
            gpane.Legend.IsHStack = pg.ChartSettings.HStackLegend;
            // Case-insensitive parse of the stored name. The combo lists names from the viewer's
            // own LegendPos, so these must match ZedGraph's LegendPos names or Parse throws.
            gpane.Legend.Position = (ZedGraph.LegendPos)Enum.Parse(typeof(ZedGraph.LegendPos), pg.ChartSettings.LegendPosition, true);

            // Curves and Y axes are rebuilt from scratch on every fill, so repeated refreshes do
            // not pile up series.
            gpane.CurveList.Clear();
            gpane.Rect = ctrl.MasterPane.Rect;
            // The page name doubles as the chart title.
            gpane.Title.Text = pg.Name;
            gpane.Title.FontSpec.Family = pg.ChartSettings.Font;
            gpane.Title.FontSpec.Size = pg.ChartSettings.TitleFontSize;
            gpane.Title.FontSpec.FontColor = pg.ChartSettings.FontColor;
            gpane.Fill = new Fill(pg.ChartSettings.BackColor);
            gpane.Chart.Fill = new Fill(pg.ChartSettings.FillColor);

            // Relative mode titles the X axis "Time". Calendar mode uses the format's enum name,
            // such as Date or DateTime. A user label stored on the page overrides either.
            string xtitle = string.Empty;
            if (pg.AxisStyle == Axis.Relative)
            {
                xtitle = "Time";
            }
            else if (pg.AxisStyle == Axis.Calendar)
            {
                xtitle = pg.DateTimeFormat.ToString();
            }

            gpane.XAxis.Title.Text = string.IsNullOrEmpty(pg.ChartSettings.XAxisUserLabel) ? xtitle : pg.ChartSettings.XAxisUserLabel;
            gpane.XAxis.Title.FontSpec.FontColor = pg.ChartSettings.FontColor;
            gpane.XAxis.Title.FontSpec.Family = pg.ChartSettings.Font;
            gpane.XAxis.Title.FontSpec.Size = pg.ChartSettings.XAxisFontSize;
            gpane.XAxis.Scale.FontSpec.Family = pg.ChartSettings.Font;
            gpane.XAxis.Scale.FontSpec.Size = pg.ChartSettings.XAxisFontSize;
            gpane.XAxis.Scale.FontSpec.FontColor = pg.ChartSettings.FontColor;
            gpane.XAxis.MajorGrid.IsVisible = pg.ChartSettings.XAxisMajorGrid;
            gpane.XAxis.MajorGrid.Color = pg.ChartSettings.XAxisMajorColor;
            gpane.XAxis.MajorGrid.PenWidth = pg.ChartSettings.XAxisMajorPen;
            gpane.XAxis.MinorGrid.IsVisible = pg.ChartSettings.XAxisMinorGrid;
            gpane.XAxis.MinorGrid.Color = pg.ChartSettings.XAxisMinorColor;
            gpane.XAxis.MinorGrid.PenWidth = pg.ChartSettings.XAxisMinorPen;

            // With no variables, the curves are already cleared, the Y axis list is not cleared,
            // and the X scale keeps its previous settings.
            if (pg.Variables.Count > 0)
            {
                // get the number of YAxes
                Dictionary<string, List<int>> map = new Dictionary<string, List<int>>();
                // Groups variable indexes by unit string. Variables with units m, s, m give two
                // groups: m with indexes 0 and 2, and s with index 1.
                int vidx = 0;
                foreach (PlotVar v in pg.Variables)
                {
                    if (!map.ContainsKey(v.VariableUnits))
                    {
                        map.Add(v.VariableUnits, new List<int>());
                    }

                    map[v.VariableUnits].Add(vidx++);
                }

                // yaxis is the index into YAxisList that this group's curves attach to. It
                // advances with yaxisName, one step per unit group.
                int yaxis = 0;
                int varcnt = 0;
                // Axis letters run A, B, C… and prefix both the axis title and each curve's legend
                // entry, so a curve can be matched to its axis.
                char yaxisName = 'A';
                gpane.YAxisList.Clear();
                // The X range is gathered across the variables of every axis, so the X scale set
                // after the last unit group covers all the curves.
                double maxrange = 0;
                // Starts at double.MaxValue so that the first point added sets the minimum.
                double minrange = double.MaxValue;
                foreach (KeyValuePair<string, List<int>> item in map)
                {
                    AxisSettings settings;
                    // No stored AxisSettings for a unit leaves the axis autoscaled with the unit
                    // as its title.
                    pg.Axes.TryGetValue(item.Key, out settings);
                    // The title is the stored user label when there is one, otherwise the unit
                    // string. For unit m with no label on the first axis, the title becomes "A.
                    // m".
                    string yaxisTitle = settings != null && !string.IsNullOrEmpty(settings.UserLabel) ? settings.UserLabel : item.Key;

                    YAxis axis = new YAxis(yaxisName.ToString() + ". " + yaxisTitle);
                    gpane.YAxisList.Add(axis);
                    axis.Title.FontSpec.Family = pg.ChartSettings.Font;
                    axis.Title.FontSpec.FontColor = pg.ChartSettings.FontColor;
                    axis.Title.FontSpec.Size = pg.ChartSettings.YAxisFontSize;
                    axis.Scale.FontSpec.Family = pg.ChartSettings.Font;
                    axis.Scale.FontSpec.Size = pg.ChartSettings.YAxisFontSize;
                    axis.Scale.FontSpec.FontColor = pg.ChartSettings.FontColor;
                    axis.MajorGrid.IsVisible = pg.ChartSettings.YAxisMajorGrid;
                    axis.MajorGrid.Color = pg.ChartSettings.YAxisMajorColor;
                    axis.MajorGrid.PenWidth = pg.ChartSettings.YAxisMajorPen;
                    axis.MinorGrid.IsVisible = pg.ChartSettings.YAxisMinorGrid;
                    axis.MinorGrid.Color = pg.ChartSettings.YAxisMinorColor;
                    axis.MinorGrid.PenWidth = pg.ChartSettings.YAxisMinorPen;

                    // With stored settings, the scale is either autoscaled or fixed to the stored
                    // Min and Max. A fixed range keeps zooming from being undone by autoscale on
                    // the next fill.
                    if (settings != null)
                    {
                        if (settings.AutoScale)
                        {
                            axis.Scale.MinAuto = true;
                            axis.Scale.MaxAuto = true;
                        }
                        else
                        {
                            axis.Scale.MinAuto = false;
                            axis.Scale.MaxAuto = false;
                            axis.Scale.Min = settings.Min;
                            axis.Scale.Max = settings.Max;
                        }

                        // Assumes the stored Scale value lines up with ZedGraph's AxisType enum
                        // values.
                        axis.Type = (AxisType)settings.Scale;
                    }

                    // Each variable in the group becomes one curve drawn against this group's
                    // axis.
                    foreach (int i in item.Value)
                    {
                        PlotVar v = pg.Variables[i];

                        // create a point pair list
                        PointPairList pointPairs = new PointPairList();

                        // Relative mode plots the numeric Time. Calendar mode converts each
                        // DateTime to an XDate, so X becomes ZedGraph's date number. Both loops
                        // widen the shared minimum and maximum with each point added.
                        if (pg.AxisStyle == Axis.Relative)
                        {
                            for (int j = 0; j < v.Data.Count; j++)
                            {
                                pointPairs.Add(v.Data[j].Time, v.Data[j].Value);
                                maxrange = Math.Max(pointPairs[pointPairs.Count - 1].X, maxrange);
                                minrange = Math.Min(pointPairs[pointPairs.Count - 1].X, minrange);
                            }
                        }
                        else if (pg.AxisStyle == Axis.Calendar)
                        {
                            for (int j = 0; j < v.Data.Count; j++)
                            {
                                pointPairs.Add(new XDate(v.Data[j].DateTime), v.Data[j].Value);
                                maxrange = Math.Max(pointPairs[pointPairs.Count - 1].X, maxrange);
                                minrange = Math.Min(pointPairs[pointPairs.Count - 1].X, minrange);
                            }
                        }

                        string n = string.Empty;
                        if (pg.ChartSettings.ShowFullPath)
                        {
                            // The path part is FullName with the trailing VariableName removed.
                            // This assumes FullName ends with VariableName and is at least as
                            // long; otherwise Substring throws.
                            n = string.Format("{2}: {0} - {1}", v.VariableName, v.FullName.Substring(0, v.FullName.Length - v.VariableName.Length), yaxisName);
                        }
                        else
                        {
                            n = string.Format("{1}: {0}", v.VariableName, yaxisName);
                        }

                        // SymbolType.None draws lines only, with no point markers.
                        LineItem curve = gpane.AddCurve(n, pointPairs, v.Color, SymbolType.None);
                        curve.Line.Width = v.LineWidth;
                        curve.Line.Style = v.DashStyle;
                        // Binds the curve to the Y axis at position yaxis in YAxisList, the axis
                        // just added for this unit.
                        curve.YAxisIndex = yaxis;

                        varcnt++;
                    }

                    // The X scale is set on every pass of the unit loop, and each pass overwrites
                    // the previous one.
                    if (pg.AxisStyle == Axis.Relative)
                    {
                        gpane.XAxis.Type = AxisType.Linear;
                        // A maximum of 0 or less, such as no data or all times at or below zero,
                        // falls back to autoscale.
                        if (maxrange > 0)
                        {
                            gpane.XAxis.Scale.Max = maxrange;
                            gpane.XAxis.Scale.Min = minrange;
                        }
                        else
                        {
                            gpane.XAxis.Scale.MaxAuto = true;
                            gpane.XAxis.Scale.MinAuto = true;
                        }
                    }
                    else if (maxrange > 0)
                    {
                        gpane.XAxis.Scale.Min = minrange;
                        gpane.XAxis.Scale.Max = maxrange;
                        gpane.XAxis.Type = AxisType.Date;
                    }
                    else
                    {
                        gpane.XAxis.Scale.MinAuto = true;
                        gpane.XAxis.Scale.MaxAuto = true;
                        gpane.XAxis.Type = AxisType.Linear;
                    }

                    yaxis++;
                    yaxisName++;
                }
            }

            // AxisChange recalculates scales and layout from the new settings before Invalidate
            // queues the repaint.
            ctrl.AxisChange();
            ctrl.Invalidate();
            ctrl.ResumeLayout();
        }

        /// <summary>
        /// Copies the page's chart settings into the ribbon controls, found by CtrlId through
        /// ParentAppUI. A control that is not found, or that lacks the expected interface, is
        /// skipped.
        /// </summary>
        private void FillChartSettings(Page pg)
        {
            // While this flag is set, the change handlers return early, so pushing page values
            // into the ribbon controls does not write back to the page and refresh again.
            // OnColorChange does not check the flag; it relies on its own equality test instead.
            this.IsIniting = true;

            IDranoNoComboControl cbo = this.ParentAppUI.GetUserControl((int)CtrlId.ChartFont) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.ChartSettings.Font;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.ChartTitleSize) as IDranoNoComboControl;
            if (cbo != null)
            {
                // Sizes go in as floats, the same type as the items in the size lists.
                cbo.SelectedItem = pg.ChartSettings.TitleFontSize;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.ChartLegendSize) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.ChartSettings.LegendFontSize;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.ChartXAxisSize) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.ChartSettings.XAxisFontSize;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.ChartYAxisSize) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.ChartSettings.YAxisFontSize;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.ChartLegendPosition) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.ChartSettings.LegendPosition;
            }

            IDranoNoCheckBoxControl chk = this.ParentAppUI.GetUserControl((int)CtrlId.ChartFullPath) as IDranoNoCheckBoxControl;
            if (chk != null)
            {
                chk.Checked = pg.ChartSettings.ShowFullPath;
            }

            chk = this.ParentAppUI.GetUserControl((int)CtrlId.ChartHStackLegend) as IDranoNoCheckBoxControl;
            if (chk != null)
            {
                chk.Checked = pg.ChartSettings.HStackLegend;
            }

            IDranoNoColorControl btn = this.ParentAppUI.GetUserControl((int)CtrlId.ChartFillColor) as IDranoNoColorControl;
            if (btn != null)
            {
                btn.Color = pg.ChartSettings.FillColor;
            }

            btn = this.ParentAppUI.GetUserControl((int)CtrlId.ChartBackColor) as IDranoNoColorControl;
            if (btn != null)
            {
                btn.Color = pg.ChartSettings.BackColor;
            }

            btn = this.ParentAppUI.GetUserControl((int)CtrlId.ChartFontColor) as IDranoNoColorControl;
            if (btn != null)
            {
                btn.Color = pg.ChartSettings.FontColor;
            }

            this.IsIniting = false;
        }

        private void FillGridSettings(Page pg)
        {
            // Suppresses the combo change handlers while they are set from the page, as in
            // FillChartSettings.
            this.IsIniting = true;

            IDranoNoComboControl cbo = this.ParentAppUI.GetUserControl((int)CtrlId.GridFont) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.GridSettings.FontName;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.GridFontSize) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.GridSettings.FontSize;
            }

            cbo = this.ParentAppUI.GetUserControl((int)CtrlId.GridDecimals) as IDranoNoComboControl;
            if (cbo != null)
            {
                cbo.SelectedItem = pg.GridSettings.Decimals;
            }

            // Makes sure ColWidth is a list before FillGridVertical indexes it and the resize
            // handler clears it.
            if (pg.GridSettings.ColWidth == null)
            {
                pg.GridSettings.ColWidth = new List<int>();
            }

            this.IsIniting = false;
        }

        /// <summary>
        /// Rebuilds the table for the page, and a null page just empties it. A page without
        /// GridSettings gets defaults and marks the document dirty, as FillChart does for chart
        /// settings. Being virtual, it can be replaced by a derived view.
        /// </summary>
        protected virtual void FillGrid(Page pg)
        {
            if (pg == null)
            {
                this.gridResults.PrimaryGrid.Rows.Clear();
                this.gridResults.PrimaryGrid.Columns.Clear();
                return;
            }

            if(pg.GridSettings == null)
            {
                pg.GridSettings = new GridSettings();
                this.Document.IsDirty = true;
            }

            this.FillGridSettings(pg);
            // Only the horizontal split uses the transposed layout with times across the columns;
            // every other mode lists times down the rows.
            if (pg.ViewMode == ViewMode.DisplayBothHorizontal)
            {
                this.FillGridHorizontal(pg);
            }
            else
            {
                this.FillGridVertical(pg);
            }
        }

        /// <summary>
        /// One row per variable and one column per distinct sample time. Four frozen columns hold
        /// the model, source, variable and units labels, and the header row holds the times. For
        /// example, two variables sampled at times 0, 1 and 2 give 3 rows and 7 columns. Values are
        /// formatted with N and the page's decimal count, and the gaps are filled from the previous
        /// sample.
        /// </summary>
        private void FillGridHorizontal(Page pg)
        {
            int a, b;
            IList<double> times = null;
            IList<DateTime> dates = null;
            // Relative mode merges numeric times. Any other axis style merges DateTime stamps, so
            // exactly one of times and dates is non-null below.
            if (pg.AxisStyle == Axis.Relative)
            {
                times = this.GetTimes(pg);
            }
            else
            {
                dates = this.GetDates(pg);
            }

            int count = 1;
            if (times != null)
            {
                // At least one data column or row is always created, so an empty page still gets a
                // valid layout.
                count = Math.Max(1, times.Count);
            }
            else if (dates != null)
            {
                count = Math.Max(1, dates.Count);
            }

            this.gridResults.SuspendLayout();

            GridPanel panel = this.gridResults.PrimaryGrid;
            panel.Rows.Clear();
            panel.Columns.Clear();
            // Freezes the four label columns so they stay visible while the time columns scroll.
            panel.FrozenColumnCount = 4;

            char c1 = ' ';
            char c2 = 'A';
            // Four frozen header columns plus one column for each distinct time. The
            // spreadsheet-style name built into "column" is not used; each added column is named
            // by its index.
            for (int i = 0; i < panel.FrozenColumnCount + count; i++)
            {
                GridColumn column = new GridColumn(string.Format("{0}{1}", c1, c2));
                c2++;
                if (c2 > 'Z')
                {
                    if (c1 == ' ')
                    {
                        c1 = 'A';
                    }
                    else
                    {
                        c1++;
                    }

                    c2 = 'A';
                }

                panel.Columns.Add(new GridColumn(i.ToString()));
            }

            GridRow row = null;
            // Row 0 is the header row holding the times; each variable i uses row i + 1.
            for (int i = 0; i < pg.Variables.Count + 1; ++i)
            {
                row = new GridRow();
                row.CellStyles.Default.Font = this.gridFont;
                for (int j = 0; j < panel.Columns.Count; j++)
                {
                    row.Cells.Add(new GridCell());
                }

                panel.Rows.Add(row);
            }

            row = panel.Rows[0] as GridRow;
            row.Cells[0].Value = "Model";
            row.Cells[1].Value = "RenvoDor";
            row.Cells[2].Value = "Variable";
            row.Cells[3].Value = string.Format("Units/{0}:", times != null ? "Time" : "Date");

            a = panel.FrozenColumnCount;
            if (times != null)
            {
                foreach (double t in times)
                {
                    // A relative time of exactly zero is shown as "Init" instead of 0.
                    if (t == 0)
                    {
                        row.Cells[a].Value = "Init";
                    }
                    else
                    {
                        row.Cells[a].Value = t;
                    }

                    row.Cells[a++].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleCenter;
                }
            }
            else if (dates != null)
            {
                // The first calendar stamp is always labelled "Init", whatever its value; the
                // remaining stamps are formatted by the page's DateTimeFormat.
                row.Cells[a].Value = "Init";
                row.Cells[a++].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleCenter;

                // Starts at 1 because the first stamp's cell already holds "Init".
                for (int j = 1; j < dates.Count; j++)
                {
                    DateTime dd = dates[j];
                    string s = string.Empty;
                    // A format outside the three cases leaves the header cell as an empty string.
                    switch (pg.DateTimeFormat)
                    {
                        case DateTimeFormat.Date:
                            s = dd.ToShortDateString();
                            break;
                        case DateTimeFormat.DateTime:
                            s = dd.ToString();
                            break;
                        case DateTimeFormat.Time:
                            s = dd.ToShortTimeString();
                            break;
                    }

                    row.Cells[a].Value = s;
                    row.Cells[a++].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleCenter;
                }
            }

            // Row i shows variable i - 1, because row 0 holds the times.
            for (int i = 1; i < panel.Rows.Count; i++)
            {
                row = panel.Rows[i] as GridRow;
                PlotVar s = pg.Variables[i - 1];

                row.Cells[0].Value = s.DocumentName;
                row.Cells[1].Value = s.SourceName;
                row.Cells[2].Value = s.VariableName;
                row.Cells[3].Value = s.VariableUnits;
                a = panel.FrozenColumnCount;
                // b holds the column of the previous sample and starts at the first data column,
                // which is still empty. The first gap fill therefore copies nothing, and columns
                // before a variable's first sample stay blank.
                b = a;

                if (times != null)
                {
                    for (int j = 0; j < s.Data.Count; j++)
                    {
                        // IndexOf returns -1 when a time is missing from the merged list, giving
                        // FrozenColumnCount - 1, the units column. Every time in a variable's data
                        // is in the merged list, so this only matters if the two lists are built
                        // from different data.
                        a = times.IndexOf(s.Data[j].Time) + panel.FrozenColumnCount;
                        // Copies the previous value forward across the columns skipped since the
                        // last sample, so a variable sampled less often shows a stepped value. For
                        // example, with samples at columns 4 and 7, columns 5 and 6 take the value
                        // from column 4.
                        this.FillHorizontalGap(panel, b, a, i, pg.GridSettings.Decimals);
                        // For any time found in the merged list, a is at most FrozenColumnCount +
                        // times.Count - 1, which is the last column.
                        if (a < panel.Columns.Count)
                        {
                            GridCell cell = row.Cells[a];
                            ResultData r = s.Data[j];
                            // Value 3.14159 with Decimals 2 gives "3.14". The cell stores this
                            // string, so later gap fills copy the formatted text.
                            cell.Value = r.Value.ToString("N" + pg.GridSettings.Decimals);
                            row.Cells[a].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleRight;
                        }

                        b = a;
                    }

                    // Carries the last sample across to the final column so that a series which
                    // ends early stays filled to the right edge.
                    this.FillHorizontalGap(panel, b, panel.Columns.Count, i, pg.GridSettings.Decimals);
                }
                else if (dates != null)
                {
                    for (int j = 0; j < s.Data.Count; j++)
                    {
                        // The same placement as the relative branch, matching DateTime stamps
                        // exactly against the merged date list.
                        a = dates.IndexOf(s.Data[j].DateTime) + panel.FrozenColumnCount;
                        this.FillHorizontalGap(panel, b, a, i, pg.GridSettings.Decimals);
                        if (a < panel.Columns.Count)
                        {
                            GridCell cell = row.Cells[a];
                            ResultData r = s.Data[j];
                            cell.Value = r.Value.ToString("N" + pg.GridSettings.Decimals);
                            row.Cells[a].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleRight;
                        }

                        b = a;
                    }

                    this.FillHorizontalGap(panel, b, panel.Columns.Count, i, pg.GridSettings.Decimals);
                }
            }

            this.gridResults.ResumeLayout();
        }

        /// <summary>
        /// Copies the value at column prevCol of the given row into each column after it, up to but
        /// not including endCol. With prevCol 4 and endCol 7, columns 5 and 6 get column 4's value.
        /// When endCol is not greater than prevCol, nothing is written.
        /// </summary>
        private void FillHorizontalGap(GridPanel panel, int prevCol, int endCol, int row, int decimals)
        {
            GridRow r = panel.Rows[row] as GridRow;
            // The source is read before the range test, so prevCol must be a valid column index
            // even when nothing is filled.
            object value = r.Cells[prevCol].Value;
            if (prevCol < endCol)
            {
                // The loop starts one past prevCol, so the cell that holds the source value is
                // never overwritten.
                for (int i = prevCol + 1; i < endCol; i++)
                {
                    // A null source, such as a cell before the first sample, leaves the gap empty
                    // instead of writing nulls.
                    if (value != null)
                    {
                        r.Cells[i].Value = value;
                        r.Cells[i].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleRight;
                    }
                }
            }
        }

        /// <summary>
        /// The transposed layout: a label column plus one column per variable, four frozen header
        /// rows, then one row per distinct sample time. For example, two variables sampled at times
        /// 0, 1 and 2 give 3 columns and 7 rows. Column widths come from GridSettings.ColWidth,
        /// which FillGridSettings has already made non-null.
        /// </summary>
        private void FillGridVertical(Page pg)
        {
            int i, j;
            IList<double> times = null;
            IList<DateTime> dates = null;
            if (pg.AxisStyle == Axis.Relative)
            {
                times = this.GetTimes(pg);
            }
            else
            {
                dates = this.GetDates(pg);
            }

            int count = 1;
            if (times != null)
            {
                count = Math.Max(1, times.Count);
            }
            else if (dates != null)
            {
                count = Math.Max(1, dates.Count);
            }

            this.gridResults.SuspendLayout();
            GridPanel panel = this.gridResults.PrimaryGrid;
            panel.Rows.Clear();
            panel.Columns.Clear();

            // Empty cells are painted white.
            panel.DefaultVisualStyles.CellStyles.Empty.Background = new SuperGrid.Style.Background(Color.White);
            // Column 0 holds the row labels; column i + 1 holds variable i. The letter header goes
            // past 'Z' into other characters once there are more than 25 variables.
            for (i = 0; i < 1 + pg.Variables.Count; i++)
            {
                // Column 0 is headed "A" and the first variable's column "B".
                GridColumn column = new GridColumn(((char)('A' + i)).ToString());
                column.CellStyles.Default.Font = this.gridFont;
                // A saved width is used when one exists for this index; otherwise the width is 60.
                // The list is rebuilt from all current columns whenever a column is resized.
                column.Width = i < pg.GridSettings.ColWidth.Count ? pg.GridSettings.ColWidth[i] : 60;
                panel.Columns.Add(column);
            }

            // Four header rows (model, source, variable, units) followed by one row for each
            // distinct time.
            for (i = 1; i <= 4 + count; i++)
            {
                GridRow row = new GridRow();
                for (j = 0; j < panel.Columns.Count; j++)
                {
                    row.Cells.Add(new GridCell());
                }

                panel.Rows.Add(row);
                switch (i)
                {
                    case 1:
                        row.Cells[0].Value = "Model";
                        break;
                    case 2:
                        row.Cells[0].Value = "RenvoDor";
                        break;
                    case 3:
                        row.Cells[0].Value = "Variable";
                        break;
                    case 4:
                        row.Cells[0].Value = string.Format("{0}/Units:", times != null ? "Time" : "Date");
                        break;
                }
            }

            // The four header rows stay frozen so they remain visible while the data scrolls.
            panel.FrozenRowCount = 4;
            // j starts at the first data row, index 4, and advances one row per merged time.
            j = panel.FrozenRowCount;
            if (times != null)
            {
                foreach (double t in times)
                {
                    GridRow row = panel.Rows[j++] as GridRow;
                    if (t == 0)
                    {
                        row.Cells[0].Value = "Init";
                    }
                    else
                    {
                        row.Cells[0].Value = t;
                    }

                    row.Cells[0].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleCenter;
                }
            }
            else if (dates != null)
            {
                GridRow row = panel.Rows[j++] as GridRow;
                row.Cells[0].Value = "Init";
                row.Cells[0].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleCenter;

                // Starts at 1 because the first data row already holds "Init".
                for (int k = 1; k < dates.Count; k++)
                {
                    row = panel.Rows[j++] as GridRow;
                    DateTime dd = dates[k];
                    string s = string.Empty;
                    switch (pg.DateTimeFormat)
                    {
                        case DateTimeFormat.Date:
                            s = dd.ToShortDateString();
                            break;
                        case DateTimeFormat.DateTime:
                            s = dd.ToString();
                            break;
                        case DateTimeFormat.Time:
                            s = dd.ToShortTimeString();
                            break;
                    }

                    row.Cells[0].Value = s;
                    row.Cells[0].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleCenter;
                }
            }

            // Column i shows variable i - 1. Column 0 keeps the row labels.
            i = 1;
            for (; i <= pg.Variables.Count; i++)
            {
                PlotVar s = pg.Variables[i - 1];
                j = 0;
                // Writes this variable's model, source, name and units into the four frozen header
                // rows of its column.
                for (; j < panel.FrozenRowCount; j++)
                {
                    GridRow row = panel.Rows[j] as GridRow;
                    switch (j)
                    {
                        case 0:
                            row.Cells[i].Value = s.DocumentName;
                            break;
                        case 1:
                            row.Cells[i].Value = s.SourceName;
                            break;
                        case 2:
                            row.Cells[i].Value = s.VariableName;
                            break;
                        case 3:
                            row.Cells[i].Value = s.VariableUnits;
                            break;
                    }
                }

                j = panel.FrozenRowCount;
                // prev starts at the first data row, so rows above a variable's first sample stay
                // blank: the source cell copied from is still empty.
                int prev = j;
                if (times != null)
                {
                    for (int k = 0; k < s.Data.Count; k++)
                    {
                        // Row index is the position of this sample's time in the merged list,
                        // offset by the four frozen header rows. The gap fill then copies the
                        // previous value down over rows this variable has no sample for.
                        j = times.IndexOf(s.Data[k].Time) + panel.FrozenRowCount;
                        this.FillVertGap(panel, prev, j, i, pg.GridSettings.Decimals);
                        if (j < panel.Rows.Count)
                        {
                            GridRow row = panel.Rows[j] as GridRow;
                            GridCell cell = row.Cells[i];
                            ResultData r = s.Data[k];
                            cell.Value = r.Value.ToString("N" + pg.GridSettings.Decimals);
                            row.Cells[i].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleRight;
                        }

                        prev = j;
                    }

                    // Extends the last value down to the final row so a shorter series stays
                    // filled to the bottom.
                    this.FillVertGap(panel, prev, panel.Rows.Count, i, pg.GridSettings.Decimals);
                }
                else if (dates != null)
                {
                    for (int k = 0; k < s.Data.Count; k++)
                    {
                        // The same placement as the relative branch, matching DateTime stamps
                        // exactly against the merged date list.
                        j = dates.IndexOf(s.Data[k].DateTime) + panel.FrozenRowCount;
                        this.FillVertGap(panel, prev, j, i, pg.GridSettings.Decimals);
                        if (j < panel.Rows.Count)
                        {
                            GridRow row = panel.Rows[j] as GridRow;
                            GridCell cell = row.Cells[i];
                            ResultData r = s.Data[k];
                            cell.Value = r.Value.ToString("N" + pg.GridSettings.Decimals);
                            row.Cells[i].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleRight;
                        }

                        prev = j;
                    }

                    this.FillVertGap(panel, prev, panel.Rows.Count, i, pg.GridSettings.Decimals);
                }
            }

            this.gridResults.ResumeLayout();
        }

        /// <summary>
        /// The column counterpart of FillHorizontalGap. It copies the cell at prevRow down column
        /// col into each row below, up to but not including endRow. With prevRow 4 and endRow 8,
        /// rows 5, 6 and 7 take row 4's value. Unlike FillHorizontalGap, the source cell is read
        /// only after the range check.
        /// </summary>
        private void FillVertGap(GridPanel panel, int prevRow, int endRow, int col, int decimals)
        {
            // When prevRow is not below endRow, for example after a sample at or before the
            // previous row, no rows are filled.
            if (prevRow < endRow)
            {
                GridRow r = panel.Rows[prevRow] as GridRow;
                object value = r.Cells[col].Value;
                for (int i = prevRow + 1; i < endRow; i++)
                {
                    r = panel.Rows[i] as GridRow;
                    if (value != null)
                    {
                        r.Cells[col].Value = value;
                        r.Cells[col].CellStyles.Default.Alignment = SuperGrid.Style.Alignment.MiddleRight;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the ordered union of sample times across all variables on the page. The first
        /// variable's times are taken as they are, later ones add only times not yet present, and
        /// the list is re-sorted after each merge. With no variables the list is empty. Contains
        /// makes the merge quadratic in the number of points.
        /// </summary>
        private IList<double> GetTimes(Page pg)
        {
            List<double> times = new List<double>();
            foreach (PlotVar v in pg.Variables)
            {
                // The first variable is copied without a duplicate check, and the list is not
                // sorted when only one variable is present, so its own order is kept.
                if (times.Count == 0)
                {
                    foreach (ResultData r in v.Data)
                    {
                        times.Add(r.Time);
                    }

                    continue;
                }

                foreach (ResultData r in v.Data)
                {
                    if (times.Contains(r.Time))
                    {
                        continue;
                    }

                    times.Add(r.Time);
                }

                // For example, the times 0, 2, 4 followed by 1, 2, 3 merge to 0, 1, 2, 3, 4 after
                // this sort.
                times.Sort();
            }

            return times;
        }

        /// <summary>
        /// Builds the ordered union of DateTime stamps across variables, in the same way as
        /// GetTimes. Duplicates are matched by exact DateTime equality.
        /// </summary>
        private IList<DateTime> GetDates(Page pg)
        {
            List<DateTime> times = new List<DateTime>();
            foreach (PlotVar v in pg.Variables)
            {
                if (times.Count == 0)
                {
                    foreach (ResultData r in v.Data)
                    {
                        times.Add(r.DateTime);
                    }

                    continue;
                }

                foreach (ResultData r in v.Data)
                {
                    if (times.Contains(r.DateTime))
                    {
                        continue;
                    }

                    times.Add(r.DateTime);
                }

                // Sorted after each merge, as in GetTimes, so the stamps run from earliest to
                // latest once a second variable is merged.
                times.Sort();
            }

            return times;
        }

        /// <summary>
        /// Returns the largest sample count among the page's variables, and at least 1, so a page
        /// with no variables or only empty ones gives 1. For variables with 5 and 8 samples the
        /// result is 8. It counts samples per variable, not the merged distinct times that the
        /// grids use.
        /// </summary>
        internal int GetDataPoints(Page pg)
        {
            int count = 1;
            foreach (PlotVar v in pg.Variables)
            {
                count = Math.Max(count, v.Data.Count);
            }

            return count;
        }

        private void OnCopy(object sender, EventArgs e)
        {
            // pg is used without a null check, so the current index must be valid.
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            // In a single-panel mode the visible control is copied; in a split mode the user
            // chooses between chart and grid.
            if (pg.ViewMode == ViewMode.DisplayChart)
            {
                this.graphCtrl.Copy(false);
            }
            else if (pg.ViewMode == ViewMode.DisplayGrid)
            {
                this.gridResults.PrimaryGrid.CopySelectedCellsToClipboard(true, false);
            }
            else if (MessageBox.Show("Copy chart to the clipboard? If you say 'No', the grid will be copied instead", "Specify Data to Copy", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.graphCtrl.Copy(false);
            }
            else
            {
                // The grid copy copies the whole table, not just the selection.
                this.gridResults.PrimaryGrid.SelectAll();
                this.gridResults.PrimaryGrid.CopySelectedCellsToClipboard(true, false);
            }
        }

        private void OnChangeChartSize(object sender, EventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            Page pg = this.ViewDoc.GetPage(this.currentPage);
            IDranoNoUIControl ctrl = sender as IDranoNoUIControl;
            if (pg != null && ctrl != null)
            {
                switch (ctrl.ControlId)
                {
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Exports every page into one chosen folder. Passing null as fmt makes each file use the
        /// format selected in the ribbon. A page that fails shows its own error from ExportPage,
        /// and the loop goes on to the next.
        /// </summary>
        private void OnExportAll(object sender, EventArgs e)
        {
            string folder = string.Empty;
            int exportcnt = 0;
            using (System.Windows.Forms.FolderBrowserDialog fvd = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (fvd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    folder = fvd.SelectedPath;
                    foreach (Page pg in this.ViewDoc.Pages)
                    {
                        string path;
                        // Pages are counted as exported only when ExportPage returns true.
                        if (this.ExportPage(pg, folder, null, out path))
                        {
                            exportcnt++;
                        }
                    }
                }
            }

            // Shown even when the folder dialog is cancelled; the counts are then 0 and the folder
            // is empty.
            RtlAwareMessageBox.Show(null, string.Format("{0} of {1} charts exported to {2}.", exportcnt, this.ViewDoc.Pages.Count, folder), "Export Status", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Exports only the current page. The returned path and success flag are not used, so a
        /// failure is reported only by ExportPage's message.
        /// </summary>
        private void OnExport(object sender, EventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fvd = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (fvd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = string.Empty;
                    this.ExportPage(this.ViewDoc.GetPage(this.currentPage), fvd.SelectedPath, null, out path); 
                }
            }
        }

        private void OnExportToPowerPoint(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Renders pg into a new control of the export width and height, then saves its image to
        /// dir in a file named after the page. A null fmt means the format comes from the ribbon
        /// combo. It returns true once the file is written. Any exception while saving or writing
        /// shows an error and returns false. The control is disposed when the method returns.
        /// </summary>
        private bool ExportPage(Page pg, string dir, ImageFormat fmt, out string path)
        {
            // A separate off-screen control sized to the export settings, so the on-screen chart
            // is left untouched.
            using (ZedGraphControl ctrl = new ZedGraphControl())
            {
                // Both controls, and the format combo below, are used without null checks, so
                // export needs the ribbon's export panel to be present.
                IDranoNoIntControl height = this.ParentAppUI.GetUserControl((int)CtrlId.ExportHeight) as IDranoNoIntControl;
                IDranoNoIntControl width = this.ParentAppUI.GetUserControl((int)CtrlId.ExportWidth) as IDranoNoIntControl;
                ctrl.Width = width.Value;
                ctrl.Height = height.Value;
                this.FillChart(pg, ctrl);
                IDranoNoComboControl fmtCbo = this.ParentAppUI.GetUserControl((int)CtrlId.ExportFormat) as IDranoNoComboControl;
                // The file name is the page name with the chosen format as extension; characters
                // in the name that are invalid in a path are not changed.
                path = string.Format("{0}\\{1}.{2}", dir, pg.Name, fmtCbo.SelectedItem);
                try
                {
                    // Written by the managed file calls: the path has the program's backslashes, which
                    // only they map under Mono.
                    using (MemoryStream image = new MemoryStream())
                    {
                        ctrl.GetImage().Save(image, fmt ?? (ImageFormat)fmtCbo.SelectedItem);
                        File.WriteAllBytes(path, image.ToArray());
                    }
                    return true;
                }
                catch
                {
                    RtlAwareMessageBox.Show(
                        this,
                        "Could not export page " + pg.Name + ". Check the page name as it may not be a valid file name.",
                        "Export Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
            }
        }

        /// <summary>
        /// Switching the axis style refreshes both chart and grid, because both lay out relative
        /// and calendar data differently. This handler does not set IsDirty.
        /// </summary>
        private void OnAxisRelative(object sender, EventArgs e)
        {
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && pg.AxisStyle != Axis.Relative)
            {
                pg.AxisStyle = Axis.Relative;
                this.Refresh();
            }
        }

        /// <summary>
        /// GetControlState disables this button for pages whose AllowsCalendar is false. The
        /// handler itself does not test that flag.
        /// </summary>
        private void OnAxisCalendar(object sender, EventArgs e)
        {
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            if (pg != null && pg.AxisStyle != Axis.Calendar)
            {
                pg.AxisStyle = Axis.Calendar;
                this.Refresh();
            }
        }

        private void OnSetCalMode(object sender, EventArgs e)
        {
            IDranoNoUIControl ctrl = sender as IDranoNoUIControl;
            Page pg = this.ViewDoc.GetPage(this.currentPage);
            // Starts as DateTime, so an id that matches no case selects the date-and-time format.
            DateTimeFormat tmode = DateTimeFormat.DateTime;
            if (pg != null && ctrl != null)
            {
                switch (ctrl.ControlId)
                {
                    case (int)CtrlId.CalendarDate:
                        tmode = DateTimeFormat.Date;
                        break;
                    case (int)CtrlId.CalendarDateTime:
                        tmode = DateTimeFormat.DateTime;
                        break;
                    case (int)CtrlId.CalendarTime:
                        tmode = DateTimeFormat.Time;
                        break;
                }

                if (pg.DateTimeFormat != tmode)
                {
                    pg.DateTimeFormat = tmode;
                    // The new format only changes the display in calendar mode, so relative mode
                    // skips the refresh.
                    if (pg.AxisStyle == Axis.Calendar)
                    {
                        this.Refresh();
                    }
                }
            }
        }

        private void graphCtrl_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
        }

        private void OnUndoZoom(object sender, EventArgs e)
        {
            // Does nothing when there is no pane or no saved zoom state, which is also when
            // GetControlState disables the button.
            if (this.graphCtrl.GraphPane != null && !this.graphCtrl.GraphPane.ZoomStack.IsEmpty)
            {
                // Pops one zoom level and restores the previous scale, then redraws the chart
                // without rebuilding its axes from the page.
                this.graphCtrl.GraphPane.ZoomStack.Pop(this.graphCtrl.GraphPane);
                this.graphCtrl.Refresh();
            }
        }

        /// <summary>
        /// Stores every column's width, not just the resized one, so list positions match column
        /// indexes. Widths of 60, 120 and 60 become the list 60, 120, 60. GridSettings and ColWidth
        /// are used without null checks; FillGrid and FillGridSettings create them when the grid is
        /// built.
        /// </summary>
        private void gridResults_ColumnResized(object sender, GridColumnEventArgs e)
        {
            if (this.IsIniting)
            {
                return;
            }

            Page pg = this.ViewDoc.GetPage(this.currentPage);
            // Stores the widths of all columns by index, so they apply again the next time the
            // vertical grid is built.
            pg.GridSettings.ColWidth.Clear();
            foreach (GridColumn col in e.GridPanel.Columns)
            {
                pg.GridSettings.ColWidth.Add(col.Width);
            }

            this.ViewDoc.IsDirty = true;
        }

        /// <summary>
        /// KeyUp handler shared by the view, the chart and the grid. PageUp on the first page and
        /// PageDown on the last page do nothing. Ctrl+D asks GetControlState, so the shortcut
        /// follows the same one-page rule as the Delete button.
        /// </summary>
        private void TSView_KeyUp(object sender, KeyEventArgs e)
        {
            // PageUp and PageDown move between pages within range; Ctrl+A, Ctrl+E and Ctrl+D add,
            // edit and delete pages.
            if (e.KeyCode == Keys.PageUp && this.currentPage > 0)
            {
                this.currentPage--;
                this.Refresh();
            }
            else if (e.KeyCode == Keys.PageDown && this.currentPage < this.ViewDoc.Pages.Count - 1)
            {
                this.currentPage++;
                this.Refresh();
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                // The page handlers do not read their EventArgs, so null is passed.
                this.OnAddPage(sender, null);
            }
            else if (e.KeyCode == Keys.E && e.Control)
            {
                this.OnEditPage(sender, null);
            }
            else if (e.KeyCode == Keys.D && e.Control && this.GetControlState((int)CtrlId.DeletePage) == DranoNoDocView.ControlStates.Enabled)
            {
                this.OnDeletePage(sender, null);
            }
        }
    }
}
