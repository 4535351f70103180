/*
 * Maps a particle id to its neighbour ids within a settable swarm.
 */
using System.Collections.Generic;

namespace DranoNo.Analysis.Optimization.PSO
{
    public interface INeighborhoodTopology
    {
        IList<long> GetNeighborIds(long particleId);

        IOptSolutionGroup Swarm{ get; set;}
    }
}
