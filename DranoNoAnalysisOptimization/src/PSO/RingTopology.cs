/*
 * Picks a particle's neighbours in a swarm laid out as a ring. InitBrix reads the neighbourhood
 * size from the brix, and the Swarm property supplies the solution group. GetNeighborIds then
 * returns that many consecutive ids around a particle, wrapping past either end of the swarm's
 * solution count.
 */
using System;
using System.Collections.Generic;

using RenvoDor.Templates;
using RenvoDor.Model;
using RenvoDor.Simulation.Behaviors;
using System.Reflection;

namespace DranoNo.Analysis.Optimization.PSO
{
  ///
  /// A topology of a ring ....
  ///
  public class RingTopology : DranoNo.Simulation.RenvoDor, INeighborhoodTopology
  {
    /// <summary>
    /// Shared by all instances and filled once, from the type of the first instance constructed,
    /// mapping the brix key to the NeighborhoodSize property.
    /// </summary>
    private static Dictionary<string, PropertyInfo> mKeyPropertyMap = null;

    public RingTopology()
    {
      mSwarm = null;

      if (mKeyPropertyMap == null)
        InitKeyPropertyMap();
    }

    public override void InitBrix(DranoNo.Simulation.IWorld world, IBrix brix)
    {
      base.InitBrix(world, brix);
      mNeighborhoodSize = World.Converter.GetIntVal(brix, RingTopologyTemplate.NeighborhoodSizeKey);
    }
    private void InitKeyPropertyMap()
    {
      if (mKeyPropertyMap == null)
      {
        mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
        Type t = GetType();
        mKeyPropertyMap.Add(RingTopologyTemplate.NeighborhoodSizeKey, t.GetProperty("NeighborhoodSize"));
      }
    }
    public IList<long> GetNeighborIds(long particleId)
    {
      // Without a swarm the list is returned empty.
      List<long> ids = new List<long>(mNeighborhoodSize);

      if (mSwarm != null)
      {
        int tsize = mSwarm.Solutions.Count;
        long i = 0;
        // The window is centred on the particle: size 5 around 7 gives 5 to 9.
        long low = particleId - mNeighborhoodSize / 2;

        // With an even size the window leans right: size 4 around 7 gives 5 to 8.
        for (; i < mNeighborhoodSize; i++)
        {
          // Adding tsize wraps negative ids, e.g. id 0, size 3, 10 particles gives 9, 0, 1.
          ids.Add((low + tsize) % tsize);
          low++;
        }
      }

      return ids;
    }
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
    public int NeighborhoodSize
    {
      get
      {
        return mNeighborhoodSize;
      }
      set
      {
        // Clamped to the swarm's maximum only when a swarm is already set.
        if (mSwarm != null)
          mNeighborhoodSize = Math.Min(value, mSwarm.MaxSize);
        else
          mNeighborhoodSize = value;
      }
    }

    private IOptSolutionGroup mSwarm;
    private int mNeighborhoodSize;
  }
}
