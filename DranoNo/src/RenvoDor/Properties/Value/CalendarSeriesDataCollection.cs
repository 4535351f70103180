/*
 * Holds a calendar series as a list of date and number pairs, with a units label for the numbers.
 * The copy constructor builds each pair anew from the source's values. Equals compares the count,
 * then the units, then each pair in order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// List of (date, number) pairs with units for the numbers; value of calendar series.
	/// </summary>
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class CalendarSeriesDataCollection : List<DateDoublePair>
	{
		#region Constructors

		public CalendarSeriesDataCollection()
		{
		}

		public CalendarSeriesDataCollection(CalendarSeriesDataCollection rhs)
		{
			if (rhs != null)
			{
				// A null source leaves this list empty and the units null.
				foreach (DateDoublePair pair in rhs)
				{
					Add(new DateDoublePair(pair.First, pair.Second));
				}
				mUnitsY = rhs.mUnitsY;
			}
		}
		#endregion

		#region Properties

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

			buf.Append("CalendarSeries[" + Count.ToString() + "] " + mUnitsY + "\r\n");
			foreach (DateDoublePair pair in this)
			{
				// Dates use the current culture's short date form. Numbers keep one to four
				// decimals, so 3 prints as "3.0" and 2.12345 as "2.1235".
				buf.Append("(" + pair.First.ToShortDateString() + ", " + pair.Second.ToString("0.0###", CultureInfo.CurrentCulture) + ")\r\n");
			}
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Units take part only when both sides have them.
		/// </summary>
		public override bool Equals(object obj)
		{
			CalendarSeriesDataCollection key = obj as CalendarSeriesDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				// If either label is null or empty, the units are skipped; "kg" against "" still
				// compares the pairs. string.Compare here is case-sensitive.
				if (!string.IsNullOrEmpty(mUnitsY) && !string.IsNullOrEmpty(key.mUnitsY))
					res &= (string.Compare(mUnitsY, key.mUnitsY) == 0);
				// The loop ends at the first differing pair and never runs when the counts differ.
				for (int i = 0; res && i < Count; i++)
				{
					res = (this[i].First == key[i].First) && (this[i].Second == key[i].Second);
				}
				return res;
			}
			// Any object that is not this collection type falls back to the list's base equality.
			return base.Equals(obj);
		}
		#endregion

		#region Members

		string mUnitsY;
		#endregion
	}
}
