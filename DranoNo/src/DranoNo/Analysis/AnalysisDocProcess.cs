/*
 * Runs the analysis steps listed by a document's template one after another as child processes,
 * and reports overall progress and timing. Initialize takes the child list from the template and
 * registers the document as a subscriber. Run validates the document, loads its reference document
 * if needed, then builds each child through ProcessFactory and initializes, runs and cleans it up
 * in turn. Child progress events are folded into the parent's percentage, and Stop, Kill, Restart,
 * Step and Reset forward to whichever child is current. Initialize must come before Run, and
 * Cleanup cancels the subscriptions Initialize made.
 */
using System;
using System.Collections.Generic;

using DranoNo;
using DranoNo.Analysis;
using DranoNo.Platform;
using DranoNo.Documents;

namespace DranoNo.Analysis
{
    public class AnalysisDocProcess : AnalysisProcess
    {
        //------------------------------------------------------------------------
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public AnalysisDocProcess()
        {
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Constructs process with a logger ready for output.
        /// </summary>
        /// <param name="logger">Output device to log to.</param>
        public AnalysisDocProcess(ILogger logger)
            : base(logger)
        {
        }
        //------------------------------------------------------------------------
        public override void Initialize(ProcessConfigData configData)
        {
            // Stored even when null, so Run reads whatever configuration was last passed here.
            ConfigurationData = configData;

            if (ConfigurationData != null && ConfigurationData.Document != null)
            {
                IDocTemplate template = configData.Document.DocTemplate;

                // Without a template, mChildProcesses keeps its previous value (null on a fresh
                // instance), so Run logs "Analysis aborted" and runs nothing.
                if (template == null)
                    return;

                // The template's collection is kept by reference; Run reads its Count and
                // enumerates it later.
                mChildProcesses = template.Processes;

                // Only documents that implement ISubscriber are registered; Cleanup undoes this
                // through CancelSubscribers.
                ISubscriber sub = configData.Document as ISubscriber;
                if (sub != null)
                    RegisterSubscriber(sub);
            }
        }

        //------------------------------------------------------------------------
        public override void Run()
        {
            bool bRefDocLoaded = false;
            IAnalysisDocument myDoc = null;
            if (mChildProcesses != null)
            {
                // Started is raised before validation, so listeners see it even when validation
                // fails and no child runs.
                OnProcessStarted();

                // Note: as the process runs, it could change the model being used 
                //       by this analysis and therefore, the processes.
                // Validate the model
                // Get the process count: mProcessCt
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                // An invalid document skips every child but still reaches the timing log and
                // OnProcessCompleted below.
                bool bIsValid = ConfigurationData.Document.IsValid(Logger);
                if (bIsValid)
                {
                    // Stays empty when there is no document manager or parent application, and the
                    // factory then gets an empty base path.
                    string strBasePath = string.Empty;
                    if (ConfigurationData.DocManager != null && ConfigurationData.DocManager.ParentApp != null)
                        strBasePath = ConfigurationData.DocManager.ParentApp.BasePath;

                    // Load the active config document, if null.
                    myDoc = ConfigurationData.Document as IAnalysisDocument;
                    // Loading happens only when a reference id is set but that document is not in
                    // memory yet; a reference already loaded is used as is and is not released at
                    // the end.
                    if (myDoc != null && myDoc.ReferenceDocumentId != Guid.Empty && myDoc.ReferenceDocument == null)
                    {
                        DocManager.LoadDocument(myDoc.ReferenceDocPath);
                        // Set before the check below so that only a document this run loaded is
                        // released after the children finish.
                        bRefDocLoaded = true;

                        // If the document still did not load, we abort.
                        if (myDoc.ReferenceDocument == null)
                        {
                            Logger.LogError("Model not found", "Could not load the reference model document needed. Process will end.", myDoc);
                            // This return comes before the stopwatch stop, the completion log and
                            // OnProcessCompleted, so none of them happen on this path.
                            return;
                        }
                    }

                    try
                    {
                        // The progress math divides by this count; it is at least one whenever a
                        // child exists, so the division never sees zero while children run.
                        mProcessCt = mChildProcesses.Count;
                        mProcessesRun = 0;

                        foreach (AnalysisProcessInfo process in mChildProcesses)
                        {
                            // Kill sets Done; the check falls between children, so the running
                            // child ends its own Run first.
                            if (Done)
                                break;
                            // Holds the child that ran just before; on the first pass it is
                            // whatever ChildProcess held before the loop, null after an earlier
                            // complete run.
                            ConfigurationData.PreviousProcess = ChildProcess;
                            // An entry the factory cannot build yields null and is skipped without
                            // being counted, which leaves mProcessesRun below mProcessCt.
                            ChildProcess = ProcessFactory.CreateProcess(strBasePath, process);
                            if (ChildProcess != null)
                            {
                                ChildProcess.ParentProcess = this;
                                ChildProcess.Logger = Logger;
                                // Subscribed per child and removed after Cleanup, so no handler
                                // from one child stays attached while the next runs.
                                ChildProcess.ProcessProgressed += new ProcessProgressedDelegate(ChildProcess_Progressed);
                                // Set before Initialize so the child can read its own entry from
                                // the shared configuration.
                                ConfigurationData.ProcessInfo = process;
                                ChildProcess.Initialize(ConfigurationData);
                                ChildProcess.Run();
                                ChildProcess.Cleanup();
                                ChildProcess.ProcessProgressed -= new ProcessProgressedDelegate(ChildProcess_Progressed);
                                mProcessesRun++;
                                // Whole-step progress, e.g. after 3 of 4 children (3/4)*100 = 75.
                                OnUpdateProgress((int)(((float)mProcessesRun / (float)mProcessCt) * 100f));
                            }
                        }
                        // Cleared so Stop, Kill and the other controls have no child to forward to
                        // once the loop ends normally.
                        ChildProcess = null;
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the failing child is cleaned up.
                        if (Logger != null)
                            Logger.LogError("Analysis failed", ex.Message, null);
                        // The loop ends at the first exception, so later children never run, and
                        // ChildProcess is left pointing at the failed child.
                        if (ChildProcess != null)
                        {
                            ChildProcess.ProcessProgressed -= new ProcessProgressedDelegate(ChildProcess_Progressed);
                            ChildProcess.Cleanup();
                        }
                    }
                }
                sw.Stop();
                if (Logger != null)
                {
                    // e.g. 150000 ms gives 150 seconds.
                    double seconds = sw.ElapsedMilliseconds /1000d;
                    string time = seconds.ToString() + " seconds.";
                    // Above 120 seconds the time is shown in minutes, e.g. 150 seconds becomes
                    // "2.5 minutes."
                    if (seconds > 120)
                    {
                        time = (seconds / 60).ToString() + " minutes.";
                    }
                    Logger.LogInformation("Analysis completed", "The analysis completed in " + time, null);
                }
                // The second argument is true when fewer children ran than were counted, as when
                // Kill stops the loop, the factory returns null or a child throws.
                OnProcessCompleted(sw.ElapsedMilliseconds, mProcessesRun < mProcessCt);
                // Release the referenced document when done.
                if (bRefDocLoaded && myDoc != null && myDoc.ReferenceDocument != null)
                    DocManager.ReleaseDocument(myDoc.ReferenceDocument);
            }
            else
            {
                // Reached when Initialize found no document or no template, or was never called.
                if (Logger != null)
                    Logger.LogInformation("Analysis aborted", "No analysis processes were defined. No analysis was run.", null);
            }
        }
        //------------------------------------------------------------------------
        void ChildProcess_Progressed(Guid processId, Guid docId, int pct)
        {
            // Completed children give the base and the current child's share is added: with 1 of 4
            // done and pct 50, 25 + 50/4 = 25 + 12 = 37, integer division dropping the remainder.
            int progress = (int)(100f * mProcessesRun / mProcessCt);
            progress += pct / mProcessCt;
            OnUpdateProgress(progress);
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Stops the process from continuing.
        /// </summary>
        public override void Stop()
        {
            // Run's loop checks only Done, so a pause here takes effect through the child's own
            // handling of Stop.
            IsStopped = true;
            if (ChildProcess != null)
                ChildProcess.Stop();
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Terminates the process with extreme prejudice.
        /// </summary>
        public override void Kill()
        {
            // Setting Done makes Run's loop break before the next child starts.
            Done = true;
            if (ChildProcess != null)
                ChildProcess.Kill();
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Restarts the process from its stopped state.
        /// </summary>
        public override void Restart()
        {
            // Clears the flag that Stop set and forwards to the current child, if any.
            IsStopped = false;
            if (ChildProcess != null)
                ChildProcess.Restart();
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Allows a single step through of the logic.
        /// </summary>
        public override void Step()
        {
            // With no current child nothing happens.
            if (ChildProcess != null)
                ChildProcess.Step();
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Resets the composite process to start over.
        /// </summary>
        public override void Reset()
        {
            // mProcessesRun is not cleared here; Run sets it to 0 when it starts.
            IsStopped = true;
            if (ChildProcess != null)
                ChildProcess.Reset();
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Performs any cleanup responsibilities.
        /// </summary>
        public override void Cleanup()
        {
            // Each child is cleaned up inside Run, so this only cancels the subscriptions
            // Initialize made.
            CancelSubscribers();
        }
        //------------------------------------------------------------------------
        ICollection<AnalysisProcessInfo> mChildProcesses;
        /// <summary>
        /// mProcessesRun counts children that finished in the current Run and mProcessCt is the
        /// template's entry count; both feed the progress percentages.
        /// </summary>
        int mProcessesRun = 0, mProcessCt = 0;
    }
}
