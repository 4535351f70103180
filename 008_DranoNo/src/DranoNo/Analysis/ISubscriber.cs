using System;
using System.Collections.Generic;
using DranoNo.Platform;

namespace DranoNo.Analysis
{
    /// <summary>
    /// A subscriber supplies its requests plus start and completion handlers, so one registration
    /// covers a whole process run.
    /// </summary>
    public interface ISubscriber
    {
        /// <summary>
        /// Return a collection of subscription requests
        /// </summary>
        ICollection<SubscriptionRequest> Subscriptions { get; }
        /// <summary>
        /// Handler for when the analysis begins running
        /// </summary>
        ProcessStartedDelegate ProcessStartedHandler { get; }
        /// <summary>
        /// Handler for when the analysis finishes running
        /// </summary>
        ProcessCompletedDelegate ProcessCompletedHandler { get; }
    }

    #region ISubscriptionBrix
    /// <summary>
    /// Subscription brix bind to one publication of one template, optionally narrowed to specific
    /// instances, and collect results into a DataSet.
    /// </summary>
    public interface ISubscriptionBrix : RenvoDor.Model.IBrix, ICloneable, RenvoDor.Model.IPropertyOwner, ISubscriber
    {
        /// <summary>
        /// Integer publication id, looked up on the document template by its integer key.
        /// </summary>
        int BoundPublication { get; }
        Guid BoundTemplateId { get; }

        /// <summary>
        /// Property setup
        /// </summary>
        RenvoDor.Properties.PropertyType BoundPropertyType { get; }
        /// <summary>
        /// Reference to a collection of Guid's to be used as instance references
        /// </summary>
        RenvoDor.Properties.Value.ReferenceBrixDataCollection BoundInstanceIds { get; }
        /// <summary>
        /// Clears the data from the interal dataset
        /// </summary>
        void ClearData();

        /// <summary>
        /// Holds the collected results; ClearData empties it between runs.
        /// </summary>
        System.Data.DataSet SubscriptionData { get; }
    }
    #endregion
    #region SubscriptionManager Interface (DocManager)
    /// <summary>
    /// Registration is per subscriber object; cancelling all subscribers leaves the collection
    /// empty.
    /// </summary>
    public interface ISubscriptionManager
    {
        void RegisterSubscriber(ISubscriber subscriber);
        void CancelSubscriber(ISubscriber subscriber);
        void CancelSubscribers();
        ICollection<ISubscriber> Subscribers { get; }
    }
    #endregion
}
