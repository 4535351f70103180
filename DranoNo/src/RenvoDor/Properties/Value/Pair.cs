namespace RenvoDor.Properties.Value
{
    using System;

    /// <summary>
    /// Class wraps two value types together.
    /// </summary>
    /// <typeparam name="X"></typeparam>
    /// <typeparam name="Y"></typeparam>
    [Serializable]
    public class Pair <X,Y> : IPair
    {
        private X mX;
        private Y mY;

        /// <summary>
        /// Protected so that derived types or serializers can build an empty pair; First and Second
        /// then hold default values.
        /// </summary>
        protected Pair()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public Pair(X x, Y y)
        {
            mX = x;
            mY = y;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="rh"></param>
        public Pair(Pair<X,Y> rh)
        {
            // Throws when rh is null. Reference-type members are shared with rh, not copied.
            mX = rh.mX;
            mY = rh.mY;
        }
        /// <summary>
        /// First
        /// </summary>
        public X First
        {
            get { return (mX); }
            set { mX = value; }
        }
        /// <summary>
        /// Second
        /// </summary>
        public Y Second
        {
            get { return (mY); }
            set { mY = value; }
        }
        /// <summary>
        /// Explicit implementation
        /// </summary>
        public object Alpha
        {
            // Boxes value types, so each call returns a new object.
            get { return ((object)mX); }
        }
        /// <summary>
        /// Explicit implementation
        /// </summary>
        public object Beta
        {
            get { return ((object)mY); }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var bRetVal = false;
            try
            {
                // A non-Pair argument throws InvalidCastException, caught below; a null argument
                // casts to null and gives false.
                var rh = (Pair<X,Y>) obj;
                if (rh != null)
                    bRetVal = System.Collections.Generic.EqualityComparer<X>.Default.Equals(mX, rh.mX) && System.Collections.Generic.EqualityComparer<Y>.Default.Equals(mY, rh.mY);
            }
            catch (InvalidCastException)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// HashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR makes [a,b] and [b,a] hash alike, and [a,a] always hashes to zero for types with
            // value-based hashes.
            return System.Collections.Generic.EqualityComparer<X>.Default.GetHashCode(mX) ^ System.Collections.Generic.EqualityComparer<Y>.Default.GetHashCode(mY);
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Culture-sensitive: doubles may print with a comma decimal separator, which makes the
            // comma between the two values ambiguous.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "[{0},{1}]", mX, mY);
        }
    }
    /// <summary>
    /// Derived type for pair of ints
    /// </summary>
    [Serializable]
    public class IntPair:Pair<int,int>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public IntPair(int x, int y) : base(x, y) { }
    }
    /// <summary>
    /// Derived type for Pair with int and double
    /// </summary>
    [Serializable]
    public class IntDoublePair:Pair<int,double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public IntDoublePair(int x, double y) : base(x, y) { }
    }
    /// <summary>
    /// Derived type for Pair with DateTime and double
    /// </summary>
    [Serializable]
    public class DateDoublePair:Pair<DateTime,double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="y"></param>
        public DateDoublePair(DateTime dt, double y) : base(dt, y) { }
    }
    /// <summary>
    /// Derived type for pair of doubles
    /// </summary>
    [Serializable]
    public class DoublePair:Pair<double,double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public DoublePair(double x, double y) : base(x, y) { }
    }
    /// <summary>
    /// Derived type for pair of Guid and double
    /// </summary>
    [Serializable]
    public class GuidDoublePair : Pair<Guid, double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public GuidDoublePair(Guid x, double y) : base(x, y) { }
    }
    /// <summary>
    /// Derived type for a pair with a NumberUnit&lt;double&gt; for both values
    /// </summary>
    [Serializable]
    public class DoubleUnitXYPair : Pair<NumberUnit<double>, NumberUnit<double>> 
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public DoubleUnitXYPair(NumberUnit<double> x, NumberUnit<double> y)
			: base(x, y) { }
	}
    /// <summary>
    /// Derived type for a pair with a NumberUnit&lt;double&gt; for the Y value
    /// </summary>
    [Serializable]
    public class DoubleUnitYPair : Pair<double, NumberUnit<double>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public DoubleUnitYPair(double x, NumberUnit<double> y)
            : base(x, y) { }
    }
    /// <summary>
    /// Derived type for a pair with a NumberUnit&lt;double&gt; for the X value
    /// </summary>
    [Serializable]
    public class DoubleUnitXPair : Pair<NumberUnit<double>, double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public DoubleUnitXPair(NumberUnit<double> x, double y)
            : base(x, y) { }
    }
    /// <summary>
    /// Derived type for pair of general objects
    /// </summary>
    [Serializable]
    public class ObjectPair : Pair<object,object>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public ObjectPair(object x, object y) : base(x, y) { }
    }

}
