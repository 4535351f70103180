/*
 * Keeps analysis processes keyed by Guid, each stored with the document manager and document it
 * runs against. InitProcess creates the process, hooks its events and logger to this manager, and
 * returns the id that every later call needs. Run, Step, Resume, Reset, Stop and IsStopped look up
 * that id and ignore ids they do not know. Kill tears the process down and removes it. Process
 * events are re-raised through the manager's own events, and registered subscribers attach their
 * started and completed handlers to them.
 */
using System;
using System.Collections.Generic;
using DranoNo.Analysis;

namespace DranoNo.Platform
{
    /// <summary>ProcessManager.cs</summary>
    public class ProcessManager : IProcessManager, ISubscriptionManager
    {
        /// <summary>
        /// One entry per live process, from InitProcess until Kill.
        /// </summary>
        private Dictionary<Guid, ProcessConfigData> mProcesses;
        private List<ISubscriber> mSubscribers;

        public ProcessManager()
        {
            mProcesses = new Dictionary<Guid, ProcessConfigData>();
            mSubscribers = new List<ISubscriber>();
        }

        /// <summary>
        /// Returns a read-only snapshot copied at call time, so later InitProcess or Kill calls do
        /// not change it. The order follows the dictionary and is not defined.
        /// </summary>
        public ICollection<IAnalysisProcess> Processes
        {
            get
            {
                List<IAnalysisProcess> procs = new List<IAnalysisProcess>();
                foreach ( var proc in mProcesses.Values )
                    procs.Add(proc.Process);

                return procs.AsReadOnly();
            }
        }

        /// <summary>
        /// Creates an AnalysisDocProcess, binds the document and routes its started, progressed and
        /// completed events through this manager's handlers. The logger is hooked only when the
        /// process has one. Dictionary.Add throws if a process with the same Id is already
        /// registered.
        /// </summary>
        public virtual Guid InitProcess(IDocManager docMgr, DranoNo.Documents.IDocument document)
        {
            Guid procId = Guid.Empty;

            IAnalysisProcess proc = new AnalysisDocProcess();

            if (proc != null)
            {
                procId = proc.Id;
                proc.Document = document;
                proc.ProcessStarted += OnProcessStarted;
                proc.ProcessProgressed += OnProcessProgressed;
                proc.ProcessCompleted += OnProcessCompleted;

                if (proc.Logger != null)
                    proc.Logger.MessageRaised += OnMessageRaised;

                // The doc manager and document are kept here for Run, which passes this whole
                // record to Initialize.
                mProcesses.Add(procId, new ProcessConfigData(proc, docMgr, document));
            }

            return procId;
        }

        /// <summary>
        /// Returns null for an unknown id or a process without a logger.
        /// </summary>
        public ILogger GetLogger(Guid processId)
        {
            ProcessConfigData configData = null;
            mProcesses.TryGetValue(processId, out configData);
            return (configData != null && configData.Process != null) ? configData.Process.Logger : null;
        }

        /// <summary>
        /// An unknown id or a missing logger makes this a no-op.
        /// </summary>
        public void SetLoggerOptions(Guid processId, MessageTypes types, bool warningsAsErrors)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                {
                    ILogger logger = configData.Process.Logger;
                    if (logger != null)
                    {
                        logger.WarningsAsErrors = warningsAsErrors;
                        logger.MessageTypes = types;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when both the document and the doc manager were given to InitProcess;
        /// otherwise it silently does nothing. Initialize is called before every Run.
        /// </summary>
        public virtual void Run(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                {
                    if (configData.Document != null && configData.DocManager != null)
                    {
                        configData.Process.Initialize(configData);
                        configData.Process.Run();
                    }
                }
            }
        }

        /// <summary>
        /// Calls the process's Restart.
        /// </summary>
        public void Resume(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                    configData.Process.Restart();
            }
        }

        public void Reset(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                    configData.Process.Reset();
            }
        }

        public void Step(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                    configData.Process.Step();
            }
        }

        /// <summary>
        /// An unknown id, such as a process already removed by Kill, counts as stopped.
        /// </summary>
        public bool IsStopped(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                    return configData.Process.IsStopped;
            }

            return true;
        }

        public virtual void Stop(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                    configData.Process.Stop();
            }
        }

        /// <summary>
        /// Kills the process, lets it clean up, unhooks the handlers added in InitProcess and
        /// removes the entry. After this, other calls with the same id do nothing and IsStopped
        /// returns true.
        /// </summary>
        public virtual void Kill(Guid processId)
        {
            ProcessConfigData configData = null;
            if (mProcesses.TryGetValue(processId, out configData))
            {
                if (configData.Process != null)
                {
                    configData.Process.Kill();
                    configData.Process.Cleanup();

                    // The same method groups are removed as were added, so the matching delegates
                    // are detached.
                    configData.Process.ProcessProgressed -= OnProcessProgressed;
                    configData.Process.ProcessStarted -= OnProcessStarted;
                    configData.Process.ProcessCompleted -= OnProcessCompleted;
                    if (configData.Process.Logger != null)
                        configData.Process.Logger.MessageRaised -= OnMessageRaised;

                    mProcesses.Remove(processId);
                    configData = null;
                }
            }
        }

        /// <summary>
        /// The Contains check stops a subscriber from being attached twice. Only handlers that are
        /// non-null at registration time are attached.
        /// </summary>
        public void RegisterSubscriber(ISubscriber subscriber)
        {
            if (!mSubscribers.Contains(subscriber))
            {
                mSubscribers.Add(subscriber);
                if (subscriber.ProcessStartedHandler != null)
                    ProcessStarted += subscriber.ProcessStartedHandler;
                if (subscriber.ProcessCompletedHandler != null)
                    ProcessCompleted += subscriber.ProcessCompletedHandler;
            }
        }

        /// <summary>
        /// Handlers are detached even if the subscriber was never registered; removing a delegate
        /// that is not attached leaves the event unchanged.
        /// </summary>
        public void CancelSubscriber(ISubscriber subscriber)
        {
            mSubscribers.Remove(subscriber);
            if (subscriber.ProcessStartedHandler != null)
                ProcessStarted -= subscriber.ProcessStartedHandler;
            if (subscriber.ProcessCompletedHandler != null)
                ProcessCompleted -= subscriber.ProcessCompletedHandler;
        }

        /// <summary>
        /// Detaches every subscriber's handlers first, then empties the list.
        /// </summary>
        public void CancelSubscribers()
        {
            foreach (var sub in mSubscribers)
            {
                if (sub.ProcessStartedHandler != null)
                    ProcessStarted -= sub.ProcessStartedHandler;
                if (sub.ProcessCompletedHandler != null)
                    ProcessCompleted -= sub.ProcessCompletedHandler;
            }
            mSubscribers.Clear();
        }

        public ICollection<ISubscriber> Subscribers
        {
            get
            {
                // AsReadOnly wraps the live list, so the returned view reflects later
                // registrations and cancellations.
                return (mSubscribers != null) ? mSubscribers.AsReadOnly() : new List<ISubscriber>().AsReadOnly();
            }
        }

        #region Events

        /// <summary>
        /// Occurs when the run process progresses and returns the percent complete
        /// in the form of an integer ranging from 0 to 100.
        /// </summary>
        public event ProcessProgressedDelegate ProcessProgressed;

        /// <summary>
        /// Notifies subscribers that a process message was raised.
        /// </summary>
        public event ProcessMessageDelegate MessageRaised;

        /// <summary>
        /// Notifies subscribes that the process completed.
        /// </summary>
        public event ProcessCompletedDelegate ProcessCompleted;

        /// <summary>
        /// Notifies subscribes that the process started.
        /// </summary>
        public event ProcessStartedDelegate ProcessStarted;

        /// <summary>
        /// Raises the ProcessProgressed event.
        /// </summary>
        /// <param name="processId">Process id</param>
        /// <param name="documentId">Document id</param>
        /// <param name="percent">Progress percent complete</param>
        protected virtual void OnProcessProgressed(Guid processId, Guid documentId, int percent)
        {
            // Skipped when no one is listening to the event.
            if (ProcessProgressed != null)
            {
                ProcessProgressed(processId, documentId, percent);
            }
        }

        /// <summary>
        /// Finds the process id from the sender of a logger message; when the sender is not an
        /// IAnalysisProcess, Guid.Empty is passed on instead.
        /// </summary>
        private void OnMessageRaised(object owner, ILogMessage message)
        {
            if (MessageRaised != null)
            {
                IAnalysisProcess proc = owner as IAnalysisProcess;
                Guid processId = (proc != null) ? proc.Id : Guid.Empty;
                MessageRaised(processId, message);
            }
        }

        /// <summary>
        /// Raises the ProcessStarted event.
        /// </summary>
        /// <param name="processId">Process id</param>
        protected void OnProcessStarted(Guid processId, Guid documentId)
        {
            if (ProcessStarted != null)
            { ProcessStarted(processId, documentId); }
        }

        /// <summary>
        /// Raises the ProcessCompleted.
        /// </summary>
        /// <param name="processId">Process id that completed</param>
        /// <param name="documentId">Document id that process was running against</param>
        /// <param name="endTime">End time of the run</param>
        /// <param name="terminatedEarly">Whether the run terminated early</param>
        protected void OnProcessCompleted(Guid processId, Guid documentId, double endTime, bool terminatedEarly)
        { if (ProcessCompleted != null) { ProcessCompleted(processId, documentId, endTime, terminatedEarly); } }

        #endregion Events
    }
}
