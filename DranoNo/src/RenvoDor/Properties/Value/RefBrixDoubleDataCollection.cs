/*
 * Maps brix ids to double values as a list of GuidDoublePair entries. The helpers look entries up
 * by IBrix.Id to add, update or remove them. ToString shows either a total of the values or a
 * count of the entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenvoDor.Platform.Serialization;
using RenvoDor.Model;

namespace RenvoDor.Properties.Value
{
	[Serializable]
	public sealed class RefBrixDoubleDataCollection : List<GuidDoublePair>
	{
		#region Constructors

		public RefBrixDoubleDataCollection()
		{
		}

		/// <summary>
		/// Makes new pairs and copies Units, but CheckSum is not copied and stays false in the new
		/// collection.
		/// </summary>
		public RefBrixDoubleDataCollection(RefBrixDoubleDataCollection rhs)
		{
			if (rhs != null)
			{
				foreach (GuidDoublePair pair in rhs)
				{
					Add(new GuidDoublePair(pair.First, pair.Second));
				}
				mUnits = rhs.mUnits;
			}
		}
        #endregion

        #region Properties

        public string Units
        {
            get { return mUnits; }
            set { mUnits = value; }
        }

        public bool CheckSum
        {
            get { return mCheckSum; }
            set { mCheckSum = value; }
        }
        #endregion

        #region Object Overrides

        public override string ToString()
		{
			StringBuilder buf = new StringBuilder();
			// For example, entries 0.25 and 0.75 with CheckSum set give "Total: 1", since Append
			// formats the sum in the current culture.
			if (mCheckSum)
			{
				buf.Append("Total: ");
				double sum = 0.0;
				foreach (GuidDoublePair item in this)
					sum += item.Second;
				buf.Append(sum);
			}
			else
			{
				// The text keeps a trailing space, for example "References[2] ".
				buf.Append("References[" + Count.ToString() + "] ");
			}
			return buf.ToString();
		}

		public override bool Equals(object obj)
		{
			RefBrixDoubleDataCollection key = obj as RefBrixDoubleDataCollection;
			if (key != null)
			{
				bool res = (Count == key.Count);
				// Units are compared only when both sides set them.
				if (!string.IsNullOrEmpty(mUnits) && !string.IsNullOrEmpty(key.Units))
					res &= (string.Compare(mUnits, key.Units) == 0);
				if (res)
				{
					for (int i = 0; i < Count; i++)
					{
						// Entries are compared in order with GuidDoublePair.Equals.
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

		#region Data Collection

		/// <summary>
		/// Find returns null when no entry's first value matches brix.Id.
		/// </summary>
		public bool EntryExists(IBrix brix)
		{
			return (Find(delegate(GuidDoublePair p) { return p.First == brix.Id; }) != null);
		}

		/// <summary>
		/// Updates the first entry with this id, or adds one if none exists, so adding through this
		/// method never creates a second entry for the same id.
		/// </summary>
		public void AddEntry(IBrix brix, double value)
		{
			GuidDoublePair pair = Find(delegate(GuidDoublePair p)
			{
				return p.First == brix.Id;
			}
			);
			if (pair != null)
				pair.Second = value;
			else
				Add(new GuidDoublePair(brix.Id, value));
		}

		/// <summary>
		/// Removes only the first entry with this id; with no match, it does nothing.
		/// </summary>
		public void RemoveEntry(IBrix brix)
		{
			GuidDoublePair pair = Find(delegate(GuidDoublePair p)
			{
				return p.First == brix.Id;
			}
			);
			if (pair != null)
				Remove(pair);
		}

		/// <summary>
		/// An out-of-range index is ignored without error.
		/// </summary>
		public void SetValue(int ndx, double value)
		{
			if (ndx >= 0 && ndx < Count)
				this[ndx].Second = value;
		}
		#endregion

		#region Members

		string mUnits;
		bool mCheckSum;
		#endregion
	};
}
