/*
 * A list of Guids that copies element by element and displays only its count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RenvoDor.Platform.Serialization;
using RenvoDor.Model;

namespace RenvoDor.Properties.Value
{
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public class ReferenceBrixDataCollection : List<Guid>
	{
		#region Constructors

		public ReferenceBrixDataCollection()
		{
		}

		public ReferenceBrixDataCollection(ReferenceBrixDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (Guid item in rhs)
				{
					// Rebuilding each Guid from its bytes gives the same value as copying it
					// directly. A null rhs gives an empty list.
					Add(new Guid(item.ToByteArray()));
				}
			}
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			return Label;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Properties

		/// <summary>
		/// For example, two ids give "Reference Brix[2]", which is also the collection's ToString.
		/// </summary>
		public string Label
		{
			get { return "Reference Brix[" + Count.ToString() + "]"; }
		}
		#endregion
	}
}
