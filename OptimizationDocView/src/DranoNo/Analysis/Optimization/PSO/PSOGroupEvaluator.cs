/*
 * A particle swarm group evaluator with no members beyond its base class.
 */
using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class PSOGroupEvaluator : GroupEvaluator 
    {
    }
}
