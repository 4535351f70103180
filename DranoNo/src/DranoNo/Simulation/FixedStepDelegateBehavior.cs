/*
 * A delegate behavior that repeats at a fixed interval after each run. It is always scheduled one
 * step past the time it is given.
 */
using DranoNo.Simulation;

namespace DranoNo.Simulation
{
	public class FixedStepDelegateBehavior : DelegateBehavior
	{
        private double mStep = 0;

		#region constructors
        public FixedStepDelegateBehavior(PerformDelegate perform, double timestep)
            : base(perform)
        {
            mStep = timestep;
        }

        public FixedStepDelegateBehavior(PerformDelegate perform, int order, double timestep)
            : base(perform, order)
        {
            mStep = timestep;
        }

		#endregion constructors


        public override double NextScheduledTime(double currentTime)
        {
            // Example: current time 2.5 with step 0.5 schedules the next run at 3.0.
            return currentTime + mStep;
        }
 	}
}
