/*
 * Builds star neighborhoods: particle 0 is the hub and is linked to every index, and any other
 * particle sees only the hub and itself. With four solutions, 0 gets [0,1,2,3] and 2 gets [0,2].
 * With no Swarm set, the list is empty.
 */
using System;
using System.Collections.Generic;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.PSO {
public class StarTopology : DranoNo.Simulation.RenvoDor , INeighborhoodTopology {
  private IOptSolutionGroup mSwarm;

  public StarTopology() {
    mSwarm = null;
  }

  public IList<Int64> GetNeighborIds(Int64 particleId) {
    List<Int64> neighborIds = new List<Int64>();

    if (mSwarm != null) {
      // the hub particle is connected to every particle
      if (particleId == 0) {
        for (int i = 0; i < mSwarm.Solutions.Count; i++) { neighborIds.Add(i); }
      }
      else {
        neighborIds.Add(0);
        // add yourself
        neighborIds.Add(particleId);
      }
    }

    return neighborIds;
  }

	public IOptSolutionGroup Swarm {
	  get { return mSwarm; }
		set { mSwarm = value; }
	}
}
}
