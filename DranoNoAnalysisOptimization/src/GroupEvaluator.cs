/*
 * Abstract base for evaluators that score a whole group of solutions in three steps, holding the
 * decoder and a force-evaluation flag for subclasses. SimEvaluator calls Decoder in Evaluate
 * without a null check, and its Evaluate reads Monte Carlo samples that its PreEvaluate builds, so
 * there the decoder must be set and PreEvaluate must run first.
 */
using DranoNo.Simulation;
namespace DranoNo.Analysis.Optimization
{
    using System.Text;
    using RenvoDor;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using DranoNo.Analysis;
    using DranoNo.Analysis.Value;
    using DranoNo.Simulation;
    using DranoNo.Simulation.Random;

    public abstract class GroupEvaluator : RenvoDor, IGroupEvaluator
    {
        private bool mForceEvaluation = false;
        private ISolutionDecoder mDecoder = null;

        public ISolutionDecoder Decoder
        {
            get { return mDecoder; }
            set { mDecoder = value;}
        }

        public bool ForceEvaluation
        {
            get
            {
                return mForceEvaluation;
            }
            set
            {
                mForceEvaluation = value;
            }
        }

        #region IGroupEvaluator Members

        public abstract void PreEvaluate(IOptSolutionGroup solutions);

        public abstract void Evaluate(IOptSolutionGroup solutions);

        public abstract void PostEvaluate(IOptSolutionGroup solutions);

        #endregion
    }
}
