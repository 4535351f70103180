using System;
using System.Linq;
using DranoNo.Analysis;
using RenvoDor.Platform;

namespace DranoNo.Simulation
{
  /// <summary>
  /// This class represents a simulation coroutine which can be run as 
  /// an independent process as a predefined task from the analysis system features.
  /// </summary>
  public class SimProcess : AnalysisProcess, ISimProcess, IAnalysisProcess
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public SimProcess()
    {

    }
    /// <summary>
    /// Primary constructor which takes a logger to record any messages.
    /// </summary>
    /// <param name="logger">The log to which to write messages.</param>
    public SimProcess(DranoNo.Platform.ILogger logger) : base(logger)
    {

    }

    #region Properties

    /// <summary>
    /// Get the world of the process.
    /// </summary>
    public IWorld World
    {
      get
      {
        return mWorld;
      }
      protected set
      {
        mWorld = value;
      }
    }

    /// <summary>
    /// Get the universe of the process.
    /// </summary>
    public ISimUniverse Universe
    {
      get
      {
        return mUniverse;
      }
      protected set
      {
        mUniverse = value;
      }
    }
    #endregion

    /// <summary>
    /// Override the initialization of the simulation process from process configuration
    /// data.
    /// </summary>
    /// <param name="configData">Configuration data for the process.</param>
    public override void Initialize(ProcessConfigData configData)
    {
      // The base initialization runs first, so Logger and the base process state exist before the
      // world and universe are built.
      base.Initialize(configData);

      if(configData != null)
      {
        // This is null when ProcessInfo is not a SimProcessInfo, and the null is passed on to the
        // world and universe factories.
        var simInfo = configData.ProcessInfo as SimProcessInfo;
        // initialize simulation dependencies
        if (configData.Document != null && configData.DocManager != null)
        {
          // An already loaded Document takes precedence over Filepath when both are given. Neither
          // path runs without a DocManager.
          Initialize(configData.DocManager, configData.Document, simInfo);
        }
        else if (!String.IsNullOrEmpty(configData.Filepath) && configData.DocManager != null)
        {
          Initialize(configData.DocManager, configData.Filepath, simInfo);
        }

        // The world and the document are known only now, so the managers they lead to can be
        // registered.
        if (configData.RegisterSubscriptionManagers)
          InitSubscriptionManagers();

        // add dependencies to this process
        if(mUniverse != null)
          mUniverse.UniverseProgressed += OnUpdateProgress;
      }
    }

    public override void Cleanup()
    {
      base.Cleanup();

      if (mWorld != null)
        mWorld.Cleanup();

      if (mUniverse != null)
        mUniverse.UniverseProgressed -= OnUpdateProgress;
    }

    /// <summary>
    /// Run the process as a complete and non-interruptable coroutine.
    /// </summary>
    public override void Run()
    {
      // start the simulation process
      if(Universe != null)
      {
        // The started notification is raised before Reset, so listeners see the process begin
        // before the agents are repopulated.
        OnProcessStarted();
        Universe.Reset();
        // This blocks until the universe is Done. While the universe is stopped it loops without
        // stepping, so Run only returns after Restart, Kill or reaching the end.
        Universe.Run();
        // The run counts as ended early when the final time is still below EndTime, for example
        // after Kill.
        OnProcessCompleted(Universe.CurrentTime, (Universe.CurrentTime < Universe.EndTime));
      }

      if (Universe != null)
      {
        Universe.UniverseStarted += null;
        Universe.UniverseProgressed += null;
        Universe.UniverseCompleted += null;
        Universe.BehaviorPerformed += null;
      }
    }

    /// <summary>
    /// Stop the simulation.
    /// </summary>
    /// <remarks>This is usually not defined behavior because of asynchronous updates being
    /// performed before the set is advanced and removed.</remarks>
    public override void Stop()
    {
      // The process flag is set before the universe is told to stop, so observers of IsStopped
      // never see a running state after this call.
      IsStopped = true;
      if(mUniverse != null)
        mUniverse.Stop();

      if (Logger != null)
        Logger.LogInformation("Stopped", "The simulation process was stopped.", Document);
    }

    /// <summary>
    /// Kill the simulation immediately.
    /// </summary>
    /// <remarks>This is usually not defined behavior because of asynchronous updates being
    /// performed before the set is advanced and removed.</remarks>
    public override void Kill()
    {
      // Setting Done on the universe ends its Run and StepTo loops at the next check. Behaviors
      // already executing in the current step still finish, and nothing is logged.
      Done = true;
      if(mUniverse != null)
        mUniverse.Done = true;
    }

    /// <summary>
    /// Restart the simulation.
    /// </summary>
    /// <remarks>This is usually not defined behavior because of asynchronous updates being
    /// performed before the set is advanced and removed.</remarks>
    public override void Restart()
    {
      IsStopped = false;
      if(mUniverse != null)
        mUniverse.Restart();

      if(Logger != null)
        Logger.LogInformation("Restarted", "The simulation process was restarted.", Document);
    }

    /// <summary>
    /// Step the simulation.
    /// </summary>
    public override void Step()
    {
      if(mUniverse != null)
      {
        // A manual step leaves the process marked as stopped, so the step advances exactly one
        // scheduled block and does not resume a continuous run.
        IsStopped = true;
        mUniverse.Step();

        if(Logger != null)
          Logger.LogInformation("Stepped", "This simulation process was stepped forward.", Document);
      }
    }

    /// <summary>
    /// Reset the simulation.
    /// </summary>
    public override void Reset()
    {
      if(mUniverse != null)
      {
        // The universe is stopped before it is reset, so a running loop cannot step a half-reset
        // universe. It stays paused until Restart.
        IsStopped = true;
        mUniverse.Stop();
        mUniverse.Reset();
      }
    }

    /// <summary>
    /// Initialize the subscription managers for this process instance.
    /// </summary>
    public override void InitSubscriptionManagers()
    {
      // register self as subscription manager
      if(!SubscriptionManagers.Contains(this))
        SubscriptionManagers.Add(this);
      ISubscriptionManager mgr = null;

      // register world as subscription manager
      if(World != null)
      {
        // The world is registered only when it implements ISubscriptionManager itself.
        mgr = World as ISubscriptionManager;
        if(mgr != null && !SubscriptionManagers.Contains(mgr))
          SubscriptionManagers.Add(mgr);
      }

      // if doc manager is registered, register as well
      if(Document != null && Document.DocManager != null && Document.DocManager.ParentApp != null)
      {
        // The application's process manager is reachable only through the document's manager
        // chain, so every link is checked for null first.
        mgr = Document.DocManager.ParentApp.ProcessManager;
        if(mgr != null && !SubscriptionManagers.Contains(mgr))
          SubscriptionManagers.Add(mgr);
      }
    }

    /// <summary>
    /// Initializes this simulation process.
    /// </summary>
    /// <param name="docMgr">The document manager.</param>
    /// <param name="document">The document from which to find simulation model info.</param>
    /// <param name="processInfo">The simulation process information for the available universe.</param>
    protected void Initialize(DranoNo.Platform.IDocManager docMgr, DranoNo.Documents.IDocument document, SimProcessInfo processInfo)
    {
      // Document and DocManager are assigned before the world is built, because the factory
      // receives this process and can read them.
      DocManager = docMgr;
      Document = document;

      // initialize the world and universe of this simulation process
      mWorld = WorldFactory.ConstructWorld(this, document, processInfo);
      // ConstructDefaultUniverse checks HasErrors, so any error recorded while building the world
      // leaves mUniverse unset.
      ConstructDefaultUniverse(processInfo);
    }
    /// <summary>
    /// Initializes the default universe with the default world according to the simulation process metadata.
    /// </summary>
    /// <param name="processInfo">The simulation process metadata.</param>
    private void ConstructDefaultUniverse(SimProcessInfo processInfo)
    {
      // create a universe and add the default world to the universe
      if(mWorld != null && !HasErrors)
      {
        // The universe is built only once a world exists. Every later call that reaches the
        // universe checks mUniverse for null.
        mUniverse = UniverseFactory.ConstructUniverse(this, processInfo);
        if (mUniverse != null)
        {
          mUniverse.AddWorld(mWorld);
        }
        else
        {
          if (Logger != null)
            Logger.LogError("Initialization Error", "No simulation universe could be constructed for the document.", Document);
        }
      }
      else
      {
        if (Logger != null)
          Logger.LogError("Initialization Error", "No simulation world could be constructed for the document.", Document);
      }
    }
    /// <summary>
    /// Initializes this simulation process.
    /// </summary>
    /// <param name="docMgr">The document manager.</param>
    /// <param name="filepath">The location from which to load a valid document with simulation model info.</param>
    /// <param name="processInfo">The simulation process information for the universe in the document.</param>
    protected void Initialize(DranoNo.Platform.IDocManager docMgr, string filepath, SimProcessInfo processInfo)
    {
      // If loading returns null, nothing is initialized and no error is logged here, so World and
      // Universe stay null.
      var doc = docMgr.LoadDocument(filepath);
      if (doc != null)
        Initialize(docMgr, doc, processInfo);
    }

    #region Event Handlers

    /// <summary>
    /// Defines a notification of the progress of the process.
    /// </summary>
    public event DranoNo.Platform.ProcessProgressedDelegate ProcessProgressed
    {
      add
      {
        lock (_eventLock)
        {
          // Removing before adding makes subscription idempotent. Adding the same handler twice
          // still yields a single call per event.
          _progressEvent -= value;
          _progressEvent += value;
        }
      }
      remove
      {
        lock (_eventLock)
        {
          _progressEvent -= value;
        }
      }
    }
    /// <summary>
    /// Defines a notification at the beginning of the process.
    /// </summary>
    public event DranoNo.Platform.ProcessStartedDelegate ProcessStarted
    {
      add
      {
        lock (_eventLock)
        {
          // The same remove-then-add pattern applies here, so a duplicate subscription to the
          // started event is ignored.
          _startedEvent -= value;
          _startedEvent += value;
        }
      }
      remove
      {
        lock (_eventLock)
        {
          _startedEvent -= value;
        }
      }
    }
    /// <summary>
    /// Defines a notification at the completion of the process.
    /// </summary>
    public event DranoNo.Platform.ProcessCompletedDelegate ProcessCompleted
    {
      add
      {
        lock (_eventLock)
        {
          // The same remove-then-add pattern applies here, so a duplicate subscription to the
          // completed event is ignored.
          _completedEvent -= value;
          _completedEvent += value;
        }
      }
      remove
      {
        lock (_eventLock)
        {
          _completedEvent -= value;
        }
      }
    }
    /// <summary>
    /// Called when the progress of the simulation is updated.
    /// </summary>
    /// <param name="percent">The percentage complete of the simulation.</param>
    protected override void OnUpdateProgress(int percent)
    {
      // Copying the delegate to a local means a concurrent unsubscribe under _eventLock cannot
      // null it between the check and the call.
      var handler = _progressEvent;
      if (handler != null)
        handler(this.Id, this.DocumentId, percent);
    }
    /// <summary>
    /// Called when the simulation process begins execution.
    /// </summary>
    protected override void OnProcessStarted()
    {
      // The handler is copied for the same reason as in OnUpdateProgress.
      var handler = _startedEvent;
      if (handler != null)
        handler(this.Id, this.DocumentId);
    }
    /// <summary>
    /// Called when the simulation process ends execution.
    /// </summary>
    protected override void OnProcessCompleted(double endTime, bool endedEarly)
    {
      // The handler is copied for the same reason as in OnUpdateProgress. endedEarly is passed
      // through exactly as the caller computed it.
      var handler = _completedEvent;
      if (handler != null)
        handler(Id, DocumentId, endTime, endedEarly);
    }

    #endregion

    private ISimUniverse mUniverse;
    private IWorld mWorld;
  }
}
