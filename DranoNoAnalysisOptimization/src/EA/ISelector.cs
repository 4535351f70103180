/*
 * Declares choosing one solution out of a solution group.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface ISelector
    {
        IOptSolution SelectSolution(IOptSolutionGroup solutionGroup);
    }
}
