/*
 * Turns published simulation values into one score. InitBrix reads the reduction mode. When the
 * host document is an analysis document, it also builds one subscription per non-empty instance
 * id, all for the same bound template and publication and all routed to OnCaptureData. Each
 * captured value updates a running sum, minimum or maximum, and Score reports the result. Reset
 * clears the accumulators between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DranoNo.Simulation;
using DranoNo.Simulation.Services;

using DranoNo.Platform;
using DranoNo.Analysis;
using DranoNo.Analysis.Value;

using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis.Optimization
{
    public class Scorer : DranoNo.Simulation.RenvoDor, IScorer, ISubscriber
    {
        private enum ScoreMode
        {
            Average,
            Minimum,
            Maximum
        }

        #region private double mScore;
        private double mScore;
        #endregion
        #region private ScoreMode mMode;
        private ScoreMode mMode;
        #endregion
        #region private List<SubscriptionRequest> mSubscriptions;
        private List<SubscriptionRequest> mSubscriptions;
        #endregion
        #region private int mCt;
        /// <summary>
        /// Counts the values captured since the last Reset; it divides the sum in Average mode and
        /// marks the first sample for Minimum and Maximum.
        /// </summary>
        private int mCt;
        #endregion

        #region public Scorer()
        public Scorer()
            : base()
        {

        }
        #endregion

        #region public override void InitBrix(IWorld world, IBrix brix)
        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            // Parsing ignores case; a mode text that matches no enum member makes Enum.Parse
            // throw.
            mMode = (ScoreMode)Enum.Parse(typeof(ScoreMode), world.Converter.GetEnum(brix, "Configuration.Mode"), true);

            mSubscriptions = new List<SubscriptionRequest>();
            IAnalysisDocument ldoc = world.HostProcess.Document as IAnalysisDocument;
            // With any other document type no subscriptions are made, so Score stays 0.
            if (ldoc != null)
            {
                ReferenceBrixDataCollection instCol = world.Converter.GetRefBrixDataCollection(brix, "Configuration.Instance");
                BoundResultInfo bri = (brix as IPropertyOwner).GetValue("Configuration.Bind") as BoundResultInfo;
                foreach (Guid g in instCol)
                {
                    // Empty ids in the collection are skipped rather than subscribed.
                    if (g != Guid.Empty)
                    {
                        mSubscriptions.Add(new SubscriptionRequest(ldoc.ReferenceDocumentId, bri.TemplateId, g, bri.BoundPublicationId, new PublicationHandlerDelegate(OnCaptureData)));
                    }
                }
            }
        }

        #endregion

        #region public override void Configure()
        public override void Configure()
        {
            base.Configure();
        }

        #endregion

        #region public void Reset()
        public void Reset()
        {
            mScore = 0;
            mCt = 0;
        }

        #endregion

        #region public double Score
        public double Score
        {
            get
            {
                switch (mMode)
                {
                    case ScoreMode.Average:
                        // Average with no samples yields 0 instead of dividing by zero; Minimum
                        // and Maximum return the stored extreme, which is 0 before any sample.
                        return mCt > 0 ? mScore / mCt : 0;
                    default:
                        return mScore;
                }
            }
        }

        #endregion

        #region public ICollection<SubscriptionRequest> Subscriptions
        public ICollection<SubscriptionRequest> Subscriptions
        {
            get
            {
                return mSubscriptions;
            }
        }

        #endregion

        #region public ProcessCompletedDelegate ProcessCompletedHandler
        public ProcessCompletedDelegate ProcessCompletedHandler
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region public ProcessStartedDelegate ProcessStartedHandler
        public ProcessStartedDelegate ProcessStartedHandler
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region private void OnCaptureData(PublicationDetails publication, double time, DateTime caltime, object value)
        private void OnCaptureData(PublicationDetails publication, double time, DateTime caltime, object value)
        {
            switch (mMode)
            {
                // value is unboxed as double and throws if the publication delivers another type.
                // Example: values 3, 5 and 1 give Average 9 / 3 = 3, Maximum 5 and Minimum 1.
                case ScoreMode.Average:
                    mScore += (double)value;
                    mCt++;
                    break;
                case ScoreMode.Maximum:
                    // The first sample seeds the extreme, so the 0 left by Reset never wins
                    // against later values.
                    mScore = mCt == 0 ? (double)value : Math.Max(mScore, (double)value);
                    mCt++;
                    break;
                case ScoreMode.Minimum:
                    mScore = mCt == 0 ? (double)value : Math.Min(mScore, (double)value);
                    mCt++;
                    break;
                default:
                    break;
            }
        }

        #endregion

    }
}
