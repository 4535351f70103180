using System;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// Represents a base solution for an optimization problem.
    /// </summary>
    [Serializable]
    public abstract class OptSolution : Solution, IOptSolution
    {
        #region Core variables
        /// <summary>
        /// Represents if the solution has been evaluated.
        /// </summary>
        private bool mEvaluated;

        /// <summary>
        /// Represents if the solution is a valid solution.
        /// </summary>
        private bool mSuccess;

        /// <summary>
        /// The number of constraints on this solution.
        /// </summary>
        /// <remarks>
        /// Should match the one in the solution set.
        /// </remarks>
        private int mNumConstraints;

        /// <summary>
        /// The number of objectives on this solution.
        /// </summary>
        /// <remarks>
        /// Should match the one in the solution set.
        /// </remarks>
        private int mNumObjectives;

        /// <summary>
        /// The solution set this solution belongs to.
        /// </summary>
        [NonSerialized]
        private IOptSolutionGroup mSolutionGroup;
        #endregion

        /// <summary>
        /// Initializes the solution for a given solution space.
        /// </summary>
        /// <param name="solutionSpace">The solution space.</param>
        public abstract void Initialize(ISolutionSpace solutionSpace);

        /// <summary>
        /// Creates a Solution for a given Solution Set.
        /// </summary>
        #region Constructors
        public OptSolution(int numConstraints, int numObjectives)
        {
            // A new solution starts with no group and is unevaluated and unsuccessful until an
            // evaluator sets those flags.
            mSolutionGroup = null;
            mEvaluated     = false;
            mSuccess       = false;

            mNumConstraints = numConstraints;
            mNumObjectives  = numObjectives;
        }

        /// <summary>
        /// This copy constructor leaves the fields at their defaults; only DeepCopy carries over
        /// the counts, flags and group.
        /// </summary>
        public OptSolution(OptSolution src) : base(src) { }

        #endregion

        #region IOptSolution Members
        /// <summary>
        /// Retrieves or sets the parent container.
        /// </summary>
        public IOptSolutionGroup SolutionGroup
        {
            get { return mSolutionGroup; }
            set { mSolutionGroup = value; }
        }

        /// <summary>
        /// Retrieves or sets if the solution has been evaluated.
        /// </summary>
        public bool Evaluated
        {
            get { return mEvaluated; }
            set { mEvaluated = value; }
        }

        /// <summary>
        /// Retrieves or sets if the solution is a valid solution.
        /// </summary>
        public bool Success
        {
            get { return mSuccess; }
            set { mSuccess = value; }
        }

        /// <summary>
        /// The number of constraints associated with this solution.
        /// </summary>
        public int NumConstraints
        {
            get { return mNumConstraints; }
        }

        /// <summary>
        /// The number of objectives associated with this solution.
        /// </summary>
        public int NumObjectives
        {
            get { return mNumObjectives; }
        }
        #endregion

        #region ISolution Members

        public override void DeepCopy(object src)
        {
            base.DeepCopy(src);

            if(src != null)
            {
                OptSolution srcArray = src as OptSolution;

                if(srcArray != null)
                {
                    // The group reference is shared, not copied, so the copy reports the same
                    // owner as the source.
                    mSolutionGroup  = srcArray.mSolutionGroup;
                    mNumConstraints = srcArray.NumConstraints;
                    mNumObjectives  = srcArray.NumObjectives;
                    Success         = srcArray.Success;
                    Evaluated       = srcArray.Evaluated;
                }
            }
        }

        #endregion
    }
}
