using System;

using DranoNo.Analysis.Value;
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Optimization.EA
{
  [Serializable]
  public class Individual : OptSolution
  {
    public Individual(int numConstraints, int numObjectives) : base (numConstraints, numObjectives)
    {}

    public Individual(Individual rhs) : base ((OptSolution)rhs)
    {}

    #region ISolution Implementation

    public override object Clone()
    {
      return new Individual(this);
    }

    public override void DeepCopy(object src)
    {
      base.DeepCopy(src);
    }

    public override void Initialize(ISolutionSpace solutionSpace)
    {
      // Rebuilds values from scratch; null value sets are skipped, which would shift gene indices
      // against the space.
      Values.Clear();

      // The shared OptiLib.MT stream: a generator made per call is seeded from the clock's
      // millisecond, so the individuals of one population came out identical.
      MT19937Generator rg = OptiLib.MT;

      // Set the decoder Id from the search space.
      SolutionDecoderId = solutionSpace.SolutionDecoderId;

      foreach (IValueSet vs in solutionSpace.ValueSets)
        if (vs != null)
          Values.Add(ValueGenerator.GetRandomValue(vs, rg));
    }

    #endregion
  }
}
