/*
 * Abstract base for mutation operators that holds the per-gene mutation probability. The
 * probability defaults to 0.01 until InitBrix runs base initialization and then reads the
 * "Mutator.ProbMutation" value from the brix; subclasses implement Mutate.
 */
using System;
using System.Collections.Generic;

using System.Reflection;
using RenvoDor.Model;
using RenvoDor.Templates;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Analysis.Value;

namespace DranoNo.Analysis.Optimization.EA
{
  ///
  /// A Brix representing a Mutatation
  ///
  public abstract class Mutator : DranoNo.Simulation.RenvoDor, IMutator
  {
    private const string MutatorProbMutation = "Mutator.ProbMutation";
    /// <summary>
    /// Static, so the first mutator constructed builds it and every later instance reuses it; the
    /// property is looked up on that first instance's runtime type.
    /// </summary>
    private static Dictionary<string, PropertyInfo> mKeyPropertyMap = null;
    public abstract void Mutate(IOptSolution solution, ISolutionSpace solutionSpace);
    protected Mutator()
    {
      pMutation = 0.01;

      if (mKeyPropertyMap == null)
        InitKeyPropertyMap();
    }

    private void InitKeyPropertyMap()
    {
      if (mKeyPropertyMap == null)
      {
        mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
        Type t = GetType();
        mKeyPropertyMap.Add(MutatorProbMutation, t.GetProperty("ProbMutation"));
      }
    }
    public override void InitBrix(IWorld world, IBrix brix)
    {
      base.InitBrix(world, brix);

      pMutation = World.Converter.GetDoubleVal(brix, MutatorProbMutation);
    }

    public double ProbMutation
    {
      get
      {
        return pMutation;
      }
      set
      {
        pMutation = value;
      }
    }

    private double pMutation;
  }
}
