using DranoNo;
using DranoNo.Analysis.Optimization;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
	/// <summary>
	/// Schedules the owning solver's new-solution step, firing at time zero on the first run and
	/// one unit later thereafter.
	/// </summary>
	public class MakeNewSolutionsBehavior : Behavior
	{
	    private int numExecutions;
	    
	    public MakeNewSolutionsBehavior (int order) : 
			base(order)
	    {
	        this.numExecutions = 0;
	    }
	
	    public override double NextScheduledTime (double currentTime)
	    {
	        double nextTime = currentTime + 1.0; // time doesn't really matter
	        // The first call returns 0.0 so solutions exist early; afterwards the offset of 1.0
	        // only keeps the behavior recurring.
	        if (this.numExecutions == 0)
	            nextTime = 0.0; // want this to happen as early in the timestep as possible
	        this.numExecutions++;
	        return nextTime;
	    }
	
	    public override void Perform (double currentTime)
	    {
	        // The agent must be a Solver, otherwise this cast throws.
	        Solver solver = (Solver)Agent;
	        solver.MakeNewSolutions ();
	    }
	}
}
