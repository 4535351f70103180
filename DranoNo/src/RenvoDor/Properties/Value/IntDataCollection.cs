/*
 * A list of integers with an optional units string, used for display and content equality.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties.Value
{
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
    public sealed class IntDataCollection : List<int>
    {
        #region Constructors

        public IntDataCollection()
        {
        }

        /// <summary>
        /// Copies the values and units; a null rhs gives an empty collection with null units.
        /// </summary>
        public IntDataCollection(IntDataCollection rhs)
        {
            if (rhs != null)
            {
                this.AddRange(rhs);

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
		#endregion

		#region Object Overrides

		public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

			// For example, 4 and 7 with units "px" give "Int[2] px", then "4" and "7" on their own
			// lines. Null units leave a trailing space after the count.
			buf.Append("Int[" + Count.ToString() + "] " + mUnits + "\r\n");
            foreach (int pair in this)
            {
                buf.Append(pair.ToString() + "\r\n");
            }
            return buf.ToString();
        }

        public override bool Equals(object obj)
        {
            IntDataCollection key = obj as IntDataCollection;
            if (key != null)
            {
                bool res = (Count == key.Count);
				// Units are compared only when both sides set them, so a collection with no units
				// equals one with any units if their elements match.
				if (!string.IsNullOrEmpty(mUnits) && !string.IsNullOrEmpty(key.mUnits))
					res &= (string.Compare(mUnits, key.mUnits) == 0);
				if (res)
				{
					for (int i = 0; i < Count; i++)
					{
						// The elements are compared in order and the loop stops at the first
						// mismatch.
						res &= (this[i] == key[i]);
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

		string mUnits;
		#endregion
    }
}
