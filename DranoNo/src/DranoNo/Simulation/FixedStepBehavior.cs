/*
 * FixedStepBehavior schedules a behavior at a fixed step after the current time. The step is read
 * from the world's TimeStep when Initialize runs, and NextScheduledTime adds it to the current
 * time.
 */
using System;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Specilization of <see cref="Behavior"/> that is scheduled at fixed intervals specified per-instance.
    /// </summary>
    public abstract class FixedStepBehavior : Behavior
    {
        #region ATTRIBUTES
        private double mStep = Double.MinValue;
        #endregion
		
		#region CONSTRUCTOR
		public FixedStepBehavior()
        {
            Initialize();
        }

        public FixedStepBehavior(int initialOrder)
            : base(initialOrder)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The step is copied only if World and its TimeStep are both set when the constructor
            // runs; otherwise mStep keeps Double.MinValue.
            if ((World != null) && (World.TimeStep != null))
                mStep = World.TimeStep.Value;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// For example, a currentTime of 10.0 and a step of 0.5 give 10.5.
        /// </summary>
        public override double NextScheduledTime(double currentTime)
        {
            return currentTime + mStep;
        }
        #endregion
    }
}
