namespace DranoNo.Simulation
{
    /// <summary>
    /// Enumerates behavior status
    /// </summary>
    public enum BehaviorStatus { Orphan, Disabled, Ready, Running, Scheduled, Enabled };
}
