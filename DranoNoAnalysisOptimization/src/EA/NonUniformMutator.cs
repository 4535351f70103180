using System;
using System.Collections.Generic;

using System.Reflection;
using RenvoDor.Model;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
  ///
  /// A Brix representing a Nonuniform Mutation operator
  ///
  // 
  // Michalewicz's non-uniform Mutation is:  Let lb and ub be the lower and upper
  // boundaries of the g-th gene. If mutation was selected, the gene moves towards
  // ub or lb (each with probability 0.5) by a random fraction of the distance,
  // scaled by (1 - t/Tmax)^a.
  //
  // a - determines dependence on number of iterations, usually a=1. By setting a to a number 
  // between 0 and 1, the non-uniform mutation will search the space more uniformly at the 
  // beginning of the run (high temperature) and more locally at the later stages.
  ///
  public class NonUniformMutator : Mutator
  {
    private const string MutatorExponent = "Mutator.Exponent";
    private static Dictionary<string, PropertyInfo> mKeyPropertyMap = null;
    public NonUniformMutator()
    {
      // Exponent 1 gives a linear shrink of the step with elapsed time.
      mExponent = 1.0;

      if (mKeyPropertyMap == null)
        InitKeyPropertyMap();
    }

    private void InitKeyPropertyMap()
    {
      if (mKeyPropertyMap == null)
      {
        mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
        Type t = GetType();
        mKeyPropertyMap.Add(MutatorExponent, t.GetProperty("Exponent"));
      }
    }
    public override void InitBrix(IWorld world, IBrix brix)
    {
      base.InitBrix(world, brix);
      mExponent = World.Converter.GetDoubleVal(brix, MutatorExponent);
    }
    public double Exponent
    {
      get
      {
        return mExponent;
      }
    }
    
    public override void Mutate(IOptSolution solution, ISolutionSpace solutionSpace)
    {
      // A zero or negative probability disables mutation entirely.
      if (ProbMutation > 0.0)
      {
        IList<object> vals = solution.Values;
        IList<double> dVals = vals as IList<double>;
        IList<int> iVals = vals as IList<int>;

        // Only proceeds when the values are neither a double list nor an int list, i.e. a general
        // object list.
        if (dVals == null)
        {
          if (iVals != null)
          {
            return;
          }
          for (int g = 0; g < solutionSpace.ValueSets.Count; g++)
          {
            // Each gene mutates independently with probability ProbMutation.
            if (OptiLib.MT.NextDouble() <= ProbMutation)
            {
              // Without a solution group the full distance is used, so a mutated gene jumps
              // straight to a bound.
              double per = 1.0;

              // NOTE: Should have a different bool for solutions that SHOULD vary as a function
              // of time (NonUniformMutator) and for those that don't (UniformMutator)
              if (solution.SolutionGroup != null)
              {
                double cTime = ((IRenvoDor)solution.SolutionGroup.Solver).World.Universe.CurrentTime;
                double eTime = ((IRenvoDor)solution.SolutionGroup.Solver).World.Universe.EndTime;

                // Step fraction is rand*(1 - t/T)^a; e.g. t=25, T=100, a=1 gives at most 0.75 of
                // the distance to the bound.
                per = OptiLib.MT.NextDouble() * (double)Math.Pow(1.0 - cTime / eTime, Exponent);
              }

              IValueSet valueSet = solutionSpace.ValueSets[g];

              if (valueSet.Type == RenvoDor.Properties.PropertyType.Double)
              {
                // The valueSet identifies the Dbl bounds for this solution decoding
                double val = (double)solution.Values[g];

                // Moving a fraction of the distance toward High or Low keeps the value inside the
                // bounds when it started inside them.
                if (OptiLib.MT.NextDouble() < 0.5)
                  val += per * ((double)valueSet[MetaValueSetKeys.Last] - val);
                else
                  val += per * ((double)valueSet[MetaValueSetKeys.First] - val);

                solution.Values[g] = val;
                solution.Evaluated = false;
              }
              else if (valueSet.Type == RenvoDor.Properties.PropertyType.Int)
              {
                int val = (int)solution.Values[g];

                if (OptiLib.MT.NextDouble() < 0.5)
                  val += (int)(per * ((int)valueSet[MetaValueSetKeys.Last] - val));
                else
                  val += (int)(per * ((int)valueSet[MetaValueSetKeys.First] - val));

                solution.Values[g] = val;
                solution.Evaluated = false;
              }
            }
          }
        }
      }
    }
    private double mExponent;
  }
}
