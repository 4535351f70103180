using System;
using System.Collections.Generic;
using System.Text;

using RenvoDor.Model;
using RenvoDor.Simulation.Processes;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
  //
  // Create a SolutionSpace for a Target in a Brix where Genes are associated 
  // with properties bound to that Brix.
  //
  public class PopulationSpaceGeneratorProcess : ModelProcess, ISolutionSpaceGenerator
  {
    public enum Publications
    {
      Decoder
    }

    public PopulationSpaceGeneratorProcess(Population refPopulation)
    {
      mRefPopulation = refPopulation;
    }

    public PopulationSpaceGeneratorProcess(Population refPopulation, ILogger logger) : base (logger)
    {
      mRefPopulation = refPopulation;
    }

    public override void Initialize(ProcessConfigData configData)
    {
      base.Initialize(configData);

      // The list is copied, so clearing it at the end of Run leaves the caller's collection
      // untouched.
      mVariables = new List<IVariableBrix>(configData.VariableBrix);
      // Must run before Run, which reads mRefBrix and then sets it to null; a second Run without
      // Initialize would throw.
      InitRefBrix(configData);
      mDecoder = new SolutionDecoder(Logger);
      // The space carries the decoder's Id so individuals built from it can be matched back to
      // this decoder.
      mSolutionSpace = new SolutionSpace(mDecoder.Id);

      // Get the parent's Id - this is the MemberPopulation that this process's datapub is registered with.
      mParentProcId = configData.Process != null? configData.Process.Id : Guid.Empty;

      ISubscriber sub = configData.Document as ISubscriber;
      // Only documents that are subscribers can ask for the decoder; otherwise nothing is
      // published.
      if (sub != null)
        RegisterSubscribers(sub.Subscriptions);
    }

    public override void RegisterSubscribers(ICollection<SubscriptionRequest> subscriptions)
    {
      foreach (SubscriptionRequest sr in subscriptions)
      {
        // The Initialization process is asking to be published. Add it to the public event;
        if (sr.InstanceId.First == mParentProcId && sr.PropertyId == 0 && sr.PublicationHandler != null)
        {
          // Only requests aimed at the parent process and property 0 with a handler are hooked up;
          // others are ignored.
          PublishDecoder += sr.PublicationHandler;
          Publish = true;
        }
      }
    }

    public override void Run()
    {
      if (Logger != null)
        Logger.LogInformation("Solution Space", "Generating solution space for the population.", null);

      List<IBrix> toRun = new List<IBrix>();

      // Genes are appended in variable order, then bound-brix order, so gene index g lines up with
      // decoder entry order for model variables.
      foreach (IVariableBrix var in mVariables)
      {
        if (Done)
          break;

        if (var.Use)
        {
          if (var.IsNonModel)
          {
            IValueSet vs = var.GetValueSet(null);
            // A non-model variable adds one identical gene per instance, e.g. Definition.Instances
            // = 3 gives three genes; no decoder entry is added for them.
            int num = 1;

            if (var.IsNonModel)
              num = (int)var.GetValue("Definition.Instances");

            if (vs != null)
              for (int i = 0; i < num; i++)
                mSolutionSpace.ValueSets.Add(new Gene(vs.MetaValue, vs.ReferenceValue));
          }
          else
          {
            toRun.Clear();
            string key = var.BoundProperty;

            // Binding is either to listed instance ids or to every brix whose template set holds
            // the bound template id.
            if (var.AllowBindToInstances)
            {
              // For each bound instanceId find the actual model brix it references
              foreach (Guid instanceId in var.BoundInstanceIds)
              {
                IBrix brix = null;

                // Ids not found in the reference map are skipped silently.
                if (mRefBrix.TryGetValue(instanceId, out brix))
                  toRun.Add(brix);
              }
            }
            else
            {
              // For each brix check if it has the template type in its synthesized type collection
              Guid tid = var.BoundTemplateId;

              foreach (IBrix brix in mRefBrix.Values)
                if (brix.Template.TemplateIds.Contains(tid))
                  toRun.Add(brix);
            }

            // Now generate value sets for each brix
            foreach (IBrix brix in toRun)
            {
              if (Done)
                break;

              IValueSet vs = var.GetValueSet(brix);

              // A brix with no value set yields neither a gene nor a decoder entry, keeping both
              // lists the same length.
              if (vs != null)
              {
                mSolutionSpace.ValueSets.Add(CreateGene(var, vs));
                mDecoder.AddEntry(brix.TemplateId, brix.Id, brix.Name, key);
              }
            }
          }
        }
      }

      // Releases the model references once the space is built; the process cannot be run again
      // without re-initialising.
      mRefBrix.Clear();
      mRefBrix = null;
      mVariables.Clear();
      mVariables = null;

      if (PublishDecoder != null)
      {
        // Published under the parent process id so the subscriber registered against it receives
        // the decoder.
        PublicationDetails pubDetails = new PublicationDetails(Guid.Empty, Guid.Empty, Guid.Empty, mParentProcId, -1, 0, "Decoder", String.Empty);
        PublishDecoder(pubDetails, 0, DateTime.MinValue, mDecoder);
      }
    }

    private Gene CreateGene(IVariableBrix var, IValueSet vs)
    {
      Gene gene = new Gene(vs.MetaValue, vs.ReferenceValue);

      return gene;
    }

    private List<IVariableBrix> GetVariables()
    {
      List<IVariableBrix> vars = new List<IVariableBrix>();

      return vars;
    }

    private void InitRefBrix(ProcessConfigData configData)
    {
      // Sources are tried in order: the analysis reference document, then the current brix
      // document, then the configured brix; a later source is used only if earlier ones gave
      // nothing.
      mRefBrix = new Dictionary<Guid, IBrix>();
      IAnalysisDocument aDoc = configData.Document as IAnalysisDocument;
      IBrixDocument sDoc = configData.Document as IBrixDocument;

      if (aDoc != null && configData.DocManager != null)
      {
        // Get reference doc using analysis doc id
        IBrixDocument doc = configData.DocManager.GetDocument(aDoc.ReferenceDocumentId) as IBrixDocument;

        if (doc != null)
          foreach (IBrix brix in doc.Brix)
          {
            mRefBrix.Add(brix.Id, brix);
            AddChildBrix(brix);
          }
      }

      if (sDoc != null && mRefBrix.Count == 0)
      { //should never happen since PropertyLibrary will never be targeted.
        //left in for debugging purposes.
        foreach (IBrix brix in sDoc.Brix)
        {
          mRefBrix.Add(brix.Id, brix);
          AddChildBrix(brix);
        }
      }

      if (configData.Brix != null && mRefBrix.Count == 0)
      { //for analyses that run without a reference doc
        foreach (IBrix brix in configData.Brix)
        {
          mRefBrix.Add(brix.Id, brix);
          AddChildBrix(brix);
        }
      }
    }

    /// <summary>
    /// Adds the whole child tree depth first; Dictionary.Add throws if the same brix id appears
    /// twice.
    /// </summary>
    private void AddChildBrix(IBrix parent)
    {
      if (parent.HasChildren)
        foreach (IBrix brix in parent.ChildBrix)
        {
          mRefBrix.Add(brix.Id, brix);
          AddChildBrix(brix);
        }
    }

    private event PublicationHandlerDelegate PublishDecoder = null;

    public SolutionDecoder Decoder
    {
      get
      {
        return mDecoder;
      }
    }

    public SolutionSpace SolutionSpace
    {
      get
      {
        return mSolutionSpace;
      }
    }

    private List<IVariableBrix> mVariables;    // Collection of Variables to process

    private Dictionary<Guid, IBrix> mRefBrix;  // The original drawing to process - Id to BrixRecord map to the Variables in the drawing

    private Guid mParentProcId;                // The Id of the parent process - where we will publish.
    private Population mRefPopulation;         // The Population bound to this process

    private SolutionDecoder mDecoder;
    private SolutionSpace mSolutionSpace;
  }
}
