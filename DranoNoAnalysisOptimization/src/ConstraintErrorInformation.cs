namespace DranoNo.Analysis.Optimization
{
	using System;

	/// <summary>
	/// Container object for error statistics.
	/// </summary>
	[Serializable]
	public class ConstraintErrorInformation
	{
#region Properties

		/// <summary>
		/// Only the constructor assigns these, so each record is fixed once built.
		/// </summary>
		public double Generation { get; private set; }
		public double MinimumError { get; private set; }
		public double MaximumError { get; private set; }
		public double MeanError { get; private set; }
		public double ErrorStdDev { get; private set; }

#endregion

#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="generation">Generation of the evolution.</param>
		/// <param name="meanError">Mean Error of the population's constraints.</param>
		/// <param name="stddev">Standard deviation of the population's constraints.</param>
		/// <param name="maxError">Maximum constraint error for the selected generation.</param>
		/// <param name="minError">Minimum constraint error for the selected generation.</param>
		public ConstraintErrorInformation(double generation, double meanError, double stddev, double maxError, double minError)
		{
			// The arguments come in as mean, stddev, max, min; callers must pass the maximum
			// before the minimum.
			this.Generation			= generation;

			this.MeanError			= meanError;
			this.ErrorStdDev		= stddev;

			this.MaximumError		= maxError;
			this.MinimumError		= minError;
		}

#endregion
	}
}
