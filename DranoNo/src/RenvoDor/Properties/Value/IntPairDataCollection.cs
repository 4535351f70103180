/*
 * Holds a list of integer pairs with a units label for each axis. The copy constructor rebuilds
 * every pair from its First and Second and copies both labels. ToString writes a count heading,
 * then a units line, then one pair per line. Equals checks the count, each axis's units
 * independently, and then the pairs in order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// List of integer pairs with units for each axis; value of int matrices.
	/// </summary>
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class IntPairDataCollection : List<IntPair>
	{
		#region Constructors

		public IntPairDataCollection()
		{
		}

		public IntPairDataCollection(IntPairDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (IntPair pair in rhs)
				{
					// A null source gives an empty list with both unit labels null.
					Add(new IntPair(pair.First, pair.Second));
				}
				mUnitsX = rhs.mUnitsX;
				mUnitsY = rhs.mUnitsY;
			}
		}
		#endregion

		#region Properties

		public string UnitsX
		{
			get { return mUnitsX; }
			set { mUnitsX = value; }
		}

		public string UnitsY
		{
			get { return mUnitsY; }
			set { mUnitsY = value; }
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			buf.Append("IntPair[" + Count.ToString() + "]\r\n");
			// The units line is written only when both labels are set. With one label missing,
			// neither label appears.
			if (!string.IsNullOrEmpty(mUnitsX) && !string.IsNullOrEmpty(mUnitsY))
				buf.Append(mUnitsX + ", " + mUnitsY + "\r\n");
			foreach (IntPair pair in this)
			{
				buf.Append("(" + pair.First.ToString() + ", " + pair.Second.ToString() + ")\r\n");
			}
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Units take part only when both sides have them for that axis.
		/// </summary>
		public override bool Equals(object obj)
		{
			IntPairDataCollection key = obj as IntPairDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				// Each axis is checked on its own. X labels "m" and "m" with Y labels "s" and ""
				// compare only X.
				if (!string.IsNullOrEmpty(mUnitsX) && !string.IsNullOrEmpty(key.mUnitsX))
					res &= (string.Compare(mUnitsX, key.mUnitsX) == 0);
				if (!string.IsNullOrEmpty(mUnitsY) && !string.IsNullOrEmpty(key.mUnitsY))
					res &= (string.Compare(mUnitsY, key.mUnitsY) == 0);
				// The comparison stops at the first mismatch, and a count mismatch skips the loop
				// entirely.
				for (int i = 0; res && i < Count; i++)
				{
					res = (this[i].First == key[i].First) && (this[i].Second == key[i].Second);
				}
				return res;
			}
			// Objects of other types fall back to the base list equality.
			return base.Equals(obj);
		}
		#endregion

		#region Members

		string mUnitsX;
		string mUnitsY;
		#endregion
	}
}
