/*
 * A placeholder value that shows a message, "Undefined" unless one is given. It saves as an empty
 * string and ignores any string it is asked to read back.
 */
using System;

namespace RenvoDor.Properties.Value
{
	/// <summary>
	/// Represents an empty value that is displayed with a message.
	/// </summary>
	[Serializable]
	public sealed class EmptyValue : ICustomValue
	{
		#region Constructors

		public EmptyValue()
		{
			mMsg = "Undefined";
		}

		public EmptyValue(string msg)
		{
            mMsg = msg;
		}
        #endregion

        #region Properties

        public override string ToString()
        {
            return mMsg;
        }
        #endregion

        #region ICustomValue Members

        /// <summary>
        /// The message is not persisted, so a round trip through StringToValue gives back a value
        /// showing "Undefined".
        /// </summary>
        public string ValueToString()
        {
            return string.Empty;
        }

        public void StringToValue(string str)
        {
        }
        #endregion

        #region Members

        string mMsg;
        #endregion
    }
}
