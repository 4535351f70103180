using System.Collections.Generic;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA {
/// <summary>
/// Swaps each gene between the children with even odds, when crossover happens at all.
/// </summary>
public class UniformCrossover : Recombinator {
  // constructor
  public UniformCrossover() {
  }

  // methods
  public override void Recombine(IOptSolution mom, IOptSolution dad,
    IOptSolution daughter, IOptSolution son) {
    // are we crossing over?
    if (OptiLib.MT.NextDouble() > ProbRecombination) {
      // With no crossover the children are plain copies of the parents; either child may be null
      // on this path.
      if (daughter != null) daughter.DeepCopy(mom);
      if (son      != null) son.DeepCopy(dad);
    } else {
      // let's do the crossover thing
      List<object> a = mom.Values    as List<object>;
      List<object> b = dad.Values    as List<object>;
      List<object> c = daughter.Values as List<object>;
      // Children must not be null here, since their Values are read without a check.
      List<object> d = son.Values      as List<object>;
      // are they one dimenstional!?
      if ((a == null) || (b == null) || (c == null) || (d == null)) return;

      // ok turns out we have one dimensional lists; crossover the values
      c.Clear();
      // The children are rebuilt from empty, so the parents need lists of equal length; dad
      // shorter than mom throws.
      d.Clear();
      for (int i = 0; i < a.Count; i++) {
        if (OptiLib.MT.NextDouble() < 0.5) {
          d.Add(a[i]);
          c.Add(b[i]);
        } else {
          d.Add(b[i]);
          c.Add(a[i]);
        }
      }

      // flag them as not evaluated yet
      daughter.Evaluated = false;
      // New values need scoring again before use.
      son.Evaluated = false;
    }
  }
}
}
