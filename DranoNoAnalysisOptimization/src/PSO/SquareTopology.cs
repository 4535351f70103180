/*
 * Places a swarm's particles on a grid that wraps at its edges, and returns a particle's
 * neighborhood: itself, then its left, right, top and bottom neighbors. The grid size is worked
 * out again from the swarm size on each call. Ids are treated as row-major positions from 0 to
 * size minus 1. With no swarm set, the list comes back empty.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using DranoNo.Platform;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class SquareTopology : DranoNo.Simulation.RenvoDor, INeighborhoodTopology
    {
        private IOptSolutionGroup mSwarm;

        public SquareTopology()
        {
            mSwarm = null;
        }

        #region INeighborhoodTopology Members

        public IList<long> GetNeighborIds(long particleId)
        {
            IList<long> ids = new List<long>(5);
            
            if (mSwarm != null)
            {
                // first determine dimensions of the square
                int sz = mSwarm.Solutions.Count;
                // s1 becomes the largest divisor of sz that is not above √sz. For sz=12, √12≈3.46
                // gives 3, which divides 12, so s1=3 and s2=4. For sz=7, s1 drops to 1, which
                // makes a single row of 7.
                int s1 = (int)Math.Sqrt(sz);
                while ((sz % s1) != 0 && s1 > 1)
                    s1--;

                int s2 = sz/s1;

                // With s2=4, id 4 is in row 1. Its left neighbor 3 is in row 0, so it wraps to
                // 4+4-1=7. Its right neighbor is 5, top is 0 and bottom is 8. In a single row, the
                // top and bottom wraps return the particle's own id.
                long row = particleId / s2;

                // add particle id
                ids.Add(particleId);

                // add left neighbor
                if ((particleId - 1) / s2 == row && (particleId - 1) >= 0)
                    ids.Add(particleId - 1);
                else
                    ids.Add(particleId + s2 - 1);

                // add right neighbor
                if ((particleId + 1) / s2 == row && (particleId + 1) < sz)
                    ids.Add(particleId + 1);
                else
                    ids.Add(particleId - s2 + 1);

                // add top neighbor
                if ((particleId - s2) >= 0)
                    ids.Add(particleId - s2);
                else
                    ids.Add(particleId + sz - s2);

                //add bottom neighbor
                if ((particleId + s2) < sz)
                    ids.Add(particleId + s2);
                else
                    ids.Add(particleId - sz + s2);
            }

            return ids;
        }

        /// <summary>
        /// GetNeighborIds reads this on every call, so it must be set before neighbors can be
        /// found.
        /// </summary>
        public IOptSolutionGroup Swarm
        {
            get
            {
                return mSwarm;
            }
            set
            {
                mSwarm = value;
            }
        }

        #endregion
    }
}
