using System;
using System.Text;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// A position given by an x, a y and an optional z coordinate in a format; a position in
	/// Space format lies in the space of its host.
	/// </summary>
	[Serializable]
	public sealed class Position
	{
		#region Constructors

		/// <summary>
		/// A two-axis position at 0, 0 without units.
		/// </summary>
		public Position()
		{
			mCoordX = new Coordinate();
			mCoordY = new Coordinate();
		}

		/// <summary>
		/// Deep copy; the space is shared with the source.
		/// </summary>
		public Position(Position rhs)
		{
			if (rhs != null)
			{
				mCoordX = new Coordinate(rhs.mCoordX);
				mCoordY = new Coordinate(rhs.mCoordY);
				if (rhs.mCoordZ != null)
					mCoordZ = new Coordinate(rhs.mCoordZ);
				mFormat = rhs.mFormat;
				mSpace = rhs.mSpace;
			}
		}

		public Position(double x, DistanceUnits unitsX, double y, DistanceUnits unitsY, double z, DistanceUnits unitsZ, PositionFormat format)
		{
			mCoordX = new Coordinate(x, unitsX);
			mCoordY = new Coordinate(y, unitsY);
			mCoordZ = new Coordinate(z, unitsZ);
			mFormat = format;
		}

		/// <summary>
		/// Takes the coordinates as given; z may be null.
		/// </summary>
		public Position(Coordinate x, Coordinate y, Coordinate z, PositionFormat format)
		{
			mCoordX = x;
			mCoordY = y;
			mCoordZ = z;
			mFormat = format;
		}

		/// <summary>
		/// Builds the position from its XML form; units and format are matched by name, and z is
		/// set only when the XML has one.
		/// </summary>
		public Position(Ser::PositionValue xml)
		{
			mCoordX = new Coordinate(xml.xpos, GetUnits(xml.xunits));
			mCoordY = new Coordinate(xml.ypos, GetUnits(xml.yunits));
			if (xml.zposSpecified)
				mCoordZ = new Coordinate(xml.zpos, GetUnits(xml.zunits));
			mFormat = (PositionFormat)Enum.Parse(typeof(PositionFormat), xml.format.ToString(), true);
		}

		private static DistanceUnits GetUnits(string units)
		{
			return string.IsNullOrEmpty(units) ? DistanceUnits.None : (DistanceUnits)Enum.Parse(typeof(DistanceUnits), units, true);
		}
		#endregion

		#region Properties

		public Coordinate CoordX
		{
			get { return mCoordX; }
		}

		public Coordinate CoordY
		{
			get { return mCoordY; }
		}

		/// <summary>
		/// Null for a two-axis position.
		/// </summary>
		public Coordinate CoordZ
		{
			get { return mCoordZ; }
			set { mCoordZ = value; }
		}

		public PositionFormat Format
		{
			get { return mFormat; }
		}

		/// <summary>
		/// The space a position in Space format lies in.
		/// </summary>
		public Space Space
		{
			get { return mSpace; }
			set { mSpace = value; }
		}
		#endregion

		#region Object Overrides

		/// <summary>
		/// The coordinates in brackets, for example "(1 Meters, 2 Meters)".
		/// </summary>
		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();
			buf.Append("(" + mCoordX + ", " + mCoordY);
			if (mCoordZ != null)
				buf.Append(", " + mCoordZ);
			buf.Append(")");
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Format and coordinates must match; the space is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			Position key = obj as Position;
			if (key != null)
				return mFormat == key.mFormat && Equals(mCoordX, key.mCoordX) && Equals(mCoordY, key.mCoordY) && Equals(mCoordZ, key.mCoordZ);
			return false;
		}
		#endregion

		#region Members

		Coordinate mCoordX;
		Coordinate mCoordY;
		Coordinate mCoordZ;
		PositionFormat mFormat;
		Space mSpace;
		#endregion
	}
}
