/*
 * Recombines mom and dad into caller-supplied daughter and son solutions, with a settable
 * recombination probability.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface IRecombinator
    {
        void Recombine(IOptSolution mom, IOptSolution dad, IOptSolution daughter, IOptSolution son);


        double ProbRecombination { get; set; }
    }
}
