/*
 * Turns a value set into an int, or a NumberUnit<int> when a unit applies, according to its Mode
 * key. Constant returns the stored reference, DiscreteRange draws from a stepped grid between
 * First and Last, Collection picks one list entry, and DeltaValue draws around the reference value
 * and clamps the result to [First, Last]. Every draw in a path comes from the one generator passed
 * in, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Analysis.Value.Generators;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Value.Generators
{
    /// <summary>
    /// Integer counterpart of the double generator; ContinuousRange is not supported.
    /// </summary>
    public static class IntValueGenerator
    {
        /// <summary>
        /// Unhandled modes, ContinuousRange among them, fall out of the switch and reach the same
        /// throw as any swallowed failure.
        /// </summary>
        public static object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            try
            {
                // A missing Mode key makes this unboxing throw, so the call ends in the
                // NotImplementedException below.
                var mode = (VariableMode)valueset[MetaValueSetKeys.Mode];
                switch (mode)
                {
                    case VariableMode.Constant:
                        return GetConstantValue(valueset);
                    case VariableMode.DiscreteRange:
                        return GetRangeValue(valueset, rng);
                    case VariableMode.Collection:
                        return GetSetValue(valueset, rng);
                    case VariableMode.DeltaValue:
                        return GetVarianceValue(valueset, rng);
                }
            }
            catch { }
            throw new NotImplementedException("Generator could not get value for specified value set.");
        }

        /// <summary>
        /// A new MT19937Generator is built on each call, so a caller that wants repeatable draws
        /// has to supply the generator itself.
        /// </summary>
        public static object GetRandomValue(IValueSet valueset)
        {
            return GetRandomValue(valueset, new MT19937Generator());
        }

        private static object GetConstantValue(IValueSet valueset)
        {
            // Returns whatever object is stored, with no check that it is an int and no unit
            // wrapping.
            return valueset[MetaValueSetKeys.ReferenceValue];
        }

        private static object GetRangeValue(IValueSet valueset, IRandGenerator rng)
        {

            // The direct unboxing means First and Last must be stored as boxed ints, and a boxed
            // long or double throws here.
            int min = (int)valueset[MetaValueSetKeys.First];
            int max = (int)valueset[MetaValueSetKeys.Last];
            // Step is required here; a missing key fails the cast and is swallowed by the caller.
            int step = (int)valueset[MetaValueSetKeys.Step];
            var untsObj = valueset[MetaValueSetKeys.Units];
            string units = untsObj != null ? untsObj.ToString() : string.Empty;
            int val = 0;
            // A step of 1 draws directly over [min, max].
            if (step == 1)
            {
                var dud = new DiscreteUniformDistribution(min, max, rng);
                val = dud.Next();
            }
            else
            {
                // Integer division floors the count; for example min 0, max 10, step 3 gives 4
                // grid points, 0, 3, 6 and 9.
                int n = ((max - min) / step) + 1;
                // The draw picks a grid index rather than a value; in the example above, index 2
                // gives 0 + 3 × 2 = 6.
                var dud = new DiscreteUniformDistribution(0, n - 1, rng);
                val = min + (step * dud.Next());
                val = Math.Max(min, Math.Min(max, val));
            }
            // The Units entry may be any object, and its ToString text becomes the unit.
            if (!string.IsNullOrEmpty(units))
                return new NumberUnit<int>(val, units);
            return val;
        }
        /// <summary>
        /// The list must be typed as IList&lt;NumberUnit&lt;int&gt;&gt; or IList&lt;int&gt;,
        /// checked in that order; a list of any other element type leaves count at 0.
        /// </summary>
        private static object GetSetValue(IValueSet valueset, IRandGenerator rng)
        {
            var list = valueset[MetaValueSetKeys.Collection];
            if (list != null)
            {
                var numUList = list as IList<NumberUnit<int>>;
                var numList = list as IList<int>;
                int count = 0;
                if (numUList != null) count = numUList.Count;
                else if (numList != null) count = numList.Count;
                if (count > 0)
                {
                    var dud = new DiscreteUniformDistribution(0, count - 1, rng);
                    if (numUList != null) return numUList[dud.Next()];
                    if (numList != null) return numList[dud.Next()];
                }
            }
            // Unlike the other generators, returns null instead of throwing when no value can be
            // picked.
            return null;
        }

        /// <summary>
        /// Works like the double generator's delta path, but it applies no Decimals rounding and
        /// uses a discrete uniform draw instead of a continuous one.
        /// </summary>
        private static object GetVarianceValue(IValueSet valueset, IRandGenerator rng)
        {
            int min = (int)valueset[MetaValueSetKeys.First];
            int max = (int)valueset[MetaValueSetKeys.Last];
            var dist = (DistributionTypes)valueset[MetaValueSetKeys.Distribution];
            double sigma = Convert.ToDouble(valueset[MetaValueSetKeys.Sigma]);
            // These keys are required here; null values fail the unboxing and surface as the
            // caller's exception.
            bool sigPct = (bool)valueset[MetaValueSetKeys.SigmaAsPct];
            bool rndUnits = (bool)valueset[MetaValueSetKeys.RandomizeUnits];
            int val = 0;
            string unit = string.Empty;
            var unitList = valueset[MetaValueSetKeys.UnitList] as IList<string>;
            // The reference may be a NumberUnit<int>, which supplies both value and unit, or a
            // boxed int with no unit.
            var nUnit = valueset.ReferenceValue as NumberUnit<int>;
            if (nUnit == null) val = (int)valueset.ReferenceValue;
            else
            {
                val = nUnit.Value;
                unit = nUnit.Units;
            }
            // Distribution types other than these leave min as the result.
            int rval = min;
            switch (dist)
            {
                case DistributionTypes.Normal:
                    // For example, with SigmaAsPct, sigma 10 and a draw of 0.1 on 50 give 45;
                    // without it, a draw of 2.6 on 50 gives (int)47.4 = 47.
                    var ndist = new NormalDistribution(0, sigPct ? sigma / 100.0 : sigma, rng);
                    // The truncating cast rounds toward zero; without SigmaAsPct sigma is an
                    // absolute delta.
                    rval = (int)(sigPct ? (1d - ndist.NextDouble()) * val : val - ndist.NextDouble());
                    break;
                case DistributionTypes.DiscreteUniform:
                    DiscreteUniformDistribution cud = null;
                    int delta = (int)sigma;
                    if (sigPct)
                    {
                        // Percent delta truncates; for example 7% of 20 gives a delta of 1.
                        delta = (int)((double)val * sigma / 100.0);
                        cud = new DiscreteUniformDistribution(val - delta, val + delta, rng);
                    }
                    else
                    {
                        // For example, value 20 with an absolute sigma of 3 draws between 17 and
                        // 23.
                        cud = new DiscreteUniformDistribution(val - (int)sigma, val + (int)sigma, rng);
                    }
                    rval = cud.Next();
                    break;
                default:
                    break;
            }
            // Clamping runs after every branch, including the default branch, which leaves min.
            rval = Math.Max(min, Math.Min(max, rval));
            string newUnit = unit;
            if (rndUnits && unitList != null)
            {
                // A drawn unit replaces the reference's unit even when the reference had none.
                var dud = new DiscreteUniformDistribution(0, unitList.Count - 1, rng);
                newUnit = unitList[dud.Next()];
            }
            if (string.IsNullOrEmpty(newUnit))
                return rval;
            else
                return new NumberUnit<int>(rval, newUnit);
        }

    }
}
