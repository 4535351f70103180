/*
 * A behavior linked to a settable IAgent and performed at a given time. It carries threading
 * constraints, a proxy, a status and ordering, enable and disable switches, and a next scheduled
 * time computed from the current time.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DranoNo.Simulation
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IBehavior: IRenvoDor
    {
        IAgent Agent { get; set; }
        void Perform(double currentTime);
        void AddThreadingConstraint(int constraint);
        void NewThreadingConstraint(IBehavior other);
        void NewThreadingConstraint(System.Collections.Generic.ICollection<IBehavior> other);
        System.Collections.Generic.ICollection<int> ThreadingConstraints { get;}
        IBehaviorProxy Proxy { get; set; }
        BehaviorStatus Status { get; }
        bool IsOrdered { get; }
        int Order { get; set; }
        void Disable();
        void Enable();
        double NextScheduledTime(double currentTime);
    }
}
