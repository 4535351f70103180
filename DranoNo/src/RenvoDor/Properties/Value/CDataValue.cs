using System;

namespace RenvoDor.Properties.Value
{
    /// <summary>
    /// Encapsulates a string of text data.
    /// </summary>
    [Serializable]
    public class CDataValue : ICustomValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="CDataValue"/> class.
        /// </summary>
        public CDataValue()
        {
            // Starts empty rather than null, so ToString shows nothing for a new instance.
            mData = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CDataValue"/> class.
        /// </summary>
        /// <param name="data">The cdata text.</param>
        public CDataValue(string data)
        {
            mData = data;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the cdata text.
        /// </summary>
        public string Data
        {
            get { return mData; }
        }
        #endregion

        #region ICustomValue Members

        /// <summary>
        /// Converts the value to a string.
        /// </summary>
        /// <returns>The <see cref="Data"/> property.</returns>
        public string ValueToString()
        {
            return mData;
        }

        /// <summary>
        /// Converts a string to the value.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        public void StringToValue(string str)
        {
            mData = str;
        }
        #endregion

        #region Object overrides

        /// <summary>
        /// Returns a text representation of the value.
        /// </summary>
        /// <returns>"Edit Data..." if <see cref="Data"/> is not empty; otherwise an empty string.</returns>
        public override string ToString()
        {
            // The text itself is never shown; any non-empty data displays as a prompt to edit it.
            return !string.IsNullOrEmpty(mData) ? "Edit Data..." : string.Empty;
        }
        #endregion

        #region Member

        string mData;
        #endregion
    }
}
