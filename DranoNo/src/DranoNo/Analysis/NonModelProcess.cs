using DranoNo.Platform;
using DranoNo.Documents;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Implementation of an IAnalysisProcess that runs outside the context of the model.
    /// </summary>
    public class NonModelProcess : AnalysisProcess
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NonModelProcess()
        {
        }

        /// <summary>
        /// Constructor so a logger could be attached.
        /// </summary>
        /// <param name="logger"></param>
        public NonModelProcess(ILogger logger)
            :base(logger)
        {

        }

        #region IAnalysisProcess

        /// <summary>
        /// Cleans up the process after execution
        /// or when stopped or killed. 
        /// </summary>
        public override void Cleanup()
        {
        }

        /// <summary>
        /// Called when the analysis process should perform its function.
        /// </summary>
        public override void Run()
        {
            // Virtual class returns immediately; derived class should override to provide concrete functionality
        }

        /// <summary>
        /// Called when the analysis process should gracefully halt. The assumption is tha resources will not be cleaned
        /// up immediately.
        /// </summary>
        public override void Stop()
        {
            // Only raises the flag; derived Run implementations decide when to check it.
            IsStopped = true;
        }

        /// <summary>
        /// Called when the analysis process should immediately halt. The assumption is that resources should be 
        /// cleaned up.
        /// </summary>
        public override void Kill()
        {
            // Done is the flag that derived Run loops test in order to exit early.
            IsStopped = true;
            Done = true;
        }
        /// <summary>
        /// Called when the analysis process should continue execution after being stopped.
        /// </summary>
        public override void Restart()
        {
            IsStopped = false;
        }

        /// <summary>
        /// Called when the analysis process should advance one step.
        /// </summary>
        public override void Step()
        {
            // The base class only pauses; it performs no work for a step.
            IsStopped = true;
        }

        /// <summary>
        /// Called by the IAnalysisProcess implementor when the process has been exhausted and
        /// should be "reset" to it's initial condition(s). This allows externally managed processes
        /// to be reused without requiring disposal and/or re-instantiation.
        /// </summary>
        public override void Reset()
        {
            // Clears only Done; IsStopped keeps its previous value.
            Done = false;
        }

        #endregion
    }

}
