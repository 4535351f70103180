/*
 * Extends the solver contract with elite processing and fitness sorting of one group.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface IEASolver : ISolver
    {
        void ProcessElites();

        void SortFitness(IOptSolutionGroup pop);        
    }
}
