namespace DranoNo.Analysis.Optimization
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.Serialization;

	using RenvoDor.Properties.Value;

	/// <summary>
	/// Stores information and metadata for optimization runs.
	/// </summary>
	public class OptimizationDoc : DranoNoAnalysisDoc
	{
#region Constants

		/// <summary>
		/// Key of the property that tells whether the entire population is saved.
		/// </summary>
		public const string SavePopulationKey = "Definition.SavePop";

		/// <summary>
		/// Key of the property that holds the interval at which the population is saved.
		/// </summary>
		public const string SavePopIntervalKey = "Definition.SavePopInterval";

#endregion

#region Member variables

		/// <summary>
		/// Keyed by objective index; each list holds one entry per received generation, in arrival
		/// order.
		/// </summary>
		private Dictionary < int, List < FitnessInformation > > mFitnessStats;
		/// <summary>
		/// Keyed by constraint index, with one entry per generation in the same way as the fitness
		/// stats.
		/// </summary>
		private Dictionary < int, List < ConstraintErrorInformation > > mConstraintErrorStats;
		/// <summary>
		/// Keyed by (publication time, objective index), so one solution per objective per time.
		/// </summary>
		private Dictionary < DoublePair, IOptSolution > mBestSolutions;
		/// <summary>
		/// Keyed by (generation, population index) in the same way as the best solutions.
		/// </summary>
		private Dictionary < DoublePair, IOptSolutionGroup > mPopulations;

		private SolutionDecoder mDecoder;

		/// <summary>
		/// Guid.Empty means no process is tracked yet; the first started process is captured in
		/// OnProcessStarted.
		/// </summary>
		private Guid mProcessId;

		/// <summary>
		/// Constructor.
		/// </summary>
		public OptimizationDoc()
		{
			mDecoder = new SolutionDecoder();
			mFitnessStats = new Dictionary < int, List < FitnessInformation > >();
			mConstraintErrorStats = new Dictionary < int, List < ConstraintErrorInformation > >();
			mBestSolutions = new Dictionary < DoublePair, IOptSolution >();
			mPopulations = new Dictionary < DoublePair, IOptSolutionGroup >();
			mProcessId = Guid.Empty;
		}

#endregion

#region Properties

		/// <summary>
		/// Gets the total number of FitnessInformation entries.
		/// </summary>
		/// <remarks>
		/// Should be equal to the number of objective functions.
		/// </remarks>
		public int FitnessInformationCount
		{ get { return mFitnessStats.Count; } }

		/// <summary>
		/// Gets a specific FitnessInformation entry.
		/// </summary>
		/// <param name="index">Entry number to read.</param>
		/// <returns>Returned list of information for specific objective function.</returns>
		public IList < FitnessInformation > GetFitnessInformation(int index)
		{
			// Works as a list index only because keys are added as 0..n-1 with no gaps by
			// OnReceiveStatistics.
			if (index >= 0 && index < mFitnessStats.Count)
				return mFitnessStats[index];

			// An out-of-range index yields a fresh empty list, never null, so callers can iterate
			// without checking.
			return new List < FitnessInformation >();
		}

		/// <summary>
		/// Gets the total number of constraint errors.
		/// </summary>
		/// <remarks>
		/// Should be equal to the number of constraints.
		/// </remarks>
		public int ConstraintErrorInformationCount
		{ get { return mConstraintErrorStats.Count; } }

		/// <summary>
		/// Gets a specific entry of constraint errors.
		/// </summary>
		/// <param name="index">Entry number to read.</param>
		/// <returns>Returned list of constraint errors for a specific constraint.</returns>
		public IList < ConstraintErrorInformation > GetConstraintErrorInformation(int index)
		{
			if (index >= 0 && index < mConstraintErrorStats.Count)
				return mConstraintErrorStats[index];

			return new List < ConstraintErrorInformation >();
		}

		/// <summary>
		/// Gets the Best Solutions
		/// </summary>
		public IDictionary < DoublePair, IOptSolution > BestSolutions
		{ get { return mBestSolutions; } }

		/// <summary>
		/// Return a best solution stored at a particular generation index.
		/// </summary>
		/// <param name="generation">Generation (time) index to find the best solutions at.</param>
		/// <param name="objective">The objective function to search with.</param>
		/// <returns>The best solution based on the given index.</returns>
		public IOptSolution GetBestSolution(double generation, int objective)
		{
			// The objective is stored as a double in the key, so it must match the int used when
			// the entry was added.
			DoublePair key = new DoublePair(generation, objective);
			IOptSolution retVal = null;
			// A missing key leaves retVal null, so callers get null rather than an exception.
			mBestSolutions.TryGetValue(key, out retVal);
			return retVal;
		}

		/// <summary>
		/// Gets all of the saved populations.
		/// </summary>
		public IDictionary < DoublePair, IOptSolutionGroup > Populations
		{ get { return mPopulations; } }

		/// <summary>
		/// Gets a specific population from the stored populations, specific to a time/generation input.
		/// </summary>
		/// <param name="generation">Generation (time) index to pull the population from.</param>
		/// <param name="index">Index/order of the population.</param>
		/// <returns>The a population specific to the given index.</returns>
		public IOptSolutionGroup GetPopulation(double generation, int index)
		{
			DoublePair key = new DoublePair(generation, index);
			IOptSolutionGroup retVal = null;
			mPopulations.TryGetValue(key, out retVal);
			return retVal;
		}

		/// <summary>
		/// Gets the solution decoder.
		/// </summary>
		public ISolutionDecoder Decoder
		{ get { return mDecoder; } }

#endregion

#region Overridden Methods

		/// <summary>
		/// Reads in the entire object from a file.
		/// </summary>
		/// <param name="formatter">Formatter.</param>
		/// <param name="stream">The filestream to deserialize and pull the information from.</param>
		protected override void ReadFile(System.Runtime.Serialization.IFormatter formatter, Stream stream)
		{
			// Restore the base doc first.
			base.ReadFile(formatter, stream);

			// Restore the decoder.
			mDecoder = (SolutionDecoder)formatter.Deserialize(stream);

			// The read order must match WriteFile exactly: base, decoder, fitness, constraints,
			// best solutions, populations.
			mFitnessStats.Clear();
			mFitnessStats = ( Dictionary < int, List < FitnessInformation > > ) formatter.Deserialize(stream);

			mConstraintErrorStats.Clear();
			mConstraintErrorStats = ( Dictionary < int, List < ConstraintErrorInformation > > ) formatter.Deserialize(stream);

			mBestSolutions.Clear();
			mBestSolutions = ( Dictionary < DoublePair, IOptSolution > ) formatter.Deserialize(stream);

			mPopulations.Clear();
			mPopulations = ( Dictionary < DoublePair, IOptSolutionGroup > ) formatter.Deserialize(stream);
		}

		/// <summary>
		/// Writes the data to the file, serialized using an IFormatter and writing to the stream.
		/// </summary>
		/// <param name="formatter">Serializing formatter.</param>
		/// <param name="stream">The filestream to write the information to.</param>
		protected override void WriteFile(System.Runtime.Serialization.IFormatter formatter, System.IO.Stream stream)
		{
			// Serialize the base doc first.
			base.WriteFile(formatter, stream);

			// Serialize the decoder.
			formatter.Serialize(stream, mDecoder);

			// Write the rest to disk -- which is the processed results of the optimization.
			formatter.Serialize(stream, mFitnessStats);
			// Changing this order or adding a field breaks reading of files that are already
			// saved.
			formatter.Serialize(stream, mConstraintErrorStats);
			formatter.Serialize(stream, mBestSolutions);
			formatter.Serialize(stream, mPopulations);
		}

		/// <summary>
		/// Gets the method to handler for a process start event.
		/// </summary>
		public override DranoNo.Platform.ProcessStartedDelegate ProcessStartedHandler
		{ get { return new DranoNo.Platform.ProcessStartedDelegate(OnProcessStarted); } }

		/// <summary>
		/// Gets the method to handle process completion.
		/// </summary>
		public override DranoNo.Platform.ProcessCompletedDelegate ProcessCompletedHandler
		{ get { return new DranoNo.Platform.ProcessCompletedDelegate(OnProcessCompleted); } }

		/// <summary>
		/// Gets a collection containing all of the message subscriptions the process requires from the RenvoDor platform.
		/// </summary>
		public override ICollection < SubscriptionRequest > Subscriptions
		{
			get
			{
				List < SubscriptionRequest > retVal = new List < SubscriptionRequest >();

				// Publish eveything for this document only.
				retVal.Add(new SubscriptionRequest(this.Id, SolverTemplate.ReferenceTemplateId,
					1, OnReceiveStatistics));
				// The numbers 1, 2 and 3 select which solver publication goes to each handler.
				retVal.Add(new SubscriptionRequest(this.Id, SolverTemplate.ReferenceTemplateId,
					2, OnReceiveBestSolution));

				// User specified we save populations.
				if (SavePopulation)
				{
					// Reading SavePopulation parses a stored property, so a missing or non-boolean
					// value throws here.
					retVal.Add(new SubscriptionRequest(this.Id, SolverTemplate.ReferenceTemplateId,
						3, OnReceivePopulation));
				}

				// We requested a specific process, subscribe to it.
				if (mProcessId != Guid.Empty)
				{
					// The decoder subscription is tied to the captured process id, not to this
					// document's id.
					retVal.Add(new SubscriptionRequest(Guid.Empty, Guid.Empty, mProcessId,
						(int)GeneralProcessMetric.Decoder, this.OnReceiveDecoder));
				}
				return retVal;
			}
		}

		/// <summary>
		/// Emptys all containers.
		/// </summary>
		/// <param name="processId">Runtime id of the process marked as started.</param>
		/// <param name="documentId">The document that invoked the process.</param>
		private void OnProcessStarted(System.Guid processId, System.Guid documentId)
		{
			// for all documents
			if (mProcessId == Guid.Empty)
				mProcessId = processId;

			// There may be interweaved process-handling (ie for documents alternately).
			if (documentId == this.Id)
			{
				// Only the document that started the process drops its earlier results; other
				// documents keep theirs.
				mFitnessStats.Clear();
				mConstraintErrorStats.Clear();
				mBestSolutions.Clear();
				mPopulations.Clear();
			}
		}

		/// <summary>
		/// Reset the process id subscription.
		/// </summary>
		/// <param name="processId">Runtime id of the process marked as completed.</param>
		/// <param name="documentId">The document that invoked the process.</param>
		/// <param name="endTime">The sim time that the process ended.</param>
		/// <param name="terminatedEarly">If true, the process ended before its completion.</param>
		protected override void OnProcessCompleted(Guid processId, Guid documentId, double endTime, bool terminatedEarly)
		{
			// Clearing the id lets the next started process be captured again.
			mProcessId = Guid.Empty;
			// The document is marked dirty only when the run produced data, so an empty run causes
			// no save prompt.
			if (mFitnessStats.Count > 0 ||
				mConstraintErrorStats.Count > 0 ||
				mBestSolutions.Count > 0 ||
				mPopulations.Count > 0)
				this.IsDirty = true;
		}

#endregion

#region Handlers

		/// <summary>
		/// Handles incoming decoding information.
		/// </summary>
		/// <param name="publication">The publication message.</param>
		/// <param name="time">The current time of the evaluator.</param>
		/// <param name="value">The data of the decoding.</param>
		private void OnReceiveDecoder(
		   PublicationDetails publication,
		   double time,
		   DateTime caltime,
		   object value)
		{
			SolutionDecoder decoder = value as SolutionDecoder;
			if (decoder != null)
				mDecoder = new SolutionDecoder(decoder);

		}

		/// <summary>
		/// Writes incoming statistics to the container.
		/// </summary>
		/// <param name="publication">The publication message.</param>
		/// <param name="time">The current time of the evaluator.</param>
		/// <param name="value">The data of the statistics.</param>
		private void OnReceiveStatistics(
			PublicationDetails publication,
			double time,
			DateTime caltime,
			object value)
		{
			// The lock key is a string literal, so every lock on the same literal anywhere shares
			// one monitor.
			lock ("GetData")
			{
				GroupMetricStatsData data = value as GroupMetricStatsData;
				if (data != null)
				{
					// Constraint Error Statistics : one per constraint
					for (int i = 0; i < data.NumConstraints; ++i)
					{
						// Each constraint list is created on first use, which keeps the keys
						// contiguous from zero.
						if (!mConstraintErrorStats.ContainsKey(i))
							mConstraintErrorStats.Add(i, new List < ConstraintErrorInformation >());

						// The arrays are indexed by i up to NumConstraints, so each must hold at
						// least that many entries.
						mConstraintErrorStats[i].Add(
							new ConstraintErrorInformation(
							data.Generation, 
							data.AvgConstraintError[i],
							data.ConstraintErrorStdDev[i],
							data.MaxConstraintError[i],
							data.MinConstraintError[i]));
					}

					// Fitness Statistics : one per objective
					for (int i = 0; i < data.NumObjectives; ++i)
					{
						if (!mFitnessStats.ContainsKey(i))
							mFitnessStats.Add(i, new List < FitnessInformation >());

						// Min fitness goes into the bestfit slot and max into worstfit, so best
						// means lowest value here.
						mFitnessStats[i].Add(
							new FitnessInformation(
							data.Generation,
							data.AvgFitness[i],
							data.FitnessStdDev[i],
							data.MinFitness[i],
							data.MaxFitness[i]));
					}
				}
			}
		}

		/// <summary>
		/// Writes the best population to the container.
		/// </summary>
		/// <param name="publication">The publication message.</param>
		/// <param name="time">The current time of the evaluator.</param>
		/// <param name="value">The data of the statistics.</param>
		private void OnReceiveBestSolution(
			PublicationDetails publication,
			double time,
			DateTime caltime,
			object value)
		{
			lock ("GetBest")
			{
				// {int index,IOptSolution} -- all solutions to all objectives
				IList < IOptSolution > data = value as IList < IOptSolution >;
				if (data != null)
				{
					// Dictionary.Add throws if the same time arrives twice, because a (time,
					// index) key cannot repeat.
					for (int i = 0; i < data.Count; ++i)
						mBestSolutions.Add(new DoublePair(time, i), data[i]);
				}
			}
		}

		/// <summary>
		/// Handles the current population.
		/// </summary>
		/// <param name="publication">The publication message.</param>
		/// <param name="time">The current time of the evaluator.</param>
		/// <param name="value">The data of the statistics.</param>
		private void OnReceivePopulation(
			PublicationDetails publication,
			double time,
			DateTime caltime,
			object value)
		{
			lock ("GetPopulation")
			{
				// <i, IOptSolutionGroup>
				IList < IOptSolutionGroup > data = value as IList < IOptSolutionGroup >;
				if (data != null)
				{
					double waitInterval = this.PopulationInterval;
					double isItTime = time % waitInterval;
					// Copies are kept: the solver goes on breeding into the groups it published.
					if (isItTime == 0)
						for (int i = 0; i < data.Count; ++i)
							mPopulations[new DoublePair(time, i)] = (IOptSolutionGroup)data[i].Clone();
				}
			}
		}

#endregion

#region Class Interface

		/// <summary>
		/// Gets whether or not the user wants to save the entire population
		/// - this isn't the best/fittest individual(s), but the entire group, at a specific interval.
		/// </summary>
		private bool SavePopulation
		{ get { return Boolean.Parse(GetValue(OptimizationDoc.SavePopulationKey).ToString()); } }

		/// <summary>
		/// The interval at which to save the entire population at
		/// - this isn't the best/fittest individual(s), but the entire group, at the specified interval.
		/// </summary>
		private double PopulationInterval
		{ get { return Double.Parse(GetValue(OptimizationDoc.SavePopIntervalKey).ToString()); } }

#endregion
	}
}
