/*
 * Computes summary statistics for each generation over a group of optimization solutions and keeps
 * the best solution seen for each objective. Each solution's Metrics array holds the constraint
 * errors first, at indices 0 to NumConstraints-1, followed by the objective values, so objective i
 * is read at NumConstraints + i. CollectStats uses the static helpers to fill one
 * GroupMetricStatsData record, which Statistics exposes. That record is overwritten on every call
 * rather than appended to. Lower objective values count as better.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Model;
using DranoNo.Documents;
using DranoNo.Simulation;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Analysis.Processes;
using DranoNo.Task;
using DranoNo.Simulation.Logging;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// Holds one snapshot of the statistics: arrays of length NumConstraints for constraint errors
    /// and of length NumObjectives for fitness, indexed by constraint or objective number. The
    /// getters return the arrays themselves, so the collector fills them in place.
    /// </summary>
    [Serializable()]
    public class GroupMetricStatsData
    {
        private double[] mMinConstraintError;
        private double[] mAvgConstraintError;
        private double[] mMaxContraintError;
        private double[] mConstraintErrorStdDev;
        private double[] mMinFitness;
        private double[] mAvgFitness;
        private double[] mMaxFitness;
        private double[] mFitnessStdDev;
        private double mGeneration;

        public GroupMetricStatsData(int numConstraints, int numObjectives)
        {
            mMaxContraintError = new double[numConstraints];
            mMinConstraintError = new double[numConstraints];
            mAvgConstraintError = new double[numConstraints];
            mConstraintErrorStdDev = new double[numConstraints];

            mMaxFitness = new double[numObjectives];
            mAvgFitness = new double[numObjectives];
            mMinFitness = new double[numObjectives];
            mFitnessStdDev = new double[numObjectives];
        }

        /// <summary>
        /// Set from the solver universe's current time when the stats are collected.
        /// </summary>
        public double Generation
        {
            get { return mGeneration; }
            set { mGeneration = value; }
        }

        public int NumConstraints
        {
            get { return mMinConstraintError.Length; }
        }

        public int NumObjectives
        {
            get { return mMinFitness.Length; }
        }


        public double[] MinConstraintError
        {
            get { return mMinConstraintError; }
        }

        public double[] AvgConstraintError
        {
            get { return mAvgConstraintError; }
        }

        public double[] MaxConstraintError
        {
            get { return mMaxContraintError; }
        }

        public double[] ConstraintErrorStdDev
        {
            get { return mConstraintErrorStdDev; }
        }

        public double[] MinFitness
        {
            get { return mMinFitness; }
        }

        public double[] AvgFitness
        {
            get { return mAvgFitness; }
        }

        public double[] MaxFitness
        {
            get { return mMaxFitness; }
        }

        public double[] FitnessStdDev
        {
            get { return mFitnessStdDev; }
        }
    }


    public class GroupMetricStatistics : DranoNo.Simulation.RenvoDor, IStatsCollector
    {
        private ISolver mSolver;
        private List<IOptSolution> mBestSolution;
        private int mNumObjectives;
        private int mNumConstraints;

        private GroupMetricStatsData mStatsData;

        /// <summary>
        /// Sizes are taken from the group's prototype solution, so every group later passed to
        /// CollectStats must have the same metric layout.
        /// </summary>
        public GroupMetricStatistics(IOptSolutionGroup solutionGroup)
        {
            mSolver = null;

            mNumConstraints = solutionGroup.Prototype.NumConstraints;
            mNumObjectives = solutionGroup.Prototype.NumObjectives;

            mStatsData = new GroupMetricStatsData(mNumConstraints, mNumObjectives);

            // One slot per objective, filled with null so CollectStats can index and replace
            // entries. A null slot means no best has been recorded yet.
            mBestSolution = new List<IOptSolution>(mNumObjectives);

            for (int i = 0; i < mBestSolution.Capacity; i++)
                mBestSolution.Add(null);
        }

        /// <summary>
        /// Sample standard deviation, dividing by n-1. For metric values 1, 2 and 3 the mean is 2,
        /// the squared deviations sum to 2, the variance is 2/2 = 1 and sigma is 1.
        /// </summary>
        protected static double GetSigma(IOptSolutionGroup solutionGroup, int metric)
        {
            double sum = 0.0;
            double avg = GetAverage(solutionGroup, metric);

            foreach (ISolution solution in solutionGroup.Solutions)
                sum += Math.Pow(solution.Metrics[metric] - avg, 2.0);

            double variance = sum / (double)(solutionGroup.CurrentSize - 1);

            return Math.Sqrt(variance);
        }

        /// <summary>
        /// Returns the index of the first solution holding the largest metric value, since ties do
        /// not replace the current max. Returns -1 for an empty group.
        /// </summary>
        protected static int GetMaxIndex(IOptSolutionGroup solutionGroup, int metric)
        {
            if (solutionGroup.CurrentSize == 0)
                return -1;

            int maxIndex = 0;
            double max = solutionGroup.Solutions[0].Metrics[metric];
            for (int i = 1; i < solutionGroup.CurrentSize; i++)
            {
                if (solutionGroup.Solutions[i].Metrics[metric] > max)
                {
                    max = solutionGroup.Solutions[i].Metrics[metric];
                    maxIndex = i;
                }
            }

            return maxIndex;
        }

        protected static double GetAverage(IOptSolutionGroup solutionGroup, int metric)
        {
            if (solutionGroup.CurrentSize == 0)
                return Double.NaN;

            double sum = 0.0;

            foreach (ISolution solution in solutionGroup.Solutions)
                sum += solution.Metrics[metric];

            return sum / (double)solutionGroup.CurrentSize;
        }

        /// <summary>
        /// Mirror of GetMaxIndex: returns the index of the first smallest value, or -1 when the
        /// group is empty.
        /// </summary>
        protected static int GetMinIndex(IOptSolutionGroup solutionGroup, int metric)
        {
            if (solutionGroup.CurrentSize == 0)
                return -1;

            int minIndex = 0;
            double min = solutionGroup.Solutions[0].Metrics[metric];
            for (int i = 1; i < solutionGroup.CurrentSize; i++)
            {
                if (solutionGroup.Solutions[i].Metrics[metric] < min)
                {
                    min = solutionGroup.Solutions[i].Metrics[metric];
                    minIndex = i;
                }
            }

            return minIndex;
        }

        protected IList<IOptSolution> BestSolution
        {
            get { return mBestSolution; }
        }

        public int NumObjectives
        {
            get { return mNumObjectives; }
        }

        public int NumConstraints
        {
            get { return mNumConstraints; }
        }


        public virtual void CollectStats(IOptSolutionGroup solutionGroup)
        {
            IWorld solverWorld = ((IRenvoDor)solutionGroup.Solver).World;

            // Once the universe has finished, the last collected statistics are left as they are.
            if (solverWorld.Universe.Done)
                return;

            mStatsData.Generation = solverWorld.Universe.CurrentTime;

            for (int i = 0; i < NumConstraints; i++)
            {
                mStatsData.MinConstraintError[i] = solutionGroup.Solutions[GetMinIndex(solutionGroup, i)].Metrics[i];
                mStatsData.AvgConstraintError[i] = GetAverage(solutionGroup, i);
                mStatsData.MaxConstraintError[i] = solutionGroup.Solutions[GetMaxIndex(solutionGroup, i)].Metrics[i];
                mStatsData.ConstraintErrorStdDev[i] = GetSigma(solutionGroup, i);
            }

            // For each objective, the solution with the lowest value is compared with the stored
            // best. It replaces the stored best only when strictly lower, so on ties the earlier
            // best is kept.
            for (int i = 0; i < NumObjectives; i++)
            {
                int bestIndex = GetMinIndex(solutionGroup, NumConstraints + i);
                if ((BestSolution[i] == null)
                || (solutionGroup.Solutions[bestIndex].Metrics[NumConstraints + i] < BestSolution[i].Metrics[NumConstraints + i]))
                {
                    // A clone is stored so that later changes to the group's solution object do
                    // not alter the recorded best.
                    BestSolution[i] = (IOptSolution)((ICloneable)solutionGroup.Solutions[bestIndex]).Clone();
                }

                mStatsData.MinFitness[i] = solutionGroup.Solutions[bestIndex].Metrics[NumConstraints + i];
                mStatsData.AvgFitness[i] = GetAverage(solutionGroup, NumConstraints + i);
                mStatsData.MaxFitness[i] = solutionGroup.Solutions[GetMaxIndex(solutionGroup, NumConstraints + i)].Metrics[NumConstraints + i];
                mStatsData.FitnessStdDev[i] = GetSigma(solutionGroup, NumConstraints + i);
            }
        }

        /// <summary>
        /// Returns the same GroupMetricStatsData instance each time, so callers wanting a history
        /// must copy it before the next CollectStats.
        /// </summary>
        public object Statistics
        {
            get { return mStatsData; }
        }

        /// <summary>
        /// Only stored here; CollectStats reads the solver from the solution group instead.
        /// </summary>
        public ISolver Solver
        {
            get { return mSolver; }
            set { mSolver = value; }
        }

        public IList<IOptSolution> BestSolutions
        {
            get { return mBestSolution; }
        }
    }
}
