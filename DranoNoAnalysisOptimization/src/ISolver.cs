/*
 * An agent that owns five indexed lists: solution groups, evaluators, statistics collectors,
 * initializers and solution generators. Each list has add, get by index and remove by index, and
 * is also exposed as a read-only property. Initializers and solution generators share the
 * ISolutionCreator type. Besides a settable done flag, it declares the steps Initialize,
 * MakeNewSolutions, PreEvaluate, Evaluate, PostEvaluate and CollectStatistics, whose calling order
 * is left to implementations and callers.
 */
using System.Collections.Generic;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    public interface ISolver : IAgent, IRenvoDor
    {
        void AddSolutionGroup(IOptSolutionGroup solutions);

        IOptSolutionGroup GetSolutionGroup(int index);
        
        void RemoveSolutionGroup(int index);

        IList<IOptSolutionGroup> SolutionGroups { get; }

        void AddEvaluator(IGroupEvaluator evaluator);

        IGroupEvaluator GetEvaluator(int index);
        
        void RemoveEvaluator(int index);

        IList<IGroupEvaluator> Evaluators{ get; }

        void AddStatsCollector(IStatsCollector stats);

        IStatsCollector GetStatsCollector(int index);
        
        void RemoveStatsCollector(int index);

        IList<IStatsCollector> StatsCollectors { get; }

        void AddInitializer(ISolutionCreator initializer);

        ISolutionCreator GetInitializer(int index);
        
        void RemoveInitializer(int index);

        IList<ISolutionCreator> Initializers { get;}

        void AddSolutionGenerator(ISolutionCreator generator);

        ISolutionCreator GetSolutionGenerator(int index);
        
        void RemoveSolutionGenerator(int index);

        IList<ISolutionCreator> SolutionGenerators { get; }

        bool Done { get; set; }

        void Initialize();

        void Evaluate();

        void MakeNewSolutions();

        void PreEvaluate();

        void PostEvaluate();

        void CollectStatistics();
    }
}
