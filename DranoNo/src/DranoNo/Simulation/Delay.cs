/*
 * Models an nth-order delay as a chain of n stocks. Each stock drains at stock divided by
 * (duration / n) per unit time. Each indexer call advances the chain one Euler step of _dt and
 * returns the last stage's outflow. Init, or the four-argument constructor, sets the starting
 * values and Reset restores them.
 */
using System;

namespace DranoNo.Simulation
{
	public class Delay
	{
		// stock initial value
		private double _initVal;
		// delay initial value
		private double _initDelay;


		// flow values
		private double _inflow;

		// delay value
		private double _delayDuration;

		// the array for the delay
		private double[] _stock;
		private double[] _delay;

		// time step
		private double _dt;

       public Delay(int size, double  initval, double delay, double dt)
		{
            _stock = new double[size];
            _delay = new double[size];
			_dt = dt;
			Init(initval, delay);
		}
		
		/// <summary>
		/// Leaves the initial value and delay at zero until Init is called.
		/// </summary>
		public Delay(int size, double dt)
		{
			this._stock = new double[size];
			this._delay = new double[size];

			_dt = dt;
		}

		public void Init(double initval, double delay)
		{

			_initDelay = delay;
			_delayDuration = delay;
			_initVal = initval;

			_inflow = _initVal;
			Reset();
		}

		public void Reset() 
		{
			_inflow = _initVal;
			_delayDuration = _initDelay;

            if (_stock == null || _delay == null)
                throw new System.IndexOutOfRangeException("Delay not sized");

			int n = _stock.Length;

			for(int i = 0; i < n; i++)
				_stock[i] = _initVal*_delayDuration/n;

			for(int i = 0; i < n; i++)
				_delay[i] = _stock[i]/(_delayDuration/n);

		}

		public double this[double input]
		{
			get
			{
               int n = _stock.Length;

				// Uses the inflow stored on the previous call before storing the new input, so an
				// input first reaches the chain one step later.
				_stock[0] += (_inflow - _delay[0] /* out flow */) * _dt ;
				_inflow = input;

				// Uses the outflows from the previous step, because they are recomputed only after
				// all stocks change.
				for(int i = 1; i < n; i++)
					_stock[i] += (/* in flow from last step */_delay[i-1] - /* out flow */ _delay[i]) * _dt;

				for(int i = 0; i < n; i++)
					_delay[i] = _stock[i]/(_delayDuration/n);
                   
				// the value of delaay
				return _delay[n - 1];

			}
		}
        public double Value
        {
            get
            {
                // Reads the current output without advancing the chain.
                return _delay[this._stock.Length - 1];
            }
        }

        public double this[double input, double delay]
        {
            get
            {
                // The new duration stays in effect for later steps until Reset restores the
                // initial delay.
                _delayDuration = delay;
                return this[input];
            }

        }
	}

}
