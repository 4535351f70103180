using System;
using System.Collections.Generic;

using DranoNo.Analysis;
using DranoNo.Documents;

namespace DranoNo.Platform
{
    /// <summary>
    /// Every process handler receives both the process id and the document id.
    /// </summary>
    public delegate void ProcessStartedDelegate(Guid processId, Guid documentId);
    /// <summary>
    /// pct is the completion percent of the running process.
    /// </summary>
    public delegate void ProcessProgressedDelegate(Guid processId, Guid documentId, int pct);
    /// <summary>
    /// terminatedEarly tells whether the process ended before normal completion.
    /// </summary>
    public delegate void ProcessCompletedDelegate(Guid processId, Guid documentId, double endTime, bool terminatedEarly);
    /// <summary>
    /// Routes a log message of a process.
    /// </summary>
    public delegate void ProcessMessageDelegate(Guid processId, ILogMessage message);

    /// <summary>
	/// Interface to support the execution of simbox simulation processes
	/// </summary>
	public interface IProcessManager: ISubscriptionManager
	{
		#region IProcessManager.Processes
		/// <summary>
		/// Exposes the collection of defined processes matching the templateIci
		/// </summary>
		ICollection<IAnalysisProcess> Processes { get; }
		#endregion

		/// <summary>
		/// Returns a process id, which every other call here takes.
		/// </summary>
		Guid InitProcess(IDocManager docMgr, IDocument document);
		/// <summary>
		/// Each process has its own logger and logger options.
		/// </summary>
		ILogger GetLogger(Guid processId);
		void SetLoggerOptions(Guid processId, MessageTypes types, bool warningAsErrors);
        /// <summary>
        /// Run, Resume, Reset, Step, Stop and Kill act on one process by id.
        /// </summary>
        void Run(Guid processId);
		void Resume(Guid processId);
        void Reset(Guid processId);
        void Step(Guid processId);
        void Stop(Guid processId);
        void Kill(Guid processId);
        /// <summary>
        /// True when the process is stopped.
        /// </summary>
        bool IsStopped(Guid processId);
        /// <summary>
        /// Event that indicates the process has started
        /// </summary>
        event ProcessStartedDelegate ProcessStarted;
        /// <summary>
        /// Event that indicates the percent completion of the running process
        /// </summary>
        event ProcessProgressedDelegate ProcessProgressed;
        /// <summary>
        /// Event that indicates the process has completed
        /// </summary>
        event ProcessCompletedDelegate ProcessCompleted;
        /// <summary>
        /// Event that indicates an event has been raised
        /// </summary>
        event ProcessMessageDelegate MessageRaised;
	}
}
