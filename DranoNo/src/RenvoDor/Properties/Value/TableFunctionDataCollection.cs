using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// Table function: (x, y) points in ascending x order, read as a step table or as a smooth
	/// (linearly interpolated) table.
	/// </summary>
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class TableFunctionDataCollection : List<DoublePair>
	{
		#region Constructors

		public TableFunctionDataCollection()
		{
		}

		public TableFunctionDataCollection(bool stepMode)
		{
			mStepMode = stepMode;
		}

		/// <summary>
		/// Copies each point into a new object so that edits to the copy do not reach the source.
		/// </summary>
		public TableFunctionDataCollection(TableFunctionDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (DoublePair pair in rhs)
				{
					Add(new DoublePair(pair.First, pair.Second));
				}
				mStepMode = rhs.mStepMode;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// True for a step table (each y holds until the next x), false for a smooth table.
		/// </summary>
		public bool StepMode
		{
			get { return mStepMode; }
			set { mStepMode = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Looks up y for x: below the first or above the last point the end value is returned; in
		/// between, a step table gives the y of the last point at or before x and a smooth table
		/// interpolates linearly. An empty table throws ArgumentOutOfRangeException.
		/// </summary>
		public double Value(double x)
		{
			if (x <= this[0].First)
				return this[0].Second;
			for (int i = 1; i < Count; i++)
			{
				if (x < this[i].First)
				{
					DoublePair lo = this[i - 1];
					if (mStepMode)
						return lo.Second;
					return lo.Second + (this[i].Second - lo.Second) * (x - lo.First) / (this[i].First - lo.First);
				}
			}
			return this[Count - 1].Second;
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			buf.Append("Table Function[" + Count.ToString() + "]\r\n");
			foreach (DoublePair pair in this)
			{
				buf.Append("(" + pair.First.ToString("0.0###", CultureInfo.CurrentCulture) + ", " + pair.Second.ToString("0.0###", CultureInfo.CurrentCulture) + ")\r\n");
			}
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			TableFunctionDataCollection key = obj as TableFunctionDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count) && (mStepMode == key.mStepMode);
				for (int i = 0; res && i < Count; i++)
				{
					res = (this[i].First == key[i].First) && (this[i].Second == key[i].Second);
				}
				return res;
			}
			return base.Equals(obj);
		}
		#endregion

		#region Members

		bool mStepMode;
		#endregion
	}
}
