/*
 * A three-stage Delay: three stocks in series, each using one third of the delay time.
 */
namespace DranoNo.Simulation
{
	public class Delay3 : Delay
	{
		#region constructors
		public Delay3(double dt) : base(3,dt) 
		{
		}
		public Delay3(double initval, double delay, double dt) : base(3,initval, delay, dt) 
		{
		}
		#endregion constructors
	}
}
