using System;
using System.Collections.Generic;

using DranoNo.Platform;
using DranoNo.Documents;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Base class for all analysis/simulation classes. Both 'model' and 
    /// 'non-model' analysis classes derive from this base.
    /// </summary>
    public abstract class AnalysisProcess : IAnalysisProcess, ISubscriptionManager, IPublisher
    {
        #region member variables
        /// <summary>
        /// Assigned once in each constructor and never changed afterwards, so every event raised by
        /// this instance carries the same id.
        /// </summary>
        private Guid mId;

        /// <summary>
        /// Kept apart from the event delegates so CancelSubscribers can unhook each handler before
        /// the list is cleared.
        /// </summary>
        private List<ISubscriber> mSubscribers;
        private List<ISubscriptionManager> mSubscriptionMgrs;

        private ILogger mLogger;
        private ProcessConfigData mRefData;

        private bool mStopped;
        private bool mDone;
        private bool mHasErrors;

        private IAnalysisProcess mChildProcess;
        private IAnalysisProcess mParentProcess;

        /// <summary>
        /// These backing delegates are changed only inside _eventLock by the custom event
        /// accessors, so a handler is never held twice.
        /// </summary>
        protected DranoNo.Platform.ProcessProgressedDelegate _progressEvent;
        protected DranoNo.Platform.ProcessStartedDelegate _startedEvent;
        protected DranoNo.Platform.ProcessCompletedDelegate _completedEvent;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AnalysisProcess()
        {
            mId = Guid.NewGuid();
            mSubscriptionMgrs = new List<ISubscriptionManager>();
            mSubscribers = new List<ISubscriber>();
            mLogger = new Logger(this, MessageTypes.Error | MessageTypes.Warning | MessageTypes.Information, false);
        }

        /// <summary>
        /// Constructor that allows a logger to be specified.
        /// </summary>
        /// <param name="logger">Logger to attach to this instance.</param>
        public AnalysisProcess(ILogger logger)
        {
            mId = Guid.NewGuid();
            mSubscriptionMgrs = new List<ISubscriptionManager>();
            mSubscribers = new List<ISubscriber>();
            mLogger = logger;
        }


        #region callbacks
        /// <summary>
        /// Flags an error for Error messages, and also for Warning messages when the logger treats
        /// warnings as errors; it never clears the flag.
        /// </summary>
        private void OnErrorMsg(ILogMessage msg)
        {
            if (msg.Type == MessageTypes.Error
                || (mLogger.WarningsAsErrors && msg.Type == MessageTypes.Warning))
            {
                mHasErrors = true;
            }
        }
        #endregion

        #region identity

        /// <summary>
        /// Unique identifier of this instance. 
        /// </summary>
        /// <remarks>
        /// This identifier is generated at construction and should not change for the
        /// lifetime of this instance.
        /// </remarks>
        public Guid Id
        {
            get { return mId; }
        }

        #endregion

        #region IAnalysisProcess

        #region properties
        /// <summary>
        /// Gets or sets the logger associated with this process.
        /// </summary>
        public ILogger Logger
        {
            get { return mLogger; }
            set { mLogger = value; }
        }

        public bool LogBehaviors { get; set; }
       
        #endregion

        #region IAnalysisProcess Implementation

        /// <summary>
        /// Initializes the process.
        /// </summary>
        /// <param name="configData">The config data.</param>
        public virtual void Initialize(ProcessConfigData configData)
        {
            // The config data has to be stored before InitSubscriptionManagers runs, since
            // overrides may read ConfigurationData.
            mRefData = configData;
            InitSubscriptionManagers();
        }

        /// <summary>
        /// Cleans up the process after execution
        /// or when stopped or killed. 
        /// </summary>
        public virtual void Cleanup()
        {
            // Handlers are detached first so that resetting the document's bindings cannot reach
            // any subscriber.
            CancelSubscribers();

            if (mRefData != null && mRefData.Document != null)
                mRefData.Document.ResetExternalBindings(true);
        }

        /// <summary>
        /// Gets the doc manager.
        /// </summary>
        public IDocManager DocManager
        {
            get { return mRefData != null ? mRefData.DocManager : null; }

            protected set
            {
                // With no config data yet, a new instance is created holding only the doc manager,
                // so the document stays null until it is set.
                if (mRefData == null)
                    mRefData = new ProcessConfigData(this, value, (IDocument)null);
                else
                    mRefData.DocManager = value;
            }
        }

        public bool IsStopped
        {
            get { return mStopped; }
            protected set { mStopped = value; }
        }

        public bool Done
        {
            get { return mDone; }
            protected set { mDone = value; }
        }

        public IDocument Document
        {
            get { return mRefData != null ? mRefData.Document : null; }
            set
            {
                // As with DocManager, a missing config is created holding only the document, and
                // the doc manager stays null.
                if (mRefData == null)
                    mRefData = new ProcessConfigData(this, null, value);
                else
                    mRefData.Document = value;
            }
        }

        public Guid DocumentId
        {
            // Returns Guid.Empty when no config or no document is present, so event handlers
            // always get a non-null id.
            get { return mRefData != null && mRefData.Document != null ? mRefData.Document.Id : Guid.Empty; }
        }

        protected bool HasErrors
        {
            get { return mHasErrors; }
            set { mHasErrors = value; }
        }

        /// <summary>
        /// Gets or sets the child process.
        /// </summary>
        public IAnalysisProcess ChildProcess
        {
            get { return mChildProcess; }
            set { mChildProcess = value; }
        }

        /// <summary>
        /// Gets or sets the parent process.
        /// </summary>
        public IAnalysisProcess ParentProcess
        {
            get { return mParentProcess; }
            set { mParentProcess = value; }
        }


        /// <summary>
        /// Gets the configuration data.
        /// </summary>
        /// <value>The configuration data.</value>
        public ProcessConfigData ConfigurationData
        {
            get { return mRefData; }
            protected set { mRefData = value; }
        }

        public abstract void Run();

        public abstract void Stop();

        public abstract void Kill();

        public abstract void Restart();

        public abstract void Step();

        public abstract void Reset();
        #endregion

        /// <summary>
        /// Initializes the subscription managers. These are other processes (typically publishers of 
        /// shared data) that need to be run prior to this process being completed.
        /// </summary>
        public virtual void InitSubscriptionManagers()
        {

        }

        /// <summary>
        /// Gets the subscription mgrs.
        /// </summary>
        public ICollection<ISubscriptionManager> SubscriptionManagers
        {
            get { return mSubscriptionMgrs; }
        }

        /// <summary>
        /// Clears the subscription managers.
        /// </summary>
        public void ClearSubscriptionManagers()
        {
            mSubscriptionMgrs.Clear();
        } 
        #endregion

        #region ISubscriptionManager Implementation

        /// <summary>
        /// Registers a subscriber to this process.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public void RegisterSubscriber(ISubscriber subscriber)
        {
            // Registering a subscriber that is already present does nothing, so its handlers are
            // never added twice.
            if (!mSubscribers.Contains(subscriber))
            {
                mSubscribers.Add(subscriber);

                if (subscriber.ProcessStartedHandler != null)
                    this.ProcessStarted += subscriber.ProcessStartedHandler;

                if (subscriber.ProcessCompletedHandler != null)
                    this.ProcessCompleted += subscriber.ProcessCompletedHandler;
            }
        }

        /// <summary>
        /// Cancels the subscriber.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public void CancelSubscriber(ISubscriber subscriber)
        {
            // Handlers are detached even when the subscriber was never in the list; the event
            // accessors put up with removing an absent delegate.
            mSubscribers.Remove(subscriber);

            if (subscriber.ProcessStartedHandler != null)
                this.ProcessStarted -= subscriber.ProcessStartedHandler;

            if (subscriber.ProcessCompletedHandler != null)
                this.ProcessCompleted -= subscriber.ProcessCompletedHandler;
        }

        /// <summary>
        /// Cancels all subscribers.
        /// </summary>
        public void CancelSubscribers()
        {
            // Every handler is unhooked before the list is cleared; clearing alone would leave the
            // delegates live.
            foreach (ISubscriber s in mSubscribers)
            {
                if (s.ProcessStartedHandler != null)
                    this.ProcessStarted -= s.ProcessStartedHandler;

                if (s.ProcessCompletedHandler != null)
                    this.ProcessCompleted -= s.ProcessCompletedHandler;
            }

            mSubscribers.Clear();
        }


        /// <summary>
        /// Gets the subscribers.
        /// </summary>
        /// <value>The subscribers.</value>
        public ICollection<ISubscriber> Subscribers
        {
            // Callers receive a read-only view, so they cannot add or remove entries while
            // bypassing the event wiring.
            get { return mSubscribers != null ? mSubscribers.AsReadOnly() : new List<ISubscriber>().AsReadOnly(); }
        }

        #endregion

        #region IPublisher Implementation

        /// <summary>
        /// Triggered when progress has been made.
        /// </summary>
        public event ProcessProgressedDelegate ProcessProgressed
        {
            add
            {
                lock (_eventLock)
                {
                    // Removing before adding makes the subscription idempotent: adding the same
                    // handler twice still leaves one call per raise.
                    _progressEvent -= value; // Remove any existing
                    _progressEvent += value; // Add the new one
                }
            }
            remove
            {
                lock (_eventLock)
                {
                    _progressEvent -= value; // Remove any existing
                }
            }
        }

        /// <summary>
        /// Triggered when this process has started.
        /// </summary>
        public event ProcessStartedDelegate ProcessStarted
        {
            add
            {
                lock (_eventLock)
                {
                    _startedEvent -= value; // Remove any existing
                    _startedEvent += value; // Add the new one
                }
            }
            remove
            {
                lock (_eventLock)
                {
                    _startedEvent -= value; // Remove any existing
                }
            }
        }

        /// <summary>
        /// Triggered when this process has completed.
        /// </summary>
        public event ProcessCompletedDelegate ProcessCompleted
        {
            add
            {
                lock (_eventLock)
                {
                    _completedEvent -= value; // Remove any existing
                    _completedEvent += value; // Add the new one
                }
            }
            remove
            {
                lock (_eventLock)
                {
                    _completedEvent -= value; // Remove any existing
                }
            }
        }

        /// <summary>
        /// Raises the update progress event.
        /// </summary>
        /// <param name="percent">The percent.</param>
        protected virtual void OnUpdateProgress(int percent)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // after the null check cannot cause a null call.
            ProcessProgressedDelegate evt = this._progressEvent;
            if (evt != null)
                evt(mId, Document != null ? Document.Id : Guid.Empty, percent);
        }

        protected virtual void OnProcessStarted()
        {
            ProcessStartedDelegate evt = this._startedEvent;
            if (evt != null) evt(mId, DocumentId);
        }

        protected virtual void OnProcessCompleted(double endTime, bool endedEarly)
        {
            ProcessCompletedDelegate evt = this._completedEvent;
            if (evt != null) evt(mId, DocumentId, endTime, endedEarly);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AnalysisProcess"/> should publish results.
        /// </summary>
        public bool Publish
        {
            get;
            set;
        }

        /// <summary>
        /// Registers the subscriptions.
        /// </summary>
        /// <param name="subscriptions">The subscriptions.</param>
        public virtual void RegisterSubscribers(ICollection<SubscriptionRequest> subscriptions)
        {
        }

        #endregion

        /// <summary>
        /// This is the single lock shared by all three event accessors.
        /// </summary>
        protected object _eventLock = new object();

    }

}
