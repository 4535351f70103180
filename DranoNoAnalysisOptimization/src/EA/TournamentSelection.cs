/*
 * Picks one parent solution by tournament. It draws TournamentSize distinct random indices from
 * the group and keeps the one with the lowest metric at position NumConstraints, accepting each
 * improvement only with probability ProbBestSelected. The defaults of 2 and 1.0 are replaced by
 * brix values in InitBrix. The static key map ties the configuration keys to the matching
 * properties and is built once, on the first construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenvoDor.Model;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Simulation.Services;


namespace DranoNo.Analysis.Optimization.EA
{
    public class TournamentSelection : DranoNo.Simulation.RenvoDor, ISelector
    {
        #region private const string SelectorTournamentSize = "Selector.TournamentSize";
        private const string SelectorTournamentSize = "Selector.TournamentSize";
        #endregion

        #region private const string SelectorProbBest = "Selector.ProbBest";
        private const string SelectorProbBest = "Selector.ProbBest";
        #endregion
        #region private static Dictionary<String, System.Reflection.PropertyInfo> mKeyPropertyMap;
        /// <summary>
        /// Shared by all instances and filled through reflection on the type of the first instance
        /// constructed.
        /// </summary>
        private static Dictionary<String, System.Reflection.PropertyInfo> mKeyPropertyMap;
        #endregion
        #region private int mTournamentSize;
        private int mTournamentSize;
        #endregion
        #region private double mProbBest;
        private double mProbBest;
        #endregion

        #region public TournamentSelection()
        public TournamentSelection()
            : base()
        {
            mTournamentSize = 2;
            mProbBest = 1.0;
            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
        }

        #endregion

        #region public override void InitBrix(IWorld world, IBrix brix)
        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            mTournamentSize = World.Converter.GetIntVal(brix, SelectorTournamentSize);
            mProbBest = World.Converter.GetDoubleVal(brix, SelectorProbBest);
        }

        #endregion

        #region private void InitKeyPropertyMap()
        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, System.Reflection.PropertyInfo>();
                Type type = this.GetType();

                mKeyPropertyMap.Add(SelectorTournamentSize, type.GetProperty("TournamentSize"));
                mKeyPropertyMap.Add(SelectorProbBest, type.GetProperty("ProbBestSelected"));
            }

        }

        #endregion

        #region public int TournamentSize
        public int TournamentSize
        {
            get
            {

                return mTournamentSize;
            }
            set
            {

                mTournamentSize = value;
            }
        }

        #endregion

        #region public double ProbBestSelected
        public double ProbBestSelected
        {
            get
            {

                return mProbBest;
            }
            set
            {

                mProbBest = value;
            }
        }

        #endregion

        #region public IOptSolution SelectSolution(IOptSolutionGroup solutionGroup)
        public IOptSolution SelectSolution(IOptSolutionGroup solutionGroup)
        {
            // The cap is written back to the field, so later calls keep the smaller size even if
            // the group grows.
            if (mTournamentSize > solutionGroup.CurrentSize)
            {
                mTournamentSize = solutionGroup.CurrentSize;
            }

            List<int> tournament = new List<int>();
            int randIndex = -1;
            // Redraws on repeats until the list holds distinct indices; when the size equals the
            // group size, every index must be drawn.
            while (tournament.Count < mTournamentSize)
            {
                randIndex = OptiLib.MT.Next(solutionGroup.CurrentSize);
                if (!tournament.Contains(randIndex))
                {
                    tournament.Add(randIndex);
                }
            }
            // The last index drawn seeds the best, so it wins unless a strictly lower metric is
            // accepted.
            int bestScoreIndex = randIndex;
            foreach (int index in tournament)
            {
                IOptSolution sol = solutionGroup.GetSolution(index) as IOptSolution;
                IOptSolution bestSolution = solutionGroup.GetSolution(bestScoreIndex) as IOptSolution;

                // Lower is better, and ties keep the current best. Example: tournament [3, 7] with
                // metrics 5.0 and 2.0 starts at 7, and index 3 never replaces it. With ProbBest
                // 0.8, each strictly better candidate replaces the best only 80% of the time.
                if (sol.Metrics[sol.NumConstraints] < bestSolution.Metrics[bestSolution.NumConstraints])
                {
                    if (OptiLib.MT.NextDouble() < mProbBest)
                    {
                        bestScoreIndex = index;
                    }
                }
            }

            return solutionGroup.GetSolution(bestScoreIndex) as IOptSolution;
        }

        #endregion

    }

}
