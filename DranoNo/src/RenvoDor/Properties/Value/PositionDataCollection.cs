using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// List of positions, with the space that positions in Space format lie in.
	/// </summary>
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public sealed class PositionDataCollection : List<Position>
	{
		#region Properties

		/// <summary>
		/// The host's space, set when the value is read from its owner.
		/// </summary>
		public Space Space
		{
			get { return mSpace; }
			set { mSpace = value; }
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();

			buf.Append("Position[" + Count.ToString() + "]\r\n");
			foreach (Position pos in this)
			{
				buf.Append(pos + "\r\n");
			}
			return buf.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Equal when both hold equal positions in the same order; the space is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			PositionDataCollection key = obj as PositionDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				for (int i = 0; res && i < Count; i++)
				{
					res = Equals(this[i], key[i]);
				}
				return res;
			}
			return base.Equals(obj);
		}
		#endregion

		#region Members

		Space mSpace;
		#endregion
	}
}
