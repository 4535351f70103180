/*
 * Declares the lifecycle of an analysis process: it is configured through Initialize, driven by
 * Run, Step, Stop, Kill, Restart and Reset, and released by Cleanup, while three events report
 * start, progress and completion. Each process can link to a parent and a child process and
 * carries its own logger, document and subscription managers.
 */
using System;
using System.Collections.Generic;
using DranoNo.Platform;
using DranoNo.Documents;

namespace DranoNo.Analysis
{
    public interface IAnalysisProcess
    {
        Guid Id { get; }

        ILogger Logger { get; set; }

        bool LogBehaviors { get; set; }

        IDocManager DocManager { get; }

        IAnalysisProcess ChildProcess { get; set; }

        IAnalysisProcess ParentProcess { get; set; }

        void Initialize(ProcessConfigData configData);

        ProcessConfigData ConfigurationData { get; }

        void Cleanup();

        void Run();

        void Stop();

        void Kill();

        void Restart();

        void Step();

        void Reset();

        bool IsStopped { get; }

        bool Done { get; }

        IDocument Document { get; set; }

        Guid DocumentId { get; }

        ICollection<ISubscriptionManager> SubscriptionManagers { get; }

        void ClearSubscriptionManagers();

        event ProcessStartedDelegate ProcessStarted;

        event ProcessProgressedDelegate ProcessProgressed;

        event ProcessCompletedDelegate ProcessCompleted;
    }
}
