namespace DranoNo.Analysis.Optimization.PSO
{
	using System;
	using System.Collections.Generic;

#region Class Implementation

	/// <summary>
	/// An implementation of the standard velocity PSO particle.  Will only work with a shared
	/// solution space of <see cref="PSOValueLimits"/> value sets.  Contains a velocity value for each
	/// value within it's base structure.  Maintains information about its personal best and neighborhood
	/// best, which is offloaded to a handler.
	/// </summary>  
	[Serializable]
	public class Particle : OptSolution
	{
		#region Member variables

		/// <summary>
		/// Each particles previous best found.
		/// </summary>
		[NonSerialized]
		private Solution mPersonalBest;

		/// <summary>
		/// Particle's time dependant rate of change.
		/// </summary>
		[NonSerialized]
		private IList < double > mVelocity;

		#endregion

		#region Construction
		
		/// <summary>
		/// Constructor.  Initializes the particle to its values.
		/// </summary>
		/// <param name="numConstraints">Number of constraints the optimizer diverges from.</param>
		/// <param name="numObjectives">Number of objective functions the optimizer works with.</param>
		public Particle(int numConstraints, int numObjectives) : base(numConstraints, numObjectives)
		{
			// Prepare the velocity storage.
			this.mVelocity = new List < double >();

			// Reburden the extra fitness goal appended to the solution's metric base.
			Metrics.Clear();
			// Every metric starts at Double.MaxValue, so any real evaluation counts as an
			// improvement; for example 2 constraints and 1 objective give 3 slots.
			for (int i = 0; i < numConstraints + numObjectives; ++i)
				Metrics.Add(Double.MaxValue);

			// Preset it's personally best self clone.
			mPersonalBest = ( Particle ) this.Clone();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="src">The original to clone from.</param>
		public Particle(Particle src) : base(src)
		{
		}

		/// <summary>
		/// Clones the particle.
		/// </summary>
		/// <returns>Deep copy of the particle.</returns>
		public override object Clone()
		{
			// The copy constructor passes src to the base constructor; the personal best and
			// velocity are carried over only through DeepCopy.
			return new Particle(this);
		}

		/// <summary>
		/// Instances the value frame with a copy of the src value frame.
		/// </summary>
		/// <remarks>
		/// Since this is a prototypical DeepCopy that is used (standard Clone from above), the implimentation of this should mirror
		/// the copy constructor as much as possible.  Allows for base class copying to work on this cretae method.
		/// </remarks>
		public override void DeepCopy(object src)
		{
			// Base-class Copy.
			base.DeepCopy(src);

			// Derived-class Copy.
			if (src != null)
			{
				// A source that is not a Particle keeps only the base data and leaves this
				// particle's own fields unchanged.
				Particle sol = src as Particle;
				if (sol != null)
				{
					// The personal best is cloned so the two particles never share one best
					// solution.
					if (sol.mPersonalBest != null)
						mPersonalBest = (Solution)sol.mPersonalBest.Clone();
					else
						mPersonalBest = null;

					// Re-copy the velocity.
					this.mVelocity = new List<double>(sol.mVelocity);
				}
			}
		}

		#endregion

		#region Class Interface

		/// <summary>
		/// Prepares the value set by placing each value randomly within its limits.
		/// </summary>
		public override void Initialize(ISolutionSpace solutionSpace)
		{
			// Clear the values and it's velocity.
			this.Values.Clear();
			// Values and velocities are cleared together so that index i always refers to the same
			// dimension in both.
			this.Velocity.Clear();

			// This implimentation will expect a value set of type PSOValueLimits.  To move into higher dimensional space, 
			// simply adjust the function template implimentation type to accomodate that.
			foreach (IValueSet vs in solutionSpace.ValueSets)
			{
				// Value sets that are not PSOValueLimits are skipped, so the particle may have
				// fewer dimensions than the space.
				PSOValueLimits t = vs as PSOValueLimits;
				if (t != null)
				{
					// A value is drawn uniformly in [First, Last); for example First=2 and Last=6
					// with a draw of 0.25 gives 3.
					double first = t.First;
					double last = t.Last;

					// Randomly place each particle in the coordinate space, with its starting velocity (derivative) at zero.
					double rv = first + ( OptiLib.MT.NextDouble() * ( last - first ) );

					this.Values.Add(rv);
					this.Velocity.Add(0.0);
				}
			}
		}

		/// <summary>
		/// Provides access to the particle's velocity container.
		/// </summary>
		public IList < double > Velocity
		{ get { return mVelocity; } }

		/// <summary>
		/// Gets/Sets a particle's personal best.
		/// </summary>
		public Solution PersonalBest
		{
			get { return mPersonalBest; }
			set { mPersonalBest = value; }
		}

		#endregion
	}

#endregion

}
