/*
 * Holds a position and a distance unit together in one Pair, with value equality and display text.
 * A position without units uses DistanceUnits.None, which ToString leaves out.
 */
using System;

namespace RenvoDor.Properties.Value
{
	[Serializable]
	public sealed class Coordinate 
	{
		#region Constructors

		public Coordinate()
		{
			mCoord = new Pair<double, DistanceUnits>(0f, DistanceUnits.None);
		}

		public Coordinate(double position)
		{
			mCoord = new Pair<double, DistanceUnits>(position, DistanceUnits.None);
		}

		public Coordinate(double position, DistanceUnits units)
		{
			mCoord = new Pair<double, DistanceUnits>(position, units);
		}

		public Coordinate(Coordinate rhs)
		{
			// With a null rhs, mCoord is never assigned.
			if (rhs != null)
			{
				mCoord = new Pair<double, DistanceUnits>(rhs.mCoord.First, rhs.mCoord.Second);
			}
		}
		#endregion

		#region Object Overrides

		/// <summary>
		/// For example, 2.5 with DistanceUnits.None gives "2.5", and with any other unit gives
		/// "2.5" followed by a space and the unit's name.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(mCoord.First);
			if (mCoord.Second != DistanceUnits.None)
				buf.Append(" " + mCoord.Second.ToString());
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			// Since -0.0 == 0 is true, negative zero becomes +0.0, so 0.0 and -0.0 (which Equals
			// treats as equal) hash alike.
			double position = mCoord.First == 0 ? 0.0 : mCoord.First;
			return position.GetHashCode() ^ mCoord.Second.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			Coordinate key = obj as Coordinate;
			// Double == is used, so a NaN position never equals another coordinate, not even
			// itself.
			if (key != null)
				return mCoord.First == key.mCoord.First && mCoord.Second == key.mCoord.Second;
			else
				return false;
		}
		#endregion

		#region Properties

		public double Position
		{
			get { return mCoord.First; }
			set { mCoord.First = value; }
		}

		public DistanceUnits Units
		{
			get { return mCoord.Second; }
			set { mCoord.Second = value; }
		}
		#endregion

		#region Members

		Pair<double, DistanceUnits> mCoord;
		#endregion
	}
}
