/*
 * Keeps proxies in a C5 interval heap, earliest NextScheduledTime first. A dictionary from
 * identity to heap handle allows removal by identity and rejects duplicates. Next takes every
 * proxy due at the earliest time and splits them into runs of equal Order. The comparer reads each
 * proxy's cached time, which RefreshNextScheduledTime updates. TryAdd and TryRemove assert that
 * the proxy's status is Scheduled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using C5;
using RenvoDor.Properties.Value;

namespace DranoNo.Simulation
{
    public class BehaviorScheduler : IBehaviorScheduler
    {
        /// <summary>
        /// Initial capacity of 1000; the static comparer is set before any instance exists, so it
        /// is never null here.
        /// </summary>
        private readonly IPriorityQueue<IBehaviorProxyEx> mBehaviors = new IntervalHeap<IBehaviorProxyEx>(1000, comparer);
        /// <summary>
        /// Holds one entry per proxy in the heap; every path that takes a proxy out of the heap
        /// also removes its entry.
        /// </summary>
        private readonly IDictionary<Pair<Guid, int>, IPriorityQueueHandle<IBehaviorProxyEx>> id2handle = new Dictionary<Pair<Guid, int>, IPriorityQueueHandle<IBehaviorProxyEx>>();
        class BehaviorManagerComparer : IComparer<IBehaviorProxyEx>
        {
            /// <summary>
            /// At equal times, ordered proxies come before unordered ones, and ordered ones sort by
            /// ascending Order. It returns 0 for two unordered proxies, or two ordered proxies with
            /// the same Order, so those leave the heap in an unspecified order.
            /// </summary>
            public int Compare(IBehaviorProxyEx x, IBehaviorProxyEx y)
            {
                if (x.NextScheduledTime<y.NextScheduledTime) return -1;
                if (x.NextScheduledTime>y.NextScheduledTime) return 1;
                if (x.IsOrdered && !y.IsOrdered) return -1;
                if (!x.IsOrdered && y.IsOrdered) return 1;
                if (x.IsOrdered && y.IsOrdered)
                {
                    if (x.Order < y.Order) return -1;
                    if (x.Order > y.Order) return 1;
                }
                return 0;                                
            }
        }
        private static IComparer<IBehaviorProxyEx> comparer = new BehaviorManagerComparer();

        public long Count
        {
            get { return mBehaviors.Count; }
        }

        public void Reset()
        {
            while (!mBehaviors.IsEmpty)
            {
                mBehaviors.DeleteMin();
            }
            id2handle.Clear();
            // After Reset the assertion in Next accepts any first time; before any Reset the field
            // starts at zero.
            lastScheduledTime = Double.NegativeInfinity;
        }

        public double NextScheduledTime
        {
            get 
            {
                if (mBehaviors.IsEmpty)
                    return Double.PositiveInfinity;
                return mBehaviors.FindMin().NextScheduledTime;
            }
        }

        /// <summary>
        /// Time of the last batch returned by Next; the assertion there requires each batch to be
        /// strictly later.
        /// </summary>
        private double lastScheduledTime = 0d;

        /// <summary>
        /// Returns null when empty. Example: A and B (Order 1) and C (Order 2) at time 5, E at time
        /// 6 gives [[A,B],[C]], and E stays queued.
        /// </summary>
        public ICollection<ICollection<IBehaviorProxyEx>> Next()
        {
            if (mBehaviors.IsEmpty)
                return null;

            List<ICollection<IBehaviorProxyEx>> ret = new List<ICollection<IBehaviorProxyEx>>();

            IBehaviorProxyEx toRemove = mBehaviors.DeleteMin();
            // Dropping the handle lets the same identity be added again later.
            id2handle.Remove(toRemove.Identity);

            double nextTime = toRemove.NextScheduledTime;

            Debug.Assert(lastScheduledTime < nextTime, "Who rolled back the time in the scheduler???");

            
            List<IBehaviorProxyEx> tie = new List<IBehaviorProxyEx>();
            ret.Add(tie);

            tie.Add(toRemove);
            // Exact double equality decides which proxies share the batch time.
            while (!mBehaviors.IsEmpty && nextTime == mBehaviors.FindMin().NextScheduledTime)
            {
                IBehaviorProxyEx toAdd = mBehaviors.DeleteMin();
                id2handle.Remove(toAdd.Identity);

                Debug.Assert(comparer.Compare(toRemove, toAdd) <= 0, "Behaviors coming out of order!");

                // A tie in time still, add to tie list
                if (toRemove.Order == toAdd.Order)
                {
                    tie.Add(toAdd);
                }
                else // new grouping formed
                {
                    // A different Order starts a new group, and this proxy becomes the reference
                    // for the following comparisons.
                    toRemove = toAdd;
                    tie = new List<IBehaviorProxyEx>();
                    ret.Add(tie);
                    tie.Add(toAdd);
                }
             }
            lastScheduledTime = nextTime;
            return ret;
        }

        public bool TryAdd(IBehaviorProxyEx behavior)
        {
            Debug.Assert(behavior.Status == BehaviorStatus.Scheduled, "Forgot to set the state to Scheduled?");
            // A second add with the same identity returns false and leaves the heap unchanged.
            if (id2handle.ContainsKey(behavior.Identity))
            {
                Debug.Assert(false, "Duplicate add attempt: " + behavior);
                return false;
            }

            IPriorityQueueHandle<IBehaviorProxyEx> handle = null;
            // C5 fills in the handle, which is later used to delete this entry directly.
            mBehaviors.Add(ref handle, behavior);
            id2handle.Add(behavior.Identity, handle);

            return true;
        }

        public bool TryRemove(IBehaviorProxyEx behavior)
        {
            Debug.Assert(behavior.Status == BehaviorStatus.Scheduled, "Removing from scheduler a behavior that doesn't belong here anyway");

            if (id2handle.ContainsKey(behavior.Identity) )
            {
                // Deletes by stored handle, so no search of the heap is needed.
                IBehaviorProxyEx removed = mBehaviors.Delete( id2handle[behavior.Identity] );
                Boolean ret = (removed != null);
                if (ret) 
                    ret &= id2handle.Remove(behavior.Identity);
                Debug.Assert(ret, "This shouldn't happen!");
                return ret;
            } else
            {
                Debug.Assert(false, "This shouldn't happen!");
                return false;
            }
        }
    }
}
