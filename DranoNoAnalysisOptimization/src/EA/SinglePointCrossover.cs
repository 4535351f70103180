/*
 * Breeds two child solutions from two parents by cutting both value lists at one random index and
 * swapping the tails. When the random draw exceeds ProbRecombination, the children become deep
 * copies of the parents; otherwise the children's own value lists are cleared and refilled. If any
 * of the four Values is not a List<object>, the children are left untouched.
 */
namespace DranoNo.Analysis.Optimization.EA
{
    using System.Collections.Generic;
    using DranoNo.Simulation;

    public class SinglePointCrossover : Recombinator
    {
        public SinglePointCrossover()
        {

        }

        public override void Recombine(IOptSolution mom, IOptSolution dad, IOptSolution daughter, IOptSolution son)
        {
            if (OptiLib.MT.NextDouble() > this.ProbRecombination)
            {
                if(daughter != null)
                    daughter.DeepCopy(mom);

                if(son != null)
                    son.DeepCopy(dad);

                return;
            }

            List<object> momSolution = mom.Values as List<object>;
            List<object> dadSolution = dad.Values as List<object>;
            List<object> daughterSolution = daughter.Values as List<object>;
            List<object> sonSolution = son.Values as List<object>;

            if (momSolution != null &&
               dadSolution != null &&
               daughterSolution != null &&
               sonSolution != null)
            {
                int nMom = momSolution.Count;

                // Both parents are cut using mom's count, so dad must hold at least as many values
                // as mom or GetRange throws. Example: with five values and a cut of 2, daughter
                // gets mom[0..1] plus dad[2..4] and son gets dad[0..1] plus mom[2..4].
                int nCrossover = OptiLib.MT.Next(nMom - 1);
                daughterSolution.Clear();
                sonSolution.Clear();

                List<object> momRange1 = new List<object>(momSolution.GetRange(0, nCrossover));
                List<object> momRange2 = new List<object>(momSolution.GetRange(nCrossover, (nMom - nCrossover)));

                List<object> dadRange1 = new List<object>(dadSolution.GetRange(0, nCrossover));
                List<object> dadRange2 = new List<object>(dadSolution.GetRange(nCrossover, (nMom - nCrossover)));

                daughterSolution.AddRange(momRange1);
                daughterSolution.AddRange(dadRange2);

                sonSolution.AddRange(dadRange1);
                sonSolution.AddRange(momRange2);

                daughter.Evaluated = false;
                son.Evaluated = false;
            }
        }
    }
}
