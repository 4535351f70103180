/*
 * Declares the engine contract that advances a world's behaviors through simulated time. A world
 * is supplied through Initialize or AddWorld, and the scheduler and logger are settable. The
 * contract has control calls to run, stop, restart and step, read-only counters of behaviors and
 * agents, and calls to reorder, enable or disable single behaviors. Events report the start,
 * progress, completion and each performed behavior.
 */
using System;
using System.Collections.Generic;
using System.Timers;

using DranoNo.Analysis;
using DranoNo.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Simulation
{
    #region Delegates

    public delegate void UniverseStartedDelegate();
    /// <summary>
    /// Progress arrives as an integer percent, the same unit as PercentComplete.
    /// </summary>
    public delegate void UniverseProgressedDelegate(Int32 percent);
    /// <summary>
    /// Handlers receive the end time as a Double, in the same unit as StartTime, CurrentTime and
    /// EndTime, together with an early-end flag.
    /// </summary>
    public delegate void UniverseCompletedDelegate(Double endTime, Boolean endedEarly);

    #endregion

    public interface ISimUniverse 
    {
        IBehaviorScheduler Scheduler { get; set; }

        ILogger Logger { get; set; }

        void Initialize(IWorld world);
        void AddSettings(IDictionary<String, String> settings);
        void AddWorld(IWorld world);

        void Reset();

        void Terminate();

        /// <summary>
        /// Overload that takes explicit start and stop times, in the same Double unit as StartTime
        /// and EndTime.
        /// </summary>
        void Reset(Double startTime, Double stopTime);

        void Run();

        void Stop();

        void Restart();

        void Step();

        /// <summary>
        /// Takes an absolute time in the same unit as CurrentTime, not a number of steps.
        /// </summary>
        void StepTo(Double time);

        Double StartTime { get; }

        Double CurrentTime { get; }

        Double EndTime { get; }

        Boolean Stopped { get; }

        Boolean Done { get; set; }

        Int32 PercentComplete { get; }

        Space Space { get; }

        Int64 PerformedBehaviorCount { get; }

        Int64 StepBehaviorCount { get; }

        Int64 BehaviorsCountAll { get; }

        Int64 BehaviorsCount(BehaviorStatus status);

        Int64 BehaviorsExecutingSeriallyCount { get; }

        Int64 BehaviorsExecutingParallelCount { get; }

        Int64 AgentCount { get; }

        void AddAgent(IAgent agent);

        void BehaviorChangeOrder(IBehaviorProxyEx behavior, Int32 newOrder);

        void BehaviorEnable(IBehaviorProxyEx behavior);

        void BehaviorDisable(IBehaviorProxyEx behavior);

        IAnalysisProcess HostProcess { get; set; }
        
        event UniverseStartedDelegate UniverseStarted;
        event UniverseProgressedDelegate UniverseProgressed;
        event UniverseCompletedDelegate UniverseCompleted;
        event BehaviorPerformedDelegate BehaviorPerformed;

    }
}
