/*
 * Shows statistics for a document's subscriptions as a tree of configurations and subscribers
 * beside a line chart and a grid. Refresh rebuilds the tree from the document and then calls
 * treeView1_AfterSelect, which fills the grid first and the chart second; the chart reads its
 * points back from the grid, so this order matters. mMode records which of chart, grid or both is
 * visible. ShowCtrls applies that mode to the split panels. GetControlState reads the mode to
 * check the layout buttons and to enable zoom undo. The theme id picks the skin that FillGrid
 * applies to the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using DranoNo.Analysis;
using DranoNo.Platform;
using DranoNo.Views;
using RenvoDor.Model;
using DranoNoDocView;
using DranoNoDocView.Controls;
using DranoNo;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using FarPoint.Win.Spread.CellType;

namespace AnalysisDocView.Views
{
	public partial class StatsView : DranoNoView, ISubscriber, IUIObserver
	{
        /// <summary>
        /// Set by OnZoomIn, cleared by OnZoomOut and by FillChart on every new selection;
        /// GetControlState reads it to enable UndoZoom.
        /// </summary>
        protected bool mZoomed;
        /// <summary>
        /// Drives which split panels are visible, the check marks on the layout buttons, what
        /// OnCopy copies and which formats OnExport offers.
        /// </summary>
        private ViewMode mMode;
        /// <summary>
        /// Key passed to DefaultThemes.GetTheme in FillGrid; OnSelectTheme replaces it and
        /// refreshes so the new skin is applied.
        /// </summary>
        private Guid mThemeId;
        private int currentPage;

        /// <summary>
        /// Integer ids given to ribbon buttons; handlers cast IDranoNoUIControl.ControlId back to
        /// this type. The unnumbered members take 0 to 15. RootPage and RootTheme start separate
        /// ranges at 10000 and 20000, above those values.
        /// </summary>
        private enum CtrlId
        {
            // Items for Views tab
            ShowChart, ShowGrid, SplitVertical, SplitHorizontal, UndoZoom, AxisRelative, AxisCalendar, CalendarDate,
            CalendarDateTime, CalendarTime,
	        // Items for Pages tab
            Pages, AddPage, EditPage, DeletePage,
            // Items for Export tab
            Gallery, ExportPage,

            // Start of root pages
            RootPage = 10000,

            // Start of themes
            RootTheme = 20000,

        };

        /// <summary>
        /// Sets up the default chart-only state and the grid's fixed header row before any document
        /// is loaded.
        /// </summary>
        public StatsView()
		{
			InitializeComponent();

            mMode = ViewMode.DisplayChart;
            mThemeId = new Guid("251E2A75-00DD-4407-8A75-2B1336204545");

            // Hides the grid panel so the layout matches the DisplayChart mode set above;
            // ShowCtrls is not called here.
            splitContainer1.Panel2Collapsed = true;

            // Row 0 is the header row and data starts at row 1. FillGrid later resizes the row
            // count but never touches this row's text.
            fpSpread1_Sheet1.ColumnCount = 5;
            fpSpread1_Sheet1.RowCount = 2;

            TextCellType timeCell = new TextCellType();
            fpSpread1_Sheet1.Cells[0, 0, 0, 4].CellType = timeCell;

            fpSpread1_Sheet1.SetValue(0, 0, "Time");
            fpSpread1_Sheet1.SetValue(0, 1, "Minimum");
            fpSpread1_Sheet1.SetValue(0, 2, "Maximum");
            fpSpread1_Sheet1.SetValue(0, 3, "Average");
            fpSpread1_Sheet1.SetValue(0, 4, "Std. Dev.");

            // Enables cursor selection and zooming with inner scrollbars on both axes, so the user
            // can drag a range on the chart to zoom into it.
            chart1.ChartAreas[0].CursorX.IsUserEnabled = true;
            chart1.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            chart1.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chart1.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = true;
            chart1.ChartAreas[0].CursorY.IsUserEnabled = true;
            chart1.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
            chart1.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            chart1.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = true;
		}

        /// <summary>
        /// Calls the base first and then adds this view's ribbon tabs to base.TabSet.
        /// </summary>
        public override void Initialize(DranoNo.Platform.IDocManager mgr, IViewTemplate template, IBrix brix)
        {
            base.Initialize(mgr, template, brix);

            InitUIComponents();
        }

        /// <summary>
        /// Rebuilds the tree from the document's subscription configurations, keeps the selected
        /// subscriber when its key still exists, and then redraws the grid and chart for whatever
        /// is selected.
        /// </summary>
        public override void Refresh()
        {
            IAnalysisDocument doc = Document as IAnalysisDocument;
            int selectedKey = -1;
            TreeNode node = treeView1.SelectedNode;
            // Only child nodes hold an integer key in Tag. Root nodes hold an ISubscriptionBrix,
            // which Convert.ToInt32 would reject, so selections at the root level are not carried
            // over.
            if (node != null && node.Parent != null)
            {
                selectedKey = Convert.ToInt32(node.Tag);
            }
            node = null;
            treeView1.Nodes.Clear();
            // Clears only the data in rows 1 and below, so the header text in row 0 stays.
            fpSpread1_Sheet1.ClearRange(1, 0, fpSpread1_Sheet1.RowCount-1, fpSpread1_Sheet1.ColumnCount, true);
            if (doc != null)
            {
                foreach (ISubscriptionBrix config in doc.SubscriptionBrix)
                {
                    TreeNode conf = new TreeNode(config.Name);
                    conf.Tag = config;
                    // A configuration whose data set has no "Subscriptions" table still gets a
                    // root node, just with no children.
                    if (config.SubscriptionData.Tables["Subscriptions"] != null)
                    {
                        foreach (System.Data.DataRow sub in config.SubscriptionData.Tables["Subscriptions"].Rows)
                        {
                            TreeNode e = new TreeNode(sub["Owner"].ToString());
                            e.Tag = sub["Key"];
                            // If more than one subscriber in the document has the saved key, the
                            // last one found becomes the selection.
                            if (Convert.ToInt32(e.Tag) == selectedKey)
                            {
                                node = e;
                            }
                            conf.Nodes.Add(e);
                        }
                    }
                    treeView1.Nodes.Add(conf);
                }

                if (node != null)
                {
                    treeView1.SelectedNode = node;
                    node.EnsureVisible();
                }
            }
            // Called directly so the grid and chart are redrawn even when no node is reselected.
            // In that case e.Node is null, FillGrid only clears and skins the grid, and FillChart
            // does nothing.
            treeView1_AfterSelect(null, new TreeViewEventArgs(treeView1.SelectedNode));
        }

        internal int CurrentPage
        {
            get { return currentPage; }
        }

        /// <summary>
        /// Builds one View tab with two panels. Layout holds three buttons that share
        /// OnChangeDisplay and are told apart by their CtrlId. Export holds one button wired to
        /// OnExport. Container ids come from index, starting at 100.
        /// </summary>
        private void InitUIComponents()
        {
            ViewTab tabs = new ViewTab("&View", false);
            int index = 100;
            ContainerItem container = null;

            TabPanel modePanel = new TabPanel("&Layout", 5);
            container = new ContainerItem(index++, DranoNoDocView.Controls.Orientation.Horizontal);
            container.AddSubItem(new ButtonPanelItem("&Chart", (int)CtrlId.ShowChart, Resource1.Chart, ImagePosition.Top, new EventHandler(this.OnChangeDisplay)));
            container.AddSubItem(new ButtonPanelItem("&Table", (int)CtrlId.ShowGrid, Resource1.Table, ImagePosition.Top, new EventHandler(this.OnChangeDisplay)));
            container.AddSubItem(new ButtonPanelItem("Split &Vertical", (int)CtrlId.SplitVertical, Resource1.VSplit, ImagePosition.Top, new EventHandler(this.OnChangeDisplay)));

            modePanel.AddItem(container);
            tabs.AddPanel(modePanel);

			// Export page
			TabPanel exportPanel = new TabPanel("&Export", 8);
			container = new ContainerItem(index++, DranoNoDocView.Controls.Orientation.Horizontal);
			container.AddSubItem(new ButtonPanelItem("&Export", (int)CtrlId.ExportPage, Resource1.Export, ImagePosition.Top, new EventHandler(this.OnExport)));
			exportPanel.AddItem(container);
			tabs.AddPanel(exportPanel);

            base.TabSet.Add(tabs);
        }

        /// <summary>
        /// Routes the framework's Copy command to OnCopy. Every other command uses the base
        /// handler.
        /// </summary>
        public override EventHandler GetEventHandler(DranoNoDocView.FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                case FrameworkControl.EditCopy:
                    return new EventHandler(OnCopy);

                default:
                    return base.GetEventHandler(ctrlId);
            }
        }

        /// <summary>
        /// Each layout button shows a check when its mode is the current one. UndoZoom is enabled
        /// only while the chart is visible and mZoomed is set.
        /// </summary>
        public override ControlStates GetControlState(int ctrlId)
        {
            switch ((CtrlId)ctrlId)
            {
                case CtrlId.ShowChart:
                    return mMode == ViewMode.DisplayChart ? ControlStates.Enabled | ControlStates.CheckOn : ControlStates.Enabled | ControlStates.CheckOff;
                case CtrlId.ShowGrid:
                    return mMode == ViewMode.DisplayGrid ? ControlStates.Enabled | ControlStates.CheckOn : ControlStates.Enabled | ControlStates.CheckOff;
                case CtrlId.SplitVertical:
                    return mMode == ViewMode.DisplayBothVertical ? ControlStates.Enabled | ControlStates.CheckOn : ControlStates.Enabled | ControlStates.CheckOff;
                case CtrlId.UndoZoom:
                        return mMode != ViewMode.DisplayGrid && mZoomed ? ControlStates.Enabled : ControlStates.Disabled;
                case CtrlId.ExportPage:
                    return ControlStates.Enabled;
                default:
                    return base.GetControlState(ctrlId);
            }
        }
        /// <summary>
        /// Save follows the document's dirty flag. Cut, Paste and Copy are always reported as
        /// enabled here.
        /// </summary>
        public override ControlStates GetControlState(FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                case FrameworkControl.FileSave:
                    return Document.IsDirty ? ControlStates.Enabled : ControlStates.Disabled;

                case FrameworkControl.EditCut:
                    return ControlStates.Enabled;
                case FrameworkControl.EditPaste:
                    return ControlStates.Enabled;
                case FrameworkControl.EditCopy:
                    return ControlStates.Enabled;

                default:
                    return base.GetControlState(ctrlId);
            }
        }

        /// <summary>
        /// A UI control carries the theme Guid in UserObject. Any other sender is looked up by its
        /// ToString() text as a theme name. Either branch stores the id and calls Refresh so
        /// FillGrid reapplies the skin.
        /// </summary>
        private void OnSelectTheme(object sender, EventArgs e)
        {
            IDranoNoUIControl ctrl = sender as IDranoNoUIControl;
            // Used only when the sender is not an IDranoNoUIControl.
            ViewTheme newTheme = DefaultThemes.GetThemeByName(sender.ToString());
            if (ctrl != null)
            {
                mThemeId = (Guid)ctrl.UserObject;
                Refresh();
            }
            else if (newTheme != null)
            {
                mThemeId = newTheme.Id;
                Refresh();
            }
        }

        /// <summary>
        /// Changes the layout only when the clicked button names a mode other than the current one,
        /// so clicking the checked button causes no relayout.
        /// </summary>
        private void OnChangeDisplay(object sender, EventArgs e)
        {
            IDranoNoUIControl button = sender as IDranoNoUIControl;
            if (button != null)
            {
                switch ((CtrlId)button.ControlId)
                {
                    case CtrlId.ShowChart:
                        if (mMode != ViewMode.DisplayChart)
                        {
                            mMode = ViewMode.DisplayChart;
                            ShowCtrls();
                        }
                        break;
                    case CtrlId.ShowGrid:
                        if (mMode != ViewMode.DisplayGrid)
                        {
                            mMode = ViewMode.DisplayGrid;
                            ShowCtrls();
                        }
                        break;
                    case CtrlId.SplitVertical:
                        if (mMode != ViewMode.DisplayBothVertical)
                        {
                            mMode = ViewMode.DisplayBothVertical;
                            ShowCtrls();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Panel1 holds the chart and Panel2 the grid. Collapsing one panel gives the other the
        /// full area, and split mode shows both side by side.
        /// </summary>
        private void ShowCtrls()
        {
            switch (mMode)
            {
                case ViewMode.DisplayChart:
                    splitContainer1.Panel1Collapsed = false;
                    splitContainer1.Panel2Collapsed = true;
                    break;
                case ViewMode.DisplayGrid:
                    splitContainer1.Panel1Collapsed = true;
                    splitContainer1.Panel2Collapsed = false;
                    break;
                case ViewMode.DisplayBothVertical:
                    splitContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
                    splitContainer1.Panel1Collapsed = false;
                    splitContainer1.Panel2Collapsed = false;
                    break;
            }
        }

        private void OnColumnWidthChanged(object sender, FarPoint.Win.Spread.ColumnWidthChangedEventArgs evt)
        {
        }

        /// <summary>
        /// In grid-only mode the active sheet is copied at once. In split mode the user is asked,
        /// and a "No" answer copies the grid.
        /// </summary>
        private void OnCopy(object sender, EventArgs e)
        {
            if (mMode == ViewMode.DisplayGrid)
            {
                fpSpread1.ActiveSheet.ClipboardCopy();
            }
            else if (mMode != ViewMode.DisplayChart && MessageBox.Show("Copy chart to the clipboard? If you say 'No', the grid will be copied instead", "Specify Data to Copy", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                fpSpread1.ActiveSheet.ClipboardCopy();
            }
        }

        /// <summary>
        /// Offers only the formats that fit what is visible. Chart-only offers png, bmp, wmf and
        /// jpg. Grid-only offers xls, xml and txt. Split mode offers all seven, and there the later
        /// assignment makes ".xls" the default extension.
        /// </summary>
        private void OnExport(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            string filter = string.Empty;

            if (mMode == ViewMode.DisplayBothVertical || mMode == ViewMode.DisplayChart)
            {
                filter += "Portable network graphics(*.png)|*.png|Bitmap file(*.bmp)|*.bmp|Windows Metafile (*.wmf)|*.wmf|Jpeg image (*.jpg)|*.jpg";
                saveFileDlg.DefaultExt = "*.png";
            }
            if (mMode == ViewMode.DisplayGrid || mMode == ViewMode.DisplayBothVertical)
            {
                if (filter.Length > 0)
                    filter += "|";
                filter += "Excel workbook (*.xls)|*.xls|Xml file (*.xml)|*.xml|Text file (*.txt)|*.txt";
                saveFileDlg.DefaultExt = "*.xls";
            }

            saveFileDlg.Filter = filter;
            saveFileDlg.AddExtension = true;
            // The output is chosen by the file name's extension, compared in lower case. For
            // example, "Report.XLS" goes to SaveExcel. An extension not listed writes nothing.
            if (saveFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    System.IO.FileInfo fileInf = new System.IO.FileInfo(saveFileDlg.FileName);
                    if (fileInf.Extension.ToLower() == ".xls")
                        fpSpread1.SaveExcel(fileInf.FullName, FarPoint.Excel.ExcelSaveFlags.NoFlagsSet);
                    else if (fileInf.Extension.ToLower() == ".xml")
                    {
                        fpSpread1.Save(fileInf.FullName, false);
                    }
                    else if (fileInf.Extension.ToLower() == ".txt")
                    {
                        // Writes the active sheet as text, with rows ending in CRLF and cells
                        // separated by tabs.
                        fpSpread1.ActiveSheet.SaveTextFile(fileInf.FullName, false, IncludeHeaders.BothCustomOnly, "\r\n", "\t", ",");
                    }
                    else if (fileInf.Extension.ToLower() == ".png")
                    {
                        chart1.SaveImage(fileInf.FullName, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else if (fileInf.Extension.ToLower() == ".bmp")
                    {
                        chart1.SaveImage(fileInf.FullName, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (fileInf.Extension.ToLower() == ".jpg")
                    {
                        chart1.SaveImage(fileInf.FullName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else if (fileInf.Extension.ToLower() == ".wmf")
                    {
                        chart1.SaveImage(fileInf.FullName, System.Drawing.Imaging.ImageFormat.Wmf);
                    }
                }
                catch
                {
                    MessageBox.Show("Failed to save file.  Please make sure the file specified is valid and that a copy of the file is not already open", "Cannot Save File", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            // Runs whether or not the user confirmed the dialog.
            saveFileDlg.Dispose();
        }

        private void OnZoomOut(object sender, EventArgs e)
        {
            mZoomed = false;
        }

        private void OnZoomIn(object sender, EventArgs e)
        {
            mZoomed = true;
        }

        /// <summary>
        /// Wired to the tree's AfterSelect event and also called by Refresh. FillGrid must run
        /// first, because FillChart reads its points from the rows FillGrid writes.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            FillGrid(e.Node);
            FillChart(e.Node);
        }

        /// <summary>
        /// Grid column serCount (1 to 4) feeds chart series serCount - 1, so Min, Max, Avg and
        /// StdDev map to the Minimum, Maximum, Average and Std Dev series in their designer order.
        /// Each row gives an X value from the Time column.
        /// </summary>
        protected virtual void FillChart(TreeNode node)
        {
            chart1.SuspendLayout();

            if (node != null)
            {
                // A new selection redraws the full data range, so the zoom flag is reset.
                mZoomed = false;
                chart1.Titles[0].Text = "Statistics for " + node.Text;

                chart1.ChartAreas[0].Axes[0].Title = "Time";
                for (int serCount = 1; serCount < 5; serCount++)
                {
                    chart1.Series[serCount - 1].Points.Clear();
                    double x = double.MinValue;
                    double y = double.MinValue;
                    // Starts at row 1 to skip the header text, which would not convert to a
                    // number.
                    for (int row = 1; row < fpSpread1_Sheet1.RowCount; row++)
                    {
                        try
                        {
                            x = Convert.ToDouble(fpSpread1_Sheet1.GetValue(row, 0));
                            y = Convert.ToDouble(fpSpread1_Sheet1.GetValue(row, serCount));
                        }
                        catch
                        {
                            x = double.MinValue;
                            y = double.MinValue;
                        }
                        if (x != double.MinValue && y != double.MinValue)
                        {
                            chart1.Series[serCount - 1].Points.AddXY(x, y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the old data, applies the theme skin, and then loads the Statistics rows for the
        /// selected subscriber, ordered by Time.
        /// </summary>
        private void FillGrid(TreeNode node)
        {
            fpSpread1.SuspendLayout();

            fpSpread1_Sheet1.ClearRange(1, 0, fpSpread1_Sheet1.RowCount-1, fpSpread1_Sheet1.ColumnCount, true);
            fpSpread1_Sheet1.DataAutoSizeColumns = true;

            ViewTheme scheme = DefaultThemes.GetTheme(mThemeId);
            if (scheme != null)
            {
                // Maps the theme's GridLines value onto the spreadsheet's own GridLines enum. Any
                // value other than Both, Horizontal or Vertical leaves None.
                FarPoint.Win.Spread.GridLines gl = FarPoint.Win.Spread.GridLines.None;
                if (scheme.GridSettings.GridLines == GridLines.Both)
                    gl = FarPoint.Win.Spread.GridLines.Both;
                else if (scheme.GridSettings.GridLines == GridLines.Horizontal)
                    gl = FarPoint.Win.Spread.GridLines.Horizontal;
                else if (scheme.GridSettings.GridLines == GridLines.Vertical)
                    gl = FarPoint.Win.Spread.GridLines.Vertical;
                FarPoint.Win.Spread.SheetSkin skin = new FarPoint.Win.Spread.SheetSkin("",
                    scheme.GridSettings.BackColor, scheme.GridSettings.CellBackColor, scheme.GridSettings.CellForeColor, scheme.GridSettings.GridLineColor,
                    gl, scheme.GridSettings.HeaderBackColor, scheme.GridSettings.HeaderForeColor,
                    scheme.GridSettings.SelectionBackColor, scheme.GridSettings.SelectionForeColor,
                    scheme.GridSettings.EvenRowBackColor, scheme.GridSettings.OddRowBackColor,
                    scheme.GridSettings.FlatColHeader, scheme.GridSettings.FlatRowHeader,
                    scheme.GridSettings.HeaderFontBold, true, true);
                skin.Apply(fpSpread1);
                fpSpread1.Font = new System.Drawing.Font(scheme.GridSettings.FontName, scheme.GridSettings.FontSize);
            }

            // Only subscriber nodes have a parent configuration whose data set is read. Selecting
            // a configuration node leaves the cleared grid.
            if (node != null && node.Parent != null)
            {
                NumberCellType numCell = new NumberCellType();
                // Number cells accept values within plus or minus 999999999999.999 and show three
                // decimal places.
                numCell.MaximumValue = 999999999999.999;
                numCell.MinimumValue = -999999999999.999;
                numCell.DecimalPlaces = 3;
                int key = Convert.ToInt32(node.Tag);
                ISubscriptionBrix config = node.Parent.Tag as ISubscriptionBrix;
                if (config != null)
                {
                    System.Data.DataSet ds = config.SubscriptionData;
                    if (ds != null && ds.Tables["Statistics"] != null)
                    {
                        var stats = ds.Tables["Statistics"].AsEnumerable();
                        if (stats != null)
                        {
                            // Keeps only the rows whose "Key" matches the node's Tag, in ascending
                            // time. Field<int> and Field<double> require those columns to hold int
                            // and double values.
                            var result = stats.Where(d => d.Field<int>("Key") == key).OrderBy(d => d.Field<double>("Time"));
                            int rows = result.Count();
                            // One extra row holds the header. For example, 3 matching rows give
                            // RowCount 4, with data in rows 1 to 3. With no matches, RowCount
                            // becomes 1 and the Cells range passed next runs from row 1 to row 0.
                            fpSpread1_Sheet1.RowCount = rows + 1;
                            fpSpread1_Sheet1.Cells[1, 0, rows, 4].CellType = numCell;
                            int rowIndex = 1;
                            foreach (var stat in result)
                            {
                                try
                                {
                                    fpSpread1_Sheet1.SetValue(rowIndex, 0, stat["Time"]);
                                    fpSpread1_Sheet1.SetValue(rowIndex, 1, stat["Min"]);
                                    fpSpread1_Sheet1.SetValue(rowIndex, 2, stat["Max"]);
                                    fpSpread1_Sheet1.SetValue(rowIndex, 3, stat["Avg"]);
                                    fpSpread1_Sheet1.SetValue(rowIndex, 4, stat["StdDev"]);
                                }
                                catch (Exception)
                                {
                                }
                                rowIndex++;
                            }
                        }
                        // Locks every cell, header included, so the user cannot edit the shown
                        // statistics.
                        fpSpread1_Sheet1.Cells[0, 0, fpSpread1_Sheet1.RowCount - 1, fpSpread1_Sheet1.ColumnCount - 1].Locked = true;
                    }

                }
            }
            fpSpread1.ResumeLayout();
        }

        #region Event Handlers
        public void BeforeProcessStarted(Guid documentId)
        {
        }

        /// <summary>
        /// Refreshes only when the finished process belongs to this view's document. Events for
        /// other documents are ignored.
        /// </summary>
        public void AfterProcessCompleted(Guid processId, Guid documentId)
        {
            if (Document.Id == documentId)
                Refresh();
        }

        public void ProcessProgressed(Guid processId, Guid documentId, int percent)
        {
        }


        public ProcessCompletedDelegate ProcessCompletedHandler
        {
            get { return null; }
        }

        public ProcessStartedDelegate ProcessStartedHandler
        {
            get { return null; }
        }
        #endregion

        #region ISubscriber Members

        /// <summary>
        /// Each read returns a new, empty, read-only collection.
        /// </summary>
        public ICollection<SubscriptionRequest> Subscriptions
        {
            get
            {
                List<SubscriptionRequest> results = new List<SubscriptionRequest>();
                return results.AsReadOnly();
            }
        }

        #endregion
    }
}
