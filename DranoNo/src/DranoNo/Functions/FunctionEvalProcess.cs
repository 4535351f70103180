/*
 * Evaluates each function brix of an analysis document once per Run, ordered so inputs come first.
 * Initialize must be called before Run: it indexes the document's subscription and function brix
 * by Id and fetches the function base template. Run then sorts the function Ids by Depth through
 * FunctionBrixComparer and calls Evaluate on each.
 */
using System;
using System.Collections.Generic;
using DranoNo.Platform;
using DranoNo.Analysis;
using RenvoDor.Model;
using RenvoDor.Properties;
using System.Collections;

namespace DranoNo.Functions
{
    /// <summary>
    /// This process evaluates the function brix of an analysis document in order of their depth.
    /// </summary>
    public class FunctionEvalProcess : ModelProcess
    {
        public FunctionEvalProcess()
        {
        }

        Dictionary<Guid, ISubscriptionBrix> mSubscriptions;
        Dictionary<Guid, IFunctionBrix> mFunctions;
        FunctionBrixTemplate mFBT;

        public override void Initialize(ProcessConfigData configData)
        {
            // With no config nothing is created or replaced, so a first Run after this logs but
            // evaluates nothing.
            if (configData == null)
                return;

            mFBT = configData.DocManager.ParentApp.BrixManager.GetBrixTemplate(new Guid(Resources.FunctionBaseBrixTemplateId)) as FunctionBrixTemplate;

            mSubscriptions = new Dictionary<Guid, ISubscriptionBrix>();
            mFunctions = new Dictionary<Guid, IFunctionBrix>();

            IAnalysisDocument analysisDoc = configData.Document as IAnalysisDocument;
            if (analysisDoc != null)
            {
                // Dictionary.Add throws ArgumentException if two brix share an Id.
                foreach (ISubscriptionBrix subscription in analysisDoc.SubscriptionBrix)
                    mSubscriptions.Add(subscription.Id, subscription);
                
                foreach (IFunctionBrix function in analysisDoc.FunctionBrix)
                    mFunctions.Add(function.Id, function);
            }
        }

        public override void Run()
        {
            if (Logger != null)
                Logger.LogInformation("Evaluating", "Evaluating Functions.", null);

            if (mFunctions != null)
            {
                List<Guid> brixOrder = new List<Guid>();

                foreach (KeyValuePair<Guid, IFunctionBrix> brixInfo in mFunctions)
                {
                    brixOrder.Add(brixInfo.Key);
                }

                // Ascending Depth puts each function after every function brix feeding it, since
                // those have a lower depth. List.Sort is unstable, so functions of equal depth run
                // in no fixed order.
                brixOrder.Sort(new FunctionBrixComparer(mFBT, mFunctions));

                foreach (Guid idtoEval in brixOrder)
                {
                    IFunctionBrix brix = null;
                    if (mFunctions.TryGetValue(idtoEval, out brix))
                    {
                        brix.Evaluate();
                    }
                }
            }
        }
    }

    class FunctionBrixComparer : Comparer<Guid>
    {
        private IDictionary<Guid, IFunctionBrix> mFunctions;
        private FunctionBrixTemplate mFBT;
        internal FunctionBrixComparer(FunctionBrixTemplate fbt, IDictionary<Guid, IFunctionBrix> functions)
        {
            mFBT = fbt;
            mFunctions = functions;
        }

        /// <summary>
        /// Depth is recomputed on every comparison by walking connections; an Id absent from the
        /// dictionary compares equal to anything.
        /// </summary>
        public override int Compare(Guid x, Guid y)
        {
            IFunctionBrix brixX = null;
            IFunctionBrix brixY = null;

            if( mFunctions.TryGetValue(x, out brixX) &&
                mFunctions.TryGetValue(y, out brixY) )
            {
                return brixX.Depth.CompareTo(brixY.Depth);
            }
            return 0;
        }
    }
}
