/*
 * A one-stage Delay: a single stock that drains at stock divided by delay time.
 */
namespace DranoNo.Simulation
{
	public class Delay1 : Delay
	{
		#region constructors
		public Delay1(double dt) : base(1,dt) 
		{
		}
		public Delay1(double initval, double delay, double dt) : base(1,initval, delay, dt) 
		{
		}
		#endregion constructors
	}
}
