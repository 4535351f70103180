/*
 * A list of Guids whose text shows only the count; equality compares the Guids in order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenvoDor.Properties.Value
{
	[Serializable]
	public sealed class GuidDataCollection : List<Guid>
	{
		#region Constructors

		public GuidDataCollection()
		{
		}

		/// <summary>
		/// The List&lt;Guid&gt; copy constructor throws ArgumentNullException when rhs is null.
		/// </summary>
		public GuidDataCollection(GuidDataCollection rhs) :
		base(rhs)
		{
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			// For example, three ids give "ReferenceBrix[3]" followed by "\r\n", with no ids
			// listed.
			buf.Append("ReferenceBrix[" + Count.ToString() + "]\r\n");

			return buf.ToString();
		}

		public override bool Equals(object obj)
		{
			GuidDataCollection key = obj as GuidDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				if (res)
				{
					for (int i = 0; i < Count; i++)
					{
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
	}
}
