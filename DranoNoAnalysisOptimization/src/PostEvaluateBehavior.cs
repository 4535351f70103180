using DranoNo;
using DranoNo.Analysis.Optimization;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
	/// <summary>
	/// Schedules the owning solver's post-evaluation step once per time step, at time zero on the
	/// first run so it comes as early as possible.
	/// </summary>
	public class PostEvaluateBehavior : Behavior
	{
	    private int numExecutions;
	    
	    public PostEvaluateBehavior (int order) : 
			base(order)
	    {
	        this.numExecutions = 0;
	    }
	
	    public override double NextScheduledTime (double currentTime)
	    {
	        double nextTime = currentTime + 1.0; // time doesn't really matter
	        // Only the first call returns 0.0; later calls step one unit past the current time,
	        // since only the ordering matters.
	        if (this.numExecutions == 0)
	            nextTime = 0.0; // want this to happen as early in the timestep as possible
	        this.numExecutions++;
	        return nextTime;
	    }
	
	    public override void Perform (double currentTime)
	    {
	        // The agent must be a Solver, otherwise this cast throws.
	        Solver solver = (Solver)Agent;
	        solver.PostEvaluate ();
	    }
	}
}
