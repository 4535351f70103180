/*
 * Drives the Properties panel and SimController extensions of a running main window, mostly
 * through reflection on their private fields and protected methods. Each test runs inside
 * Workbench.Run, builds a Plant document, drops or adds brix, and finds an extension by its type
 * name with Extension. The Row, Value, Edit and RunEditor helpers find a grid row by property key,
 * read it, and work its in-place editor. Any dialog or file prompt an editor opens is answered
 * ahead of time through w.Answer. The simulation tests hook the process manager's events, clear
 * the static Ticker.Fired list before a run, pump the UI thread with Wait, and remove their hooks
 * in finally blocks so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNoDocView;
using DranoNoDocView.Controls;
using Northwoods.Go;
using RenvoDor.Model;
using CalendarSeriesDataCollection = RenvoDor.Properties.Value.CalendarSeriesDataCollection;
using PositionDataCollection = RenvoDor.Properties.Value.PositionDataCollection;
using Space = RenvoDor.Properties.Value.Space;
using IntDataCollection = RenvoDor.Properties.Value.IntDataCollection;
using ReferenceBrixDataCollection = RenvoDor.Properties.Value.ReferenceBrixDataCollection;
using TableFunctionDataCollection = RenvoDor.Properties.Value.TableFunctionDataCollection;
using Distribution = RenvoDor.Properties.Value.Distribution;
using DistributionTypes = RenvoDor.Properties.DistributionTypes;
using StringDataCollection = RenvoDor.Properties.Value.StringDataCollection;
using DateTimeDataCollection = RenvoDor.Properties.Value.DateTimeDataCollection;
using TimeSeriesDataCollection = RenvoDor.Properties.Value.TimeSeriesDataCollection;
using RefBrixDoubleDataCollection = RenvoDor.Properties.Value.RefBrixDoubleDataCollection;
using BrixDataCollection = RenvoDor.Properties.Value.BrixDataCollection;
using Xunit;

namespace DranoNo.Tests
{
    using ModelLayout = DranoNo.ModelView.ModelLayout;
    using ModelView = DranoNo.ModelView.ModelView;
    using static ModelViewTests;
    using static Workbench;

    /// <summary>
    /// 010's Properties panel and SimController, as the main window loads them from
    /// Extensions.addin and docks them.
    /// </summary>
    public class ExtensionTests
    {
        /// <summary>
        /// Used for every reflection lookup here, so it finds both public and non-public instance
        /// members; static members are not matched.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Two Tanks are selected together, so the panel shows only the properties they share, and
        /// one edit writes to both brix.
        /// </summary>
        [Fact]
        public void ThePropertiesPanelEditsTheSharedPropertiesOfTheSelectedBrixUntilUndone()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                // a's Capacity is then set to 20 while b keeps its own value, which the undo check
                // shows to be 10.
                IBrix a = Drop(frame, "Tank", new Point(100, 100));
                IBrix b = Drop(frame, "Tank", new Point(300, 100));
                a.SetValue("Definition.Capacity", 20);
                Layout(frame).Selection.Add(Node(frame, a));
                Layout(frame).Selection.Add(Node(frame, b));

                IExtension panel = Extension(w, "Properties");
                object capacity = Row(panel, "Definition.Capacity");
                // The selected brix hold different Capacities (20 and 10), so the shared row has
                // no value and reads as null.
                Assert.Null(Value(capacity));
                // Rate is the same on both brix, so the row shows that common value.
                Assert.Equal(2.5, Value(Row(panel, "Definition.Rate")));

                // Edit types the text and presses Enter; the assertion below shows the value
                // reaching every selected brix.
                Edit(panel, capacity, "42");
                Assert.Equal(new object[] { 42, 42 }, new[] { a.GetValue("Definition.Capacity"), b.GetValue("Definition.Capacity") });
                // Out of Capacity's range 0..100: refused, nothing written.
                Edit(panel, capacity, "142");
                // Still 42 on both, so the refused edit left no partial write on either brix.
                Assert.Equal(new object[] { 42, 42 }, new[] { a.GetValue("Definition.Capacity"), b.GetValue("Definition.Capacity") });

                // The panel records one undo action per selected brix.
                View(frame).UndoManager.Undo();
                // Two undos are needed to restore both brix: one reverts b to 10, the other
                // reverts a to 20.
                View(frame).UndoManager.Undo();
                Assert.Equal(new object[] { 20, 10 }, new[] { a.GetValue("Definition.Capacity"), b.GetValue("Definition.Capacity") });
            });
        }

        /// <summary>
        /// Runs a Ticker model to its end time of 3 and records what the progress bar held at each
        /// report that reached the main window's observers.
        /// </summary>
        [Fact]
        public void TheSimControllerRunsTheActiveModelToItsEndTimeWithProgress()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrixDocument doc = Doc(frame);
                doc.AddBrix(null, ((IDranoNoApp)w.Form).BrixManager.GetBrixTemplate(TestApp.Ticker).CreateBrix(doc, null));
                doc.SetValue("Simulation.EndTime", 3.0);

                IExtension sim = Extension(w, "SimController");
                ToolStripComboBox models = (ToolStripComboBox)Field(sim, "cmbModels");
                // The controller's model combo lists the open document and selects it, so Run acts
                // on this model.
                Assert.Contains(doc, models.Items.Cast<object>());
                Assert.Same(doc, models.SelectedItem);

                ToolStripProgressBar bar = (ToolStripProgressBar)Field(sim, "progressBar");
                // The observer reads the bar's current value each time it is told about progress.
                Observer observer = new Observer(bar);
                // The main window's observer list is reached through its private field, so this
                // observer gets the same notifications as the window's own.
                List<IUIObserver> observers = (List<IUIObserver>)w.Field("mObservers");
                List<bool> early = new List<bool>();
                // Each completion adds its ended flag to the list, taking a lock on every add.
                ProcessCompletedDelegate completed = (p, d, end, ended) => { lock (early) { early.Add(ended); } };
                IProcessManager processes = (IProcessManager)w.Field("mProcessManager");
                observers.Add(observer);
                processes.ProcessCompleted += completed;
                // Ticker.Fired is static and shared by every test, so it is cleared here to hold
                // only this run's events.
                Ticker.Fired.Clear();
                try
                {
                    // The path answers the file prompt that the run opens.
                    w.Answer(Path.Combine(TestData.NewFolder(), "run.tmd"));
                    Workbench.Click(Field(sim, "tsbRun"));
                    // Polls for up to 200 × 50 ms = 10 s. DoEvents lets UI-thread notifications be
                    // delivered until the observer counts a completion.
                    for (int i = 0; i < 200 && observer.Completed == 0; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
                finally
                {
                    // The hooks are removed even if the wait timed out or an assertion threw, so
                    // later tests are not affected by them.
                    observers.Remove(observer);
                    processes.ProcessCompleted -= completed;
                }

                // The bar as each new percent reached the observers (the doc process's own 100 at
                // the end repeats its simulation's, so it is not reported again), and back to 0.
                Assert.Equal(1, observer.Completed);
                // Exactly one run completed, and it was not reported as ended early.
                Assert.Equal(new[] { false }, early);
                // The last Ticker event happened at time 3, the end time set above.
                Assert.Equal("second@3", Ticker.Fired.Last());
                Assert.Equal(new[] { 0, 33, 66, 83, 100 }, observer.Bar);
                // Once the run is over the bar is set back to 0.
                Assert.Equal(0, bar.Value);
            });
        }

        /// <summary>
        /// Each part selects a, answers the dialog its row's editor opens, presses the row's "..."
        /// button, and then reads the property back from the brix.
        /// </summary>
        [Fact]
        public void ThePropertyEditorsOfTheGridWriteTheDialogsValueBackToTheBrix()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                // BigTank has the properties of the editors' types.
                IBrix a = Drop(frame, "BigTank", new Point(100, 100));
                // b is there so the reference editors have a second brix to point at.
                IBrix b = Drop(frame, "Tank", new Point(300, 100));
                Layout(frame).Selection.Add(Node(frame, a));
                IExtension panel = Extension(w, "Properties");

                // Table function: Step mode on.
                w.Answer((Action<Form>)(d => { Workbench.Click(Field(d, "btnStep")); d.DialogResult = DialogResult.OK; }));
                // The answer runs on the dialog once it opens: Step is clicked, then the dialog is
                // closed with OK so the editor writes its value back.
                RunEditor(panel, "Definition.Curve");
                Assert.True(((TableFunctionDataCollection)a.GetValue("Definition.Curve")).StepMode);

                // Int vector: the first value (row 1; row 0 holds the units) set to 7.
                w.Answer((Action<Form>)(d =>
                {
                    // The sheet inside the series input control is found by field name; SetValue
                    // takes row, column and value, so (1, 0, 7) sets the first value.
                    object sheet = Field(Controls(d).Single(c => c.GetType().Name == "UserSeriesInput"), "spread_Sheet1");
                    sheet.GetType().GetMethod("SetValue", new[] { typeof(int), typeof(int), typeof(object) }).Invoke(sheet, new object[] { 1, 0, 7 });
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Levels");
                // Only the first entry changed; the second keeps its earlier value of 2.
                Assert.Equal(new[] { 7, 2 }, ((IntDataCollection)a.GetValue("Definition.Levels")).ToArray());

                // Calendar series: the first value (row 1, next to its date) set to 9.
                w.Answer((Action<Form>)(d =>
                {
                    // Column 1 holds the values here, because column 0 holds each row's date.
                    object sheet = Field(Controls(d).Single(c => c.GetType().Name == "UserSeriesInput"), "spread_Sheet1");
                    sheet.GetType().GetMethod("SetValue", new[] { typeof(int), typeof(int), typeof(object) }).Invoke(sheet, new object[] { 1, 1, 9.0 });
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Schedule");
                // Second is the value half of each (date, value) pair.
                Assert.Equal(new[] { 9.0, 5.0 }, ((CalendarSeriesDataCollection)a.GetValue("Definition.Schedule")).Select(p => p.Second).ToArray());

                // Position vector: Add appends the property's default position.
                w.Answer((Action<Form>)(d => { Workbench.Click(Field(d, "btnAdd")); d.DialogResult = DialogResult.OK; }));
                // The list held no positions before, so the added default is its single entry,
                // with X at 1.0.
                RunEditor(panel, "Definition.Route");
                Assert.Equal(1.0, ((PositionDataCollection)a.GetValue("Definition.Route")).Single().CoordX.Position);

                // Space: the upper X bound set to 50.
                w.Answer((Action<Form>)(d => { ((NumericUpDown)Field(d, "upperX")).Value = 50; d.DialogResult = DialogResult.OK; }));
                // Setting the NumericUpDown's Value directly is enough for the dialog to read 50
                // on OK.
                RunEditor(panel, "Definition.Area");
                Assert.Equal(50.0, ((Space)a.GetValue("Definition.Area")).UpperBoundX.Position);

                // Reference brix list: b checked.
                w.Answer((Action<Form>)(d =>
                {
                    // Every item is set: only the one whose Brix is b, compared by reference, ends
                    // up checked, and all others are unchecked.
                    CheckedListBox list = Controls(d).OfType<CheckedListBox>().Single();
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        list.SetItemChecked(i, Get(list.Items[i], "Brix") == b);
                    }
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Sources");
                // The collection stores brix ids, not brix objects.
                Assert.Equal(new[] { b.Id }, ((ReferenceBrixDataCollection)a.GetValue("Definition.Sources")).ToArray());

                // Reference brix: a drop-down list under the row; b picked, Enter closes it.
                System.Windows.Forms.Timer pick = new System.Windows.Forms.Timer { Interval = 50 };
                // RunEditor does not return until the drop-down closes, so this timer does the
                // picking. It ticks on the UI thread during the drop-down's message loop and polls
                // every 50 ms for an open list that contains b.
                pick.Tick += (s, e) =>
                {
                    ListBox list = Application.OpenForms.Cast<Form>().SelectMany(f => Controls(f)).OfType<ListBox>().FirstOrDefault(l => l.Items.Contains(b));
                    if (list != null)
                    {
                        // The timer is stopped before acting, so the pick happens only once even
                        // if another tick is already queued.
                        pick.Stop();
                        list.SelectedItem = b;
                        // OnKeyPress is protected and is called through reflection; '\r' is Enter,
                        // which commits the selection and closes the drop-down.
                        list.GetType().GetMethod("OnKeyPress", Any).Invoke(list, new object[] { new KeyPressEventArgs('\r') });
                    }
                };
                pick.Start();
                RunEditor(panel, "Definition.Feeds");
                // The timer is disposed only after the editor has returned.
                pick.Dispose();
                // A single reference is stored as the referenced brix's id.
                Assert.Equal(b.Id, a.GetValue("Definition.Feeds"));

                // Distribution: ContinuousUniform chosen, its parameters 2 and 4.
                w.Answer((Action<Form>)(d =>
                {
                    // The dialog has exactly one ComboBox. Choosing the type first brings up the
                    // parameter spinners that are read next.
                    Controls(d).OfType<ComboBox>().Single().SelectedItem = DistributionTypes.ContinuousUniform;
                    NumericUpDown[] values = Controls(d).OfType<NumericUpDown>().ToArray();
                    // The spinners are taken in control order; the assertion shows the first one
                    // is Alpha and the second is Beta.
                    values[0].Value = 2;
                    values[1].Value = 4;
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Spread");
                Distribution spread = (Distribution)a.GetValue("Definition.Spread");
                Assert.Equal(new object[] { DistributionTypes.ContinuousUniform, 2.0, 4.0 }, new object[] { spread.DistributionType, spread.Alpha, spread.Beta });

                // File: the open-file dialog's answer (the document has no folder yet: kept whole).
                string file = Path.Combine(TestData.NewFolder(), "in.txt");
                // A plain string answers a file dialog with that path.
                w.Answer(file);
                RunEditor(panel, "Definition.Input");
                Assert.Equal(file, a.GetValue("Definition.Input"));

                // File list: Add opens the file dialog, its file is appended.
                w.Answer((Action<Form>)(d => d.BeginInvoke((MethodInvoker)(() => Workbench.Click(Field(d, "btnAdd"))))),
                    file,
                    (Action<Form>)(d => d.DialogResult = DialogResult.OK));
                // Three answers are used in order. The first posts a click on Add, which runs once
                // the list dialog's own loop is going. The path answers the file dialog that Add
                // opens, and the last answer sets OK on the next form handed out.
                RunEditor(panel, "Definition.Inputs");
                Assert.Equal(new[] { file }, ((StringDataCollection)a.GetValue("Definition.Inputs")).ToArray());

                // String vector: Add appends an entry, typed in the edit box.
                w.Answer((Action<Form>)(d =>
                {
                    // Add makes a new empty entry, and the text typed into the edit box becomes
                    // its value.
                    Workbench.Click(Field(d, "btnAdd"));
                    ((TextBox)Field(d, "txtEdit")).Text = "c";
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Tags");
                // "a" and "b" were already in the list; "c" is the entry just added.
                Assert.Equal(new[] { "a", "b", "c" }, ((StringDataCollection)a.GetValue("Definition.Tags")).ToArray());

                // Enum vector: a checked drop-down list under the row; Safe checked too, then closed.
                System.Windows.Forms.Timer check = new System.Windows.Forms.Timer { Interval = 50 };
                // Works like the reference drop-down above, except the list found is a
                // CheckedListBox that offers "Safe".
                check.Tick += (s, e) =>
                {
                    CheckedListBox list = Application.OpenForms.Cast<Form>().SelectMany(f => Controls(f)).OfType<CheckedListBox>().FirstOrDefault(l => l.Items.Contains("Safe"));
                    if (list != null)
                    {
                        check.Stop();
                        // Fast was already checked from the property's value, so checking Safe
                        // gives two entries.
                        list.SetItemChecked(list.Items.IndexOf("Safe"), true);
                        // Hiding the drop-down's form closes it, which lets the editor take the
                        // checked items and return.
                        list.FindForm().Hide();
                    }
                };
                check.Start();
                RunEditor(panel, "Definition.Modes");
                check.Dispose();
                Assert.Equal(new[] { "Fast", "Safe" }, ((StringDataCollection)a.GetValue("Definition.Modes")).ToArray());

                // Date-time vector: the first date (row 0: dates have no units row) set to 2025-03-01.
                w.Answer((Action<Form>)(d =>
                {
                    // Column 0 holds the dates themselves.
                    object sheet = Field(Controls(d).Single(c => c.GetType().Name == "UserSeriesInput"), "spread_Sheet1");
                    sheet.GetType().GetMethod("SetValue", new[] { typeof(int), typeof(int), typeof(object) }).Invoke(sheet, new object[] { 0, 0, new DateTime(2025, 3, 1) });
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Dates");
                // Only the first entry changed; the second keeps its earlier value.
                Assert.Equal(new[] { new DateTime(2025, 3, 1), new DateTime(2024, 6, 1) }, ((DateTimeDataCollection)a.GetValue("Definition.Dates")).ToArray());

                // Time series (in days): the first value (row 1, next to its "Init" time 0) set to 9.
                w.Answer((Action<Form>)(d =>
                {
                    object sheet = Field(Controls(d).Single(c => c.GetType().Name == "UserSeriesInput"), "spread_Sheet1");
                    // Row 1 is the first data row, and column 1 holds its value next to the time
                    // in column 0.
                    sheet.GetType().GetMethod("SetValue", new[] { typeof(int), typeof(int), typeof(object) }).Invoke(sheet, new object[] { 1, 1, 9.0 });
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Inflow");
                TimeSeriesDataCollection inflow = (TimeSeriesDataCollection)a.GetValue("Definition.Inflow");
                // The times 0 and 1 are left as they were; only the value of the first pair
                // changed.
                Assert.Equal(new[] { 0, 1 }, inflow.Select(p => p.First).ToArray());
                Assert.Equal(new[] { 9.0, 4.0 }, inflow.Select(p => p.Second).ToArray());

                // An empty time series opens with the locked "Init" text on its first row.
                a.SetValue("Definition.Inflow", new TimeSeriesDataCollection(inflow.TimeScale));
                // The series was replaced just before by an empty one with the same time scale.
                // The callback copies the cell text into this captured variable, so it can be
                // checked after the dialog closes.
                string init = null;
                w.Answer((Action<Form>)(d =>
                {
                    object sheet = Field(Controls(d).Single(c => c.GetType().Name == "UserSeriesInput"), "spread_Sheet1");
                    // GetText(1, 0) reads the time cell of the first data row.
                    init = (string)sheet.GetType().GetMethod("GetText", new[] { typeof(int), typeof(int) }).Invoke(sheet, new object[] { 1, 0 });
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Inflow");
                Assert.Equal("Init", init);

                // Reference brix matrix: one row per Tank-based brix at the default 1. Each value
                // cell clicked and Enter pressed (the spinner starts at the cell's value); b's set
                // to 3 in the spinner first.
                w.Answer((Action<Form>)(d =>
                {
                    // Both controls are private fields of the dialog, found by name.
                    ListView list = (ListView)Field(d, "lstVw");
                    NumericUpDown spin = (NumericUpDown)Field(d, "numericUpDown1");
                    // OrderBy on a bool puts the rows whose Tag is not b first and b's row last;
                    // the sort is stable, so the other rows keep their order.
                    foreach (ListViewItem row in list.Items.Cast<ListViewItem>().OrderBy(i => i.Tag == b))
                    {
                        row.Selected = true;
                        // Calls the dialog's private handler as if column 1 of the row had been
                        // clicked, which brings up the spinner on that cell.
                        d.GetType().GetMethod("lstVw_SubItemClicked", Any).Invoke(d, new object[] { list, new SubItemEventArgs(row, 1) });
                        if (row.Tag == b)
                        {
                            spin.Value = 3;
                        }
                        // Enter commits the spinner's value to the cell. For every row except b's
                        // this is the cell's own value, so those rows stay at 1.
                        spin.GetType().GetMethod("OnKeyPress", Any).Invoke(spin, new object[] { new KeyPressEventArgs('\r') });
                    }
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Shares");
                RefBrixDoubleDataCollection shares = (RefBrixDoubleDataCollection)a.GetValue("Definition.Shares");
                Assert.Equal(3.0, shares.Single(p => p.First == b.Id).Second);
                // a is listed among its own shares.
                Assert.Contains(shares, p => p.First == a.Id);
                Assert.All(shares.Where(p => p.First != b.Id), p => Assert.Equal(1.0, p.Second));

                // Brix vector of Tanks (Tank and BigTank offered: the list dialog): Tank added
                // and renamed, then added again under its own name.
                w.Answer((Action<Form>)(d =>
                {
                    // Tank and BigTank are both offered here, so the list dialog is expected
                    // rather than the grid one.
                    Assert.Equal("BrixVectorEditDlg", d.GetType().Name);
                    // The first Add creates a Tank, and typing into txtName renames it to P1. The
                    // second Add then creates another one under the default name Tank.
                    Workbench.Click(Field(d, "tsbAdd"));
                    ((TextBox)Field(d, "txtName")).Text = "P1";
                    Workbench.Click(Field(d, "tsbAdd"));
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Parts");
                BrixDataCollection parts = (BrixDataCollection)a.GetValue("Definition.Parts");
                Assert.Equal(new[] { "P1", "Tank" }, parts.Select(p => p.Name).ToArray());
                // Both entries were made from the Tank template, including the one renamed to P1.
                Assert.All(parts, p => Assert.Equal("Tank", p.BrixTemplate.Name));

                // Brix vector of Tickers (one template with no properties of its own: the grid
                // dialog): two added, the second under a unique name.
                w.Answer((Action<Form>)(d =>
                {
                    // Only the Ticker template is offered here, so the grid dialog is expected.
                    Assert.Equal("BrixVectorEditGridDlg", d.GetType().Name);
                    Workbench.Click(Field(d, "tsbAdd"));
                    Workbench.Click(Field(d, "tsbAdd"));
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Crew");
                // The second entry gets the suffix _1 because the name Ticker is already taken.
                Assert.Equal(new[] { "Ticker", "Ticker_1" }, ((BrixDataCollection)a.GetValue("Definition.Crew")).Select(p => p.Name).ToArray());

                // A name freed by a deletion is not given again beside one still in use, and Add
                // stops at the maximum of 3.
                w.Answer((Action<Form>)(d =>
                {
                    // Traced from Ticker and Ticker_1: Add makes Ticker_2, and row 1 (Ticker_1) is
                    // checked and deleted. The next Add makes Ticker_3 rather than reusing _1, and
                    // the last Add does nothing because three entries is the maximum.
                    Workbench.Click(Field(d, "tsbAdd"));
                    ((ListView)Field(d, "lstEntries")).Items[1].Checked = true;
                    Workbench.Click(Field(d, "tsbDelete"));
                    Workbench.Click(Field(d, "tsbAdd"));
                    Workbench.Click(Field(d, "tsbAdd"));
                    d.DialogResult = DialogResult.OK;
                }));
                RunEditor(panel, "Definition.Crew");
                Assert.Equal(new[] { "Ticker", "Ticker_2", "Ticker_3" }, ((BrixDataCollection)a.GetValue("Definition.Crew")).Select(p => p.Name).ToArray());
            });
        }

        /// <summary>
        /// The value is set on the brix directly, not through the panel, and the panel row must
        /// show it.
        /// </summary>
        [Fact]
        public void ThePanelShowsAChangeMadeElsewhereToTheSelectedBrix()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix tank = Drop(frame, "Tank", new Point(100, 100));
                Layout(frame).Selection.Add(Node(frame, tank));
                IExtension panel = Extension(w, "Properties");
                tank.SetValue("Definition.Capacity", 30);
                Assert.Equal(30, Value(Row(panel, "Definition.Capacity")));
            });
        }

        [Fact]
        public void ThePanelOffersTheReferencesOfASimEvaluatorToSetItsScorer()
        {
            // The optimization and its SimEval brix are built before the workbench starts, using
            // the analysis tests' own brix manager.
            IBrix warehouse;
            IBrixOwner optimization = AnalysisTests.NewAnalysis(OptimizationTests.Optimization, out warehouse);
            IBrix evaluator = AnalysisTests.App.BrixManager.GetBrixTemplate(OptimizationTests.SimEval).CreateBrix(optimization, null);
            Workbench.Run(w =>
            {
                IExtension panel = Extension(w, "Properties");
                // Calls the panel's UpdateProperties directly with the owner, the evaluator and an
                // empty key list, instead of going through a selection in a view.
                panel.GetType().GetMethod("UpdateProperties", Any, null, new[] { typeof(IBrixOwner), typeof(IPropertyOwner), typeof(IList<string>) }, null)
                    .Invoke(panel, new object[] { optimization, evaluator, new List<string>() });
                // The rows exist only if the panel offered the evaluator's references.
                Assert.NotNull(Row(panel, "Definition.Solver"));
                Assert.NotNull(Row(panel, "Definition.MCConstraint"));
            });
        }

        /// <summary>
        /// SteerRun hands over a run that is paused after its first step and holds the worker until
        /// the pause is in place.
        /// </summary>
        [Fact]
        public void TheSimControllersPauseHoldsTheRunAndStepAdvancesItOneStepUntilRunResumesIt()
        {
            SteerRun((w, sim, early) =>
            {
                // Paused after the first step: nothing more fires.
                Assert.Equal(new[] { "start@0" }, Ticker.Fired);
                // One Step adds exactly one step's events, both at time 1.
                Workbench.Click(Field(sim, "tsbStep"));
                Assert.Equal(new[] { "start@0", "first@1", "second@1" }, Ticker.Fired);

                Workbench.Click(Field(sim, "tsbRun"));
                // Run resumes the paused run; the wait lasts until a completion is recorded.
                Wait(() => early.Count > 0);
                Assert.Equal(new[] { "start@0", "first@1", "second@1", "first@2", "second@2", "mid@2.5", "end@3", "first@3", "second@3" }, Ticker.Fired);
                Assert.Equal(new[] { false }, early);
            });
        }

        /// <summary>
        /// After a step, Reset is pressed and the run is resumed from Run.
        /// </summary>
        [Fact]
        public void TheSimControllersResetTakesAPausedRunBackToItsStart()
        {
            SteerRun((w, sim, early) =>
            {
                Workbench.Click(Field(sim, "tsbStep"));
                // Three entries means the start event plus the two events of the step.
                Wait(() => Ticker.Fired.Count == 3);
                Workbench.Click(Field(sim, "tsbReset"));
                // Kill is still enabled after Reset, so the run is still alive and can be stopped.
                Assert.True(((ToolStripItem)Field(sim, "tsbKill")).Enabled);
                Ticker.Fired.Clear();
                Workbench.Click(Field(sim, "tsbRun"));
                Wait(() => early.Count > 0);
                // The reset run may fire its start events again, so any leading "start" entries
                // are skipped before comparing the steps.
                Assert.Equal(new[] { "first@1", "second@1", "first@2", "second@2", "mid@2.5", "end@3", "first@3", "second@3" }, Ticker.Fired.SkipWhile(f => f.StartsWith("start")));
                Assert.Equal(new[] { false }, early);
            });
        }

        /// <summary>
        /// Stop (tsbKill) is pressed while the run is paused after one step.
        /// </summary>
        [Fact]
        public void TheSimControllersStopEndsAPausedRunEarly()
        {
            SteerRun((w, sim, early) =>
            {
                Workbench.Click(Field(sim, "tsbStep"));
                Wait(() => Ticker.Fired.Count == 3);
                Workbench.Click(Field(sim, "tsbKill"));
                // Once mSims is empty, the worker has finished.
                Wait(() => ((System.Collections.ICollection)Field(sim, "mSims")).Count == 0);
                // Ended at time 1, the end time 3 not reached. (The doc process reports it as
                // not early: it counts its killed simulation as run.)
                Assert.Equal(1, early.Count);
                // Nothing fired after the step, so the stop ended the run before time 2.
                Assert.Equal(new[] { "start@0", "first@1", "second@1" }, Ticker.Fired);
            });
        }

        [Fact]
        public void TheSimControllerEndsThePausedRunOfADocumentThatIsClosed()
        {
            SteerRun((w, sim, early) =>
            {
                // Closing the document's window is enough to end its paused run.
                w.Click("btnFileClose");
                Wait(() => early.Count > 0);
                // The process manager keeps no process for the closed document.
                Assert.Empty(((IProcessManager)w.Field("mProcessManager")).Processes);
            });
        }

        /// <summary>
        /// Each run logs one message of each kind, and the list shows only the kinds the context
        /// menu lets through.
        /// </summary>
        [Fact]
        public void TheSimControllersMessageListShowsTheRunsMessagesOfTheKindsItsMenuLetThrough()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrixDocument doc = Doc(frame);
                doc.AddBrix(null, ((IDranoNoApp)w.Form).BrixManager.GetBrixTemplate(TestApp.Ticker).CreateBrix(doc, null));
                doc.SetValue("Simulation.EndTime", 3.0);
                IExtension sim = Extension(w, "SimController");
                IProcessManager processes = (IProcessManager)w.Field("mProcessManager");
                ListView list = (ListView)Field(sim, "lstBrixInfo");
                ContextMenuStrip menu = (ContextMenuStrip)Field(sim, "contextMenuStrip1");
                ToolStripMenuItem warnings = (ToolStripMenuItem)Field(sim, "mnuShowWarnings"), info = (ToolStripMenuItem)Field(sim, "mnuShowInfo");
                // Raises the menu's Opening event, as showing the menu would, then reads whether
                // Warnings and Information are checked.
                Func<bool[]> checks = () =>
                {
                    menu.GetType().GetMethod("OnOpening", Any).Invoke(menu, new object[] { new System.ComponentModel.CancelEventArgs() });
                    return new[] { warnings.Checked, info.Checked };
                };
                // The fourth column (SubItems[3]) of each row holds the message text.
                Func<string[]> shown = () => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();

                // At the first report of each run the process's logger sends a warning, an
                // information and a debug message.
                int logged = 0;
                // Progress reports can come more than once per run. Interlocked.Exchange sets the
                // flag to 1 and returns the old value, so only the first report of a run logs.
                ProcessProgressedDelegate log = (p, d, percent) =>
                {
                    if (Interlocked.Exchange(ref logged, 1) == 0)
                    {
                        DranoNo.Platform.ILogger logger = processes.GetLogger(p);
                        // All three kinds are enabled on the logger itself.
                        logger.MessageTypes = MessageTypes.Warning | MessageTypes.Information | MessageTypes.Debug;
                        logger.LogWarning("Level low");
                        logger.LogInformation("Level read");
                        logger.LogDebug("Tick");
                    }
                };
                Action run = () =>
                {
                    // The flag is reset before each run so that run logs again; the wait below
                    // also needs the flag set and no simulations left.
                    logged = 0;
                    Workbench.Click(Field(sim, "tsbRun"));
                    Wait(() => logged == 1 && ((System.Collections.ICollection)Field(sim, "mSims")).Count == 0);
                };
                processes.ProcessProgressed += log;
                try
                {
                    // Errors and warnings shown at first.
                    Assert.Equal(new[] { true, false }, checks());
                    // The path answers the file prompt of the first run.
                    w.Answer(Path.Combine(TestData.NewFolder(), "run.tmd"));
                    run();
                    Assert.Equal(new[] { "Level low" }, shown());

                    // Warnings off, information on: the next run (which clears the list) shows
                    // only the information, and the process's own note at its end.
                    Workbench.Click(warnings);
                    // Warnings are turned off and Information is turned on; the checks below
                    // confirm the menu shows that.
                    Workbench.Click(info);
                    Assert.Equal(new[] { false, true }, checks());
                    run();
                    // Two rows: the information message and the process's closing note. The debug
                    // message does not appear, and the warning is hidden.
                    Assert.Equal(2, shown().Length);
                    Assert.Equal("Level read", shown()[0]);
                    Assert.StartsWith("The analysis completed in", shown()[1]);

                    // Clear empties the list.
                    menu.GetType().GetMethod("OnItemClicked", Any).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs((ToolStripItem)Field(sim, "mnuClear")) });
                    // OnItemClicked is protected; it is invoked with the Clear item as if that
                    // item had been clicked.
                    Assert.Empty(list.Items);
                }
                finally
                {
                    // The menu is put back to warnings on and information off whatever happened
                    // above, and the check after this block confirms it.
                    processes.ProcessProgressed -= log;
                    if (!warnings.Checked)
                    {
                        Workbench.Click(warnings);
                    }
                    if (info.Checked)
                    {
                        Workbench.Click(info);
                    }
                }
                Assert.Equal(new[] { true, false }, checks());
            });
        }

        /// <summary>
        /// Both panels' settings are applied and read back, then restored to what they were before.
        /// </summary>
        [Fact]
        public void ThePanelsSettingsRoundTrip()
        {
            Workbench.Run(w =>
            {
                IExtension panel = Extension(w, "Properties");
                IExtension sim = Extension(w, "SimController");
                // The settings are saved first so the finally block can restore them.
                string[] before = { panel.GetUserSettings(), sim.GetUserSettings() };
                try
                {
                    // The panel's settings are a comma-separated string and come back exactly as
                    // given.
                    panel.ApplyUserSettings("Alphabetical,False,60");
                    Assert.Equal("Alphabetical,False,60", panel.GetUserSettings());
                    // The controller's settings come back with trailing text, hence the TrimEnd.
                    sim.ApplyUserSettings("Messages=5;Debug=True");
                    Assert.Equal("Messages=5;Debug=True", sim.GetUserSettings().TrimEnd());
                    // Applying the controller's own output again gives the same settings.
                    sim.ApplyUserSettings(sim.GetUserSettings());
                    Assert.Equal("Messages=5;Debug=True", sim.GetUserSettings().TrimEnd());
                }
                finally
                {
                    panel.ApplyUserSettings(before[0]);
                    sim.ApplyUserSettings(before[1]);
                }

                // The restore returned both panels to their starting settings.
                Assert.Equal(before, new[] { panel.GetUserSettings(), sim.GetUserSettings() });
            });
        }

        /// <summary>
        /// Letters typed into the main window with a viewer open must not switch the panels' check
        /// boxes or their docked windows.
        /// </summary>
        [Fact]
        public void LettersTypedIntoTheMainWindowLeaveThePanelsAsTheirCheckBoxesSay()
        {
            Workbench.Run(w =>
            {
                // A Timeseries Viewer, whose ribbon has a "&Pages" drop-down; "&Properties" and "&Simulation Control" are the check boxes.
                ((ToolStripButton)w.Field("tsbViewer")).Checked = true;
                // Setting tsbViewer first makes NewDocument open a viewer document.
                w.NewDocument(ChartViewerTests.Viewer);
                // Each extension bar's Tag is its check box; the check below shows that each box's
                // own Tag is the docked panel it controls.
                CheckBoxItem[] boxes = ((DotNetBarManager)w.Field("extensionUIManager")).Bars.Cast<Bar>().Select(b => b.Tag).OfType<CheckBoxItem>().ToArray();
                bool[] shown = boxes.Select(b => b.Checked).ToArray();
                // The letters include P, H and S, which could be read as the mnemonics of the menu
                // items.
                foreach (char c in "Happi ps")
                {
                    Message key = Message.Create(w.Form.Handle, 0x102, (IntPtr)c, IntPtr.Zero); // WM_CHAR, as the message loop hands it on
                    // Each character goes through PreProcessMessage, as the message loop would
                    // pass it, before any control handles it.
                    w.Form.PreProcessMessage(ref key);
                }
                Assert.Equal(shown, boxes.Select(b => b.Checked));
                // Both the check boxes and the docked panels' visibility are unchanged.
                Assert.Equal(shown, boxes.Select(b => ((DockContainerItem)b.Tag).Visible));
            });
        }

        #region Helpers

        /// <summary>Presses the "..." button of the row's in-place editor, as the grid runs the row's UITypeEditor.</summary>
        private static void RunEditor(IExtension panel, string key)
        {
            // The grid row must be selected before its in-place control exists. Select is found on
            // the panel's base type with the (row type, bool) overload.
            object row = Row(panel, key);
            panel.GetType().BaseType.GetMethod("Select", Any, null, new[] { row.GetType(), typeof(bool) }, null).Invoke(panel, new[] { row, true });
            Control editor = (Control)Get(panel, "InPlaceControl");
            // The last button of the in-place control is the "..." button that runs the row's
            // editor.
            Workbench.Click(editor.Controls.OfType<Button>().Last());
        }

        /// <summary>The control and all the controls inside it.</summary>
        private static IEnumerable<Control> Controls(Control control)
        {
            // Pre-order and recursive: the control itself first, then each child's whole subtree
            // in child order.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Controls));
        }

        /// <summary>
        /// Runs a Ticker model from the SimController and presses Pause at its first progress
        /// report, after the first step (the worker waits there until then); the steps get the early flags of the
        /// completed runs, and the step waits until the worker is done.
        /// </summary>
        private static void SteerRun(Action<Workbench, IExtension, List<bool>> steps)
        {
            // The model is the same Ticker setup as the SimController run test: one Ticker and an
            // end time of 3.
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrixDocument doc = Doc(frame);
                doc.AddBrix(null, ((IDranoNoApp)w.Form).BrixManager.GetBrixTemplate(TestApp.Ticker).CreateBrix(doc, null));
                doc.SetValue("Simulation.EndTime", 3.0);
                IExtension sim = Extension(w, "SimController");
                IProcessManager processes = (IProcessManager)w.Field("mProcessManager");
                List<bool> early = new List<bool>();
                ManualResetEvent started = new ManualResetEvent(false), paused = new ManualResetEvent(false);
                // On the first progress report the worker sets started and then blocks for up to
                // 10 s on paused. Later reports pass straight through because started is already
                // set.
                ProcessProgressedDelegate onStarted = (p, d, percent) => { if (!started.WaitOne(0)) { started.Set(); paused.WaitOne(10000); } };
                ProcessCompletedDelegate completed = (p, d, end, ended) => { lock (early) { early.Add(ended); } };
                processes.ProcessProgressed += onStarted;
                processes.ProcessCompleted += completed;
                Ticker.Fired.Clear();
                try
                {
                    w.Answer(Path.Combine(TestData.NewFolder(), "run.tmd"));
                    // The first press of Run starts the worker, and the wait lasts until it is
                    // held at its first report.
                    Workbench.Click(Field(sim, "tsbRun"));
                    Wait(() => started.WaitOne(0));
                    // Run is pressed a second time while the worker is held, which pauses the run;
                    // then paused is set so the worker goes on into the pause.
                    Workbench.Click(Field(sim, "tsbRun"));
                    paused.Set();
                    // Gives the worker time to reach the pause before the steps run.
                    Thread.Sleep(200);
                    steps(w, sim, early);
                }
                finally
                {
                    // paused is set again in case the steps threw before the worker was released.
                    // If no completion was recorded, the run is killed so that no simulation
                    // outlives the test.
                    paused.Set();
                    if (early.Count == 0)
                    {
                        Workbench.Click(Field(sim, "tsbKill"));
                    }
                    // The handlers are removed only after the worker is gone, so a late event
                    // cannot reach this test's lists.
                    Wait(() => ((System.Collections.ICollection)Field(sim, "mSims")).Count == 0);
                    processes.ProcessProgressed -= onStarted;
                    processes.ProcessCompleted -= completed;
                }
            });
        }

        /// <summary>Lets the UI thread run until the condition holds (10 s at most).</summary>
        internal static void Wait(Func<bool> done)
        {
            // Waits for up to 200 × 50 ms = 10 s, pumping the message loop each time. The last
            // DoEvents handles messages posted just as the condition became true.
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Application.DoEvents();
        }

        /// <summary>Records the progress bar as each report reaches the program's observers.</summary>
        private sealed class Observer : IUIObserver
        {
            /// <summary>
            /// The bar is read, never written.
            /// </summary>
            private readonly ToolStripProgressBar mBar;

            public Observer(ToolStripProgressBar bar)
            {
                mBar = bar;
            }

            /// <summary>
            /// One entry per progress notification, holding the bar's value at that moment.
            /// </summary>
            public List<int> Bar { get; } = new List<int>();

            /// <summary>
            /// Counts completion notifications; the run test polls it to know when to stop waiting.
            /// </summary>
            public int Completed { get; private set; }

            public void BeforeProcessStarted(Guid documentId)
            {
            }

            public void ProcessProgressed(Guid processId, Guid documentId, int percent)
            {
                // Records the value the bar holds at the moment the notification arrives.
                Bar.Add(mBar.Value);
            }

            public void AfterProcessCompleted(Guid processId, Guid documentId)
            {
                Completed++;
            }
        }

        /// <summary>
        /// Matches on the runtime type name; Single throws if no extension or more than one has
        /// that name.
        /// </summary>
        internal static IExtension Extension(Workbench w, string type)
        {
            return ((IExtensionManager)w.Field("mExtensionManager")).Extensions.Single(e => e.GetType().Name == type);
        }

        private static object Get(object target, string name)
        {
            // A property of that name is tried first; otherwise a field is read through
            // Workbench.Field.
            PropertyInfo p = target.GetType().GetProperty(name, Any);
            return p != null ? p.GetValue(target) : Field(target, name);
        }

        /// <summary>The panel's row of the property (the grid's Property) for the first selected brix.</summary>
        private static object Row(IExtension panel, string key)
        {
            // The map's keys end in "&" followed by the property key. Single requires exactly one
            // such key.
            Dictionary<string, int> ids = (Dictionary<string, int>)Field(panel, "mKeyToIdMap");
            int id = ids.Single(k => k.Key.EndsWith("&" + key)).Value;
            // FindProperty turns the id from the map into the panel's row object, and its Property
            // is the grid row the other helpers use.
            object row = panel.GetType().GetMethod("FindProperty").Invoke(panel, new object[] { id });
            return Get(row, "Property");
        }

        private static object Value(object row)
        {
            // The row's Value is an object of its own; its parameterless GetValue gives the value
            // shown, null when the brix differ.
            object value = Get(row, "Value");
            return value.GetType().GetMethod("GetValue", Type.EmptyTypes).Invoke(value, null);
        }

        /// <summary>Opens the row's in-place editor, types the text and presses Enter.</summary>
        private static void Edit(IExtension panel, object row, string text)
        {
            // Selects the row so its in-place control is created, as RunEditor does.
            panel.GetType().BaseType.GetMethod("Select", Any, null, new[] { row.GetType(), typeof(bool) }, null).Invoke(panel, new[] { row, true });
            Control editor = (Control)Get(panel, "InPlaceControl");
            ((TextBox)Get(editor, "TextBox")).Text = text;
            // OnKeyDown is reached through reflection with the (object, KeyEventArgs) overload,
            // and Enter commits the typed text.
            editor.GetType().GetMethod("OnKeyDown", Any, null, new[] { typeof(object), typeof(KeyEventArgs) }, null).Invoke(editor, new object[] { editor, new KeyEventArgs(Keys.Enter) });
        }

        #endregion
    }
}
