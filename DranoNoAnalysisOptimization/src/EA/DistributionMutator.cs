using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// A Mutator that mutates genes using their defined distributions.
    /// </summary>
    public class DistributionMutator : Mutator
    {
        public DistributionMutator()
        {
        }

        public override void Mutate(IOptSolution solution, ISolutionSpace solutionSpace)
        {
            // for each gene based on the mutation rate, replace it with a value based on the corresponding ValueSet distribution
            DistributionMutatorValueGenerator gen_val = new DistributionMutatorValueGenerator();
            // Genes are indexed in parallel with solutionSpace.ValueSets, so both must have the
            // same order and length.
            for (int i = 0; i < solution.Values.Count; i++)
            {
                // Each gene is tested on its own. With ProbMutation 0.1 and 20 genes, about 2
                // genes change on average.
                if (OptiLib.MT.NextDouble() <= ProbMutation)
                {
                    Gene val = new Gene(solutionSpace.ValueSets[i].MetaValue, solution.Values[i]);
                    // The mutated gene keeps the distribution its space gene was given.
                    val.Distribution = ((IGene)solutionSpace.ValueSets[i]).Distribution;
                    solution.Values[i] = gen_val.GetRandomValue(val, OptiLib.MT);
                    // Clearing the evaluated flag forces the changed solution to be evaluated
                    // again.
                    solution.Evaluated = false;
                }
            }
        }

    }
}
