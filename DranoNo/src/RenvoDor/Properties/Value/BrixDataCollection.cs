/*
 * Holds IBrix items in a list, with a copy constructor that clones each item and short text forms
 * for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using RenvoDor.Platform.Serialization;
using RenvoDor.Model;

namespace RenvoDor.Properties.Value
{
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public class BrixDataCollection : List<IBrix>
	{
		public BrixDataCollection()
		{
		}

		/// <summary>
		/// Deep copy. A null rhs gives an empty list, and any item whose Clone result is not an
		/// IBrix is left out.
		/// </summary>
		public BrixDataCollection(BrixDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (IBrix brix in rhs)
				{
					IBrix clonedBrix = brix.Clone() as IBrix;
					if (clonedBrix != null)
						Add(clonedBrix);
				}
			}
		}

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			buf.Append("Brix[" + Count.ToString() + "]");
			foreach (IBrix brix in this)
			{
				buf.Append("\r\n" + brix.Name);
			}

			return buf.ToString();
		}

		/// <summary>
		/// One item shows that item's own text. Any other count shows the count, for example
		/// "Brix[3]", or "Brix[0]" when empty.
		/// </summary>
		public string Label
		{
			get
			{
				if (Count == 1)
				{
					return this[0].ToString();
				}
				return "Brix[" + Count.ToString() + "]";
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
