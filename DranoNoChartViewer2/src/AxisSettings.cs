/*
 * Holds one axis's scaling choices: automatic or fixed bounds, the upper and lower bound, a scale
 * kind stored as an int, which side the axis sits on and a user label, and can be copied so the
 * copy is edited on its own.
 */
using System;

namespace DranoNo.ChartViewer2
{
    [Serializable]
	class AxisSettings
	{
        internal AxisSettings()
		{
            AutoScale = true;
            Scale = 0;
		}

        /// <summary>
        /// Copies every property of rh. This constructor does not chain to the parameterless one,
        /// so a null rh leaves AutoScale false and Scale 0.
        /// </summary>
        internal AxisSettings(AxisSettings rh)
        {
            if (rh != null)
            {
                Axis = rh.Axis;
                AutoScale = rh.AutoScale;
                Max = rh.Max;
                Min = rh.Min;
                Scale = rh.Scale;
                RightHand = rh.RightHand;
                UserLabel = rh.UserLabel;
            }
        }

        public override string ToString()
        {
            return Axis;
        }

        internal string Axis { get; set; }

        internal bool AutoScale { get; set; }

        internal double Max { get; set; }
        
        internal double Min { get; set; }

        internal int Scale { get; set; }

        internal bool RightHand { get; set; }

        internal string UserLabel { get; set; }
	}
}
