/*
 * Provides two scheduled behaviors that act on their agent, which must be a Solver. One calls
 * Initialize once at time zero. The other calls CollectStatistics at time zero and then once per
 * time unit.
 */
namespace DranoNo.Analysis.Optimization
{
    #region Initialize class
    public class InitializeBehavior : DranoNo.Simulation.Behavior
    {
        #region Constructors

        public InitializeBehavior()
            : base(0)
        {
        }
        #endregion

        #region Simulation.IBehavior interface

        /// <summary>
        /// Always returns zero, but Perform disables the behavior after its single run.
        /// </summary>
        public override double NextScheduledTime(double currentTime)
        {
            return 0.0;
        }

        public override void Perform(double currentTime)
        {
            // The cast throws if the agent is not a Solver.
            Solver solver = (Solver)this.Agent;
            solver.Initialize();
            Disable();
        }

        #endregion

    }
    #endregion

    #region CollectStatistics class
    public class CollectStatisticsBehavior : DranoNo.Simulation.Behavior
    {
        #region Fields
        int numExecutions;

        #endregion

        #region Constructors

        public CollectStatisticsBehavior(int order)
            : base(order)
        {
            numExecutions = 0;
        }
        #endregion

        #region Simulation.IBehavior interface

        /// <summary>
        /// The first call returns 0.0, and later calls return currentTime + 1. For example, calls
        /// at times 0 and 0 return 0.0 and then 1.0.
        /// </summary>
        public override double NextScheduledTime(double currentTime)
        {
            double nextTime = currentTime + 1;

            if (numExecutions == 0)
            {
                nextTime = 0.0;
            }

            numExecutions++;

            return nextTime;
        }

        public override void Perform(double currentTime)
        {
            Solver solver = (Solver)this.Agent;
            solver.CollectStatistics();
        }

        #endregion

    }
    #endregion
}
