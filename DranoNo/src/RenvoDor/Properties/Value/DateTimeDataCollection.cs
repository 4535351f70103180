/*
 * A list of DateTime values with a Format setting that decides both the header label and how each
 * entry is printed. Equality compares the entries in order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties.Value
{
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class DateTimeDataCollection : List<DateTime>
	{
		#region Constructors

		/// <summary>
		/// A collection built without arguments shows full date and time.
		/// </summary>
		public DateTimeDataCollection()
		{
			mFormat = DateTimeFormat.DateTime;
		}

		public DateTimeDataCollection(DateTimeFormat format)
		{
			mFormat = format;
		}

		/// <summary>
		/// The copy takes the elements and the source's Format.
		/// </summary>
		public DateTimeDataCollection(DateTimeDataCollection rhs)
		{
			// Copies the entries and Format. With a null rhs, the list is empty and Format keeps
			// the field's default value.
			if (rhs != null)
			{
				this.AddRange(rhs);
				mFormat = rhs.mFormat;
			}
		}
		#endregion

		#region Properties

		public DateTimeFormat Format
		{
			get { return mFormat; }
			set { mFormat = value; }
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			// Any format other than Date or Time is labelled "DateTime". For example, Date with
			// two entries gives a header of "Date[2]" and then each entry's short date on its own
			// line.
			string strFormat = "DateTime";
			switch (mFormat)
			{
				case DateTimeFormat.Date:
					strFormat = "Date";
					break;
				case DateTimeFormat.Time:
					strFormat = "Time";
					break;
			}
			buf.Append(strFormat + "[" + Count.ToString() + "]");
			buf.Append("\r\n");
			foreach (DateTime item in this)
			{
				// A format outside these three cases prints nothing for the entry but still adds
				// its line break.
				switch (mFormat)
				{
					case DateTimeFormat.Date:
						buf.Append(item.ToShortDateString());
						break;
					case DateTimeFormat.Time:
						buf.Append(item.ToShortTimeString());
						break;
					case DateTimeFormat.DateTime:
						buf.Append(item.ToString());
						break;
				}
				buf.Append("\r\n");
			}
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// The count and each element must match in order; Format is not compared. Any other
			// object falls back to List reference equality.
			DateTimeDataCollection key = obj as DateTimeDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				if (res)
				{
					for (int i = 0; i < Count; i++)
					{
						res &= (this[i] == key[i]);
						if (!res)
							break;
					}
				}
				return res;
			}
			else
				return base.Equals(obj);
		}
		#endregion

		#region Members

		DateTimeFormat mFormat;
		#endregion
	}
}
