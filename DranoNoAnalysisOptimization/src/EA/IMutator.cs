/*
 * Declares mutation of one solution within a solution space, with a settable mutation probability.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface IMutator
    {
        void Mutate(IOptSolution solution, ISolutionSpace solutionSpace);

        double ProbMutation { get; set; }
    }
}
