/*
 * Wraps one behavior so the scheduler and the universe can track it. The constructor copies the
 * behavior's ordering flag and order and links the behavior back to this proxy. The scheduler's
 * comparer reads the cached scheduled time, order and ordering flag. Order changes, enabling and
 * disabling are handed to the universe rather than done here.
 */
using System;
using RenvoDor.Properties.Value;

namespace DranoNo.Simulation
{
    public sealed class BehaviorProxy : IBehaviorProxyEx
    {
        private BehaviorStatus status;

        private int order;
        private bool isOrdered;
        private double scheduledTime;
        private IBehavior behavior;
        private ISimUniverse universe;

        internal BehaviorProxy(IBehavior behavior, ISimUniverse universe)
        {
            this.behavior = behavior;
            this.universe = universe;
            this.status = BehaviorStatus.Ready;            
            // Read once at construction, so later changes to the behavior's IsOrdered are not seen
            // by the scheduler.
            this.isOrdered = behavior.IsOrdered;
            this.order = behavior.Order;
            // Links the behavior back to this proxy, so the behavior can reach its proxy.
            behavior.Proxy = this;
        }

        public IBehavior Behavior
        {
            get 
            {
                return behavior;
            }
        }

        public double NextScheduledTime
        {
            get
            {
                return scheduledTime;
            }
        }

        public double RefreshNextScheduledTime(double currentTime)
        {
            // Asks the behavior for its next time, caches it for NextScheduledTime and the
            // scheduler's comparer, and returns it.
            return scheduledTime = behavior.NextScheduledTime(currentTime);
        }

        public Pair<Guid,int> Identity
        {
            get
            {
                return behavior.Identity;
            }
        }

        public void SetOrder(int newOrder)
        {
            // Writes the cached order directly; unlike the Order setter, this does not go through
            // the universe.
            order = newOrder;
        }

        public void SetStatus(BehaviorStatus status)
        {
            this.status = status;
        }

        public BehaviorStatus Status
        {
            get 
            {
                return status;
            }
        }

        public bool IsOrdered
        {
            get
            {
                return isOrdered;
            }
        }

        public int Order
        {
            get
            {
                return order;
            }
            set
            {
                // Does not store the value here; only SetOrder changes the field.
                universe.BehaviorChangeOrder(this, value);
            }
        }

        public void Disable()
        {
            universe.BehaviorDisable(this);
        }

        public void Enable()
        {
            universe.BehaviorEnable(this);
        }
    }
}
