using System.Collections.Generic;

namespace DranoNo.Analysis.Optimization.EA
{
  /// <summary>
  /// Used by Sort and QuickSort to compare two soltions based on their
  /// fitness.
  /// </summary>
  internal class FitnessComparator : IComparer<ISolution>
  {
    private int index;

    /// <summary>
    /// Dummy constructor, used when calling Sort.
    /// </summary>
    public FitnessComparator()
    {
      index = 0;
    }

    /// <summary>
    /// The turnament when fitness function consider constraints.
    /// </summary>
    /// <param name="index">The objective function index to compare.</param>
    public FitnessComparator(int index)
    {
      this.index = index;
    }

    /// <summary>
    /// Does the fitness comparisson between two subjects.
    /// </summary>
    /// <param name="o1">First subject to be compared.</param>
    /// <param name="o2">Second subject to be compared.</param>
    /// <returns>An integer indicating which is the best fitness.</returns>
    public int Compare(ISolution o1, ISolution o2)
    {
      IOptSolution s1 = o1 as IOptSolution;
      IOptSolution s2 = o2 as IOptSolution;

      if (s1 != null && s2 != null)
      {
        // Metrics hold constraints first, then objectives, so objective index is offset by
        // NumConstraints.
        if (o1.Metrics[s1.NumConstraints + index] < s2.Metrics[s2.NumConstraints + index])
          return -1;
        else if (s1.Metrics[s1.NumConstraints + index] == s2.Metrics[s2.NumConstraints + index])
          return 0;
        else
          return 1;
      }

      // Any non-optimisation solution sorts as greater, i.e. after the other operand.
      return 1;
    }
  }
}
