/*
 * Draws random double values, with or without units, from a value set's metadata. GetRandomValue
 * reads the Mode entry and hands off to a constant, range, collection or delta helper;
 * ContinuousRange and DiscreteRange share one helper, where a Step entry decides the kind of draw.
 * Results are plain doubles or NumberUnit<double> when a unit string applies. Any exception from a
 * cast or a helper, or an unhandled mode, ends in one NotImplementedException with a fixed
 * message.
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
    public static class DoubleValueGenerator
    {
        public static object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            // Failed casts of missing or wrongly typed metadata are caught here and become the
            // exception below.
            try
            {
                var mode = (VariableMode)valueset[MetaValueSetKeys.Mode];
                switch (mode)
                {
                    case VariableMode.Constant:
                        return GetConstantValue(valueset);
                    case VariableMode.ContinuousRange:
                    case VariableMode.DiscreteRange:
                        return GetRangeValue(valueset, rng);
                    case VariableMode.Collection:
                        return GetCollectionValue(valueset, rng);
                    case VariableMode.DeltaValue:
                        return GetVarianceValue(valueset, rng);
                }
            }
            catch { }
            throw new NotImplementedException("Could not generate double value for provided value set.");
        }

        public static object GetRandomValue(IValueSet valueset)
        {
            // A new MT19937Generator is created on every call, so repeated calls do not share one
            // random sequence.
            return GetRandomValue(valueset, new MT19937Generator());
        }

        private static object GetConstantValue(IValueSet valueset)
        {
            // Returns the stored entry as is, boxed double or NumberUnit alike, or null when no
            // entry exists.
            return valueset[MetaValueSetKeys.ReferenceValue];
        }

        private static object GetRangeValue(IValueSet valueset, IRandGenerator rng)
        {
            double val = 0;
            // First and Last must be boxed doubles; any other type throws and the caller reports
            // it.
            double min = (double)valueset[MetaValueSetKeys.First];
            double max = (double)valueset[MetaValueSetKeys.Last];
            double step = valueset[MetaValueSetKeys.Step] != null ? (double)valueset[MetaValueSetKeys.Step] : 0.0;
            int decimals = valueset[MetaValueSetKeys.Decimals] != null ? (int)valueset[MetaValueSetKeys.Decimals] : 0;
            string units = valueset[MetaValueSetKeys.Units] != null ? valueset[MetaValueSetKeys.Units].ToString() : string.Empty;
            // A Step of 0, including a missing one, draws uniformly across the continuous range.
            if (step == 0)
            {
                var cud = new ContinuousUniformDistribution(min, max, rng);
                val = cud.NextDouble();
            }
            else
            {
                // The grid holds every multiple of step from min that fits: min 0, max 1, step 0.3
                // gives n = 4 and values 0, 0.3, 0.6 and 0.9.
                int n = (int)((max - min) / step) + 1;
                var dud = new DiscreteUniformDistribution(0, n - 1, rng);
                val = min + (step * dud.Next());
                val = Math.Max(min, Math.Min(max, val));
            }
            // Decimals defaults to 0, so without that entry the value is rounded to a whole
            // number.
            val = Math.Round(val, decimals);
            if (!string.IsNullOrEmpty(units))
                return new NumberUnit<double>(val, units);
            return val;
        }
        private static object GetCollectionValue(IValueSet valueset, IRandGenerator rng)
        {
            var list = valueset[MetaValueSetKeys.Collection];
            if (list != null)
            {
                // The Collection entry may be a list of NumberUnit<double> or of double; that
                // order is tried, and an empty list or any other type throws.
                var numUList = list as IList<NumberUnit<double>>;
                var numList = list as IList<double>;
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
            throw new InvalidOperationException();
        }
        private static object GetVarianceValue(IValueSet valueset, IRandGenerator rng)
        {
            double rval = double.NaN;
            double min = (double)valueset[MetaValueSetKeys.First];
            double max = (double)valueset[MetaValueSetKeys.Last];
            int decimals = valueset[MetaValueSetKeys.Decimals] != null ? Convert.ToInt32(valueset[MetaValueSetKeys.Decimals]) : 0;
            double sigma = valueset[MetaValueSetKeys.Sigma] != null ? Convert.ToDouble(valueset[MetaValueSetKeys.Sigma]) : 0.0;
            var dist = (DistributionTypes)valueset[MetaValueSetKeys.Distribution];
            var sigPct = valueset[MetaValueSetKeys.SigmaAsPct] != null ? (bool)valueset[MetaValueSetKeys.SigmaAsPct] : false;
            var rndUnits = valueset[MetaValueSetKeys.RandomizeUnits] != null ? (bool)valueset[MetaValueSetKeys.RandomizeUnits] : false;
            var unitList = valueset[MetaValueSetKeys.UnitList] as List<string>;
            // A reference value without units is wrapped with empty units, so the result is a
            // plain double unless units are randomized.
            var nUnit = valueset.ReferenceValue as NumberUnit<double>;
            if (nUnit == null) nUnit = new NumberUnit<double>((double)valueset.ReferenceValue, string.Empty);
            string newUnit;
            switch (dist)
            {
                // use normal distribution
                case DistributionTypes.Normal:
                    var ndist = new NormalDistribution(0, sigPct ? sigma / 100.0 : sigma, rng);
                    // With SigmaAsPct, sigma 10 with a draw of 0.1 on 50 gives 45; otherwise sigma
                    // is an absolute delta, and a draw of 5 on 50 gives 45.
                    rval = sigPct ? (1d - ndist.NextDouble()) * nUnit.Value : nUnit.Value - ndist.NextDouble();
                    break;
                case DistributionTypes.ContinuousUniform:
                    ContinuousUniformDistribution cud = null;
                    // With SigmaAsPct, a value of 50 with sigma 10 gives delta 5 and a draw
                    // between 45 and 55; otherwise the draw spans value ± sigma.
                    double delta = sigma;
                    if (sigPct)
                    {
                        delta = (double)nUnit.Value * sigma / 100.0;
                        cud = new ContinuousUniformDistribution(nUnit.Value - delta, nUnit.Value + delta, rng);
                    }
                    else
                    {
                        cud = new ContinuousUniformDistribution(nUnit.Value - sigma, nUnit.Value + sigma, rng);
                    }
                    rval = cud.NextDouble();
                    break;
                // Other distribution types leave rval at NaN.
                default:
                    break;
            }
            // The result is clamped to First..Last and then rounded, with Decimals defaulting to
            // 0.
            rval = Math.Max(min, Math.Min(max, rval));
            rval = Math.Round(rval, decimals);
            newUnit = nUnit.Units;
            // With RandomizeUnits and a UnitList, the unit is drawn uniformly from the list
            // instead of kept from the reference value.
            if (rndUnits && unitList != null)
            {
                var dud = new DiscreteUniformDistribution(0, unitList.Count - 1, rng);
                newUnit = unitList[dud.Next()];
            }
            if (string.IsNullOrEmpty(newUnit))
                return rval;
            else
                return new NumberUnit<double>(rval, newUnit);
        }
    }
}
