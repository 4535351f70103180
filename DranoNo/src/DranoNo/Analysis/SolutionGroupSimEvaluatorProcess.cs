/*
 * Runs one simulation per solution of a solution group and reports progress as it goes. Initialize
 * takes the decoder and the group from the preceding process, and finds the reference document and
 * its simulation settings. Run builds the world and universe once. For each solution it then
 * resets, decodes, runs and reverts, so every solution starts from the reference values.
 */
using System;
using System.Linq;

using DranoNo.Platform;
using DranoNo.Simulation;

using RenvoDor.Platform;

using DranoNo.Documents;

namespace DranoNo.Analysis
{
	public class SolutionGroupSimEvaluatorProcess : SimProcess
	{
		#region Construction

		#endregion

		#region Methods

		#region Ovverides
		public override void Initialize(ProcessConfigData configData)
		{
			DocManager = configData.DocManager;
			// The decoder and solutions are set only when the previous process is a solution-group
			// init process.
			ISolutionGroupInitProcess initProcess = configData.PreviousProcess as ISolutionGroupInitProcess;
			if (initProcess != null)
			{
				mDecoder = initProcess.Decoder;
				mSolutions = initProcess.SolutionGroup;
			}
			// Retrieve the document from the ReferenceDocumentId
			IAnalysisDocument analysis = configData.Document as IAnalysisDocument;
			if (analysis != null)
			{
				// Try to locate the simulation
				Document = configData.DocManager.GetDocument(analysis.ReferenceDocumentId) as IBrixDocument;
				IDocTemplate template = configData.DocManager.GetDocTemplate(analysis.ReferenceDocTemplateId);
				if (template != null && template.Processes != null)
				{
					// Only the first SimProcessInfo in the template's process list is kept, and it
					// configures the world built in Run.
					foreach (AnalysisProcessInfo p in template.Processes)
					{
						SimProcessInfo info = p as SimProcessInfo;
						if (info != null)
						{
							mSPI = info;
							break;
						}
					}
				}
			}
			InitSubscriptionManagers();
		}

		public override void InitSubscriptionManagers()
		{
			ISubscriptionManager subscriptions = ParentProcess as ISubscriptionManager;
			if (subscriptions != null && !SubscriptionManagers.Contains(subscriptions))
				SubscriptionManagers.Add(subscriptions);
		}

		public override void Run()
		{
			// Build all the necessary simulation parts
			if (Document != null)
			{
				World = WorldFactory.ConstructWorld(this, Document, mSPI);
				if (World != null && !HasErrors)
				{
					SimProcessInfo info = null;
					// The universe settings come from the first process of the reference
					// document's own template, with defaults used when that process is not a
					// SimProcessInfo.
					if (Document.DocTemplate.Processes.Count > 0)
					{
						info = Document.DocTemplate.Processes.First() as SimProcessInfo;
					}
					if (info != null)
					{
						Universe = UniverseFactory.ConstructUniverse(this, info);
					}
					else
					{
						Universe = UniverseFactory.ConstructUniverse(this);
					}
					Universe.AddWorld(World);
					// Publish progress
					int progress = 0;
					int total = mSolutions.Solutions.Count;
					// Run the simulation after injecting solution values.
					if (Universe != null)
					{
						if (Logger != null)
							Logger.LogInformation("Evaluating Solutions", "Evaluating solutions.", null);
						foreach (ISolution s in mSolutions.Solutions)
						{
							if (Done)
							{
								break;
							}
							ProcessSolution(s);
							progress++;
							if (Logger != null)
								Logger.LogInformation($"-- Completed solution #{progress}");
							// Percent complete, truncated: after 3 of 8 solutions, 300 / 8 = 37.5
							// gives 37.
							OnUpdateProgress((int)((progress * 100.0F) / total));
						}
					}
				}
			}
		}
		#endregion

		#region Helpers
		protected virtual void ProcessSolution(ISolution s)
		{
			// Inject solution values into the virtual world 
			// and run the simulation.
			if (mDecoder != null && World != null && !HasErrors && Universe != null)
			{
				// Each solution starts from a reset universe. Revert still runs when the run
				// throws, because the exception is caught, so a failed solution does not leave its
				// values in the world.
				Universe.Reset();
				mDecoder.Decode(s, World);
				try
				{
					Universe.Run();
				}
				catch (Exception e)
				{
					// Logger is null-checked here, as in Run.
					if (Logger != null)
						Logger.LogError(e.Message);
				}
				mDecoder.Revert(World);
			}
		}
		#endregion

		#endregion

		#region Data
		ISolutionDecoder mDecoder;
		ISolutionGroup mSolutions;
		SimProcessInfo mSPI;
		#endregion
	}
}
