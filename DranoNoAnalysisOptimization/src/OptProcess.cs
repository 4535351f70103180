using System;

using RenvoDor.Model;
using RenvoDor.Simulation.Behaviors;
using DranoNo.Simulation;
using DranoNo.Documents;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization
{
  ///
  /// Run everything we have in a drawing ...
  ///
  public class OptProcess : SimProcess, IOptProcess
  {
    public OptProcess()
    {
      MaxGenerations = 1.0;
    }
    public double MaxGenerations
    {
      get
      {
        return mMaxGenerations;
      }
      set
      {
        mMaxGenerations = value;
      }
    }

    public override void Initialize(ProcessConfigData configData)
    {
      if (configData != null)
      {
        mDocMgr = configData.DocManager;
        IAnalysisDocument anaDoc = configData.Document as IAnalysisDocument;

        // Load the reference doc if it is not loaded
        if (anaDoc != null && anaDoc.ReferenceDocTemplateId != Guid.Empty && anaDoc.ReferenceDocument == null)
        {
          mModelDoc = configData.DocManager.LoadDocument(anaDoc.ReferenceDocPath);

          // Bail when the doc did not load.
          if (anaDoc.ReferenceDocument == null)
          {
            Logger.LogError("Missing Document", "The reference model document could not be loaded. Optimization cannot run.", anaDoc);

            return;
          }
        }
      }

      base.Initialize(configData);

      if (configData != null)
      {
        MaxGenerations = 1.0;

        if (configData.Document != null)
        {
          object val = configData.Document.GetValue("Definition.Generations");

          if (val != null)
            MaxGenerations = Convert.ToInt32(val);
        }
      }
      else
      {
        // With no config a bare world and universe are built so Run can still execute.
        World = WorldFactory.ConstructWorld<World>(this, null, null);
        Universe = UniverseFactory.ConstructUniverse(this);
        Universe.AddWorld(World);
      }
    }

    /// <summary>
    /// The analysis document is a subscriber of the process that runs this one, so its requests
    /// reach the solver's publications through that process.
    /// </summary>
    public override void InitSubscriptionManagers()
    {
      base.InitSubscriptionManagers();
      ISubscriptionManager parent = ParentProcess as ISubscriptionManager;
      if (parent != null && !SubscriptionManagers.Contains(parent))
        SubscriptionManagers.Add(parent);
    }

    public override void Run()
    {
      try
      {
        if (Universe != null)
        {
          // Called at beginning of run
          this.OnProcessStarted();
          // Simulation time runs from 0 to MaxGenerations, one unit per generation.
          Universe.Reset(0.0, MaxGenerations);
          Universe.Run();
          // The second argument is true when the universe stopped before its end time.
          this.OnProcessCompleted(Universe.CurrentTime, Universe.CurrentTime < Universe.EndTime);

          // The run is complete, so release the universe.
          Universe = null;
        }
      }
      catch (Exception ex)
      {
        // log
        if (Universe.Logger != null)
          Universe.Logger.LogError("OptProcess Error", "Error: " + ex.Message + "\r\n" + ex.StackTrace, Universe.HostProcess);
      }
    }

    private double mMaxGenerations;

    IDocManager mDocMgr;
    IDocument mModelDoc = null;
  }
}
