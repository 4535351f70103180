/*
 * Collects statistics from one solution group for its solver, exposing best solutions, objective
 * and constraint counts, and the statistics as an untyped object.
 */
using System.Collections.Generic;

namespace DranoNo.Analysis.Optimization
{
    public interface IStatsCollector
    {
        void CollectStats(IOptSolutionGroup solutionGroup);
    
        ISolver Solver { get; set; }

        IList<IOptSolution> BestSolutions { get; }

        int NumObjectives { get; }

        int NumConstraints { get; }

        object Statistics { get;}
    }
}
