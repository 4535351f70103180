/*
 * A behavior that runs a replaceable delegate with the current time. The class stays abstract, and
 * the subclasses shown decide its timing by overriding NextScheduledTime.
 */
using DranoNo.Simulation;

namespace DranoNo.Simulation
{
	public abstract class DelegateBehavior : DranoNo.Simulation.Behavior
	{
        private PerformDelegate mPerform = null;

        public DelegateBehavior(PerformDelegate perform)
            : base() 
        {
            mPerform = perform;
        }

        public DelegateBehavior(PerformDelegate perform, int order)
            : base(order) 
        {
            mPerform = perform;
        }

        public PerformDelegate PerformOperation
        {
            get { return mPerform; }
            set { mPerform = value; }
        }

        public delegate void PerformDelegate(double currentTime);

        public override void Perform(double currentTime)
        {
            // Calling a null delegate here throws NullReferenceException.
            mPerform(currentTime);
        }
    }
}
