/*
 * A list of doubles with an optional units string, used for display and content equality.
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
    public sealed class DoubleDataCollection : List<double>
    {
        #region Constructors

        public DoubleDataCollection()
        {
        }

        /// <summary>
        /// Copies the values and the units; a null rhs gives an empty collection without units.
        /// </summary>
        public DoubleDataCollection(DoubleDataCollection rhs)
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

            // For example, values 3 and 1.23456 with units "m" give "Double[2] m", then "3.0" and
            // "1.2346", each line ending in "\r\n" and formatted in the current culture.
            buf.Append("Double[" + Count.ToString() + "] " + mUnits + "\r\n");
            foreach (double pair in this)
            {
                buf.Append(pair.ToString("0.0###", CultureInfo.CurrentCulture) + "\r\n");
            }
            return buf.ToString();
        }

        public override bool Equals(object obj)
        {
            DoubleDataCollection key = obj as DoubleDataCollection;
            if (key != null)
            {
                bool res = (Count == key.Count);
                // Units are compared only when both sides have them, so a collection without units
                // can equal one with any units.
                if (!string.IsNullOrEmpty(mUnits) && !string.IsNullOrEmpty(key.mUnits))
                    res &= (string.Compare(mUnits, key.mUnits) == 0);
                if (res)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        // Double == means a NaN entry makes the collections unequal.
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
