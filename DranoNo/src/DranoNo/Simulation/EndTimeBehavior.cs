using System;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Provides a convenience constructor for creating a behavior
    /// that executes at the end of the simulation.
    /// </summary>
    [Obsolete("Use EndTimeDelegateBehavior - Code optimization for the last time around", false)]
    public abstract class EndTimeBehavior: Behavior
    {
        #region constructors
        public EndTimeBehavior() : base() { }
        public EndTimeBehavior(int initialOrder) : base(initialOrder) { }
        #endregion constructors

        /// <summary>
        /// Falls back to MaxValue when the behavior is not attached to a world or universe, so it
        /// sorts after everything else.
        /// </summary>
        public override double NextScheduledTime(double currentTime)
        {
            if (Parent != null && Parent.World != null && Parent.World.Universe != null)
                return Parent.World.Universe.EndTime;
            else
                return double.MaxValue;
        }
    }

    /// <summary>
    /// Provides a convenience constructor for creating a behavior
    /// that executes at the end of the simulation.
    /// </summary>
    public sealed class EndTimeDelegateBehavior : DelegateBehavior
	{		
        #region constructors
        public EndTimeDelegateBehavior(PerformDelegate perform) : base(perform) { }
        public EndTimeDelegateBehavior(PerformDelegate perform, int order) : base(perform, order) { }
        #endregion constructors

        /// <summary>
        /// Runs at the universe end time, or at MaxValue when unattached.
        /// </summary>
        public override double NextScheduledTime(double currentTime)
        {
            if (Parent != null && Parent.World != null && Parent.World.Universe != null)
                return Parent.World.Universe.EndTime;
            else
                return double.MaxValue;
        }
	}
}
