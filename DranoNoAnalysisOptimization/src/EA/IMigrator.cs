/*
 * Declares an operator that migrates across a list of solution groups.
 */
using System.Collections.Generic;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface IMigrator
    {
        void Migrate(IList<IOptSolutionGroup> solutionGroups);
    }
}
