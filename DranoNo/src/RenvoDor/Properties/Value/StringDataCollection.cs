using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// List of strings; value of string, enum and file vectors.
	/// </summary>
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class StringDataCollection : List<string>
	{
		#region Constructors

		public StringDataCollection()
		{
		}

		public StringDataCollection(StringDataCollection rhs)
		{
			if (rhs != null)
				this.AddRange(rhs);
		}
		#endregion

		#region Object Overrides

		/// <summary>
		/// A heading with the count, then one string per line.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			buf.Append("String[" + Count.ToString() + "]\r\n");
			foreach (string item in this)
			{
				buf.Append(item + "\r\n");
			}
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Equal when both hold the same strings in the same order.
		/// </summary>
		public override bool Equals(object obj)
		{
			StringDataCollection key = obj as StringDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				for (int i = 0; res && i < Count; i++)
				{
					res = (string.CompareOrdinal(this[i], key[i]) == 0);
				}
				return res;
			}
			return base.Equals(obj);
		}
		#endregion
	}
}
