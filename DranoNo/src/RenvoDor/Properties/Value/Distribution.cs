namespace RenvoDor.Properties.Value
{
    using System;
    /// <summary>
    /// This class encapsulates a distribution of data
    /// it has 4 components... the distribution type, alpha, beta and gamma
    /// </summary>
    [Serializable]
   public class Distribution
   {
    #region Index values
      /// <summary>
      /// Each row of DistributionProperty.Bounds holds nine values per distribution type: min, max
      /// and default for alpha, then beta, then gamma, in that order.
      /// </summary>
      private const int alphaMin = 0;
      private const int alphaMax = 1;
      private const int alphaDefault = 2;
      private const int betaMin = 3;
      private const int betaMax = 4;
      private const int betaDefault = 5;
      private const int gammaMin = 6;
      private const int gammaMax = 7;
      private const int gammaDefault = 8;
    #endregion
      
      private DistributionTypes mDistributionType;
      private double mAlpha;
      private double mBeta;
      private double mGamma;
      
      /// <summary>
      /// Default constructor
      /// </summary>
      public Distribution()
      {
      }
      /// <summary>
      /// Copy constructor
      /// </summary>
      /// <param name="rh"></param>
      public Distribution(Distribution rh)
      {
         if (rh != null)
         {
            mDistributionType = rh.mDistributionType;
            mAlpha = rh.mAlpha;
            mBeta = rh.mBeta;
            mGamma = rh.mGamma;
         }
      }

      /// <summary>
      /// Construct with a distribution type
      /// </summary>
      /// <param name="distType"></param>
      public Distribution(DistributionTypes distType)
      {
         mDistributionType = distType;
      }

      /// <summary>
      /// Construct from the components
      /// </summary>
      /// <param name="distType"></param>
      /// <param name="alpha"></param>
      /// <param name="beta"></param>
      /// <param name="gamma"></param>
      public Distribution(DistributionTypes distType, double alpha, double beta, double gamma)
      {
         mDistributionType = distType;
         mAlpha = alpha;
         mBeta = beta;
         mGamma = gamma;
      }

      /// <summary>
      /// Returns Index of Bounds[][] array for particular distribution type
      /// </summary>
      /// <param name="type"></param>
      /// <returns></returns>
      private static int GetOffset(DistributionTypes type)
      {
         // The position counted here is the declaration order of DistributionTypes, so the rows of
         // Bounds and Labels must follow that same order.
         var index = 0;
         // If type is not a defined member, the loop runs out and returns the member count, which
         // is one past the last row.
         foreach (Enum itype in Enum.GetValues(typeof(DistributionTypes)))
         {
            if (type == (DistributionTypes)itype)
               break;
            index++;
         }
         return index;
      }

      /// <summary>
      /// Set the distribution type.  If the type is being changed, set distType
      /// to the default values.  Actually uses the DistributionProperty class to
      /// see the default values... the DistributionProperty class
      /// is the Bounds of the alpha, beta and gamma values for the distribution.
      /// </summary>
      /// <param name="dist"></param>
      /// <param name="distProperty"></param>
      public void SetDistribution(DistributionTypes dist, IDistributionProperty distProperty)
      {
         // Setting the same type again keeps the current alpha, beta and gamma; only a real change
         // resets them to defaults.
         if (mDistributionType == dist)
            return;

         mDistributionType = dist;
         if (DistributionType != DistributionTypes.None)
         {
            // A supplied property object takes precedence over the static Bounds table for the
            // defaults.
            if (distProperty != null)
            {
               var defaults = distProperty.GetDefaultValues(DistributionType);
               mAlpha = defaults.First;
               mBeta = defaults.Second;
               mGamma = defaults.Third;
            }
            else
            {
               // Defaults come from slots 2, 5 and 8 of the row for this type.
               var index = GetOffset(DistributionType);
               mAlpha = DistributionProperty.Bounds[index][alphaDefault];
               mBeta = DistributionProperty.Bounds[index][betaDefault];
               mGamma = DistributionProperty.Bounds[index][gammaDefault];
            }
         }
         else
         {
            // With no distribution the parameters are zeroed so that Equals and ToString see no
            // leftover values.
            mAlpha = 0.0;
            mBeta = 0.0;
            mGamma = 0.0;
         }
      }

      /// <summary>
      /// Equals    
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      public override bool Equals(object obj)
      {
         var rh = obj as Distribution;
         if (rh != null)
         {
            var equal = (mDistributionType == rh.mDistributionType);
            // Exact double comparison; values that differ only by rounding are unequal, and NaN
            // never equals itself here.
            equal &= (mAlpha == rh.mAlpha);
            equal &= (mBeta == rh.mBeta);
            equal &= (mGamma == rh.mGamma);
            return equal;
         }

         // For a non-Distribution argument this falls back to reference equality, which is false.
         return base.Equals(obj);
      }

      /// <summary>
      /// ToString
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         var index = GetOffset(mDistributionType);
         // The value count decides how many of alpha, beta and gamma appear; any count outside 0
         // to 3 yields an empty string.
         var valueCount = DistributionProperty.GetValueCount(mDistributionType);

         var val = string.Empty;
         switch (valueCount)
         {
            case 0:
               // CurrentCulture affects the number format, so the text differs between machines
               // with different decimal separators.
               val = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", mDistributionType);
               break;
            case 1:
               val = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1}:{2})", mDistributionType,
                                 DistributionProperty.Labels[index][0], mAlpha);
               break;
            case 2:
               val = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1}:{2}, {3}:{4})",mDistributionType,
                                 DistributionProperty.Labels[index][0], mAlpha,
                                 DistributionProperty.Labels[index][1], mBeta);
               break;
            case 3:
               val = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1}:{2}, {3}:{4}, {5}:{6})",mDistributionType,
                                 DistributionProperty.Labels[index][0], mAlpha,
                                 DistributionProperty.Labels[index][1], mBeta,
                                 DistributionProperty.Labels[index][2], mGamma);
               break;
         }
         return val;
      }

      /// <summary>
      /// GetHashCode
      /// </summary>
      /// <returns></returns>
      public override int GetHashCode()
      {
         // The hash is built from the text, so equal objects hash alike only when their printed
         // parameters match; the text shows only the parameters the type uses.
         return ToString().GetHashCode();
      }

      /// <summary>
      /// Distribution type
      /// </summary>
      public DistributionTypes DistributionType
      {
         get { return mDistributionType; }
         set { mDistributionType = value; }
      }
      /// <summary>
      /// Alpha
      /// </summary>
      public double Alpha
      {
         get { return (mAlpha); }
         set { mAlpha = value; }
      }
      /// <summary>
      /// Beta
      /// </summary>
      public double Beta
      {
         get { return (mBeta); }
         set { mBeta = value; }
      }
      /// <summary>
      /// Gamma
      /// </summary>
      public double Gamma
      {
         get { return (mGamma); }
         set { mGamma = value; }
      }
   }
}
