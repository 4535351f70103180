/*
 * A cloneable solution that links to its group, initialises from a solution space, carries
 * evaluated and success flags and reports constraint and objective counts.
 */
using System;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    public interface IOptSolution : ISolution, ICloneable
    {
        IOptSolutionGroup SolutionGroup{get; set;}
        
        void Initialize(ISolutionSpace solutionSpace);

        bool Evaluated { get; set; }

        bool Success { get; set; }

        int NumConstraints { get; }

        int NumObjectives { get; }
    }
}
