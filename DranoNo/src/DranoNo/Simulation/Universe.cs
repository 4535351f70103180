using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Threading.Tasks;
using DranoNo.Analysis;
using DranoNo.Simulation.Random;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using RenvoDor.Platform.Serialization;
using RenvoDor.Platform;

using Space = RenvoDor.Properties.Value.Space;

namespace DranoNo.Simulation
{
  public class Universe : ISimUniverse
  {
    public Universe(IBehaviorScheduler scheduler)
    {
      Scheduler = scheduler;
      // Parallel execution is off by default, so every behavior runs serially on the stepping
      // thread until SupportsParallelism is set.
      mSupportParallelism = false; // most simulations are probably not compatible with concurrent execute
    }
    public Universe()
    {
      mScheduler = new BehaviorScheduler();
      mSupportParallelism = false; // most simulations are probably not compatible with concurrent execute
    }
    #region Universe Members

    /// <summary>
    /// Get or set whether or not this instance is configured to support parallelized operation.
    /// </summary>
    public bool SupportsParallelism
    {
      get
      {
        return mSupportParallelism;
      }
      set
      {
        mSupportParallelism = value;
      }
    }

    /// <summary>
    /// Gets or sets the logger object to use output messages or errors.
    /// </summary>
    public DranoNo.Platform.ILogger Logger
    {
      get
      {
        return mLogger;
      }
      set
      {
        mLogger = value;
      }
    }

    /// <summary>
    /// This property corresponds to the space setting of the first world.
    /// </summary>
    public Space Space
    {
      get;
      private set;
    }

    /// <summary>
    /// The behavior scheduler used by this instance
    /// </summary>
    public IBehaviorScheduler Scheduler
    {
      get
      {
        return mScheduler;
      }
      set
      {
        mScheduler = value;
      }
    }

    /// <summary>
    /// Initializes this instance from a world.
    /// </summary>
    /// <param name="world">The world.</param>
    public virtual void Initialize(IWorld world)
    {
      mWorlds.Add(world);
      world.Universe = this;
    }

    /// <summary>
    /// This method adds a world to the list of worlds contained within this
    /// universe so that it will contain the agents within that world.
    /// </summary>
    /// <param name="world">The world.</param>
    public void AddWorld(IWorld world)
    {
      mWorlds.Add(world);
      world.Universe = this;
    }

    /// <summary>
    /// Gets the percent complete on a scale from 0 to 100.
    /// </summary>
    public virtual int PercentComplete
    {
      get
      {
        // The value is clamped to 0..100. For example, start 0, end 50 and current 10 give 20. An
        // equal start and end gives 0 instead of dividing by zero.
        return EndTime != StartTime ?
          Math.Min(100, Math.Max(0, (int)(100.0 * (CurrentTime - StartTime) / (EndTime - StartTime)))) :
          0;
      }
    }

    public void Terminate()
    {
      // Termination is allowed only after the run is marked Done.
      if (!Done)
      {
        throw new InvalidOperationException();
      }

      // dirt simple BFS since we have no reference data structures...
      List<IRenvoDor> terminateQueue = new List<IRenvoDor>();
      List<IRenvoDor> currentQueue;
      foreach (KeyValuePair<Pair<Guid, int>, IAgent> entry in mAgents)
        terminateQueue.Add(entry.Value);
      foreach (KeyValuePair<Pair<Guid, int>, IBehaviorProxyEx> entry in mBehaviorsAll)
        terminateQueue.Add(entry.Value.Behavior);
      currentQueue = new List<IRenvoDor>();
      bool first = true;
      while (terminateQueue.Count != 0)
      {
        foreach (IRenvoDor renvoDor in terminateQueue)
          if (!renvoDor.Terminate(first))
            currentQueue.Add(renvoDor);
        List<IRenvoDor> temp = terminateQueue;
        terminateQueue = currentQueue;
        currentQueue = temp;
        currentQueue.Clear();
        first = false;
      }
    }

    public void Reset()
    {
      // The counters and agent tables are cleared before the worlds repopulate through AddAgent,
      // so the count starts again from 0.
      mAgentCount = 0;
      PreviousTime = double.NegativeInfinity;
      mDone = false;
      mCompletedRaised = false;
      mNewAgents.Clear();
      mAgents.Clear();
      mAgentCount = 0;
      actions.Clear();

      // Only the first world supplies StartTime, EndTime and Space.
      if (mWorlds.Count > 0)
        InitSettings(mWorlds.First());
      CurrentTime = StartTime;

      foreach (IWorld world in mWorlds)
      {
        world.Reset();
        PopulateUniverse(world);
      }

      mScheduler.Reset();
      mBehaviorsReady.Clear();

      // Each behavior is detached from its old proxy before the table is cleared. The proxies are
      // rebuilt lazily in the next Step.
      foreach (KeyValuePair<Pair<Guid, int>, IBehaviorProxyEx> entry in mBehaviorsAll)
        entry.Value.Behavior.Proxy = null;
      mBehaviorsAll.Clear();
      BehaviorsExecutingParallel = 0;
      BehaviorsExecutingSerially = 0;
      BehaviorsRunningCount = 0;
      PerformedBehaviorCount = 0;
      StepBehaviorCount = 0;
    }
    public void Reset(double startTime, double stopTime)
    {
      // The new times are assigned after Reset, so they override the values InitSettings read from
      // the first world.
      Reset();
      StartTime = startTime;
      EndTime = stopTime;
      CurrentTime = startTime;
    }

    public void Run()
    {
      if (UniverseStarted != null)
        UniverseStarted();

      // While Stopped, this loop spins without stepping until Restart or Done.
      while (!mDone)
      {
        if (!Stopped)
          Step();
      }

      if (UniverseCompleted != null && !mCompletedRaised)
        UniverseCompleted(CurrentTime, CurrentTime < EndTime);
    }

    public void StepTo(double time)
    {
      // A block scheduled exactly at the given time is still executed, because the check uses <=.
      while (!mDone && (mNewAgents.Count != 0 || mScheduler.NextScheduledTime <= time || mScheduler.NextScheduledTime > EndTime))
      {
        if (! Stopped) Step();
      }
    }

    /// <summary>
    /// The start time of the current run
    /// </summary>
    public double StartTime { get; protected set; }
    /// <summary>
    /// This is the current reached time in the current run.
    /// </summary>
    public double CurrentTime { get; protected set; }
    /// <summary>
    /// The end time of the current run.  
    /// </summary>
    public double EndTime { get; protected set; }
    /// <summary>
    /// Convenient accessor to determine whether or not this simulation has been stopped.
    /// </summary>
    public bool Stopped
    {
      get
      {
        return mStopped;
      }
    }
    /// <summary>
    /// Convenience accessor to tell if this simulation is "done" whether or not the EndTime has been reached.
    /// </summary>
    public bool Done
    {
      get
      {
        return mDone;
      }
      set
      {
        mDone = value;
      }
    }
    /// <summary>
    /// The count of behaviors performed in this simulation (including all reset loops...)
    /// </summary>
    public long PerformedBehaviorCount { get; protected set; }
    /// <summary>
    /// The count of behaviors performed in the current time step.
    /// </summary>
    public long StepBehaviorCount { get; protected set; }
    /// <summary>
    /// A count of behaviors to be performed concurrently.  For informational purposes.
    /// </summary>
    public long BehaviorsExecutingParallel { get; protected set; }
    /// <summary>
    /// A count of behaviors to be performed serially.  For informational purposes.
    /// </summary>
    public long BehaviorsExecutingSerially { get; protected set; }
    /// <summary>
    /// A count of behaviors currently running.  For informational purposes during
    /// execution.
    /// </summary>
    public long BehaviorsRunningCount { get; protected set; }
    /// <summary>
    /// The number of agents active in the system.
    /// </summary>
    public long AgentCount
    {
      get
      {
        return mAgentCount;
      }
    }

    /// <summary>
    /// This method registers an agent.
    /// </summary>
    /// <param name="agent"></param>
    public void AddAgent(IAgent agent)
    {
      System.Diagnostics.Debug.Assert(agent != null, "Don't add null agents!");
      mNewAgents.Add(agent);
      // Only identities not yet in mAgents are counted. The agent itself is taken into the tables
      // on the next Step.
      if (!mAgents.ContainsKey(agent.Identity))
        mAgentCount++;
    }
    /// <summary>
    /// This method adds settings.
    /// </summary>
    public virtual void AddSettings(IDictionary<string, string> settings)
    {
      // Each call replaces all previous settings. Convert.ToBoolean throws FormatException when
      // the value is not a boolean string.
      mSettings.Clear(); 
      foreach (KeyValuePair<string, string> keyvalue in settings)
      {
        mSettings.Add(keyvalue.Key, keyvalue.Value);
        switch (keyvalue.Key)
        {
          case "RandomizeOnStep":
            RandomizeOnStep = Convert.ToBoolean(keyvalue.Value);
            break;
        }
      }
    }

    /// <summary>
    /// This property returns the number of behavior-proxies.
    /// </summary>
    /// <value>The behaviors count all.</value>
    public long BehaviorsCountAll
    {
      get
      {
        return mBehaviorsAll.Count;
      }
    }
    /// <summary>
    /// This property returns the number of behavior proxies buffered by the value provided by status.
    /// </summary>
    /// <value>The behaviors.</value>
    /// <param name="status">The value of the behavior status being requested.</param>
    public long BehaviorsCount(BehaviorStatus status)
    {
      switch (status)
      {
        case BehaviorStatus.Disabled:
          long result = 0;
          foreach (KeyValuePair<Pair<Guid, int>, IBehaviorProxyEx> entry in mBehaviorsAll)
          {
            if (entry.Value.Status == BehaviorStatus.Disabled)
              ++result;
          }
          return result;
        case BehaviorStatus.Ready:
          return mBehaviorsReady.Count;
        case BehaviorStatus.Running:
          return BehaviorsRunningCount;
        case BehaviorStatus.Scheduled:
          return mScheduler.Count;
        default:
          System.Diagnostics.Debug.Assert(false, "unhandled status");
          return 0;
      }
    }
    /// <summary>
    /// This property returns the number of behaviors being performed serially in a given step.
    /// </summary>
    public long BehaviorsExecutingSeriallyCount
    {
      get;
      protected set;
    }
    /// <summary>
    /// This property returns the number of behaviors being performed in parallel in a given step.
    /// </summary>
    public long BehaviorsExecutingParallelCount
    {
      get;
      protected set;
    }
    /// <summary>
    /// This method steps forward to the next scheduled block of behaviors.
    /// </summary>
    public void Step()
    {
      // add behaviors for any new agents                                                                        
      while (mNewAgents.Count != 0)
      {
        // The pending list is copied and cleared first, because resetting agents or behaviors may
        // add new agents, which the outer loop then picks up.
        List<IAgent> workingNewAgents = new List<IAgent>(mNewAgents);
        mNewAgents.Clear();
        List<IRenvoDor> resetQueue = new List<IRenvoDor>();
        foreach (IAgent agent in workingNewAgents)
        {
          if (!mAgents.ContainsKey(agent.Identity))
            resetQueue.Add(agent);
          if (agent.Behaviors != null)
          {
            foreach (IBehavior behavior in agent.Behaviors)
            {
              // if the behavior proxy doesn't exist
              if (!mBehaviorsAll.ContainsKey(behavior.Identity))
                resetQueue.Add(behavior);
            }
          }
          else
          {
            if(Logger != null)
              Logger.LogWarning("No Behaviors", "Agent " + agent.Name + " has not defined any behaviors.", agent);
          }
        }
        List<IRenvoDor> next = new List<IRenvoDor>();
        bool first = true;
        // Resets run in passes like Terminate. Items returning false are retried, with "first"
        // true only on the first pass.
        while (resetQueue.Count != 0)
        {
          foreach (IRenvoDor renvoDor in resetQueue)
            if (!renvoDor.Reset(first))
              next.Add(renvoDor);
          List<IRenvoDor> temp = resetQueue;
          resetQueue = next;
          next = temp;
          next.Clear();
          first = false;
        }
        foreach (IAgent agent in workingNewAgents)
        {
          if (agent.Behaviors != null)
          {
            foreach (IBehavior behavior in agent.Behaviors)
            {
              // Always create a proxy, even if the behavior is disabled
              if (!mBehaviorsAll.ContainsKey(behavior.Identity))
              {
                // A proxy is created even for a disabled behavior, so a later enable can find it.
                BehaviorProxy proxy = new BehaviorProxy(behavior, this);
                mBehaviorsAll[proxy.Identity] = proxy;
                mBehaviorsReady.Add(proxy.Identity, proxy);
              }
            }
          }
          mAgents[agent.Identity] = agent;
        }
        // make sure brand new behaviors get able to be performed...
        CheckAndScheduleForExecution();
      }
      // get the next step...
      ICollection<ICollection<IBehaviorProxyEx>> steps = null;
      // CurrentTime is assigned before the comparison. Once the next time passes EndTime, Next is
      // never called and the run ends.
      if ((CurrentTime = mScheduler.NextScheduledTime) > EndTime || (steps = mScheduler.Next()) == null)
      {
        mDone = true;
        mCompletedRaised = true;

        if (UniverseCompleted != null)
          UniverseCompleted(CurrentTime, CurrentTime < EndTime);
        return;
      }

      // make sure step counts are reset
      StepBehaviorCount = 0;
      // change all scheduled to running and count the number of behaviors...
      foreach (ICollection<IBehaviorProxyEx> toExecute in steps)
      {
        // Every proxy is marked Running before any of them executes, so changes queued during
        // execution see a consistent status.
        BehaviorsRunningCount += toExecute.Count;
        foreach (IBehaviorProxyEx behaviorCoroutine in toExecute)
        {
          System.Diagnostics.Debug.Assert(behaviorCoroutine.Status == BehaviorStatus.Scheduled);
          behaviorCoroutine.SetStatus(BehaviorStatus.Running);
        }
      }
      // The inner collections run one after another. Parallelism and shuffling happen only within
      // one collection.
      foreach (ICollection<IBehaviorProxyEx> parallels in steps)
      {
        if (RandomizeOnStep)
          RandomizeExecution(mRng, parallels);
        Execute(CurrentTime, parallels);
        StepBehaviorCount += parallels.Count;
      }
      // keep track
      PerformedBehaviorCount += StepBehaviorCount;
      // PreviousTime becomes this step's time, so the same time cannot be scheduled again.
      PreviousTime = CurrentTime;
      foreach (ICollection<IBehaviorProxyEx> toExecute in steps)
      {
        // change all running to ready and place ready...
        foreach (IBehaviorProxyEx behaviorCoroutine in toExecute)
        {
          System.Diagnostics.Debug.Assert(behaviorCoroutine.Status == BehaviorStatus.Running);
          behaviorCoroutine.SetStatus(BehaviorStatus.Ready);
          mBehaviorsReady.Add(behaviorCoroutine.Identity, behaviorCoroutine);
        }
      }
      System.Diagnostics.Debug.Assert(BehaviorsRunningCount == StepBehaviorCount);
      BehaviorsRunningCount = 0;
      // compute all changes to behaviors / behavior coroutines
      ProcessBehaviorChanges();
      // make sure all ready are schedulable
      CheckAndScheduleForExecution();

      // do not want to flood the GUI, so only raise an event on this if it has been hooked.
      if (UniverseProgressed != null)
      {
        UniverseProgressed(PercentComplete);
      }
    }
    public void BehaviorChangeOrder(IBehaviorProxyEx behavior, int newOrder)
    {
      QueueChange(delegate { DoBehaviorOrder(behavior, newOrder); });
    }
    public void BehaviorEnable(IBehaviorProxyEx behavior)
    {
      QueueChange(delegate { DoBehaviorEnable(behavior); });
    }
    public void BehaviorDisable(IBehaviorProxyEx behavior)
    {
      QueueChange(delegate { DoBehaviorDisable(behavior); });
    }

    /// <summary>
    /// Get or set the host process for this universe instance.
    /// </summary>
    public DranoNo.Analysis.IAnalysisProcess HostProcess
    {
      get
      {
        return mHostProcess;
      }
      set
      {
        mHostProcess = value;
      }
    }

    /// <summary>
    /// This event indicates that the simulation has started.
    /// </summary>
    public event UniverseStartedDelegate UniverseStarted;
    /// <summary>
    /// This event indicates that the simulation's progress has been updated.
    /// </summary>
    public event UniverseProgressedDelegate UniverseProgressed;
    /// <summary>
    /// This event indicates that the simulation has completed.
    /// </summary>
    public event UniverseCompletedDelegate UniverseCompleted;
    /// <summary>
    /// This event indicates that a behavior has been performed.
    /// </summary>
    public event BehaviorPerformedDelegate BehaviorPerformed;
    #endregion

    #region IUniverseController Members

    public void Stop()
    {
      mStopped = true;
    }

    public void Restart()
    {
      mStopped = false;
    }

    #endregion

    private void SaveEndResults()
    {
      foreach (IWorld world in mWorlds)
      {
      }
    }
    /// <summary>
    /// This method is used to enable agent pre-configuration.
    /// </summary>
    /// <param name="world"></param>
    protected virtual void PopulateUniverse(IWorld world)
    {
      foreach (IRenvoDor entity in world.RenvoDor)
      {
        IAgent agent = entity as IAgent;
        if (agent != null)
        {
          AddAgent(agent);
        }
      }
    }
    protected virtual void InitSettings(IWorld world)
    {
      TimeValue start = world.StartTime;
      TimeValue end = world.EndTime;
      TimeValue step = world.TimeStep;
      TimeScales scale = world.RunScale;
      // set run scale if provided  -- convert to baseline time...
      if (scale != TimeScales.None)
        EndTime = global::RenvoDor.Platform.UnitConverter.GetTime(end, scale);
      else
        EndTime = end != null ? end.Value : 0.0;
      StartTime = start != null ? start.Value : 0.0;
      Space = world.Space;
    }
    private void QueueChange(System.Action action)
    {
      // The lock is needed because behaviors running under Parallel.ForEach may queue changes
      // concurrently.
      lock (actions)
      {
        actions.Add(action);
      }
    }
    private void ProcessBehaviorChanges()
    {
      // The list is read without the lock, which relies on all parallel behaviors having finished
      // before this call.
      foreach (System.Action action in actions)
        action();
      actions.Clear();
    }
    private void CheckAndScheduleForExecution()
    {
      foreach (KeyValuePair<Pair<Guid, int>, IBehaviorProxyEx> entry in mBehaviorsReady)
      {
        IBehaviorProxyEx proxy = entry.Value;
        System.Diagnostics.Debug.Assert(proxy.Status == BehaviorStatus.Ready);
        double nextScheduledTime = proxy.RefreshNextScheduledTime(CurrentTime);
        // A behavior is scheduled only when PreviousTime < t and CurrentTime <= t. Otherwise it is
        // disabled. For example, PreviousTime 5 with t = 5 disables it.
        if (PreviousTime < nextScheduledTime && CurrentTime <= nextScheduledTime)
        {
          proxy.SetStatus(BehaviorStatus.Scheduled);
          mScheduler.TryAdd(proxy);
        }
        else
        {
          proxy.SetStatus(BehaviorStatus.Disabled);
        }
      }
      mBehaviorsReady.Clear();
    }
    private void RandomizeExecution(IRandGenerator rng, ICollection<IBehaviorProxyEx> toExecute)
    {
      // An unbiased shuffle refills the collection in random order. Fewer than two items are left
      // unchanged.
      int n = toExecute.Count;
      if (2 > n)
        return;
      IBehaviorProxyEx[] toArray = new IBehaviorProxyEx[n];
      toExecute.CopyTo(toArray, 0);
      toExecute.Clear();
      while (n > 0)
      {
        int i = rng.Next(n);
        toExecute.Add(toArray[i]);
        // The picked slot is filled with the last unpicked item, so each index is drawn at most
        // once.
        if (i < --n)
          toArray[i] = toArray[n];
      }
    }
    private void Execute(double currentTime, ICollection<IBehaviorProxyEx> toExecute)
    {
      List<IBehaviorProxyEx> parallels = new List<IBehaviorProxyEx>();
      List<IBehaviorProxyEx> others = new List<IBehaviorProxyEx>();
      foreach (IBehaviorProxyEx behaviorManager in toExecute)
      {
        // A behavior goes to the parallel set only when parallelism is enabled and it has no
        // threading constraints.
        if (SupportsParallelism && behaviorManager.Behavior.ThreadingConstraints.Count == 0)
          parallels.Add(behaviorManager);
        else
          others.Add(behaviorManager);
      }
      // parallelize only if 2 or more behaviors that can be parallelized...
      if (1 == parallels.Count)
      {
        others.InsertRange(0, parallels);
        parallels.Clear();
      }
      // let clients query the counts
      BehaviorsExecutingSerially = others.Count;
      BehaviorsExecutingParallel = parallels.Count;
      // All parallel behaviors complete before any serial behavior starts.
      Parallel.ForEach(parallels, behaviorManager => behaviorManager.Behavior.Perform(currentTime));
      foreach (IBehaviorProxyEx behaviorManager in others)
        behaviorManager.Behavior.Perform(currentTime);
      BehaviorsExecutingSerially = 0;
      BehaviorsExecutingParallel = 0;
    }

    private void DoBehaviorOrder(IBehaviorProxyEx behavior, int newOrder)
    {
      System.Diagnostics.Debug.Assert(behavior.Status != BehaviorStatus.Running, "Can't change order of a running behavior");
      behavior.SetOrder(newOrder);
      if (behavior.Status == BehaviorStatus.Scheduled)
      {
        // The scheduler presumably keys entries by order, so a scheduled behavior is removed and
        // re-added to take its new position.
        bool found = mScheduler.TryRemove(behavior) && mScheduler.TryAdd(behavior);
        System.Diagnostics.Debug.Assert(found);
      }
    }
    private void DoBehaviorEnable(IBehaviorProxyEx behavior)
    {
      System.Diagnostics.Debug.Assert(behavior.Status != BehaviorStatus.Running, "Can't change the status of a running behavior");
      if (behavior.Status == BehaviorStatus.Disabled)
      {
        behavior.SetStatus(BehaviorStatus.Ready);
        mBehaviorsReady.Add(behavior.Identity, behavior);
      }
    }
    private void DoBehaviorDisable(IBehaviorProxyEx behavior)
    {
      System.Diagnostics.Debug.Assert(behavior.Status != BehaviorStatus.Running, "Can't change the status of a running behavior");
      // Only Ready and Scheduled behaviors have to leave a container. A behavior that is already
      // Disabled is simply set again.
      switch (behavior.Status)
      {
        case BehaviorStatus.Ready:
          bool removedReady = mBehaviorsReady.Remove(behavior.Identity);
          System.Diagnostics.Debug.Assert(removedReady);
          break;
        case BehaviorStatus.Scheduled:
          bool removedScheduled = mScheduler.TryRemove(behavior);
          System.Diagnostics.Debug.Assert(removedScheduled);
          break;
      }
      behavior.SetStatus(BehaviorStatus.Disabled);
    }

    protected readonly Dictionary<Pair<Guid, int>, IAgent> mAgents = new Dictionary<Pair<Guid, int>, IAgent>();
    private List<System.Action> actions = new List<System.Action>();
    private readonly IRandGenerator mRng = new MT19937Generator();
    private Dictionary<Pair<Guid, int>, IBehaviorProxyEx> mBehaviorsAll = new Dictionary<Pair<Guid, int>, IBehaviorProxyEx>();
    private Dictionary<Pair<Guid, int>, IBehaviorProxyEx> mBehaviorsReady = new Dictionary<Pair<Guid, int>, IBehaviorProxyEx>();
    private readonly List<IWorld> mWorlds = new List<IWorld>();
    private readonly List<IAgent> mNewAgents = new List<IAgent>(100);
    private DranoNo.Analysis.IAnalysisProcess mHostProcess;
    private System.Guid mSolutionId;
    private IBehaviorScheduler mScheduler;
    private bool mSupportParallelism;
    private readonly IDictionary<string, string> mSettings = new Dictionary<string, string>(); 
    private bool mDone;
    private bool mCompletedRaised;
    private bool mStopped;
    private double PreviousTime;
    protected bool RandomizeOnStep { get; set; }
    private long mAgentCount;
    DranoNo.Platform.ILogger mLogger;
  }
}
