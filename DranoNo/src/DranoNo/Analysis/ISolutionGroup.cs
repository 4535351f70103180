/*
 * Declares a cloneable, deep-copyable list of solutions that can be added, read or removed by
 * index, or cleared.
 */
using System;
using System.Collections.Generic;

namespace DranoNo.Analysis
{
    public interface ISolutionGroup : ICloneable
    {
        void AddSolution(ISolution s);
        ISolution GetSolution(int index);
        void RemoveSolution(int index);
        void ClearSolutions();
        IList<ISolution> Solutions { get; }
        void DeepCopy(Object src);
    }
}
