/*
 * Declares a type that registers subscription requests and has a Publish switch.
 */
using System.Collections.Generic;

namespace DranoNo.Analysis
{
    interface IPublisher
    {
        void RegisterSubscribers(ICollection<SubscriptionRequest> subscriptions);
        bool Publish { get; set; }
    }
}
