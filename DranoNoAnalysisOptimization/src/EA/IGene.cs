/*
 * Declares a gene as anything holding a settable distribution.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface IGene
    {
        IDistribution Distribution {get; set;}
    }
}
