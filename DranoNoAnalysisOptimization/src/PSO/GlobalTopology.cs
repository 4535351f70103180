using System.Collections.Generic;

using RenvoDor.Platform.Json.Converters;
using RenvoDor.Properties;

using DranoNo.Analysis.Optimization.EA;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.PSO
{
    /// <summary>
    /// Neighbourhood in which every particle is a neighbour of every other particle.
    /// </summary>
    public class GlobalTopology : DranoNo.Simulation.RenvoDor, INeighborhoodTopology
    {
        private IOptSolutionGroup mSwarm;

        public GlobalTopology()
          : base()
        {
            mSwarm = null;
        }

        public override void Configure()
        {
            base.Configure();
        }

        /// <summary>
        /// Get the id of the neighbors.
        /// </summary>
        /// <param name="particleId"></param>
        /// <returns>A list of the neighbor ids to the supplied particle.</returns>
        public IList<long> GetNeighborIds(long particleId)
        {
            // Return an ordered list of the particles in the solutiongroup (swarm).

            List<long> n = new List<long>();

            // With no swarm assigned the result is an empty list rather than null.
            if (mSwarm != null)
            {
                // The ids are the positions 0..Count-1 in the swarm, not the particle ids, and
                // particleId is ignored, so every particle sees the whole swarm.
                for (int i = 0; i < mSwarm.Solutions.Count; ++i)
                    n.Add(i);
            }

            return n;
        }

        public IOptSolutionGroup Swarm
        {
            get { return mSwarm; }
            set { mSwarm = value; }
        }
    }
}
