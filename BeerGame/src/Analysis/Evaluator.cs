using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DranoNo;
using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Analysis.Optimization.EA;
using DranoNo.Platform;
using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using RenvoDor.Properties;

namespace BeerGame.Analysis
{
  /// <summary>
  /// This is a DranoNo.Analysis.Optimization.Evaluator and provides the mechanisms to take solutions
  /// (really base information from which solution can be constructed) and score them. So each solution
  /// can translate itself into a model by using a universe decoder (data structured information 
  /// about how parameters link to objects in the universe). Not shown here, but it can also 
  /// build a result report, which show cases all the analysis the simulation model can provide.
  /// So while this evaluator wires up output from this one simulation process, other evaluators
  /// or batch processes could just as easily add or remove subscriptions, collect information,
  /// build a presentation, et ceatera.
  /// </summary>
    public class Evaluator : GroupEvaluator
    {
        private ModelSimProcess mProcess;
        private Scorer mScorer;
        #region Constructors

        public Evaluator()
        {
        }
        #endregion
        #region Implementation
        /// <summary>
        /// Provides the basic work necessary for making the Evaluator ready for optimizing.
        /// This method configures the processing environment (called a "SimProcess") that
        /// will be the context for the Evaluation.
        /// </summary>
        public override void InitBrix(IWorld world, IBrix brix)
        {
            //call the base implementation;
            base.InitBrix(world, brix);

            ReferenceBrixDataCollection facilities = world.Converter.GetRefBrixDataCollection(brix, "Definition.Facilities");

            IAnalysisDocument poDoc = world.HostProcess.Document as IAnalysisDocument;
            // A private process is built once and reused for every solution evaluated.
            mProcess = new ModelSimProcess(world.HostProcess.Logger);
            //Use IDs to contruct the basic configuration data. This data is the context
            //the simulation process will use to find the model to run.
            ProcessConfigData config = null;
            if (poDoc.ReferenceDocument != null)
            {
                config = new ProcessConfigData(mProcess, world.HostProcess.DocManager, poDoc.ReferenceDocument);
            }
            else
            {
                config = new ProcessConfigData(mProcess, world.HostProcess.DocManager, poDoc.ReferenceDocPath);
            }

            // Only the first SimProcessInfo in the template is used; the rest are ignored.
            foreach (AnalysisProcessInfo ap in poDoc.ReferenceDocTemplate.Processes)
            {
                SimProcessInfo p = ap as SimProcessInfo;
                if (p != null)
                {
                    config.ProcessInfo = p;
                    break;
                }
            }

            string mode = world.Converter.GetEnum(brix, "Definition.Mode");
            // The comparison ignores case, and any other mode value means customer happiness.
            bool supplierHappiness = (String.Compare(BeerEvalTemplate.SupplierHappy, mode, true) == 0);
            mScorer = new Scorer(poDoc.ReferenceDocumentId, facilities, supplierHappiness);

            // Earlier subscription managers are cleared, leaving the Scorer as the only
            // subscriber.
            mProcess.SubscriptionManagers.Clear();
            mProcess.RegisterSubscriber(mScorer);

            //initializes the process so we can use it for processing
            //solutions. Note: once a process is inited, the global platform
            //classes must either be de-initialied or not used.
            mProcess.Initialize(config);
        }

        /// <summary>
        /// Provides a mechanism for the Evaluator to clean itself up after evaluating a 
        /// group of solutions. This method can be left blank so long as the subclass
        /// defines something. CustomEvaluator provides the disposing of the evaluation
        /// panel.
        /// </summary>
        public override void PostEvaluate(IOptSolutionGroup solutions)
        {
        }

        /// <summary>
        /// Prepares the Evaluator before solutions are evaluated. Note that may Evaluate
        /// methods are virtual so you can either override here or the Evaluate method
        /// </summary>
        public override void PreEvaluate(IOptSolutionGroup solutions)
        {

        }

        /// <summary>
        /// Evaluates the group of solutions provided. This is a convenience method so
        /// you don't have to loop through the group yourself or expose invitation details
        /// via overrides(s). 
        /// </summary>
        public override void Evaluate(IOptSolutionGroup solutions)
        {
            // Solutions are run one after another on one shared process, so they must not be
            // evaluated in parallel.
            foreach (IOptSolution sol in solutions.Solutions)
            {
                //make sure the process is reset so we can really go 
                //transient on the solution and keep it from modifying
                //the underlying data
                mProcess.Universe.Reset();
                // The score accumulates through the whole run, so it has to be reset before each
                // run.
                mScorer.Reset();
                //have the solution decode itself into the process
                Decoder.Decode(sol as DranoNo.Analysis.ISolution, mProcess.World);

                //run the simulation
                mProcess.Universe.Run();

                // Only Individual solutions get a metric; any other type is run without a score.
                Individual ind = sol as Individual;
                if (ind != null)
                {
                    ind.Metrics.Clear();
                    ind.Metrics.Add(mScorer.Score);
                }

                //return back to the original state by reverting all changes made
                //by the decoder to the original.
                Decoder.Revert(mProcess.World);
            }
        }
        #endregion

    }

    public class Scorer : ISubscriber
    {
        #region Members
        private Dictionary<Guid, List<double>> mResults;
        private List<SubscriptionRequest> mSubscriptions;
        private double mScore;
        #endregion
        #region Construction

        public Scorer(Guid documentId, ReferenceBrixDataCollection facilities, bool supplierHappiness)
        {
            //Setup subscriptions to Warehouses
            mSubscriptions = new List<SubscriptionRequest>();

            // These template ids must equal the facility template ids in
            // BeerEvalTemplate.InitProperties.
            Guid typeOfWarehouse = new Guid("57ac0921-fc3d-4076-9fef-c028b314d2f3");
            Guid typeOfCustomer = new Guid("3ee98ad3-6815-4a36-abe2-321f109ca224");

            // Each facility is subscribed under both templates, so a request matches whichever
            // template the id actually belongs to.
            foreach (Guid id in facilities as List<Guid>)
            {
                if (supplierHappiness)
                {
                    // Property id 101 is requested in supplier-happiness mode and 100 in customer
                    // mode.
                    mSubscriptions.Add(new SubscriptionRequest(documentId, typeOfWarehouse, id, 101, OnCaptureData));
                    mSubscriptions.Add(new SubscriptionRequest(documentId, typeOfCustomer, id, 101, OnCaptureData));
                }
                else
                {
                    mSubscriptions.Add(new SubscriptionRequest(documentId, typeOfWarehouse, id, 100, OnCaptureData));
                    mSubscriptions.Add(new SubscriptionRequest(documentId, typeOfCustomer, id, 100, OnCaptureData));
                }
            }

            mResults = new Dictionary<Guid, List<double>>();
        }
        #endregion
        #region Properties
        public double Score
        {
            get { return mScore; }
        }
        #endregion
        #region Methods

        internal void Reset()
        {
            mScore = 0;
        }

        private void OnCaptureData(PublicationDetails publication, double time, DateTime caltime, object value)
        {
            // Every published value is summed, so a result published three times counts three
            // times; the value must box a double.
            mScore += (double)value;
        }

        #endregion
        #region ISubscriber Members

        public ProcessCompletedDelegate ProcessCompletedHandler
        {
            get { return null; }
        }

        public ProcessStartedDelegate ProcessStartedHandler
        {
            get { return null; }
        }

        public System.Collections.Generic.ICollection<SubscriptionRequest> Subscriptions
        {
            get { return mSubscriptions; }
        }

        #endregion
    }
}
