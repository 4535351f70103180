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
