/*
 * Drives the timeseries viewer inside Workbench.Run, through its ribbon, menus and the Edit Page
 * dialog. Plot builds a BeerGame model with one customer and stores it in sModel. It then opens a
 * viewer document and fills its page through a queued dialog handler. RunModel runs sModel from
 * the SimController extension and waits for the run to complete, so Plot must come first. Private
 * controls and state are reached through Field and reflection. Each w.Answer handler is queued
 * before the Click that opens its dialog. Pane, Curve, Points and Grid read the view's chart and
 * table, and Ribbon maps CtrlId names to ribbon controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNoDocView;
using DranoNoDocView.Controls;
using RenvoDor.Model;
using Xunit;
using ZedGraph;

namespace DranoNo.Tests
{
    using static ExtensionTests;
    using static ModelViewTests;
    using static Workbench;

    /// <summary>
    /// The Timeseries Viewer (002) as File ▸ New opens it: a page of a BeerGame customer's published
    /// orders (4 a week, 8 from week 5), picked in the Edit Page dialog and filled by a run of the model.
    /// </summary>
    public class ChartViewerTests
    {
        /// <summary>
        /// Document type id passed to NewDocument to open a viewer; it is internal so other tests
        /// can open one too.
        /// </summary>
        internal static readonly Guid Viewer = new Guid("BBCFEAD5-7456-4c18-A76A-BC748DD2DEF1");
        /// <summary>
        /// Expected published orders, one per week from time 0; the length also sets the model's
        /// EndTime to 6 in Plot.
        /// </summary>
        private static readonly double[] Orders = { 4, 4, 4, 4, 4, 8, 8 };

        [Fact]
        public void ARunFillsTheChartAndTheTableWithThePublishedValues()
        {
            Workbench.Run(w =>
            {
                ViewFrame chart = Plot(w);
                Assert.Empty(Points(chart));

                // Cleared here so the later IsDirty check proves the run itself marked the
                // document changed.
                chart.View.Document.IsDirty = false;
                RunModel(w);
                Assert.Equal(Orders, Points(chart).Select(p => p.Y));
                // The X values are the times 0 to 6, one per entry of Orders.
                Assert.Equal(Enumerable.Range(0, Orders.Length).Select(t => (double)t), Points(chart).Select(p => p.X));
                Assert.Equal("A: Orders", Curve(chart).Label.Text);
                Assert.True(chart.View.Document.IsDirty);

                // Two zooms, then Undo Zoom: the chart goes back to the first zoom.
                GraphPane pane = Pane(chart);
                // Each Push saves the current scale before it changes. The first push saves the
                // original scale, the second saves 1 to 5. Undo Zoom restores the most recent
                // saved state, 1 to 5, not the Min of 2 set after it.
                pane.ZoomStack.Push(pane, ZoomState.StateType.Zoom);
                pane.XAxis.Scale.Min = 1;
                pane.XAxis.Scale.Max = 5;
                pane.ZoomStack.Push(pane, ZoomState.StateType.Zoom);
                pane.XAxis.Scale.Min = 2;
                Workbench.Click(Ribbon(w, chart, "UndoZoom"));
                Assert.Equal(new[] { 1.0, 5.0 }, new[] { Pane(chart).XAxis.Scale.Min, Pane(chart).XAxis.Scale.Max });

                // The table: four header rows, then one row a week with the value in the variable's column.
                Workbench.Click(Ribbon(w, chart, "SplitVertical"));
                DevComponents.DotNetBar.SuperGrid.GridPanel grid = Grid(chart);
                // Row 2, column 1 holds the variable name; the weekly values start at row 4, after
                // the four header rows.
                Assert.Equal("Orders", grid.Rows[2].Cells[1].Value);
                Assert.Equal(Orders, Enumerable.Range(4, Orders.Length).Select(r => Convert.ToDouble(grid.Rows[r].Cells[1].Value)));
            });
        }

        [Fact]
        public void TheChartDocumentSavesAndReopensWithItsVariablesAndSettings()
        {
            Workbench.Run(w =>
            {
                ViewFrame chart = Plot(w, "Weekly orders");
                // ShowGrid switches the view to the table, so after reopening the grid is visible
                // and the chart control hidden.
                Workbench.Click(Ribbon(w, chart, "ShowGrid"));
                string path = Path.Combine(TestData.NewFolder(), "orders.tvw");
                // The returned frame is checked for the given path, the table view, the page
                // title, the curve and its blue colour.
                ViewFrame back = w.Reopen(path);
                Assert.Equal(path, back.View.Document.FilePath);
                Assert.True(((Control)Field(back.View, "gridResults")).Visible);
                Assert.False(((Control)Field(back.View, "graphCtrl")).Visible);
                Assert.Equal("Weekly orders", Pane(back).Title.Text);
                Assert.Equal(new[] { "A: Orders" }, Pane(back).CurveList.Select(c => c.Label.Text));
                Assert.Equal(Color.Blue.ToArgb(), Curve(back).Color.ToArgb());

                // A page read without grid settings, as an older file holds, refreshes with the defaults.
                object page = ((System.Collections.IList)Field(back.View.Document, "mPages"))[0];
                // GridSettings is a non-public property, so it is reached through reflection and
                // set to null to act as a page read without it.
                System.Reflection.PropertyInfo grid = page.GetType().GetProperty("GridSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                grid.SetValue(page, null);
                back.View.Refresh();
                // Refresh is expected to rebuild the missing settings rather than leave them null.
                Assert.NotNull(grid.GetValue(page));

                // The reopened page still subscribes: a run fills it.
                RunModel(w);
                Assert.Equal(Orders, Points(back).Select(p => p.Y));
            });
        }

        [Fact]
        public void ExportWritesThePagesChartToAnImageFile()
        {
            Workbench.Run(w =>
            {
                ViewFrame chart = Plot(w);
                RunModel(w);
                string folder = TestData.NewFolder();
                ((IDranoNoComboControl)Ribbon(w, chart, "ExportFormat")).SelectedIndex = 1;
                // The export dialog's owner field holds a FolderBrowserDialog; the handler points
                // it at the new folder and presses its OK button.
                w.Answer((Action<Form>)(dialog => { FolderBrowserDialog browser = (FolderBrowserDialog)Field(dialog, "owner"); browser.SelectedPath = folder; ((Button)Field(browser, "okButton")).PerformClick(); }));
                Click(w, chart, "&Export");

                // The file name comes from the default page title "New Page" plus the format's
                // extension; disposing the bitmap releases the file.
                using (Bitmap image = new Bitmap(Path.Combine(folder, "New Page.Png")))
                {
                    Assert.Equal(new Size(1200, 800), image.Size);
                    // The curve is drawn in its colour, at two heights (the step of week 5).
                    List<int> blue = Enumerable.Range(0, image.Width).SelectMany(x => Enumerable.Range(0, image.Height).Where(y => image.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb())).ToList();
                    Assert.True(blue.Count > 0 && blue.Max() - blue.Min() > 100, "no step of the curve in the image");
                }
            });
        }

        [Fact]
        public void EditingAPageKeepsTheAxisOfAUnitStillShownAndTheLastPage()
        {
            Workbench.Run(w =>
            {
                // Receipts is plotted alongside Orders. The dialog then gives the Units axis a
                // user label and a user scale from 10 to 100, and deletes the first page variable,
                // Orders.
                ViewFrame chart = Plot(w, null, "Receipts");
                RunModel(w);
                w.Answer((Action<Form>)(dialog =>
                {
                    ((ComboBox)Field(dialog, "cmbAxes")).SelectedItem = "Units";
                    ((Control)Field(dialog, "txtYAxisUserLabel")).Text = "Beer";
                    ((RadioButton)Field(dialog, "radioUserScale")).Checked = true;
                    ((NumericUpDown)Field(dialog, "numMax")).Value = 100;
                    ((NumericUpDown)Field(dialog, "numMin")).Value = 10;
                    ((ListView)Field(dialog, "listPageVars")).Items[0].Selected = true;
                    ((Button)Field(dialog, "btnDelete")).PerformClick();
                    ((Button)Field(dialog, "btnOK")).PerformClick();
                }));
                Click(w, chart, "&Edit Page");
                Assert.Equal(new[] { "A: Receipts" }, Pane(chart).CurveList.Select(c => c.Label.Text));
                Assert.Equal(new[] { "A. Beer" }, Pane(chart).YAxisList.Select(a => a.Title.Text));

                // Shown again in a new dialog, the axis keeps its label and its scale from 10 to 100.
                decimal[] shown = null;
                w.Answer((Action<Form>)(dialog =>
                {
                    ((ComboBox)Field(dialog, "cmbAxes")).SelectedItem = "Units";
                    shown = new[] { ((NumericUpDown)Field(dialog, "numMin")).Value, ((NumericUpDown)Field(dialog, "numMax")).Value };
                    ((Button)Field(dialog, "btnOK")).PerformClick();
                }));
                Click(w, chart, "&Edit Page");
                Assert.Equal(new[] { 10m, 100m }, shown);
                Assert.Equal(new[] { 10.0, 100.0 }, new[] { Pane(chart).YAxis.Scale.Min, Pane(chart).YAxis.Scale.Max });

                // A page holds 20 rows at most: a variable selected again and added, by Add or by a double
                // click, leaves the 20, and Add stays off.
                int[] rows = new int[2];
                bool addOn = true;
                w.Answer((Action<Form>)(dialog =>
                {
                    // Cancel is pressed in finally, so the dialog closes and applies nothing even
                    // if a step throws.
                    try
                    {
                        ((ComboBox)Field(dialog, "cmbDocs")).SelectedItem = sModel;
                        ((ComboBox)Field(dialog, "cmbBrixType")).SelectedIndex = 0;
                        TreeView owners = (TreeView)Field(dialog, "treeOwners");
                        owners.SelectedNode = owners.Nodes[0];
                        ListView variables = (ListView)Field(dialog, "listVariables");
                        // Add pressed after another filter has emptied the tree and the list adds nothing.
                        variables.Items[0].Selected = true;
                        ((ComboBox)Field(dialog, "cmbBrixType")).SelectedIndex = -1;
                        ((Button)Field(dialog, "btnAdd")).PerformClick();
                        // The tree node is selected again after the empty filter, so the list is
                        // refilled before Orders is looked up.
                        owners.SelectedNode = owners.Nodes[0];
                        ListViewItem orders = variables.Items.Cast<ListViewItem>().Single(i => i.Text == "Orders");
                        for (int i = 0; i < 20; i++)
                        {
                            // Deselecting first makes each pass a real selection change; setting
                            // Selected to true again on a selected item would change nothing.
                            orders.Selected = false;
                            orders.Selected = true;
                            ((Button)Field(dialog, "btnAdd")).PerformClick();
                        }
                        rows[0] = ((ListView)Field(dialog, "listPageVars")).Items.Count;
                        addOn = ((Button)Field(dialog, "btnAdd")).Enabled;
                        // OnMouseDoubleClick is protected, so it is invoked through reflection,
                        // raising the same event a double click on the list would.
                        typeof(Control).GetMethod("OnMouseDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(variables, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
                        rows[1] = ((ListView)Field(dialog, "listPageVars")).Items.Count;
                    }
                    finally
                    {
                        ((Button)Field(dialog, "btnCancel")).PerformClick();
                    }
                }));
                Click(w, chart, "&Edit Page");
                Assert.Equal(new[] { 20, 20 }, rows);
                Assert.False(addOn);

                // Ctrl+D deletes a page only while another is left.
                Control graph = (Control)Field(chart.View, "graphCtrl");
                // OnKeyUp is protected on Control and is invoked through reflection on the chart
                // control, as a released key would.
                Action<Keys> key = k => typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(graph, new object[] { new KeyEventArgs(k) });
                Func<int> pages = () => ((System.Collections.ICollection)chart.View.Document.GetType().GetProperty("Pages", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(chart.View.Document)).Count;
                // With a single page, Ctrl+D leaves it. Ctrl+A adds a second page, and two Ctrl+D
                // presses then bring the count back to one.
                key(Keys.Control | Keys.D);
                Assert.Equal(1, pages());
                key(Keys.Control | Keys.A);
                Assert.Equal(2, pages());
                key(Keys.Control | Keys.D);
                key(Keys.Control | Keys.D);
                Assert.Equal(1, pages());
                // The page left is the one edited above, still showing only Receipts.
                Assert.Equal(new[] { "A: Receipts" }, Pane(chart).CurveList.Select(c => c.Label.Text));
            });
        }

        /// <summary>
        /// A BeerGame model holding one customer, then a chart document whose page shows the customer's
        /// Orders, picked in the Edit Page dialog (document, Show All, the customer, Orders, Add) and drawn blue.
        /// </summary>
        private static ViewFrame Plot(Workbench w, string title = null, params string[] names)
        {
            // The model document, of the BeerGame type, is opened first; the customer is added at
            // the root, with a null parent.
            ViewFrame model = w.NewDocument(BeerGameTests.DocId);
            IBrixDocument doc = Doc(model);
            doc.AddBrix(null, ((IDranoNoApp)w.Form).BrixManager.GetBrixTemplate(BeerGameTests.CustomerId).CreateBrix(doc, null));
            // EndTime of 6 gives a run seven weekly points, at times 0 to 6, matching Orders.
            doc.SetValue("Simulation.EndTime", (double)Orders.Length - 1);
            // Kept for RunModel and for later dialogs that pick this model by name.
            sModel = doc;

            ((ToolStripButton)w.Field("tsbViewer")).Checked = true;
            ViewFrame chart = w.NewDocument(Viewer);
            // Queued before the Edit Page click at the end, which opens the dialog this handler
            // fills.
            w.Answer((Action<Form>)(dialog =>
            {
                ComboBox docs = (ComboBox)Field(dialog, "cmbDocs");
                docs.SelectedItem = doc;
                ((ComboBox)Field(dialog, "cmbBrixType")).SelectedIndex = 0;
                TreeView owners = (TreeView)Field(dialog, "treeOwners");
                owners.SelectedNode = owners.Nodes[0];
                ListView variables = (ListView)Field(dialog, "listVariables");
                foreach (ListViewItem item in variables.Items)
                    item.Selected = item.Text == "Orders" || names.Contains(item.Text);
                ((Button)Field(dialog, "btnAdd")).PerformClick();
                ListViewItem row = ((ListView)Field(dialog, "listPageVars")).Items[0];
                // A new page row starts Black in column 3; changing it to Blue is what the colour
                // and export checks look for.
                Assert.Equal("Black", row.SubItems[3].Text);
                row.SubItems[3].Text = "Blue";
                if (title != null)
                    ((Control)Field(dialog, "txtPageTitle")).Text = title;
                ((Button)Field(dialog, "btnOK")).PerformClick();
            }));
            Click(w, chart, "&Edit Page");
            return chart;
        }

        /// <summary>
        /// Shared by Plot and RunModel and overwritten by each Plot call.
        /// </summary>
        private static IBrixDocument sModel;

        /// <summary>Runs the model in the Simulation Control, as its Run button does (saving it first).</summary>
        private static void RunModel(Workbench w)
        {
            IExtension sim = Extension(w, "SimController");
            ((ToolStripComboBox)Field(sim, "cmbModels")).SelectedItem = sModel;
            int done = 0;
            // Counts completed processes so the wait below knows the run has finished.
            ProcessCompletedDelegate completed = (p, d, end, ended) => done++;
            IProcessManager processes = (IProcessManager)w.Field("mProcessManager");
            processes.ProcessCompleted += completed;
            try
            {
                // A model never saved, or whose file is gone, makes Run ask for a path, which is
                // answered with a file in a new folder.
                if (sModel.FilePath == null || !File.Exists(sModel.FilePath))
                    w.Answer(Path.Combine(TestData.NewFolder(), "beer.mdl"));
                Workbench.Click(Field(sim, "tsbRun"));
                // Waits for at least one completion and for the extension's mSims collection to
                // empty.
                Wait(() => done > 0 && ((System.Collections.ICollection)Field(sim, "mSims")).Count == 0);
            }
            finally
            {
                // Unsubscribed in finally, so a later run does not count into this closure.
                processes.ProcessCompleted -= completed;
            }
        }

        private static GraphPane Pane(ViewFrame frame)
        {
            return ((ZedGraphControl)Field(frame.View, "graphCtrl")).GraphPane;
        }

        private static CurveItem Curve(ViewFrame frame)
        {
            return Pane(frame).CurveList.Single();
        }

        private static IEnumerable<PointPair> Points(ViewFrame frame)
        {
            IPointList points = Curve(frame).Points;
            // Copied into a list, so later changes to the curve do not alter what a caller
            // compares.
            return Enumerable.Range(0, points.Count).Select(i => points[i]).ToList();
        }

        private static DevComponents.DotNetBar.SuperGrid.GridPanel Grid(ViewFrame frame)
        {
            return ((DevComponents.DotNetBar.SuperGrid.SuperGridControl)Field(frame.View, "gridResults")).PrimaryGrid;
        }

        /// <summary>The ribbon control the view's CtrlId names.</summary>
        private static object Ribbon(Workbench w, ViewFrame frame, string id)
        {
            // CtrlId is a non-public enum nested in the view type; Enum.Parse turns the name into
            // the int id GetUserControl takes.
            Type ids = frame.View.GetType().GetNestedType("CtrlId", System.Reflection.BindingFlags.NonPublic);
            return ((IDranoNoAppUI)w.Form).GetUserControl((int)Enum.Parse(ids, id));
        }
    }
}
