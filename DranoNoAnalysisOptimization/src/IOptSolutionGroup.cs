/*
 * A cloneable solution group exposing maximum and current size, its solver, initializer and
 * creator, solution space, prototype solution and a done flag.
 */
using System;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    public interface IOptSolutionGroup : ISolutionGroup, ICloneable
    {
        int MaxSize { get; set; }

        int CurrentSize { get; }

        ISolver Solver { get; set; }

        ISolutionCreator Initializer { get; }

        ISolutionCreator Creator { get; }
        
        ISolutionSpace SolutionSpace { get; set; }

        IOptSolution Prototype { get; set; }

        bool Done { get; set; }
    }
}
