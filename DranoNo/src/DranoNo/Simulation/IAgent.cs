using System.Collections.Generic;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Interface to collect behaviors into list
    /// </summary>
    public interface IAgent: IRenvoDor
    {
        /// <summary>
        /// Behaviors of the agent; AddBehavior appends one.
        /// </summary>
        IList<IBehavior> Behaviors { get; }
        void AddBehavior(IBehavior behavior);
        /// <summary>
        /// Creates a new agent.
        /// </summary>
        void AddNewAgent();
    }
}
