using System;
using System.Text;
using System.Drawing;

namespace RenvoDor.Properties.Value
{
    /// <summary>
    /// Encapsulates a PointF value.
    /// </summary>
    [Serializable]
    public sealed class Point : ICustomValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="Point"/> class.
        /// </summary>
        public Point()
        {
            mPoint = new PointF(0.0f, 0.0f);
        }
        #endregion

        #region Object overrides

		/// <summary>
		/// Converts the value to a string.
		/// </summary>
		/// <returns>The <see cref="PointF.ToString"/></returns>
		public override string ToString()
        {
            return mPoint.ToString();
        }
        #endregion

        #region ICustomValue Members

        /// <summary>
        /// Converts the value to a string.
        /// </summary>
        /// <returns>The x and y point of this value.</returns>
		public string ValueToString()
        {
            // Writes "x=<X>;y=<Y>" using the current culture, for example "x=1.5;y=2".
            // StringToValue reads this format back.
            StringBuilder buf = new StringBuilder();
            buf.Append("x=" + mPoint.X.ToString() + ";");
            buf.Append("y=" + mPoint.Y.ToString());
            return buf.ToString();
        }

        /// <summary>
        /// Converts a string to the value.
        /// </summary>
        /// <param name="str">The string formatted to the point value.</param>
		public void StringToValue(string str)
        {
            // Parts without '=' are skipped and unknown keys are ignored, so missing coordinates
            // keep their values. Numbers are parsed with the current culture.
            string[] pt = str.Split(new char[] { ';' });
            foreach (string c in pt)
            {
                string[] token = c.Split(new char[] { '=' });
                if (token.Length < 2)
                    continue;

                if (token[0] == "x")
                    mPoint.X = (float)Convert.ToDouble(token[1]);
                else if (token[0] == "y")
                    mPoint.Y = (float)Convert.ToDouble(token[1]);
            }
        }
        #endregion

        #region Other Members

        /// <summary>
        /// X-coordinate of this PointF
        /// </summary>
        public float X
        {
            get { return mPoint.X; }
        }

        /// <summary>
        /// Y-coordinate of this PointF
        /// </summary>
        public float Y
        {
            get { return mPoint.Y; }
        }

        /// <summary>
        /// Specifies whether both coordinates of this PointF are zero
        /// </summary>
        public bool IsEmpty
        {
            get { return mPoint.IsEmpty; }
        }

		/// <summary>
		/// Also compares equal to a raw PointF with the same coordinates.
		/// </summary>
		public override bool Equals(object obj)
		{
			Point key = obj as Point;
			if (key != null)
				return (mPoint.Equals(key.mPoint));
			else if (obj is PointF)
				return (mPoint.Equals((PointF)obj));
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return mPoint.GetHashCode();
		}
        #endregion

        PointF mPoint;
    };
}
