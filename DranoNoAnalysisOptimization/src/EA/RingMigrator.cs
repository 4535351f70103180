using System.Collections.Generic;
using RenvoDor.Model;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// Migration around a ring of populations: copies of each population's Migrator.Count best
    /// solutions replace the worst solutions of the next population (the last one's go to the first).
    /// </summary>
    public class RingMigrator : DranoNo.Simulation.RenvoDor, IMigrator
    {
        private int mCount = 1;

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            mCount = world.Converter.GetIntVal(brix, RingMigratorTemplate.CountKey);
        }

        public void Migrate(IList<IOptSolutionGroup> solutionGroups)
        {
            if (solutionGroups.Count < 2)
                return;
            // The migrants are chosen from every population before any of them is changed.
            List<List<ISolution>> migrants = new List<List<ISolution>>();
            foreach (IOptSolutionGroup group in solutionGroups)
            {
                ((List<ISolution>)group.Solutions).Sort(new FitnessComparator());
                List<ISolution> best = new List<ISolution>();
                for (int i = 0; i < mCount && i < group.CurrentSize; i++)
                    best.Add((ISolution)group.GetSolution(i).Clone());
                migrants.Add(best);
            }
            for (int g = 0; g < solutionGroups.Count; g++)
            {
                IOptSolutionGroup target = solutionGroups[(g + 1) % solutionGroups.Count];
                for (int i = 0; i < migrants[g].Count && i < target.CurrentSize; i++)
                {
                    IOptSolution migrant = (IOptSolution)migrants[g][i];
                    migrant.SolutionGroup = target;
                    target.Solutions[target.CurrentSize - 1 - i] = migrant;
                }
            }
        }
    }
}
