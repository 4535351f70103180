/*
 * Declares creating solutions from an input group into an output group.
 */
namespace DranoNo.Analysis.Optimization
{
    public interface ISolutionCreator
    {
        void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut);
    }
}
