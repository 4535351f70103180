using System;

namespace DranoNo.Analysis
{
    /// <summary>
    /// A request for the publications that match its details (empty Guids match any document
    /// solution or instance, copy -1 any copy), delivered to its PublicationHandler.
    /// </summary>
    [Serializable]
    public class SubscriptionRequest : PublicationDetails
    {
        /// <summary>
        /// Not saved; subscribers set it again after loading.
        /// </summary>
        [NonSerialized]
        private PublicationHandlerDelegate mPublicationHandler;

        /// <summary>
        /// Request for one publication of one copy of an instance within one solution.
        /// </summary>
        public SubscriptionRequest(Guid documentId, Guid templateId, Guid solutionId, Guid instanceId, int copyId, int propertyId)
            : base(documentId, templateId, solutionId, instanceId, copyId, propertyId, String.Empty, String.Empty)
        {
        }

        /// <summary>
        /// Request for one publication of one copy of an instance, in any solution.
        /// </summary>
        public SubscriptionRequest(Guid documentId, Guid templateId, Guid instanceId, int copyId, int propertyId, PublicationHandlerDelegate handler)
            : this(documentId, templateId, Guid.Empty, instanceId, copyId, propertyId)
        {
            mPublicationHandler = handler;
        }

        /// <summary>
        /// Request for one publication of every copy of an instance.
        /// </summary>
        public SubscriptionRequest(Guid documentId, Guid templateId, Guid instanceId, int propertyId, PublicationHandlerDelegate handler)
            : this(documentId, templateId, instanceId, -1, propertyId, handler)
        {
        }

        /// <summary>
        /// Request for one publication of every instance of the template.
        /// </summary>
        public SubscriptionRequest(Guid documentId, Guid templateId, int propertyId, PublicationHandlerDelegate handler)
            : this(documentId, templateId, Guid.Empty, -1, propertyId, handler)
        {
        }

        /// <summary>
        /// Request without a handler yet for one publication of every copy of an instance.
        /// </summary>
        public SubscriptionRequest(Guid documentId, Guid templateId, Guid instanceId, int propertyId)
            : this(documentId, templateId, instanceId, -1, propertyId, null)
        {
        }

        /// <summary>
        /// Receives the matching publications.
        /// </summary>
        public PublicationHandlerDelegate PublicationHandler
        {
            get { return mPublicationHandler; }
            set { mPublicationHandler = value; }
        }
    }
}
