/*
 * Turns an analysis's variables into a PSO search space plus a decoder that maps each dimension
 * back to a brix property. Initialize collects the variables, gathers every brix and all its
 * descendants from the first non-empty source, creates an empty decoder and space, and attaches
 * subscribers. Run then fills both and publishes the decoder. Run adds a value set and a decoder
 * entry together for each bound pair, so dimension i of the space and entry i of the decoder
 * describe the same property. The movers depend on that order when they index value sets by
 * particle dimension.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RenvoDor.Model;
using RenvoDor.Process;
using RenvoDor.Process.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Serialization;

using DranoNo;
using DranoNo.Documents;

using DranoNo.Simulation;
using DranoNo.Platform;
using DranoNo.Simulation.Serialization;

using RenvoDor;

namespace DranoNo.Analysis.Optimization.PSO
{
    /// <summary>
    /// RenvoDor process which generates a collection of solution's and a solution space based on a List of variable bricks.
    /// </summary>
    public class SwarmSpaceGeneratorProcess : ModelProcess, ISolutionSpaceGenerator
    {
        #region [  Constructors  ]

        public SwarmSpaceGeneratorProcess(Swarm swarm)
        {
            mRefSwarm = swarm;
        }

        #endregion

        #region [  IRenvoDorProcess  ]
        public override void Initialize(ProcessConfigData configData)
        {
            base.Initialize(configData);
            // variables
            mVariables = new List<IVariableBrix>(configData.VariableBrix);
            // building the ref brix dictionary
            InitRefBrix( configData );
            // decoder
            mDecoder = new SolutionDecoder(Logger);

            // space
            mSolutionSpace = new SolutionSpace(mDecoder.Id);

            // Guid.Empty when there is no owning process. Subscriptions are matched against this
            // id, so it must be set before RegisterSubscribers runs below.
            mParentProcId = (configData.Process != null ? configData.Process.Id : Guid.Empty );

            // subscribe
            ISubscriber subscriber = configData.Document as ISubscriber;
            if (subscriber != null)
            {
                // Only a document that carries subscriptions attaches handlers. Otherwise
                // PublishDecoder stays null and Run publishes nothing.
                RegisterSubscribers(subscriber.Subscriptions);
            }
        }
        #endregion

        /// <summary>
        /// Builds the swarm's space: one dimension, limited by the variable's first and last values
        /// and its boundary (a plain variable's is STICK), per model brix each variable is bound to,
        /// with the decoder entry that writes it; then publishes the decoder.
        /// </summary>
        public override void Run()
        {
            // Variables that are switched off or not tied to the model add no dimensions.
            foreach (IVariableBrix var in mVariables)
            {
                if (!var.Use || var.IsNonModel)
                    continue;
                IPSOVariableBrix psoVar = var as IPSOVariableBrix;
                BoundaryType boundary = psoVar != null ? psoVar.BoundaryType : BoundaryType.STICK;
                foreach (IBrix brix in mRefBrix.Values)
                {
                    // An instance-bound variable matches only the brix whose ids it lists.
                    // Otherwise the variable matches every brix whose template chain contains its
                    // bound template id, so one variable can add several dimensions.
                    bool bound = var.AllowBindToInstances ? var.BoundInstanceIds.Contains(brix.Id) : brix.Template.TemplateIds.Contains(var.BoundTemplateId);
                    IValueSet vs = bound ? var.GetValueSet(brix) : null;
                    if (vs == null)
                        continue;
                    mSolutionSpace.ValueSets.Add(new PSOValueLimits(boundary, Convert.ToDouble(vs[MetaValueSetKeys.First]), Convert.ToDouble(vs[MetaValueSetKeys.Last])));
                    mDecoder.AddEntry(brix.TemplateId, brix.Id, brix.Name, var.BoundProperty);
                }
            }
            // The event is null when no matching subscription was registered, and the decoder then
            // goes unpublished.
            if (PublishDecoder != null)
                PublishDecoder(new PublicationDetails(Guid.Empty, Guid.Empty, Guid.Empty, mParentProcId, -1, 0, "Decoder", String.Empty), 0, DateTime.MinValue, mDecoder);
        }

        #region [  ISolutionSpaceGenerator  ]

        public SolutionDecoder Decoder
        {
            get { return mDecoder; }
        }

        public SolutionSpace SolutionSpace
        {
            get { return mSolutionSpace; }
        }

        /// <summary>
        /// The single member has value 0, the same PropertyId that RegisterSubscribers requires.
        /// </summary>
        public enum Publications : int
        {
            Decoder
        }
        #endregion

        #region [  Private  ]

        private List<IVariableBrix> GetVariables()
        {
            List<IVariableBrix> varList = new List<IVariableBrix>();
            return varList;
        }

        private void InitRefBrix(ProcessConfigData configData)
        {
            mRefBrix = new Dictionary<Guid, IBrix>();
            IAnalysisDocument doc = configData.Document as IAnalysisDocument;
            IBrixDocument brixDoc = configData.Document as IBrixDocument;
            // Sources are tried in order: the analysis document's reference document, then the
            // configured document's own brix, then the brix list in the config. A later source is
            // read only if nothing has been gathered yet.
            if( doc != null && configData.DocManager != null )
            {
                IBrixDocument refDoc = configData.DocManager.GetDocument(doc.ReferenceDocumentId) as IBrixDocument;
                if( refDoc != null )
                {
                    foreach( IBrix brix in refDoc.Brix )
                    {
                        // Dictionary.Add throws ArgumentException if two brix, children included,
                        // share an Id.
                        mRefBrix.Add( brix.Id, brix);
                        AddChildBrix( brix );
                    }
                }
            }
            if (brixDoc != null && mRefBrix.Count == 0)
            {
                foreach (IBrix brix in brixDoc.Brix)
                {
                    mRefBrix.Add(brix.Id, brix);
                    AddChildBrix(brix);
                }
            }
            if (configData.Brix != null && mRefBrix.Count == 0)
            {
                foreach (IBrix brix in configData.Brix)
                {
                    mRefBrix.Add(brix.Id, brix);
                    AddChildBrix(brix);
                }
            }
        }

        /// <summary>
        /// Recurses through every level of children, so nested brix can be bound as well as
        /// top-level ones.
        /// </summary>
        private void AddChildBrix(IBrix parent)
        {
            if (parent.HasChildren)
            {
                foreach (IBrix childBrix in parent.ChildBrix)
                {
                    mRefBrix.Add(childBrix.Id, childBrix);
                    AddChildBrix(childBrix);
                }
            }
        }

        #endregion

        #region [ private fields ]
        private List<IVariableBrix> mVariables;
        private Dictionary<Guid, IBrix> mRefBrix;
        private Guid mParentProcId;
        private Swarm mRefSwarm;
        private SolutionDecoder mDecoder;
        private SolutionSpace mSolutionSpace;
        #endregion

        #region [ ISubscriber ]

        private event PublicationHandlerDelegate PublishDecoder;

        public override void RegisterSubscribers(ICollection<SubscriptionRequest> subscriptions)
        {
            // Only requests aimed at the parent process id, with property id 0 and a handler, are
            // attached. Each match adds its handler, so a request listed twice is called twice.
            foreach (SubscriptionRequest request in subscriptions)
            {
                // if it is the correct instanceid and correct description
                if (request.InstanceId.First == mParentProcId && request.PropertyId == 0 && request.PublicationHandler != null)
                {
                    PublishDecoder += (request.PublicationHandler);
                    // Marks the process as publishing once at least one handler is attached.
                    base.Publish = true;
                }
            }
        }

        #endregion
    }
}
