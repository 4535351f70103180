/*
 * Behaviors that always ask to run at their world's start time, whatever time is passed in, and at
 * 0.0 when the parent, its world or the start time is missing.
 */
using RenvoDor.Platform;

namespace DranoNo.Simulation
{
  public abstract class StartTimeBehavior : Behavior
  {
    public StartTimeBehavior()
    {
    }

    public StartTimeBehavior(int initialOrder) : base(initialOrder)
    {
    }

    /// <summary>
    /// With a start time of 5, the first check schedules it; once PreviousTime becomes 5, the
    /// Universe's 5 &lt; 5 test fails and disables it.
    /// </summary>
    public override double NextScheduledTime(double currentTime)
    {
      if (Parent != null && Parent.World != null && Parent.World.StartTime != null)
        return Parent.World.StartTime.Value;
      else
        return 0.0;
    }
  }

  public sealed class StartTimeDelegateBehavior : DelegateBehavior
  {
    public StartTimeDelegateBehavior(DelegateBehavior.PerformDelegate perform) : base(perform)
    {
    }

    public StartTimeDelegateBehavior(DelegateBehavior.PerformDelegate perform, int order) : base(perform, order)
    {
    }

    public override double NextScheduledTime(double currentTime)
    {
      if (Parent != null && Parent.World != null && Parent.World.StartTime != null)
        return Parent.World.StartTime.Value; 
      else
        return 0.0;
    }
  }
}
