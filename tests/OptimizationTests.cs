/*
 * Tests optimisation solvers on a BeerGame warehouse. Each test builds an optimisation document
 * with AnalysisTests.NewAnalysis and adds brix from the add-ins' templates with Add. Those brix
 * are a variable on the warehouse's coverage, an evaluator scoring a warehouse publication,
 * populations or a swarm, and a solver that refers to the others by Id. Run seeds the optimisation
 * library's static random generators by reflection, runs the document through the shared process
 * manager and fails on any error message it raised. The checks read back fitness per generation,
 * saved populations and best solutions, sometimes after a save and reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Analysis.Value;
using DranoNo.Platform;
using DranoNo.Simulation.Random;
using OptimizationDocView.Views;
using RenvoDor.Model;
using RenvoDor.Properties.Value;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>
    /// Optimisations (005, 006) of a small BeerGame chain, built from the add-ins' own templates and
    /// run by the process manager as the Simulation Control runs them. The solvers look for the
    /// safety stock coverage (0.5 to 5 weeks) that keeps the warehouse's average inventory lowest:
    /// the lowest coverage, which a random first generation does not hold.
    /// </summary>
    public class OptimizationTests
    {
        /// <summary>
        /// Shares AnalysisTests' application, so these documents use the same brix manager,
        /// document manager and process manager.
        /// </summary>
        private static readonly TestApp App = AnalysisTests.App;

        /// <summary>
        /// Internal so other test classes can create optimisation documents from the same template.
        /// </summary>
        internal static readonly Guid Optimization = new Guid("6a0b5d1e-9c43-4f2a-8e76-0d3b2f1c9a47");
        private static readonly Guid DefinitionView = new Guid("91F494C5-87B0-40de-B99C-29B74B0A8587");
        private const string Coverage = "Definition.SafetyStockCoverage";
        /// <summary>
        /// Bounds of the coverage variable; the gene and particle checks use them too.
        /// </summary>
        private const double Lower = 0.5, Upper = 5;
        /// <summary>
        /// Generations is set on each document, so fitness lists hold Generations + 1 entries (0 to
        /// 8). Size is the population size. SupplierHappiness is passed to AddEvaluator as the
        /// publication in place of the default 1.
        /// </summary>
        private const int Generations = 8, Size = 6, SupplierHappiness = 101;

        // brix templates of 006
        private static readonly Guid SimpleGA = new Guid("E80A5E65-9678-46f1-8FA4-D272CC4206AD");
        private static readonly Guid Population = new Guid("153C668E-D70B-4233-AAD7-50DDE46D84E0");
        private static readonly Guid RandomInit = new Guid("677F1031-0873-41ce-9414-CDFFB46DA43E");
        private static readonly Guid Breeder = new Guid("5DDF2683-9A94-4de5-9F7C-30EBF0020079");
        private static readonly Guid Tournament = new Guid("3C5F1594-9CF9-4d6e-A409-4B3575C3251C");
        private static readonly Guid NonUniform = new Guid("C6B3B37A-F9FD-4ffe-BA7D-A0F0501F68F7");
        private static readonly Guid SinglePoint = new Guid("B5B87434-CB1E-4c70-9924-861C0862C1A7");
        internal static readonly Guid SimEval = new Guid("6CC09F9D-34ED-434d-BB4B-BA7FEF6EA9DF");
        private static readonly Guid Scorer = new Guid("4EAEF8E1-A237-46ae-97D2-36F8F6B7F6D7");
        private static readonly Guid MultiPopulation = new Guid("A9BE0C2F-15A8-442f-BAD7-6FA5079E8BC5");
        private static readonly Guid RingMigrator = new Guid("C2E5A7D4-3B19-4F6E-9A08-5D7C1B2E4F63");
        private static readonly Guid BeerEval = new Guid("3E2568B5-A147-480d-BC53-4F0D399DA19D");
        private static readonly Guid PSOSolver = new Guid("3390ECF9-9D0F-4a8a-8668-59BF9E96D1CB");
        private static readonly Guid Swarm = new Guid("53E1C90C-F4C2-4169-A7B8-E15BA940777B");
        private static readonly Guid PSOVariable = new Guid("6D1B902D-A423-4849-8B65-2376D4C0A89A");

        [Fact]
        public void ASimpleGAKeepsItsBestSoFarAndImprovesOnItsFirstGeneration()
        {
            IBrix warehouse;
            OptimizationDoc opt = NewOptimization(out warehouse);
            // the Definition view's palette offers each brix an optimisation is made of, with "Optimize BeerGame"
            Assert.Equal(34, App.BrixManager.Palettes(opt, DefinitionView, true).Single().Entries.Count);
            IBrix var = AddVariable(opt, warehouse);
            // Evaluator and population are added before the solver, so their Ids exist when the
            // solver's references are set.
            Add(opt, SimpleGA, ("Definition.Eval", AddEvaluator(opt, warehouse).Id), ("Definition.Population", AddPopulation(opt, var).Id));

            Run(opt, 2);

            IList<FitnessInformation> fitness = opt.GetFitnessInformation(0);
            // Generation numbers run 0 through 8 with none missing or repeated, the initial
            // population being generation 0.
            Assert.Equal(Enumerable.Range(0, Generations + 1).Select(g => (double)g), fitness.Select(f => f.Generation));
            AssertImproves(opt);
        }

        [Fact]
        public void TheSolutionsViewChartsEachGenerationOnceAndTheSavedResultsApplyTheBestSolutionToTheModel()
        {
            IBrix warehouse;
            OptimizationDoc opt = NewOptimization(out warehouse);
            Add(opt, SimpleGA, ("Definition.Eval", AddEvaluator(opt, warehouse).Id), ("Definition.Population", AddPopulation(opt, AddVariable(opt, warehouse)).Id));
            Run(opt, 2);

            // the view follows a run's progress, and charts mean, best, worst and spread once per generation
            StatsView view = new StatsView();
            view.Document = opt;
            view.Refresh();
            // A progress report after Refresh must not add a second set of points; each series
            // still holds x values 0 to 8 once.
            view.ProcessProgressed(Guid.Empty, opt.Id, 50);
            Chart chart = view.Controls.OfType<Chart>().Single();
            Assert.All(chart.Series, series => Assert.Equal(Enumerable.Range(0, Generations + 1).Select(g => (double)g), series.Points.Select(p => p.XValue)));
            // The Best series plots exactly the stored best fitness of each generation, in order.
            Assert.Equal(opt.GetFitnessInformation(0).Select(f => f.BestFitness), chart.Series.Single(x => x.Name == "Best").Points.Select(p => p.YValues[0]));

            string path = Path.Combine(TestData.NewFolder(), "optimisation.opt");
            App.DocManager.SaveDocumentAs(opt, path);
            App.DocManager.ReleaseDocument(opt);
            // The document is saved and released before the path is loaded; mean fitness and best
            // solution must match the run's.
            OptimizationDoc reopened = (OptimizationDoc)App.DocManager.LoadDocument(path);
            Assert.Equal(opt.GetFitnessInformation(0).Select(f => f.MeanFitness), reopened.GetFitnessInformation(0).Select(f => f.MeanFitness));
            IOptSolution best = reopened.GetBestSolution(Generations, 0);
            Assert.Equal(opt.GetBestSolution(Generations, 0).Values, best.Values);

            // With one variable the dialog lists one row: the warehouse's name and the best value
            // as text.
            using (SolutionViewDlg dlg = new SolutionViewDlg(best, reopened.Decoder, reopened.Variables, reopened.ReferenceDocument))
            {
                ListViewItem row = ((ListView)Workbench.Field(dlg, "listView1")).Items.Cast<ListViewItem>().Single();
                Assert.Equal(new[] { warehouse.Name, best.Values[0].ToString() }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text));
                Workbench.Click(Workbench.Field(dlg, "btnApply"));
            }
            // Apply writes the best value into the warehouse's coverage, which is stored as a
            // NumberUnit<double>.
            Assert.Equal((double)best.Values[0], ((NumberUnit<double>)warehouse.GetValue(Coverage)).Value);
        }

        [Theory]
        [InlineData("C88B3685-7A08-4b76-ABAD-6C882562CCD1", "C6B3B37A-F9FD-4ffe-BA7D-A0F0501F68F7", 0.5, "3C5F1594-9CF9-4d6e-A409-4B3575C3251C")] // two-point, non-uniform, tournament
        [InlineData("05C52B10-496B-471b-B6D7-C6771E03C883", "C6B3B37A-F9FD-4ffe-BA7D-A0F0501F68F7", 0.0, "A7F1E132-3C4D-42e1-AC56-6087C0DEFA1C")] // arithmetical (no mutation), multi-metric tournament
        [InlineData("4D0D02BE-B2A8-43ee-BD6B-3DAAB1F909B4", "9B3DE01B-8C6A-45f3-AF0F-3522440127D8", 0.5, "3C5F1594-9CF9-4d6e-A409-4B3575C3251C")] // uniform, distribution
        public void TheBreedingOperatorsKeepTheGenesInTheirBoundsAndAnOddElitistPopulationItsSize(string recombinator, string mutator, double mutation, string selector)
        {
            IBrix warehouse;
            OptimizationDoc opt = NewOptimization(out warehouse);
            // SavePop is turned on here because the checks below read every generation's
            // population through GetPopulation.
            opt.SetValue("Definition.SavePop", true);
            IBrix breeder = Add(opt, Breeder, ("Definition.Selector", Add(opt, new Guid(selector)).Id),
                ("Definition.Mutator", Add(opt, new Guid(mutator), ("Mutator.ProbMutation", mutation)).Id), ("Definition.Recombinator", Add(opt, new Guid(recombinator)).Id));
            // MaxSize is Size - 1 = 5, an odd size, which together with Elitist on the solver is
            // kept through every generation.
            IBrix pop = Add(opt, Population, ("Properties.MaxSize", Size - 1), ("Definition.Var", new ReferenceBrixDataCollection { AddVariable(opt, warehouse).Id }),
                ("Definition.Init", Add(opt, RandomInit).Id), ("Definition.Breeder", breeder.Id));
            Add(opt, SimpleGA, ("Definition.Eval", AddEvaluator(opt, warehouse).Id), ("Definition.Population", pop.Id), ("Definition.Elitist", true));

            Run(opt, 4);

            // Each solution has one gene, the coverage; all generations are flattened into one
            // array of doubles per generation.
            double[][] genes = Enumerable.Range(0, Generations + 1).Select(g => opt.GetPopulation(g, 0).Solutions.Select(x => Convert.ToDouble(x.Values.Single())).ToArray()).ToArray();
            Assert.All(genes, generation => Assert.Equal(Size - 1, generation.Length));
            Assert.All(genes.SelectMany(g => g), v => Assert.InRange(v, Lower, Upper));
            // Some value in generations 1 to 8 must be absent from generation 0; for the
            // arithmetical case, with mutation 0.0, only recombination can supply it.
            Assert.True(genes.Skip(1).SelectMany(g => g).Except(genes[0]).Any(), "breeding made no new values");
        }

        [Fact]
        public void TheDistributionMutatorGivesAnIntegerGeneAWholeNumberInItsBounds()
        {
            // An integer gene from 1 to 9 in steps of 1, starting at 5; ProbMutation 1.0 forces
            // the mutation to happen.
            MetaValueSet settings = new MetaValueSet(RenvoDor.Properties.PropertyType.Int);
            settings[MetaValueSetKeys.Mode] = VariableMode.DiscreteRange;
            settings[MetaValueSetKeys.First] = 1;
            settings[MetaValueSetKeys.Last] = 9;
            settings[MetaValueSetKeys.Step] = 1;
            SolutionSpace space = new SolutionSpace(Guid.Empty);
            space.ValueSets.Add(new DranoNo.Analysis.Optimization.EA.Gene(settings, 5));
            DranoNo.Analysis.Optimization.EA.Individual solution = new DranoNo.Analysis.Optimization.EA.Individual(0, 1);
            solution.Values.Add(5);

            new DranoNo.Analysis.Optimization.EA.DistributionMutator { ProbMutation = 1.0 }.Mutate(solution, space);

            // The mutated value must stay an int, not become a double, and stay between 1 and 9.
            Assert.InRange(Assert.IsType<int>(solution.Values.Single()), 1, 9);
        }

        [Fact]
        public void AMultiPopulationGABreedsItsIslandsAndImprovesOverAll()
        {
            IBrix warehouse;
            OptimizationDoc opt = NewOptimization(out warehouse);
            opt.SetValue("Definition.SavePop", true);
            IBrix var = AddVariable(opt, warehouse);
            // Two islands share one variable and evaluator; a ring migrator moves solutions
            // between them.
            Add(opt, MultiPopulation, ("Definition.Eval", AddEvaluator(opt, warehouse).Id), ("Definition.Migrator", Add(opt, RingMigrator).Id),
                ("Definition.Populations", new ReferenceBrixDataCollection { AddPopulation(opt, var).Id, AddPopulation(opt, var).Id }));

            Run(opt, 3);

            AssertImproves(opt);
            for (int g = 0; g <= Generations; g++)
                Assert.All(new[] { 0, 1 }, i => Assert.Equal(Size, opt.GetPopulation(g, i).CurrentSize));
        }

        [Theory]
        [InlineData("EF515D84-AC05-4ebf-8ABD-5E9049A70612", "4CBB9D4C-805E-4ff9-A0C0-7A4368267E5D")] // classical, star
        [InlineData("B39B8B77-75B8-464f-A6E8-625094869238", "51E4AA10-A91D-4e18-ACBB-163F87540AFB")] // constriction factor, ring
        [InlineData("DE91CD75-99A4-495b-B8FA-4958164D901E", "1A8605AF-3F64-4f92-9589-7A5EF51C06C7")] // FIPS (global topology only), global
        [InlineData("7E21660D-D515-465e-AB93-AF595F1B4EFE", "EDC95D98-34B8-43de-9DCE-6783E86F4413")] // ARPSO, square
        public void APSOSolverKeepsItsBestSoFarAndItsParticlesInTheirBoundsAndSavesItsSwarms(string mover, string topology)
        {
            IBrix warehouse;
            OptimizationDoc opt = NewOptimization(out warehouse);
            opt.SetValue("Definition.SavePop", true);
            // Swarms take a variable from the PSO template rather than the default reference
            // template.
            IBrix var = AddVariable(opt, warehouse, PSOVariable);
            IBrix eval = AddEvaluator(opt, warehouse);
            // Swarm and PSO solver properties use the "Def." prefix where the GA brix use
            // "Definition.".
            IBrix swarm = Add(opt, Swarm, ("Properties.MaxSize", Size), ("Def.Var", new ReferenceBrixDataCollection { var.Id }),
                ("Def.Init", Add(opt, RandomInit).Id), ("Def.Mover", Add(opt, new Guid(mover)).Id), ("Def.Topology", Add(opt, new Guid(topology)).Id));
            Add(opt, PSOSolver, ("Def.Eval", eval.Id), ("Def.Swarm", swarm.Id));

            Run(opt, 2);

            AssertImproves(opt);
            for (int g = 0; g <= Generations; g++)
            {
                IOptSolutionGroup particles = opt.GetPopulation(g, 0);
                Assert.Equal(Size, particles.CurrentSize);
                // Every particle's position stays within 0.5 to 5 in every generation.
                Assert.All(particles.Solutions, p => Assert.InRange((double)p.Values[0], Lower, Upper));
            }
            string path = Path.Combine(TestData.NewFolder(), "swarm.opt");
            App.DocManager.SaveDocumentAs(opt, path);
            App.DocManager.ReleaseDocument(opt);
            // Reloading from the file still gives the last generation's full swarm of 6 particles.
            Assert.Equal(Size, ((OptimizationDoc)App.DocManager.LoadDocument(path)).GetPopulation(Generations, 0).CurrentSize);
        }

        [Fact]
        public void TheBeerGameEvaluatorScoresBySummingTheFacilitiesHappiness()
        {
            // the same first generation, scored by "Optimize BeerGame" and by a scorer averaging the same publication
            double[][] scores = new double[2][];
            // Both runs use seed 2 and one generation, so they score the same initial solutions.
            for (int run = 0; run < 2; run++)
            {
                IBrix warehouse;
                OptimizationDoc opt = NewOptimization(out warehouse);
                opt.SetValue("Definition.Generations", 1);
                opt.SetValue("Definition.SavePop", true);
                IBrix eval = run == 0
                    ? Add(opt, BeerEval, ("Definition.Facilities", new ReferenceBrixDataCollection { warehouse.Id }), ("Definition.Mode", "SupplierHappiness"))
                    : AddEvaluator(opt, warehouse, SupplierHappiness);
                Add(opt, SimpleGA, ("Definition.Eval", eval.Id), ("Definition.Population", AddPopulation(opt, AddVariable(opt, warehouse)).Id));
                Run(opt, 2);
                // The first generation's single metric per solution is taken for comparison.
                scores[run] = opt.GetPopulation(0, 0).Solutions.Select(x => x.Metrics.Single()).ToArray();
            }
            // If BeerEval sums per step and the scorer averages, their ratio is the step count;
            // for example a sum of 4.0 against an average of 0.4 gives 10.
            double steps = scores[0][0] / scores[1][0];
            Assert.True(steps >= 10, "not a sum over the run: " + steps);
            // Each sum minus its average times that count must be 0 to 6 decimals, so one constant
            // factor links every pair.
            Assert.All(scores[0].Zip(scores[1], (sum, avg) => sum - avg * steps), d => Assert.Equal(0, d, 6));
            // Alike scores would make the ratio check pass trivially, so at least two must differ.
            Assert.True(scores[1].Distinct().Count() > 1, "the solutions scored alike");
        }

        /// <summary>A saved BeerGame chain (warehouse supplying a customer) and a new optimisation document on it.</summary>
        [Fact]
        public void AnEvaluatorWithMonteCarloSettingsOfNoVariablesScoresWithoutThem()
        {
            IBrix warehouse;
            OptimizationDoc opt = NewOptimization(out warehouse);
            IBrix eval = AddEvaluator(opt, warehouse);
            // The Monte Carlo brix, with 3 iterations, is set on the evaluator while no Monte
            // Carlo variables are added.
            eval.SetValue("Definition.MCConstraint", Add(opt, new Guid("3D43AC72-F436-4020-AFD1-AD6D0994FACF"), ("Definition.Iterations", 3)).Id);
            Add(opt, SimpleGA, ("Definition.Eval", eval.Id), ("Definition.Population", AddPopulation(opt, AddVariable(opt, warehouse)).Id));

            Run(opt, 2);

            AssertImproves(opt);
        }

        private static OptimizationDoc NewOptimization(out IBrix warehouse)
        {
            // NewAnalysis supplies the saved chain and passes back its warehouse brix.
            OptimizationDoc opt = (OptimizationDoc)AnalysisTests.NewAnalysis(Optimization, out warehouse);
            opt.SetValue("Definition.Generations", Generations);
            return opt;
        }

        /// <summary>A brix of the template in the optimisation, with the property values given.</summary>
        private static IBrix Add(OptimizationDoc opt, Guid template, params (string key, object value)[] values)
        {
            // The brix is created from its template and must be accepted by AddBrix before any
            // values are set.
            IBrix brix = App.BrixManager.GetBrixTemplate(template).CreateBrix(opt, null);
            Assert.True(opt.AddBrix(null, brix));
            foreach (var (key, value) in values)
                brix.SetValue(key, value);
            return brix;
        }

        /// <summary>A variable on the warehouse's safety stock coverage, from Lower to Upper.</summary>
        private static IBrix AddVariable(OptimizationDoc opt, IBrix warehouse, Guid? template = null)
        {
            BoundPropertyInfo bind = new BoundPropertyInfo();
            // The binding names the coverage property on the warehouse's template;
            // Configuration.Instance then picks the warehouse itself.
            bind.SetInfo(warehouse.Template, warehouse.Template.GetProperty(Coverage));
            MetaValueSet settings = new MetaValueSet(RenvoDor.Properties.PropertyType.Double);
            settings[MetaValueSetKeys.Mode] = VariableMode.ContinuousRange;
            settings[MetaValueSetKeys.First] = Lower;
            settings[MetaValueSetKeys.Last] = Upper;
            // A continuous range from Lower to Upper with 3 decimals; the mode is also stored as
            // text under Configuration.Mode.
            settings[MetaValueSetKeys.Decimals] = 3;
            return Add(opt, template ?? VariableBrixTemplate.ReferenceTemplateId, ("Configuration.Bind", bind),
                ("Configuration.Instance", new ReferenceBrixDataCollection { warehouse.Id }),
                ("Configuration.Mode", VariableMode.ContinuousRange.ToString()), ("Configuration.Var", settings));
        }

        /// <summary>A simulation evaluator scoring the warehouse's average inventory (or other publication).</summary>
        private static IBrix AddEvaluator(OptimizationDoc opt, IBrix warehouse, int publication = 1)
        {
            // Scores the warehouse's chosen publication with Average mode; the simulation
            // evaluator then refers to this scorer.
            IBrix scorer = Add(opt, Scorer, ("Configuration.Bind", new BoundResultInfo(warehouse.Template, publication)),
                ("Configuration.Instance", new ReferenceBrixDataCollection { warehouse.Id }), ("Configuration.Mode", "Average"));
            return Add(opt, SimEval, ("Definition.Solver", scorer.Id));
        }

        /// <summary>Runs the optimisation with the solvers' random numbers drawn from the seed.</summary>
        private static void Run(OptimizationDoc opt, int seed)
        {
            // The library keeps its Mersenne Twister and normal distribution in private static
            // fields; both are replaced so that a run depends only on the seed.
            Type lib = typeof(OptimizationDoc).Assembly.GetType("DranoNo.Analysis.Optimization.OptiLib");
            MT19937Generator mt = new MT19937Generator(seed);
            lib.GetField("mt", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, mt);
            // The normal distribution draws from the same seeded generator, so Gaussian steps are
            // repeatable as well.
            lib.GetField("gaussian", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new NormalDistribution(0.0, 1.0, mt));
            List<string> errors = new List<string>();
            // Only messages of type Error are collected, as title and description.
            ProcessMessageDelegate logged = (p, m) => { if (m.Type == MessageTypes.Error) errors.Add(m.Title + ": " + m.Description); };
            IProcessManager processes = App.ProcessManager;
            processes.MessageRaised += logged;
            try
            {
                App.Run(opt);
            }
            finally
            {
                // The handler is removed even when the run throws, since the process manager is
                // shared by later tests.
                processes.MessageRaised -= logged;
            }
            // The collected errors become the failure message.
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        /// <summary>A population bred by tournament selection, single-point crossover and non-uniform mutation.</summary>
        private static IBrix AddPopulation(OptimizationDoc opt, IBrix var)
        {
            // Mutation probability 0.5; the selector, mutator and recombinator brix are added
            // before the breeder that refers to them.
            IBrix breeder = Add(opt, Breeder, ("Definition.Selector", Add(opt, Tournament).Id),
                ("Definition.Mutator", Add(opt, NonUniform, ("Mutator.ProbMutation", 0.5)).Id), ("Definition.Recombinator", Add(opt, SinglePoint).Id));
            return Add(opt, Population, ("Properties.MaxSize", Size), ("Definition.Var", new ReferenceBrixDataCollection { var.Id }),
                ("Definition.Init", Add(opt, RandomInit).Id), ("Definition.Breeder", breeder.Id));
        }

        /// <summary>The best score found up to each generation never worsens, and ends below the first generation's.</summary>
        private static void AssertImproves(OptimizationDoc opt)
        {
            // The best solution's last metric is taken per generation; lower is better, as the
            // solvers minimise inventory.
            double[] best = Enumerable.Range(0, Generations + 1).Select(g => opt.GetBestSolution(g, 0).Metrics.Last()).ToArray();
            for (int g = 1; g < best.Length; g++)
                Assert.True(best[g] <= best[g - 1], "the best so far worsened at generation " + g);
            // A strict drop is required overall, not just no worsening.
            Assert.True(best.Last() < best[0], "no improvement on the first generation");
        }
    }
}
