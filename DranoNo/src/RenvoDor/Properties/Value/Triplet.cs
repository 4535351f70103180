namespace RenvoDor.Properties.Value
{
    using System;
    /// <summary>
    /// Class wraps three things together
    /// </summary>
    /// <typeparam name="X"></typeparam>
    /// <typeparam name="Y"></typeparam>
    /// <typeparam name="Z"></typeparam>
    [Serializable]
    public class Triplet <X,Y,Z> : ITriplet
    {
        private X mX;
        private Y mY;
        private Z mZ;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public Triplet(X x, Y y, Z z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }
        
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="rh"></param>
        public Triplet(Triplet<X,Y,Z> rh)
        {
            // Throws when rh is null; reference-type members are shared with rh.
            mX = rh.mX;
            mY = rh.mY;
            mZ = rh.mZ;
        }
        /// <summary>
        /// First
        /// </summary>
        public X First
        {
            get { return (mX); }
        }
        /// <summary>
        /// Second
        /// </summary>
        public Y Second
        {
            get { return (mY); }
        }
        /// <summary>
        /// Third
        /// </summary>
        public Z Third
        {
            get { return (mZ); }
        }

        /// <summary>
        /// Explicit implementation
        /// </summary>
        public object Alpha
        {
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
        /// Explicit implementation
        /// </summary>
        public object Gamma
        {
            get { return ((object)mZ); }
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
                // The cast needs the exact generic type, or a subclass of it; others throw and are
                // caught below, giving false.
                var rh = (Triplet<X,Y,Z>) obj;
                if (rh!=null)
                    bRetVal = object.Equals(mX, rh.mX) && object.Equals(mY, rh.mY) && object.Equals(mZ, rh.mZ);
            }
            catch (InvalidCastException)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Hash
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Reference hash, so two equal triplets normally hash differently; keep them out of
            // hashed collections.
            return base.GetHashCode();
        }
        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Culture-sensitive output; a comma decimal separator blurs the field boundaries.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "[{0},{1},{2}]", mX, mY, mZ);
        }
    }
    /// <summary>
    /// Derived class with three doubles
    /// </summary>
    [Serializable]
    public class DoubleTriplet:Triplet<double,double,double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public DoubleTriplet(double x, double y, double z):base(x,y,z) {}
    }
    /// <summary>
    /// Derived class with three generic objects
    /// </summary>
    [Serializable]
    public class ObjectTriplet:Triplet<object,object,object>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public ObjectTriplet(object x, object y, object z):base(x,y,z) {}
    }
}
