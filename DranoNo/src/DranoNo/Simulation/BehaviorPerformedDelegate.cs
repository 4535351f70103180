namespace DranoNo.Simulation
{
    /// <summary>
    /// Provides the definition for the behavior performed event handler
    /// </summary>
    public delegate void BehaviorPerformedDelegate(double time, IRenvoDor owner, IBehaviorProxy behavior);
}
