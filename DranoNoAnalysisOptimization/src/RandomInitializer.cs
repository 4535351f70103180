namespace DranoNo.Analysis.Optimization
{
	using DranoNo.Simulation;

	/// <summary>
	/// Fills a solution group with freshly initialized clones of its prototype.
	/// </summary>
	public class RandomInitializer : RenvoDor, ISolutionCreator
	{
		#region ISolutionCreator Members

		/// <summary>
		/// This implimentation requires a pre-constructed set of solutions. The number of solutions in the set will determine how many new
		/// ones will be created.
		/// </summary>
		public void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut)
		{
			// Without a prototype there is nothing to clone, so the output group is left
			// unchanged.
			if (solutionsOut != null && solutionsOut.Prototype != null)
			{
				// Clearing first means the group is refilled from empty up to MaxSize.
				solutionsOut.ClearSolutions();

				// If AddSolution does not increase CurrentSize, this loop never ends.
				while (solutionsOut.CurrentSize < solutionsOut.MaxSize)
				{
					// Each member is its own clone, so initializing one does not change the
					// prototype or the other members.
					IOptSolution sol = (IOptSolution)solutionsOut.Prototype.Clone();
					sol.Initialize(solutionsOut.SolutionSpace);

					solutionsOut.AddSolution(sol);
				}
			}
		}

		#endregion
	}
}
