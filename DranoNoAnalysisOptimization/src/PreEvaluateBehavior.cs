using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
  //
  // Invokes before the first execution of "Run" the first "Run" executes.
  // Pre-evaluation is repeated for each "Run" as needed before the Run function, but
  // after any initialization, is complete.
  //
  public class PreEvaluateBehavior : Behavior
  {
    public PreEvaluateBehavior(int order) : base (order)
    {
      numExecutions = 0;
    }

    public override double NextScheduledTime(double currentTime)
    {
      // The first request schedules at time 0, later ones one generation apart.
      double retTime = currentTime + 1;

      if (numExecutions == 0)
        retTime = 0;

      numExecutions++;

      return retTime;
    }

    public override void Perform(double currentTime)
    {
      Solver solver = (Solver)Agent;
      solver.PreEvaluate();
    }

    int numExecutions;
  }
}
