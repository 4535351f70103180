/*
 * Declares evaluation of a solution group in pre, main and post phases, plus a settable
 * ForceEvaluation flag.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    public interface IGroupEvaluator
    {
        void PreEvaluate(IOptSolutionGroup solutions);
        
        void Evaluate(IOptSolutionGroup solutions);

        void PostEvaluate(IOptSolutionGroup solutions);

        bool ForceEvaluation { get; set; }
    }
}
