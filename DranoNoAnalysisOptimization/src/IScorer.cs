/*
 * A subscriber exposing a read-only score, with Reset.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    public interface IScorer : ISubscriber
    {
        void Reset();

        double Score { get; }
    }
}
