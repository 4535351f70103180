using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

using DranoNo.Documents;
using DranoNo.Functions;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.Analysis
{
    /// <summary>
    /// A brix document that analyses a reference model document: it holds the variable,
    /// subscription and function brix, and subscribes to the model's publications through its
    /// subscription brix.
    /// </summary>
    public class DranoNoAnalysisDoc : DranoNoBrixDoc, IAnalysisDocument, ISubscriber
    {
        private Guid mReferenceDocumentId;
        private Guid mReferenceDocTemplateId;
        private string mReferenceDocPath;

        /// <summary>
        /// Creates an analysis document with no reference model yet.
        /// </summary>
        public DranoNoAnalysisDoc()
        {
        }

        /// <summary>
        /// The reference model, when it is open in the document manager.
        /// </summary>
        public IDocument ReferenceDocument
        {
            get { return (DocManager != null && mReferenceDocumentId != Guid.Empty) ? DocManager.GetDocument(mReferenceDocumentId) : null; }
        }

        public Guid ReferenceDocumentId
        {
            get { return mReferenceDocumentId; }
            set { mReferenceDocumentId = value; }
        }

        /// <summary>
        /// The reference model's document template, when it is registered.
        /// </summary>
        public IDocTemplate ReferenceDocTemplate
        {
            get { return DocManager != null ? DocManager.GetDocTemplate(mReferenceDocTemplateId) : null; }
        }

        public Guid ReferenceDocTemplateId
        {
            get { return mReferenceDocTemplateId; }
            set { mReferenceDocTemplateId = value; }
        }

        public string ReferenceDocPath
        {
            get { return mReferenceDocPath; }
            set { mReferenceDocPath = value; }
        }

        public ICollection<IVariableBrix> Variables
        {
            get { return BrixOf<IVariableBrix>(); }
        }

        public ICollection<ISubscriptionBrix> SubscriptionBrix
        {
            get { return BrixOf<ISubscriptionBrix>(); }
        }

        public ICollection<IFunctionBrix> FunctionBrix
        {
            get { return BrixOf<IFunctionBrix>(); }
        }

        /// <summary>
        /// The property types this document's template lets variables bind to.
        /// </summary>
        public ICollection<PropertyType> SupportedVariableProperties
        {
            get { return DocTemplate != null ? DocTemplate.SupportedVariableProperties : new List<PropertyType>(); }
        }

        public VariableBindingConfigInfo GetVariableBindingConfigInfo(PropertyType type)
        {
            return DocTemplate != null ? DocTemplate.GetVariableBindingConfigInfo(type) : null;
        }

        /// <summary>
        /// The requests of all subscription brix.
        /// </summary>
        public virtual ICollection<SubscriptionRequest> Subscriptions
        {
            get
            {
                List<SubscriptionRequest> requests = new List<SubscriptionRequest>();
                foreach (ISubscriptionBrix brix in SubscriptionBrix)
                    requests.AddRange(brix.Subscriptions);
                return requests.AsReadOnly();
            }
        }

        public virtual ProcessStartedDelegate ProcessStartedHandler
        {
            get { return new ProcessStartedDelegate(OnProcessStarted); }
        }

        public virtual ProcessCompletedDelegate ProcessCompletedHandler
        {
            get { return new ProcessCompletedDelegate(OnProcessCompleted); }
        }

        /// <summary>
        /// A run of this document clears the results its subscription brix hold.
        /// </summary>
        protected virtual void OnProcessStarted(Guid processId, Guid documentId)
        {
            if (documentId != Id)
                return;
            foreach (ISubscriptionBrix brix in SubscriptionBrix)
                brix.ClearData();
        }

        /// <summary>
        /// A finished run of this document leaves it with new results to save.
        /// </summary>
        protected virtual void OnProcessCompleted(Guid processId, Guid documentId, double endTime, bool terminatedEarly)
        {
            if (documentId == Id)
                IsDirty = true;
        }

        protected override void WriteFile(IFormatter formatter, Stream stream)
        {
            base.WriteFile(formatter, stream);
            formatter.Serialize(stream, mReferenceDocumentId);
            formatter.Serialize(stream, mReferenceDocTemplateId);
            formatter.Serialize(stream, mReferenceDocPath ?? string.Empty);
        }

        protected override void ReadFile(IFormatter formatter, Stream stream)
        {
            base.ReadFile(formatter, stream);
            mReferenceDocumentId = (Guid)formatter.Deserialize(stream);
            mReferenceDocTemplateId = (Guid)formatter.Deserialize(stream);
            mReferenceDocPath = (string)formatter.Deserialize(stream);
        }

        private List<T> BrixOf<T>()
        {
            List<T> list = new List<T>();
            foreach (IBrix brix in Brix)
            {
                if (brix is T)
                    list.Add((T)brix);
            }
            return list;
        }
    }
}
