namespace RenvoDor.Properties.Value
{
    using System;

    /// <summary>
	/// Class wraps a number (double, float, int, etc.) and a unit string
	/// </summary>
   [Serializable]
   public sealed class NumberUnit<NumType>
   {
      /// <summary>
      /// For a reference NumType, mValue starts as null, and Equals and ToString then behave
      /// accordingly.
      /// </summary>
      private NumType mValue;
      private string mUnits = string.Empty;

      /// <summary>
      /// Default constructor
      /// </summary>
      public NumberUnit()
      {
      }

      /// <summary>
      /// Copy c'tor
      /// </summary>
      /// <param name="rhs"></param>
      public NumberUnit(NumberUnit<NumType> rhs)
      {
         if (rhs != null)
         {
            mValue = rhs.Value;
            mUnits = rhs.Units;
         }
      }

      /// <summary>
      /// Constructor that takes both the number and the unit as arguments.
      /// </summary>
      /// <param name="initValue"></param>
      /// <param name="units"></param>
      public NumberUnit(NumType initValue, string units)
      {
         mValue = initValue;
         mUnits = units;
      }

      /// <summary>
      /// Implicit cast operator
      /// </summary>
      /// <param name="f"></param>
      /// <returns></returns>
      public static implicit operator NumType(NumberUnit<NumType> f)
      {
         // Throws NullReferenceException when f is null.
         return f.Value;
      }

      /// <summary>
      /// Convert to String
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         return String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", mValue, mUnits);
      }

      /// <summary>
      /// Equals
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      public override bool Equals(object obj)
      {
         var rh = obj as NumberUnit<NumType>;
         if (rh != null) 
            return mValue.Equals(rh.mValue) && mUnits == rh.mUnits;
         return false;
      }

      /// <summary>
      /// Hash code.
      /// </summary>
      /// <returns></returns>
      public override int GetHashCode()
      {
         // Uses the reference hash, so two equal instances normally hash differently; do not use
         // these as keys in hashed collections.
         return base.GetHashCode();
      }

      /// <summary>
      /// The value
      /// </summary>
      public NumType Value
      {
         get { return (mValue); }
         set { mValue = value; }
      }
      /// <summary>
      /// The string units.
      /// </summary>
      public string Units
      {
         get { return (mUnits); }
         set { mUnits = value; }
      }
   }
}
