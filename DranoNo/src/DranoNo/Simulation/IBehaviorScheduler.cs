/*
 * Holds extended behavior proxies. TryAdd and TryRemove report success, Next returns a collection
 * of proxy groups, and NextScheduledTime and a long Count describe what it holds.
 */
using System.Collections.Generic;

namespace DranoNo.Simulation
{
    public interface IBehaviorScheduler
    {
        void Reset();

        long Count { get; }

        bool TryAdd(IBehaviorProxyEx behavior);

        bool TryRemove(IBehaviorProxyEx behavior);

        double NextScheduledTime { get; }
        /// <summary>
        /// next cohort of threadable behaviors
        /// </summary>
        /// <returns></returns>
        ICollection<ICollection<IBehaviorProxyEx>> Next();
    }
}
