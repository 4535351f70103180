/*
 * Status, ordering and enable or disable controls for a behavior.
 */
namespace DranoNo.Simulation
{
    public interface IBehaviorProxy
    {
        BehaviorStatus Status { get; }
        bool IsOrdered { get; }
        int Order { get; set; }
        void Disable();
        void Enable();
    }
}
