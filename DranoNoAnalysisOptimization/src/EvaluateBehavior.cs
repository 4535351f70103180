namespace DranoNo.Analysis.Optimization
{
    using DranoNo.Analysis;
    using DranoNo.Simulation;
    using DranoNo.Simulation.Random;

    /// <summary>
    /// This class provides functionality for evaluating the population of the serving solver
    /// </summary>
    public class EvaluateBehavior : Behavior
    {
        private int numExecutions = 0;

        public EvaluateBehavior(int order) : base(order) { }

        /// <summary>
        /// The first call schedules the behavior at time 0 so the first generation is evaluated at
        /// once; every later call schedules one time unit after the current time.
        /// </summary>
        public override double NextScheduledTime(double currentTime)
        {
            double retTime = currentTime + 1;
            if (numExecutions == 0)
            {
                retTime = 0;
            }
            // Counts scheduling calls, so the logged generation number follows this count rather
            // than the number of evaluations actually performed.
            numExecutions++;
            return retTime;
        }
        
        /// <summary>
        /// Evaluates the current generation of the parent solver.
        /// </summary>
        /// <param name="currentTime">The current simulation time.</param>
        public override void Perform(double currentTime)
        {
            // The owning agent must be a Solver; any other agent makes this cast throw.
            Solver solver = (Solver)this.Agent;
            if (solver.Done)
            {
                // Once the solver is done the behavior disables itself so it is not scheduled
                // again.
                this.Disable();
                return;
            }
            if(this.Agent.World.Logger != null)
            {
                this.Agent.World.Logger.LogInformation("Running Generation", "Evaluating generation " + numExecutions.ToString(), null);
            }
            solver.Evaluate();
		}
    }
}
