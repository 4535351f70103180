/*
 * Runs a plant document with one Ticker brix to end time 3 through the shared process manager. The
 * first test checks the order and times of the behaviours that fire, the started and completed
 * events, and the progress reported; the second starts a SimProcess from a saved model file.
 * Ticker logs every firing into its static Fired list, which the run test clears before the run
 * and reads afterwards, so runs must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Simulation;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>A document's simulation, run by the process manager as the program runs it.</summary>
    public class SimulationTests
    {
        [Fact]
        public void ASimulationRunsToTheEndTimeWithItsEventsAndBehavioursInTimeAndOrder()
        {
            TestApp app = TestApp.Instance;
            DranoNoBrixDoc doc = TestApp.NewPlant();
            doc.AddBrix(null, app.BrixManager.GetBrixTemplate(TestApp.Ticker).CreateBrix(doc, null));
            doc.SetValue("Simulation.EndTime", 3.0);

            List<string> events = new List<string>();
            List<int> progress = new List<int>();
            // Started records whether the started document is this one, and completed records
            // whether the run ended early.
            ProcessStartedDelegate started = (p, d) => events.Add("started " + (d == doc.Id));
            ProcessProgressedDelegate progressed = (p, d, pct) => progress.Add(pct);
            ProcessCompletedDelegate completed = (p, d, end, early) => events.Add("completed early " + early);
            IProcessManager processes = app.ProcessManager;
            processes.ProcessStarted += started;
            processes.ProcessProgressed += progressed;
            processes.ProcessCompleted += completed;
            // Fired is static and still holds the entries of earlier runs.
            Ticker.Fired.Clear();
            try
            {
                app.Run(doc);
            }
            finally
            {
                // The handlers are detached even when the run throws, because every test uses the
                // same process manager.
                processes.ProcessStarted -= started;
                processes.ProcessProgressed -= progressed;
                processes.ProcessCompleted -= completed;
            }

            // First comes before second at each tick although second was added earlier. Never is
            // missing because first disabled it at 1, and end leads at 3 because mid set its order
            // to 0 at 2.5.
            Assert.Equal(new[] { "start@0", "first@1", "second@1", "first@2", "second@2", "mid@2.5", "end@3", "first@3", "second@3" }, Ticker.Fired);
            Assert.Equal(new[] { "started True", "completed early False" }, events);
            // Each value is the percentage of the end time, truncated: 1 of 3 gives 33, 2 gives
            // 66, 2.5 gives 83 and 3 gives 100, which is reported twice.
            Assert.Equal(new[] { 0, 33, 66, 83, 100, 100 }, progress);
        }

        [Fact]
        public void AProcessGivenAModelFileRegistersTheProcessManagerForItsSubscriptions()
        {
            TestApp app = TestApp.Instance;
            string path = Path.Combine(TestData.NewFolder(), "plant.tmd");
            DranoNoBrixDoc doc = TestApp.NewPlant();
            app.DocManager.SaveDocumentAs(doc, path);
            // The document is released after it is saved, so the process has to load the model
            // from the path itself.
            doc.Release();
            SimProcess process = new SimProcess();
            process.Initialize(new ProcessConfigData(process, app.DocManager, path));
            Assert.NotNull(process.World);
            Assert.Contains((ISubscriptionManager)app.ProcessManager, process.SubscriptionManagers);
            process.Cleanup();
            process.Document.Release();
        }
    }

    /// <summary>
    /// The simulation class of the tests' Ticker brix: like the program's agents it adds its
    /// behaviours when configured, and logs when each one fires. At time 1 it disables one that
    /// waits in the queue behind another; at 2.5 it moves the end-time one ahead of the others
    /// already queued for the end time.
    /// </summary>
    public class Ticker : Agent
    {
        public static readonly List<string> Fired = new List<string>();

        private static DelegateBehavior.PerformDelegate Log(string name)
        {
            // Times are written with the invariant culture, so 2.5 is logged as 2.5 in any locale.
            return t => Fired.Add(name + "@" + t.ToString(CultureInfo.InvariantCulture));
        }

        public override void Configure()
        {
            base.Configure();
            double step = World.TimeStep.Value;
            // End and never are created before anything is added, so that later delegates can
            // reorder the one and disable the other.
            Behavior end = new EndTimeDelegateBehavior(Log("end"), 3);
            Behavior never = new SpecifiedTimeDelegateBehavior(2.8, Log("never"));
            AddBehavior(new StartTimeDelegateBehavior(Log("start")));
            AddBehavior(new FixedStepDelegateBehavior(Log("second"), 2, step));
            AddBehavior(new FixedStepDelegateBehavior(t => { Log("first")(t); if (t == 1) never.Disable(); }, 1, step));
            AddBehavior(end);
            AddBehavior(new SpecifiedTimeDelegateBehavior(2.5, t => { Log("mid")(t); end.Order = 0; }));
            AddBehavior(never);
        }
    }
}
