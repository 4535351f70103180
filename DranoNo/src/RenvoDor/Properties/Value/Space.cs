using System;
using RenvoDor.Platform;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// The space of a model: coordinate system, axis count and the bounds of each axis. For LLA
	/// the X bounds are latitudes and the Y bounds longitudes, in degrees.
	/// </summary>
	[Serializable]
	public sealed class Space
	{
		#region Constructors

		/// <summary>
		/// A space whose bounds are all 0 without units.
		/// </summary>
		public Space(SpaceCoordinates system, SpaceAxes axes)
		{
			mSystem = system;
			mAxes = axes;
			mLowerX = new Coordinate();
			mUpperX = new Coordinate();
			mLowerY = new Coordinate();
			mUpperY = new Coordinate();
			mLowerZ = new Coordinate();
			mUpperZ = new Coordinate();
		}

		/// <summary>
		/// Deep copy.
		/// </summary>
		public Space(Space rhs)
		{
			if (rhs != null)
			{
				mSystem = rhs.mSystem;
				mAxes = rhs.mAxes;
				mLowerX = new Coordinate(rhs.mLowerX);
				mUpperX = new Coordinate(rhs.mUpperX);
				mLowerY = new Coordinate(rhs.mLowerY);
				mUpperY = new Coordinate(rhs.mUpperY);
				mLowerZ = new Coordinate(rhs.mLowerZ);
				mUpperZ = new Coordinate(rhs.mUpperZ);
			}
		}

		/// <summary>
		/// Builds the space from its XML form; each axis has one units name for both bounds, and
		/// the z bounds stay 0 when the XML has none.
		/// </summary>
		public Space(Ser::SpaceValue xml)
			: this((SpaceCoordinates)Enum.Parse(typeof(SpaceCoordinates), xml.system.ToString(), true),
				(SpaceAxes)Enum.Parse(typeof(SpaceAxes), xml.axes.ToString(), true))
		{
			DistanceUnits units = GetUnits(xml.xunits);
			mLowerX = new Coordinate(xml.xmin, units);
			mUpperX = new Coordinate(xml.xmax, units);
			units = GetUnits(xml.yunits);
			mLowerY = new Coordinate(xml.ymin, units);
			mUpperY = new Coordinate(xml.ymax, units);
			units = GetUnits(xml.zunits);
			if (xml.zminSpecified)
				mLowerZ = new Coordinate(xml.zmin, units);
			if (xml.zmaxSpecified)
				mUpperZ = new Coordinate(xml.zmax, units);
		}

		private static DistanceUnits GetUnits(string units)
		{
			return string.IsNullOrEmpty(units) ? DistanceUnits.None : (DistanceUnits)Enum.Parse(typeof(DistanceUnits), units, true);
		}
		#endregion

		#region Properties

		public SpaceCoordinates CoordinateSystem
		{
			get { return mSystem; }
			set { mSystem = value; }
		}

		public SpaceAxes Axes
		{
			get { return mAxes; }
			set { mAxes = value; }
		}

		public Coordinate LowerBoundX
		{
			get { return mLowerX; }
			set { mLowerX = value; }
		}

		public Coordinate UpperBoundX
		{
			get { return mUpperX; }
			set { mUpperX = value; }
		}

		public Coordinate LowerBoundY
		{
			get { return mLowerY; }
			set { mLowerY = value; }
		}

		public Coordinate UpperBoundY
		{
			get { return mUpperY; }
			set { mUpperY = value; }
		}

		public Coordinate LowerBoundZ
		{
			get { return mLowerZ; }
			set { mLowerZ = value; }
		}

		public Coordinate UpperBoundZ
		{
			get { return mUpperZ; }
			set { mUpperZ = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// True when each coordinate lies within the bounds of its axis, compared in meters; a
		/// three-axis space also needs a z coordinate.
		/// </summary>
		public bool IsValidPosition(Position pos)
		{
			bool valid = pos != null && IsWithin(pos.CoordX, mLowerX, mUpperX) && IsWithin(pos.CoordY, mLowerY, mUpperY);
			if (valid && mAxes == SpaceAxes.Three)
				valid = pos.CoordZ != null && IsWithin(pos.CoordZ, mLowerZ, mUpperZ);
			return valid;
		}

		private static bool IsWithin(Coordinate c, Coordinate lower, Coordinate upper)
		{
			double check = UnitConverter.GetDistance(c.Position, c.Units, DistanceUnits.Meters);
			return check >= UnitConverter.GetDistance(lower.Position, lower.Units, DistanceUnits.Meters)
				&& check <= UnitConverter.GetDistance(upper.Position, upper.Units, DistanceUnits.Meters);
		}

		/// <summary>
		/// A position in Space format at the middle of each axis, in the units of its upper bound;
		/// z only for three axes.
		/// </summary>
		public Position GetDefaultPosition()
		{
			Coordinate z = (mAxes == SpaceAxes.Three) ? Middle(mLowerZ, mUpperZ) : null;
			Position pos = new Position(Middle(mLowerX, mUpperX), Middle(mLowerY, mUpperY), z, PositionFormat.Space);
			pos.Space = this;
			return pos;
		}

		private static Coordinate Middle(Coordinate lower, Coordinate upper)
		{
			Coordinate low = UnitConverter.GetCoordinate(lower, upper.Units);
			return new Coordinate(low.Position / 2 + upper.Position / 2, upper.Units);
		}
		#endregion

		#region Object Overrides

		/// <summary>
		/// System, axes and the bounds of each axis, for example "Cartesian Three (-1 Meters..1 Meters, ...)".
		/// </summary>
		public override string ToString()
		{
			string text = mSystem + " " + mAxes + " (" + mLowerX + ".." + mUpperX + ", " + mLowerY + ".." + mUpperY;
			if (mAxes == SpaceAxes.Three)
				text += ", " + mLowerZ + ".." + mUpperZ;
			return text + ")";
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			Space key = obj as Space;
			if (key != null)
				return mSystem == key.mSystem && mAxes == key.mAxes && Equals(mLowerX, key.mLowerX) && Equals(mUpperX, key.mUpperX)
					&& Equals(mLowerY, key.mLowerY) && Equals(mUpperY, key.mUpperY) && Equals(mLowerZ, key.mLowerZ) && Equals(mUpperZ, key.mUpperZ);
			return false;
		}
		#endregion

		#region Members

		SpaceCoordinates mSystem;
		SpaceAxes mAxes;
		Coordinate mLowerX;
		Coordinate mUpperX;
		Coordinate mLowerY;
		Coordinate mUpperY;
		Coordinate mLowerZ;
		Coordinate mUpperZ;
		#endregion
	}
}
