/*
 * A delegate behavior that runs at one fixed time. It returns that time whatever the current time
 * is. Setting ExecutionTime enables the behavior again.
 */
using System;
using DranoNo.Simulation;

namespace DranoNo.Simulation
{
	public class SpecifiedTimeDelegateBehavior : DelegateBehavior
	{
        private double mExecutionTime;

		#region constructors
        public SpecifiedTimeDelegateBehavior(PerformDelegate performDelegate)
            : base(performDelegate)
        {
            // Stays at negative infinity until ExecutionTime is set.
            mExecutionTime = Double.NegativeInfinity;
        }

        public SpecifiedTimeDelegateBehavior(double executionTime, PerformDelegate performDelegate) 
            : base(performDelegate)
        {
            mExecutionTime = executionTime;
        }

        public SpecifiedTimeDelegateBehavior(double executionTime, int order, PerformDelegate performDelegate) 
            : base(performDelegate, order)
        {
            mExecutionTime = executionTime; 
        }

        #endregion constructors

        public override double NextScheduledTime(double currentTime)
        {
            // In debug builds, asserts when the stored time is already earlier than the current
            // time.
            System.Diagnostics.Debug.Assert(currentTime <= mExecutionTime, "This behavior wont be executed! Current Time [" + currentTime + "] Scheduled Time: [" + mExecutionTime + "] " + this);
            return mExecutionTime;
        }

        public double ExecutionTime
        {
            get
            {
                return mExecutionTime;
            }
            set
            {
                // Enable runs while mExecutionTime still holds the old value.
                Enable();
                mExecutionTime = value;
            }
        }
    }
}
