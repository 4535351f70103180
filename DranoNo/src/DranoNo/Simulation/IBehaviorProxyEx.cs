/*
 * Adds the wrapped behavior, a next scheduled time with a refresh that takes the current time, a
 * Pair<Guid,int> identity, and order and status setters.
 */
using RenvoDor.Properties.Value;
using System;

namespace DranoNo.Simulation
{
    public interface IBehaviorProxyEx: IBehaviorProxy
    {
        IBehavior Behavior { get; }
        double NextScheduledTime { get; }
        double RefreshNextScheduledTime(double currentTime);
        Pair<Guid, int> Identity { get; }
        void SetOrder(int newOrder);
        void SetStatus(BehaviorStatus status);
    }
}
