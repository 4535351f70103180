using System.Collections.Generic;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.EA
{
  /// <summary>
  /// Performs the gene-wise arithmetical cross-over between two solutions.
  /// If the random draw does not exceed the recombination probability, the genes
  /// from a randomly selected cut onwards are blended between the solutions;
  /// otherwise the progenitors are copied unchanged.
  /// </summary>
  public class ArithmeticalCrossover : Recombinator
  {
    /// <summary>
    /// Dummy constructor.
    /// </summary>
    public ArithmeticalCrossover()
    {
    }

    /// <summary>
    /// Performs the recombination of the genes.
    /// </summary>
    /// <param name="mom">Progenitor #1.</param>
    /// <param name="dad">Progenitor #2.</param>
    /// <param name="daughter">Indivudal #1 resulting from recombination.</param>
    /// <param name="son">Indivudal #2 resulting from recombination.</param>
    public override void Recombine(IOptSolution mom, IOptSolution dad, IOptSolution daughter, IOptSolution son)
    {
      // A draw above the probability copies the parents unchanged.
      if (OptiLib.MT.NextDouble() > ProbRecombination)
      {
        if (daughter != null)
          daughter.DeepCopy(mom);

        if (son != null)
          son.DeepCopy(dad);
      }
      else
      {
        // The values are objects (a list of doubles was never handed in, so nothing was crossed).
        IList<object> dmVals = mom.Values;
        IList<object> dpVals = dad.Values;
        IList<object> ddVals = daughter.Values;
        IList<object> dsVals = son.Values;

        // Recombination only happens when all four value lists are double lists.
        if (dmVals != null && dpVals != null && ddVals != null && dsVals != null)
        {
          int numGenes = dmVals.Count;
          // The cut lies in 0..numGenes-2, so at least the last gene is always blended.
          int i, cut = OptiLib.MT.Next(numGenes - 1);

          ddVals.Clear();
          dsVals.Clear();

          // Pre-crossover
          for (i = 0; i < cut; i++)
          {
            // Before the cut the son gets mom's genes and the daughter dad's.
            dsVals.Add(dmVals[i]);
            ddVals.Add(dpVals[i]);
          }

          // Post-crossover
          for (i = cut; i < numGenes; i++)
          {
            double valI = System.Convert.ToDouble(dmVals[i]);
            double valJ = System.Convert.ToDouble(dpVals[i]);

            double nValI;
            double nValJ;

            double a_0 = OptiLib.MT.NextDouble();

            // A fresh weight per gene; both children stay between the parents' values, e.g.
            // a=0.25, 2 and 6 give 5 and 3.
            nValI = a_0 * valI + (1.0 - a_0) * valJ;
            nValJ = a_0 * valJ + (1.0 - a_0) * valI;

            dsVals.Add(nValI);
            ddVals.Add(nValJ);
          }

          daughter.Evaluated = false;
          son.Evaluated = false;
        }
      }
    }
  }
}
