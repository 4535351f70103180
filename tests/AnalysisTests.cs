/*
 * Builds a BeerGame model of a warehouse shipping to a customer, puts an analysis document on it,
 * binds variable brix to warehouse or customer properties and subscription brix to their
 * publications, and runs it. Run captures each subscription's per-case results from progress
 * events, so the tests can check them against the Statistics table left after the run. Other tests
 * drive ValueGenerator, the settings dialogs and the StdDev functions directly. All tests share
 * the one static App, and each makes its own new documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DranoNo.Analysis;
using DranoNo.Analysis.Value;
using DranoNo.Documents;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>
    /// Monte Carlo and solution-matrix analyses (001) of a small BeerGame chain, made from the
    /// add-ins' own templates and run by the process manager as the Simulation Control runs them.
    /// </summary>
    public class AnalysisTests
    {
        /// <summary>The program with the add-ins of its folder loaded (core, BeerGame, analysis).</summary>
        internal static readonly TestApp App = TestApp.Load(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// Doc template ids of the Monte Carlo and solution-matrix analyses, given to NewAnalysis.
        /// </summary>
        private static readonly Guid MonteCarlo = new Guid("95a81baf-e0cd-4d6b-8a24-3dabf5851c32");
        private static readonly Guid SolutionMatrix = new Guid("c2fb63dc-5513-4352-9b5a-870b18521b0b");
        /// <summary>
        /// Publication numbers passed to AddSubscription and from there into BoundResultInfo.
        /// </summary>
        private const int Inventory = 1, DesiredCoverage = 12;
        /// <summary>
        /// End becomes the model's Simulation.EndTime, so each table has End + 1 rows, times 0 to
        /// 10. MinOrderProcTime is added to the safety stock when the tests check the coverage.
        /// </summary>
        private const double End = 10, MinOrderProcTime = 2;

        [Fact]
        public void AMonteCarloRunGivesTheStatisticsOfItsCasesWithTheDrawnValuesInTheirRange()
        {
            IBrix warehouse;
            DranoNoAnalysisDoc analysis = NewAnalysis(MonteCarlo, out warehouse);
            // Six iterations give six cases, so six per-case lists in each subscription's results.
            analysis.SetValue("Definition.Iterations", 6);
            // A continuous range takes no step, so AddVariable stores only First and Last.
            AddVariable(analysis, warehouse, "Definition.SafetyStockCoverage", VariableMode.ContinuousRange, 1.0, 5.0, null);
            ISubscriptionBrix inventory = AddSubscription(analysis, warehouse, Inventory);
            ISubscriptionBrix coverage = AddSubscription(analysis, warehouse, DesiredCoverage);

            // cases[0] holds the inventory lists and cases[1] the coverage lists, in the order the
            // subscriptions were passed.
            List<List<double>>[] cases = Run(analysis, inventory, coverage);

            // Each case keeps one drawn coverage (1 to 5, plus the 2 weeks of order processing).
            Assert.Equal(6, cases[1].Count);
            // Each case holds one drawn safety stock, so its coverage series has a single value
            // between 3 and 7.
            foreach (List<double> run in cases[1])
            {
                Assert.All(run, v => Assert.InRange(v, 1 + MinOrderProcTime, 5 + MinOrderProcTime));
                Assert.Single(run.Distinct());
            }
            // With six continuous draws, identical first values would mean no drawing took place.
            Assert.True(cases[1].Select(r => r[0]).Distinct().Count() > 1, "every case drew the same value");

            // After the run the Statistics table holds one row per time step, computed across the
            // cases.
            DataTable stats = inventory.SubscriptionData.Tables["Statistics"];
            Assert.Equal((int)End + 1, stats.Rows.Count);
            foreach (DataRow row in stats.Rows)
            {
                // Time is stored as a double. It can index r because each case's list is sorted by
                // time, with one value per step starting at 0.
                int t = (int)(double)row["Time"];
                double[] values = cases[0].Select(r => r[t]).ToArray();
                double avg = values.Average();
                // Compared to 9 decimal places, since the table's sums may round differently from
                // LINQ's.
                Assert.Equal(values.Min(), (double)row["Min"], 9);
                Assert.Equal(values.Max(), (double)row["Max"], 9);
                Assert.Equal(avg, (double)row["Avg"], 9);
                // A sample standard deviation that divides by n - 1. Values 3 and 5 give an
                // average of 4 and sqrt((1 + 1) / 1) ≈ 1.414.
                Assert.Equal(Math.Sqrt(values.Sum(v => (v - avg) * (v - avg)) / (values.Length - 1)), (double)row["StdDev"], 9);
            }
            // If every row had a zero StdDev, the drawn coverages would never have reached the
            // inventory.
            Assert.True(stats.Rows.Cast<DataRow>().Any(r => (double)r["StdDev"] > 0), "the cases did not differ");
            // The second subscription gets its own statistics too, not only the first.
            Assert.Equal((int)End + 1, coverage.SubscriptionData.Tables["Statistics"].Rows.Count);
        }

        [Fact]
        public void ASolutionMatrixRunsOneCasePerCombinationOfTheVariablesValues()
        {
            IBrix warehouse;
            DranoNoAnalysisDoc analysis = NewAnalysis(SolutionMatrix, out warehouse);
            // Steps of 1 from 1 to 3 give the values 1, 2 and 3.
            AddVariable(analysis, warehouse, "Definition.SafetyStockCoverage", VariableMode.DiscreteRange, 1.0, 3.0, 1.0);
            // Values 1 and 2, so the matrix has 3 × 2 = 6 cases.
            AddVariable(analysis, warehouse, "Definition.MinOrderProcTime", VariableMode.DiscreteRange, 1.0, 2.0, 1.0);
            ISubscriptionBrix coverage = AddSubscription(analysis, warehouse, DesiredCoverage);

            // Only one subscription is passed, so its cases are entry 0.
            List<List<double>> cases = Run(analysis, coverage)[0];

            // Coverage = order processing time + safety stock: 1..3 + 1..2, each pair once.
            Assert.Equal(new[] { 2.0, 3, 3, 4, 4, 5 }, cases.Select(r => r[0]).OrderBy(v => v));
        }

        [Fact]
        public void AnAnalysisSavesAndReopensWithItsSettingsAndResults()
        {
            IBrix warehouse;
            DranoNoAnalysisDoc analysis = NewAnalysis(MonteCarlo, out warehouse);
            analysis.SetValue("Definition.Iterations", 3);
            AddVariable(analysis, warehouse, "Definition.SafetyStockCoverage", VariableMode.ContinuousRange, 1.0, 5.0, null);
            AddSubscription(analysis, warehouse, Inventory);
            // Passing every subscription brix of the analysis records them all, though only the
            // statistics are checked after reopening.
            Run(analysis, analysis.SubscriptionBrix.ToArray());
            // A fresh folder per test keeps the saved files of different tests apart.
            string path = Path.Combine(TestData.NewFolder(), "analysis.mca");
            App.DocManager.SaveDocumentAs(analysis, path);
            App.DocManager.ReleaseDocument(analysis);

            // The reopened document must keep its link to the model, its settings, its variable
            // binding and its computed statistics.
            DranoNoAnalysisDoc reopened = (DranoNoAnalysisDoc)App.DocManager.LoadDocument(path);
            Assert.Equal(analysis.ReferenceDocumentId, reopened.ReferenceDocumentId);
            Assert.Equal(3, reopened.GetValue("Definition.Iterations"));
            IVariableBrix variable = reopened.Variables.Single();
            // Last was set to 5.0 by AddVariable and must come back as a double.
            Assert.Equal(5.0, variable.VariableSettings[MetaValueSetKeys.Last]);
            Assert.Equal("Definition.SafetyStockCoverage", variable.BoundProperty);
            DataTable stats = reopened.SubscriptionBrix.Single().SubscriptionData.Tables["Statistics"];
            Assert.Equal((int)End + 1, stats.Rows.Count);
        }

        /// <summary>A saved BeerGame chain (warehouse supplying a customer) and a new analysis document of the template on it.</summary>
        internal static DranoNoAnalysisDoc NewAnalysis(Guid template, out IBrix warehouse)
        {
            // Brix are made from their templates for this model and added at top level with a null
            // parent.
            DranoNoBrixDoc model = (DranoNoBrixDoc)App.DocManager.NewDocument(App.DocManager.GetDocTemplate(BeerGameTests.DocId));
            warehouse = App.BrixManager.GetBrixTemplate(BeerGameTests.WarehouseId).CreateBrix(model, null);
            IBrix customer = App.BrixManager.GetBrixTemplate(BeerGameTests.CustomerId).CreateBrix(model, null);
            model.AddBrix(null, warehouse);
            model.AddBrix(null, customer);
            // The link runs from the warehouse's Shipments association to the customer's Orders
            // association.
            IConnection link = App.BrixManager.GetConnectionTemplate(BeerGameTests.LinkId).CreateConnection(model, null);
            link.From = warehouse;
            link.FromAssociation = "Shipments";
            link.To = customer;
            link.ToAssociation = "Orders";
            model.AddConnection(null, link);
            model.SetValue("Simulation.EndTime", End);

            // The analysis finds its model only through these two ids. Later tests look the model
            // up again with GetDocument(ReferenceDocumentId).
            DranoNoAnalysisDoc analysis = (DranoNoAnalysisDoc)App.DocManager.NewDocument(App.DocManager.GetDocTemplate(template));
            analysis.ReferenceDocumentId = model.Id;
            analysis.ReferenceDocTemplateId = model.TemplateId;
            return analysis;
        }

        [Fact]
        public void ASeriesVariableDrawsItsValuesWithinTheLimitsOfItsSettingsDialog()
        {
            IBrix warehouse;
            DranoNoAnalysisDoc analysis = NewAnalysis(MonteCarlo, out warehouse);
            analysis.SetValue("Definition.Iterations", 8);
            // The customer is found again in the referenced model by its template id. NewAnalysis
            // returns only the warehouse.
            IBrix customer = ((IBrixDocument)App.DocManager.GetDocument(analysis.ReferenceDocumentId)).Brix.Single(b => b.TemplateId == BeerGameTests.CustomerId);
            IBrix variable = App.BrixManager.GetBrixTemplate(VariableBrixTemplate.ReferenceTemplateId).CreateBrix(analysis, null);
            Assert.True(analysis.AddBrix(null, variable));
            BoundPropertyInfo bind = new BoundPropertyInfo();
            bind.SetInfo(customer.Template, customer.Template.GetProperty("Definition.Orders"));
            // Binding, instance and mode are set as AddVariable sets them, but in DeltaValue mode
            // and with settings taken from the dialog.
            variable.SetValue("Configuration.Bind", bind);
            variable.SetValue("Configuration.Instance", new ReferenceBrixDataCollection { customer.Id });
            variable.SetValue("Configuration.Mode", VariableMode.DeltaValue.ToString());
            // The orders (4, then 8) vary by the dialog's spread, +/- 200 %, and are kept within 3 to 8.5.
            using (var dialog = new global::AnalysisDocView.Editors.RandomValueSeriesDlg(customer.Template.GetProperty("Definition.Orders"), null))
            {
                // The dialog's controls are private fields read by name, so the test sets them as
                // a user would.
                System.Windows.Forms.Control[] controls = { (System.Windows.Forms.Control)Workbench.Field(dialog, "chkUse2"), (System.Windows.Forms.Control)Workbench.Field(dialog, "numLowerY"), (System.Windows.Forms.Control)Workbench.Field(dialog, "numUpperY") };
                ((System.Windows.Forms.CheckBox)controls[0]).Checked = true;
                ((System.Windows.Forms.NumericUpDown)controls[1]).Value = 3;
                ((System.Windows.Forms.NumericUpDown)controls[2]).Value = 8.5m;
                ((DevComponents.DotNetBar.Controls.Slider)Workbench.Field(dialog, "slideSigmaY")).Value = 200;
                // The settings are read through the IVariableSettingDlg interface's Value property
                // while the dialog is still open, before the using block disposes it.
                variable.SetValue("Configuration.Var", dialog.GetType().GetInterface("IVariableSettingDlg").GetProperty("Value").GetValue(dialog));
            }
            // Publication 1 of the customer, with one list of orders per case.
            List<List<double>> orders = Run(analysis, AddSubscription(analysis, customer, 1))[0];

            // Eight iterations, eight cases.
            Assert.Equal(8, orders.Count);
            // Every step of every case stays within the lower and upper limits set in the dialog.
            Assert.All(orders.SelectMany(r => r), v => Assert.InRange(v, 3, 8.5));
            Assert.True(orders.Select(r => r[0]).Distinct().Count() > 1, "every case drew the same orders");
            // A 10 % spread would take the 4 down to 3 about once in 160 cases, 200 % in about every other.
            Assert.True(orders.Count(r => r.Contains(3)) > 1, "the spread set in the dialog was not drawn");
        }

        [Fact]
        public void TheNumberSettingsDialogKeepsASpreadSetAsAPercentOfTheValue()
        {
            IBrix warehouse;
            // Only the warehouse template is needed here, for the property the dialog edits.
            NewAnalysis(MonteCarlo, out warehouse);
            // Stored settings with a sigma of 20 given as a percent. The dialog is built from them
            // and must hand back the same values.
            MetaValueSet stored = new MetaValueSet(RenvoDor.Properties.PropertyType.Double);
            stored[MetaValueSetKeys.Mode] = VariableMode.DeltaValue;
            stored[MetaValueSetKeys.First] = 1.0;
            stored[MetaValueSetKeys.Last] = 5.0;
            stored[MetaValueSetKeys.Sigma] = 20;
            stored[MetaValueSetKeys.SigmaAsPct] = true;
            stored[MetaValueSetKeys.RandomizeUnits] = false;
            stored[MetaValueSetKeys.Distribution] = RenvoDor.Properties.DistributionTypes.Normal;
            using (var dialog = new global::AnalysisDocView.Editors.RandomScalarEditDlg(warehouse.Template.GetProperty("Definition.SafetyStockCoverage"), VariableMode.DeltaValue, stored))
            {
                MetaValueSet edited = (MetaValueSet)dialog.GetType().GetInterface("IVariableSettingDlg").GetProperty("Value").GetValue(dialog);
                // Sigma and its percent flag must survive the dialog unchanged, with the sigma
                // still an int.
                Assert.Equal(true, edited[MetaValueSetKeys.SigmaAsPct]);
                Assert.Equal(20, edited[MetaValueSetKeys.Sigma]);
            }
        }

        [Fact]
        public void ANumberVariablesDeltaAsTheSettingsDialogStoresItDrawsAroundItsValue()
        {
            // The dialog stores the delta as an int for every property type.
            MetaValueSet settings = new MetaValueSet(RenvoDor.Properties.PropertyType.Int);
            // A delta of 3 around the base value 20, drawn from a discrete uniform distribution.
            settings[MetaValueSetKeys.Mode] = VariableMode.DeltaValue;
            settings[MetaValueSetKeys.First] = 0;
            settings[MetaValueSetKeys.Last] = 100;
            settings[MetaValueSetKeys.Sigma] = 3;
            settings[MetaValueSetKeys.SigmaAsPct] = false;
            settings[MetaValueSetKeys.RandomizeUnits] = false;
            settings[MetaValueSetKeys.Distribution] = RenvoDor.Properties.DistributionTypes.DiscreteUniform;
            // One generator serves all the draws of this test.
            var rng = new DranoNo.Simulation.Random.MT19937Generator();
            // Each ValueSet pairs the settings with the base value 20.
            int[] drawn = Enumerable.Range(0, 50).Select(i => (int)ValueGenerator.GetRandomValue(new ValueSet(settings, 20), rng)).ToArray();
            // 20 ± 3 gives the range 17 to 23.
            Assert.All(drawn, v => Assert.InRange(v, 17, 23));
            Assert.True(drawn.Distinct().Count() > 1);

            // A normal delta not set as a percent is a sigma of 3 around 20, not 3 % of 20.
            settings[MetaValueSetKeys.Distribution] = RenvoDor.Properties.DistributionTypes.Normal;
            drawn = Enumerable.Range(0, 50).Select(i => (int)ValueGenerator.GetRandomValue(new ValueSet(settings, 20), rng)).ToArray();
            // With a sigma of 3, roughly a quarter of the draws land more than 3 from 20 after
            // truncation to int. All 50 staying inside would mean the sigma was read as 3 % of 20.
            Assert.Contains(drawn, v => Math.Abs(v - 20) > 3);
            // The same settings copied to a Double set, with the sigma still an int, check the
            // double path as well.
            MetaValueSet doubles = new MetaValueSet(RenvoDor.Properties.PropertyType.Double);
            foreach (var key in settings.Properties)
                doubles[key.Key] = key.Value;
            // First and Last are set again as doubles to fit the Double property type.
            doubles[MetaValueSetKeys.First] = 0.0;
            doubles[MetaValueSetKeys.Last] = 100.0;
            double[] drawnDoubles = Enumerable.Range(0, 50).Select(i => (double)ValueGenerator.GetRandomValue(new ValueSet(doubles, 20.0), rng)).ToArray();
            Assert.Contains(drawnDoubles, v => Math.Abs(v - 20) > 3);
        }

        [Fact]
        public void TheStdDevFunctionsOfEqualValuesAreZero()
        {
            // 0.1 three times: the mean of the squares rounds just below the square of the mean.
            var stddev = (Functions.FnStddev<Functions.Real>)Functions.FunctionsRegistry.Create("StdDev", new[] { typeof(Functions.Real) });
            // The sequential variant takes its values one at a time through Process, where
            // FnStddev takes them through Add.
            var sequential = (Functions.FnStddevSequential<Functions.Real>)Functions.FunctionsRegistry.Create("StddevSequential", new[] { typeof(Functions.Real) });
            for (int i = 0; i < 3; i++)
            {
                // Each value is a lambda returning 0.1, read when the function computes its
                // result.
                var value = new Functions.FnValue<Functions.Real> { Value = () => new Functions.Real(0.1) };
                stddev.Add(value);
                sequential.Process(value);
            }
            // The result must be exactly zero: not small, and not NaN from the root of a negative
            // number.
            Assert.Equal(0.0, stddev.Get().Value);
            Assert.Equal(0.0, sequential.Get().Value);
        }

        [Fact]
        public void ACalendarSeriesContinuousRangeDrawsItsValuesAcrossTheRange()
        {
            // Only the second (value) part of the series is randomised, within 10 to 20, by a
            // normal distribution with sigma 10.
            MetaValueSet settings = new MetaValueSet(RenvoDor.Properties.PropertyType.CalendarSeries);
            settings[MetaValueSetKeys.Mode] = VariableMode.ContinuousRange;
            settings[MetaValueSetKeys.Randomize2] = true;
            settings[MetaValueSetKeys.First2] = 10.0;
            settings[MetaValueSetKeys.Last2] = 20.0;
            settings[MetaValueSetKeys.Distribution2] = RenvoDor.Properties.DistributionTypes.Normal;
            settings[MetaValueSetKeys.Sigma2] = 10;
            CalendarSeriesDataCollection series = new CalendarSeriesDataCollection();
            // Twenty consecutive days, each holding 15.
            for (int day = 1; day <= 20; day++)
                series.Add(new DateDoublePair(new DateTime(2024, 1, day), 15));
            var drawn = (CalendarSeriesDataCollection)ValueGenerator.GetRandomValue(new ValueSet(settings, series), new DranoNo.Simulation.Random.MT19937Generator());
            // The dates are kept in order; only the values are drawn.
            Assert.Equal(series.Select(p => p.First), drawn.Select(p => p.First));
            Assert.All(drawn, p => Assert.InRange(p.Second, 10, 20));
            // At least one value strictly inside the range shows the draws were not all clamped to
            // its ends.
            Assert.Contains(drawn, p => p.Second > 10 && p.Second < 20);
        }

        [Fact]
        public void AValueSetOfAReferenceListPropertyHoldsItsBrix()
        {
            IBrix warehouse;
            DranoNoAnalysisDoc analysis = NewAnalysis(MonteCarlo, out warehouse);
            IBrix variable = App.BrixManager.GetBrixTemplate(VariableBrixTemplate.ReferenceTemplateId).CreateBrix(analysis, null);
            // The bound-instances property holds the warehouse. The value set created for that
            // property must return it as its reference value.
            variable.SetValue(VariableBrixTemplate.BoundInstancesKey, new ReferenceBrixDataCollection { warehouse.Id });
            MetaValueSet settings = new MetaValueSet(RenvoDor.Properties.PropertyType.ReferenceBrixVector);
            // Constant mode, so the reference value is the property's own value and nothing is
            // drawn.
            settings[MetaValueSetKeys.Mode] = VariableMode.Constant;
            IValueSet set = settings.CreateValueSet(variable.GetProperty(VariableBrixTemplate.BoundInstancesKey), variable);
            Assert.Equal(new[] { warehouse.Id }, (ReferenceBrixDataCollection)set.ReferenceValue);
        }

        /// <summary>
        /// Creates a variable brix and adds it, failing the test if the analysis rejects it. It
        /// binds the brix to the target template's property and one instance, then stores Double
        /// settings in the given mode.
        /// </summary>
        private static void AddVariable(DranoNoAnalysisDoc analysis, IBrix target, string property, VariableMode mode, double first, double last, double? step)
        {
            IBrix variable = App.BrixManager.GetBrixTemplate(VariableBrixTemplate.ReferenceTemplateId).CreateBrix(analysis, null);
            Assert.True(analysis.AddBrix(null, variable));
            BoundPropertyInfo bind = new BoundPropertyInfo();
            bind.SetInfo(target.Template, target.Template.GetProperty(property));
            variable.SetValue("Configuration.Bind", bind);
            variable.SetValue("Configuration.Instance", new ReferenceBrixDataCollection { target.Id });
            variable.SetValue("Configuration.Mode", mode.ToString());
            MetaValueSet settings = new MetaValueSet(RenvoDor.Properties.PropertyType.Double);
            settings[MetaValueSetKeys.Mode] = mode;
            settings[MetaValueSetKeys.First] = first;
            settings[MetaValueSetKeys.Last] = last;
            // Step is stored only for discrete ranges. Continuous ones pass null.
            if (step.HasValue)
                settings[MetaValueSetKeys.Step] = step.Value;
            variable.SetValue("Configuration.Var", settings);
        }

        /// <summary>
        /// Creates a subscription brix bound to one publication of the target's template, limited
        /// to that one instance.
        /// </summary>
        private static ISubscriptionBrix AddSubscription(DranoNoAnalysisDoc analysis, IBrix target, int publication)
        {
            IBrix subscription = App.BrixManager.GetBrixTemplate(SubscriptionBrixTemplate.ReferenceTemplateId).CreateBrix(analysis, null);
            Assert.True(analysis.AddBrix(null, subscription));
            subscription.SetValue("Configuration.Bind", new BoundResultInfo(target.Template, publication));
            subscription.SetValue("Configuration.Instance", new ReferenceBrixDataCollection { target.Id });
            return (ISubscriptionBrix)subscription;
        }

        /// <summary>
        /// Runs the analysis; the values that each subscription brix recorded, per case (solution)
        /// by time step, as they stand once the cases have run and before their statistics replace them.
        /// </summary>
        private static List<List<double>>[] Run(DranoNoAnalysisDoc analysis, params ISubscriptionBrix[] subscriptions)
        {
            // recorded[i] keeps the last copy taken while subscription i still had a Results
            // table.
            DataSet[] recorded = new DataSet[subscriptions.Length];
            // Each progress event copies the data again, so the final copy is the one made after
            // the last case ran. Copy is needed because the live DataSet is changed afterwards.
            ProcessProgressedDelegate progressed = (p, d, pct) =>
            {
                for (int i = 0; i < subscriptions.Length; i++)
                    if (subscriptions[i].SubscriptionData.Tables["Results"] != null)
                        recorded[i] = subscriptions[i].SubscriptionData.Copy();
            };
            IProcessManager processes = App.ProcessManager;
            processes.ProcessProgressed += progressed;
            try
            {
                // The run finishes before App.Run returns, so recorded is complete on return.
                App.Run(analysis);
            }
            finally
            {
                // Detached in finally, so a failed run does not leave a handler on the process
                // manager that all tests share.
                processes.ProcessProgressed -= progressed;
            }
            // Rows are grouped by Key, one group per case, and ordered by Time. Values are
            // converted to double whatever type they were stored as.
            return recorded.Select(data => data.Tables["Results"].Rows.Cast<DataRow>().GroupBy(r => (int)r["Key"])
                .Select(g => g.OrderBy(r => (double)r["Time"]).Select(r => Convert.ToDouble(r["Values"])).ToList()).ToList()).ToArray();
        }

    }
}
