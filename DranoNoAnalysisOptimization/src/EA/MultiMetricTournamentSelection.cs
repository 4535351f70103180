/*
 * Chooses one solution from a group by tournament. It draws distinct random indices as players,
 * then compares each player against the current best metric by metric, where a smaller value wins.
 * A better player is adopted only with probability ProbBest. The constructor sets the defaults
 * (tournament size 2, probability 1.0). InitBrix then replaces them with the brix values. A static
 * key-to-property map is built by the first instance constructed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DranoNo.Analysis.Optimization.Properties;
using DranoNo.Simulation.Random;
using DranoNo.Simulation;
using RenvoDor.Properties;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// The MultiMetricTournamentSelection allows a Solution to select another Solution which has an equal or better fitness.
    /// </summary>
    public class MultiMetricTournamentSelection : DranoNo.Simulation.RenvoDor, ISelector
	{
        #region Constants

        /// <summary>
        /// Key (identifier) for the tournament size property.
        /// </summary>
        private const String SelectorTournamentSize = "Selector.TournamentSize";

        /// <summary>
        /// Key (identifier) for the probability best property.
        /// </summary>
        private const String SelectorProbBest = "Selector.ProbBest";

        #endregion

        #region Fields
        
        /// <summary>
        /// Shared by all instances, this maps each brix key to the reflected TournamentSize or
        /// ProbBestSelected property of the first constructed instance's type.
        /// </summary>
        private static Dictionary<String, System.Reflection.PropertyInfo> mKeyPropertyMap;
        

        private int mTournamentSize;
        private double mProbBest;

		#endregion

		#region Contructors and destructors

		/// <summary>
        /// Public constructor.
		/// </summary>
        public MultiMetricTournamentSelection()
			: base()
		{
			// Configure selection defaults.
			mTournamentSize = 2;
            mProbBest = 1.0;

            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
		}
		#endregion
        #region Methods
        
        #region IRenvoDor Members

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);

            // Both values are read from the brix definition and override the constructor defaults.
            mTournamentSize = World.Converter.GetIntVal(brix, SelectorTournamentSize);
            mProbBest = World.Converter.GetDoubleVal(brix, SelectorProbBest);

        }
        #endregion

        #region class methods
        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<String, System.Reflection.PropertyInfo>();

                // Tournament Size
                Type type = GetType();
                mKeyPropertyMap.Add(SelectorTournamentSize, type.GetProperty("TournamentSize"));

                // Probability Best
                mKeyPropertyMap.Add(SelectorProbBest, type.GetProperty("ProbBestSelected"));
            }
        }

        public int TournamentSize
        {
            get { return mTournamentSize; }
            set { mTournamentSize = value; }
        }

        public double ProbBestSelected
        {
            get { return mProbBest; }
            set { mProbBest = value; }
        }
        #endregion

        #region ISelector Members

        /// <summary>
        /// Select a member from a solution group.
        /// </summary>
        /// <param name="solutionGroup">
        /// The solution group to select from
        /// </param>
        /// <returns>
        /// The chosen solution.
        /// </returns>
        public IOptSolution SelectSolution(IOptSolutionGroup solutionGroup)
        {
            //Make sure tournament size is not greater than size of group
            if (mTournamentSize > solutionGroup.CurrentSize)
            {
                // The field itself is lowered, so the smaller size persists for later calls. For
                // example, a size of 5 on a group of 3 stays at 3 afterwards.
                mTournamentSize = solutionGroup.CurrentSize;
            }

			// Establish players.
            List<int> pPlayers = new List<int>();
			int iSolutionIdx = -1;

			// Indices that are already present are discarded and redrawn, so the loop ends with
			// exactly mTournamentSize distinct players.
			while( pPlayers.Count < mTournamentSize )
			{
                iSolutionIdx = OptiLib.MT.Next(solutionGroup.CurrentSize);
				
				if( pPlayers.Contains( iSolutionIdx ) == false )
				{
					pPlayers.Add( iSolutionIdx );
				}
			}
			
			// Find tournament best (smallest metric).
			int iTournamentBest = iSolutionIdx;
			// The current best starts at the last drawn index, and comparing that player with
			// itself changes nothing.
			foreach( int i in pPlayers )
			{
				IOptSolution pPlayer = solutionGroup.GetSolution(i) as IOptSolution;
				IOptSolution pTourneyBest = solutionGroup.GetSolution(iTournamentBest) as IOptSolution;
                // Comparison is lexicographic, and equal metrics pass on to the next one. For
                // example, a player with (3,5) against a best with (3,7) ties on the first metric
                // and wins on the second. A player with (4,1) against (3,7) loses on the first
                // metric and stops.
                for (int j = 0; j < pPlayer.Metrics.Count; ++j)
                {
                    bool bStopComparing = true;
                    if (pPlayer.Metrics[j] < pTourneyBest.Metrics[j])
                    {
                        // With ProbBest 1.0, a better player is always adopted. With 0.8, it is
                        // skipped one time in five, but comparison still stops at that metric.
                        if (OptiLib.MT.NextDouble() < mProbBest)
                        {
                            iTournamentBest = i;
                        }
                    }
                    else if (pPlayer.Metrics[j] == pTourneyBest.Metrics[j])
                    {
                        bStopComparing = false;
                    }

                    if (bStopComparing)
                    {
                        break;
                    }
                }

			}
			
			return solutionGroup.GetSolution(iTournamentBest) as IOptSolution;	
            }
		#endregion
		#endregion
	}
}
