/*
 * Scheduled behavior that fires one time unit after each current time and makes its agent, a
 * multi-population solver, migrate.
 */
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
  public class MigrateBehavior : Behavior
  {
    public MigrateBehavior(int order) : base (order)
    {
    }

    public override double NextScheduledTime(double currentTime)
    {
      return currentTime + 1;
    }

    public override void Perform(double currentTime)
    {
      // The direct cast throws InvalidCastException for any other agent type.
      MultiPopulationSolver solver = (MultiPopulationSolver)Agent;
      solver.Migrate();
    }
  }
}
