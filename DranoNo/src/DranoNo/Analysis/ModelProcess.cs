using DranoNo.Platform;
using DranoNo.Documents;
using DranoNo.Simulation;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Implementation of an IAnalysisProcess that runs in the context of the model.
    /// </summary>
    public class ModelProcess : AnalysisProcess
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModelProcess()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ModelProcess(ILogger logger)
            :base(logger)
        {
            
        }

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
            // Only raises the flag; it is up to derived Run loops to check IsStopped and halt.
            IsStopped = true;
        }

        /// <summary>
        /// Called when the analysis process should immediately halt. The assumption is that resources should be 
        /// cleaned up.
        /// </summary>
        public override void Kill()
        {
            // Setting Done as well is what ends the loops that test Done, such as the space
            // generators.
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
            // The base class only pauses; any single advance is left to derived classes.
            IsStopped = true;
        }

        /// <summary>
        /// Called by the IAnalysisProcess implementor when the process has been exhausted and
        /// should be "reset" to it's initial condition(s). This allows externally managed processes
        /// to be reused without requiring disposal and/or re-instantiation.
        /// </summary>
        public override void Reset()
        {
            // IsStopped is left unchanged, so a reset process that had been stopped still needs
            // Restart.
            Done = false;
        }

    }
    
}
