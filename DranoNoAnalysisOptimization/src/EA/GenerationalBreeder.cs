/*
 * Builds a new generation. The selector draws pairs of parents from the input group, and the
 * recombinator turns each pair into two children that already sit in the output group. The mutator
 * then changes the children within the output group's solution space, and they are tagged as
 * members of that group. Nothing is written when the selector, mutator or recombinator is missing.
 */
using DranoNo.Simulation.Random;
using DranoNo.Analysis.Processes;
using DranoNo.Simulation;
using DranoNo.Task;
using DranoNo.Simulation.Logging;
using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.EA
{
    public class GenerationalBreeder : Breeder
    {
        public override void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut)
        {
            if ((this.Selector != null)
            && (this.Mutator != null)
            && (this.Recombinator != null))
            {
                // Pairs fill output slots (0,1), (2,3) and so on. With five input solutions, i
                // takes 0 and 2 and fills slots 0 to 3, and the odd remainder below fills slot 4.
                // The output group needs at least as many slots as the input has solutions.
                for (int i = 0; i < solutionsIn.CurrentSize - 1; i += 2)
                {
                    IOptSolution parent1 = this.Selector.SelectSolution(solutionsIn);
                    IOptSolution parent2 = this.Selector.SelectSolution(solutionsIn);

                    IOptSolution child1 = solutionsOut.GetSolution(i) as IOptSolution;
                    IOptSolution child2 = solutionsOut.GetSolution(i + 1) as IOptSolution;

                    this.Recombinator.Recombine(parent1, parent2, child1, child2);

                    Mutator.Mutate(child2, solutionsOut.SolutionSpace);
                    Mutator.Mutate(child1, solutionsOut.SolutionSpace);

                    child2.SolutionGroup = solutionsOut;
                    child1.SolutionGroup = solutionsOut;
                }

                // check to make sure the was a sufficient offspring left to make.
                if ((solutionsIn.CurrentSize % 2) != 0)
                {
                    IOptSolution parent1 = this.Selector.SelectSolution(solutionsIn);
                    IOptSolution parent2 = this.Selector.SelectSolution(solutionsIn);

                    IOptSolution child1 = solutionsOut.GetSolution(solutionsIn.CurrentSize - 1) as IOptSolution;
                    // The second child of the last pair has no slot: a copy takes it and is dropped
                    // (the crossovers write both children).
                    IOptSolution child2 = (IOptSolution)child1.Clone();

                    this.Recombinator.Recombine(parent1, parent2, child1, child2);

                    // Only one slot is left, so just this child is mutated and kept.
                    this.Mutator.Mutate(child1, solutionsOut.SolutionSpace);

                    child1.SolutionGroup = solutionsOut;
                }
            }
        }
    }
}
