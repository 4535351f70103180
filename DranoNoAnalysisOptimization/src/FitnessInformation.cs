namespace DranoNo.Analysis.Optimization
{
	using System;

	/// <summary>
	/// Container object for solution information.
	/// </summary>
	[Serializable]
	public class FitnessInformation
	{
#region Properties

		/// <summary>
		/// Only the constructor assigns these, so an instance cannot change after it is built.
		/// </summary>
		public double Generation { get; private set; }
		public double BestFitness { get; private set; }
		public double WorstFitness { get; private set; }
		public double MeanFitness { get; private set; }
		public double FitnessStdDev { get; private set; }

#endregion

#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="generation">Generation of the evolution.</param>
		/// <param name="meanfit">Mean population fitness.</param>
		/// <param name="stddev">Standard Deviation of population fitness.</param>
		/// <param name="bestfit">Best solution fitness.</param>
		/// <param name="worstfit">Worst solution fitness.</param>
		public FitnessInformation(double generation, double meanfit, double stddev, double bestfit, double worstfit)
		{
			// The argument order is mean, stddev, best, worst, which differs from the order of the
			// properties.
			this.Generation			= generation;
			this.MeanFitness		= meanfit;
			this.FitnessStdDev		= stddev;
			this.BestFitness		= bestfit;
			this.WorstFitness		= worstfit;
		}

#endregion

	}
}
