/*
 * A list of (x, y) double pairs shown as a table function, with separate optional units for each
 * axis. It copies deeply and compares content.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties.Value
{
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class DoublePairDataCollection : List<DoublePair>
	{
		#region Constructors

		public DoublePairDataCollection()
		{
		}

		/// <summary>
		/// Makes a new DoublePair for each entry, so changing the copy's pairs leaves rhs
		/// untouched.
		/// </summary>
		public DoublePairDataCollection(DoublePairDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (DoublePair pair in rhs)
				{
					Add(new DoublePair(pair.First, pair.Second));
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

			// The units line appears only when both axes have units.
			buf.Append("Table Function[" + Count.ToString() + "]\r\n");
			if (!string.IsNullOrEmpty(UnitsX) && !string.IsNullOrEmpty(UnitsY))
				buf.Append(UnitsX + ", " + UnitsY + "\r\n");
			foreach (DoublePair pair in this)
			{
				// For example, the pair (1, 2.5) prints as "(1.0, 2.5)" in the current culture.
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
			DoublePairDataCollection key = obj as DoublePairDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				// Each axis's units are checked only when both collections set them, so missing
				// units match anything.
				if (!string.IsNullOrEmpty(mUnitsX) && !string.IsNullOrEmpty(key.mUnitsX))
					res &= (string.Compare(mUnitsX, key.mUnitsX) == 0);
				if (!string.IsNullOrEmpty(mUnitsY) && !string.IsNullOrEmpty(key.mUnitsY))
					res &= (string.Compare(mUnitsY, key.mUnitsY) == 0);
				if (res)
				{
					for (int i = 0; i < Count; i++)
					{
						// Both coordinates must match with double ==, so a NaN coordinate never
						// matches.
						res &= (this[i].First == key[i].First);
						res &= (this[i].Second == key[i].Second);
						if (!res)
							break;
					}
				}
				return res;
			}
			return base.Equals(obj);
		}
		#endregion

		#region Members

		string mUnitsX;
		string mUnitsY;
		#endregion
	}
}
