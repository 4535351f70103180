/*
 * Runs an island-model genetic algorithm over several populations that share one index across
 * islands, initializers, breeders and buffers. Configure reads one evaluator, the populations that
 * have a breeder, and an optional migrator from the solver definition. Reset builds one combined
 * population for statistics, and Initialize fills each island and clones it into a buffer.
 * Evaluation runs every island through the first evaluator, and breeding swaps each island with
 * its buffer. Statistics and published results come from all islands joined together.
 */
using System.Collections.Generic;
using RenvoDor.Model;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// The multi-population solver that its template creates: each population (island) is bred
    /// by its own breeder into a copy of itself, the migrators move solutions between the islands
    /// before each breeding, and the statistics and best solutions are taken over all islands.
    /// </summary>
    public class IslandGASolver : MultiPopulationSolver
    {
        /// <summary>
        /// Holds one spare group per island at the same index. MakeNewSolutions swaps it with its
        /// island, so each island alternates between two group objects.
        /// </summary>
        private List<IOptSolutionGroup> mBuffers = new List<IOptSolutionGroup>();
        /// <summary>
        /// Holds the solutions of every island for statistics. It stays null until Reset finds at
        /// least one island.
        /// </summary>
        private Population mAll;

        public override void Configure()
        {
            base.Configure();
            IGroupEvaluator eval = World.GetRenvoDorFromId(World.Converter.GetRefBrixId(ReferenceBrix, MultiPopulationSolverTemplate.EvaluatorKey)) as IGroupEvaluator;
            if (eval != null)
                AddEvaluator(eval);
            else
                World.Logger.LogError("Missing Evaluator", "No evaluator was found in the solver definition.", ReferenceBrix);
            foreach (System.Guid id in World.Converter.GetRefBrixDataCollection(ReferenceBrix, MultiPopulationSolverTemplate.PopulationsKey))
            {
                IOptSolutionGroup pop = World.GetRenvoDorFromId(id) as IOptSolutionGroup;
                // Islands, initializers and generators are added only after this check, so
                // skipping a population without a breeder keeps the three lists aligned.
                if (pop == null || pop.Creator == null)
                    continue;
                AddSolutionGroup(pop);
                Initializers.Add(pop.Initializer ?? new RandomInitializer());
                SolutionGenerators.Add(pop.Creator);
            }
            if (SolutionGroups.Count == 0)
                World.Logger.LogError("Missing Population", "No population with a breeder was found in the solver definition.", ReferenceBrix);
            IMigrator migrator = World.GetRenvoDorFromId(World.Converter.GetRefBrixId(ReferenceBrix, MultiPopulationSolverTemplate.MigratorKey)) as IMigrator;
            if (migrator != null)
                AddMigrator(migrator);
        }

        public override bool Reset(bool bStart)
        {
            base.Reset(bStart);
            // Clearing first means a repeated Reset leaves exactly one collector, which
            // CollectStatistics reads as index 0. The prototype comes from the first island.
            StatsCollectors.Clear();
            if (SolutionGroups.Count > 0)
            {
                mAll = new Population();
                mAll.Prototype = GetSolutionGroup(0).Prototype;
                mAll.Solver = this;
                AddStatsCollector(new GroupMetricStatistics(mAll));
            }
            return true;
        }

        public override void Initialize()
        {
            mBuffers.Clear();
            for (int i = 0; i < SolutionGroups.Count; i++)
            {
                // The island is filled before it is cloned, so its buffer starts as a copy of the
                // filled island.
                GetInitializer(i).CreateSolutions(null, GetSolutionGroup(i));
                mBuffers.Add((IOptSolutionGroup)GetSolutionGroup(i).Clone());
            }
        }

        public override void PreEvaluate()
        {
            // Only the first evaluator is used, for every island.
            foreach (IOptSolutionGroup island in SolutionGroups)
                GetEvaluator(0).PreEvaluate(island);
        }

        public override void Evaluate()
        {
            foreach (IOptSolutionGroup island in SolutionGroups)
                GetEvaluator(0).Evaluate(island);
        }

        public override void PostEvaluate()
        {
            foreach (IOptSolutionGroup island in SolutionGroups)
                GetEvaluator(0).PostEvaluate(island);
        }

        public override void CollectStatistics()
        {
            // Nothing is collected once Done is set, or before Reset has created the combined
            // population.
            if (Done || mAll == null)
                return;
            // The combined population is emptied first, so solutions from earlier generations do
            // not pile up.
            mAll.ClearSolutions();
            foreach (IOptSolutionGroup island in SolutionGroups)
                foreach (ISolution solution in island.Solutions)
                    mAll.AddSolution(solution);
            IStatsCollector stats = GetStatsCollector(0);
            stats.CollectStats(mAll);
            PublishResult(OutStatistics, (int)Publications.Statistics, stats.Statistics);
            PublishResult(OutBestSolution, (int)Publications.BestSolution, stats.BestSolutions);
            PublishResult(OutPopulation, (int)Publications.Population, SolutionGroups);
        }

        public override void Migrate()
        {
            foreach (IMigrator migrator in Migrators)
                migrator.Migrate(SolutionGroups);
        }

        /// <summary>Each island breeds into its copy, which then takes its place.</summary>
        public override void MakeNewSolutions()
        {
            for (int i = 0; i < SolutionGroups.Count; i++)
            {
                // The breeder reads island i and writes into buffer i. The swap then makes the
                // buffer the island, and the old parents become the next buffer. With island A and
                // buffer B, afterwards the island is B and the buffer is A.
                GetSolutionGenerator(i).CreateSolutions(GetSolutionGroup(i), mBuffers[i]);
                IOptSolutionGroup parents = GetSolutionGroup(i);
                SolutionGroups[i] = mBuffers[i];
                mBuffers[i] = parents;
            }
        }

        /// <summary>The template offers no elitism: the islands keep no elites.</summary>
        public override void ProcessElites()
        {
        }

        /// <summary>
        /// Solutions must be a List&lt;ISolution&gt;, or the cast throws InvalidCastException.
        /// </summary>
        public override void SortFitness(IOptSolutionGroup pop)
        {
            ((List<ISolution>)pop.Solutions).Sort(new FitnessComparator());
        }
    }
}
