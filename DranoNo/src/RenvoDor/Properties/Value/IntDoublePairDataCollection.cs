/*
 * A list of (int, double) pairs with optional units for each side, displayed as a table of pairs
 * and compared element by element.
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
	public sealed class IntDoublePairDataCollection : List<IntDoublePair>
	{
		#region Constructors

		public IntDoublePairDataCollection()
		{
		}

		/// <summary>
		/// Adds a new IntDoublePair for each entry and copies both units strings; a null rhs gives
		/// an empty collection.
		/// </summary>
		public IntDoublePairDataCollection(IntDoublePairDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (IntDoublePair pair in rhs)
				{
					Add(new IntDoublePair(pair.First, pair.Second));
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

			buf.Append("IntDoublePair[" + Count.ToString() + "]\r\n");
			// The units line is written only when both units are non-empty.
			if (!string.IsNullOrEmpty(mUnitsX) && !string.IsNullOrEmpty(mUnitsY))
				buf.Append(mUnitsX + ", " + mUnitsY + "\r\n");
			foreach (IntDoublePair pair in this)
			{
				// For example, the pair (4, 0.5) prints as "(4, 0.5)". The double is formatted
				// with "0.0###" in the current culture, so 2 prints as "2.0".
				buf.Append("(" + pair.First.ToString() + ", " + pair.Second.ToString("0.0###", CultureInfo.CurrentCulture) + ")\r\n");
			}
			return buf.ToString();
		}

		public override bool Equals(object obj)
		{
			IntDoublePairDataCollection key = obj as IntDoublePairDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				// Each units string takes part only when both collections have it set.
				if (!string.IsNullOrEmpty(mUnitsX) && !string.IsNullOrEmpty(key.mUnitsX))
					res &= (string.Compare(mUnitsX, key.mUnitsX) == 0);
				if (!string.IsNullOrEmpty(mUnitsY) && !string.IsNullOrEmpty(key.mUnitsY))
					res &= (string.Compare(mUnitsY, key.mUnitsY) == 0);
				if (res)
				{
					for (int i = 0; i < Count; i++)
					{
						// Element equality is whatever IntDoublePair.Equals defines, checked in
						// order until the first mismatch.
						res &= (this[i].Equals(key[i]));
						if (!res)
							break;
					}
				}
				return res;
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Members

		string mUnitsX;
		string mUnitsY;
		#endregion
	}
}
