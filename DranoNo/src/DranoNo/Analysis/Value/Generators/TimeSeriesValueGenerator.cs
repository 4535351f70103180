/*
 * Builds a new integer-time series from a value set of type TimeSeries. Collection mode returns
 * one stored series, and DeltaValue copies the reference series point by point. In DeltaValue,
 * each time is scaled when Randomize is set and each value when Randomize2 is set. The scale
 * factor is 1 minus a zero-centred draw from GetDistribution, and the scaled result is clamped to
 * the matching First/Last pair. Any other type or mode, or any failure inside, becomes the single
 * InvalidOperationException.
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
    /// Builds a randomized integer-time series; only Collection and DeltaValue modes are handled.
    /// </summary>
    public static class TimeSeriesValueGenerator
    {
        /// <summary>
        /// Passes a newly seeded MT19937Generator, so separate calls share no random sequence.
        /// </summary>
        public static object GetRandomValue(IValueSet valueset)
        {
            return GetRandomValue(valueset, new MT19937Generator());
        }

        public static object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            try
            {
                // The type is checked before Mode is read, so a non-TimeSeries set never touches
                // the Mode key.
                if (valueset.Type == PropertyType.TimeSeries)
                {
                    var mode = (VariableMode)valueset[MetaValueSetKeys.Mode];
                    switch (mode)
                    {
                        case VariableMode.Collection:
                            return GetCollectionValue(valueset, rng);
                        case VariableMode.DeltaValue:
                            return GetDeltaValue(valueset, rng);
                    }
                }
            }
            catch { }
            throw new InvalidOperationException("Could not generate a timeseries value for the valueset provided.");
        }
        private static object GetCollectionValue(IValueSet valueset, IRandGenerator rng)
        {
            // The candidates come from the ReferenceValue property, not the Collection key, and
            // must form an IList<object>.
            var list = valueset.ReferenceValue as IList<object>;
            if (list != null)
            {
                // A single entry is returned unchecked, while the multi-entry path casts and may
                // yield null.
                if (list.Count == 1) return list[0];
                else
                {
                    var dud = new DiscreteUniformDistribution(0, list.Count - 1, rng);
                    return list[dud.Next()] as TimeSeriesDataCollection;
                }
            }
            throw new InvalidOperationException();
        }

        private static object GetDeltaValue(IValueSet vs, IRandGenerator rng)
        {
            // Only the ReferenceValue property is read here; a series stored under the
            // ReferenceValue key is not consulted.
            var tsdc = vs.ReferenceValue as TimeSeriesDataCollection;
            // get the randomize info
            bool rndmze = vs[MetaValueSetKeys.Randomize] != null ? (bool)vs[MetaValueSetKeys.Randomize] : false;
            bool rndmze2 = vs[MetaValueSetKeys.Randomize2] != null ? (bool)vs[MetaValueSetKeys.Randomize2] : false;
            IDistribution dist = null;
            IDistribution dist2 = null;
            // These bounds are used only when a distribution exists, and each distribution is
            // created only when its flag is set.
            int v1 = 0;
            int v2 = int.MaxValue;
            double min2 = double.MinValue;
            double max2 = double.MaxValue;
            if (rndmze)
            {
                var distType = (DistributionTypes)vs[MetaValueSetKeys.Distribution];
                v1 = Convert.ToInt32(vs[MetaValueSetKeys.First]);
                v2 = Convert.ToInt32(vs[MetaValueSetKeys.Last]);
                int sig = Convert.ToInt32(vs[MetaValueSetKeys.Sigma]);
                // An unknown distribution type yields null, which leaves times unchanged even when
                // Randomize is set.
                dist = GetDistribution(distType, sig, rng);
            }
            if (rndmze2)
            {
                var dist2Type = (DistributionTypes)vs[MetaValueSetKeys.Distribution2];
                min2 = Convert.ToDouble(vs[MetaValueSetKeys.First2]);
                max2 = Convert.ToDouble(vs[MetaValueSetKeys.Last2]);
                int sig = Convert.ToInt32(vs[MetaValueSetKeys.Sigma2]);
                dist2 = GetDistribution(dist2Type, sig, rng);
            }
            if (tsdc != null)
            {
                // Keeps the source TimeScale so the times keep their meaning.
                var newTSDC = new TimeSeriesDataCollection(tsdc.TimeScale);
                foreach (var ip in tsdc)
                {
                    int newTime = ip.First;
                    // For example, time 100 with a draw of 0.05 gives (int)95.0 = 95 before
                    // clamping.
                    if (dist != null)
                    {
                        // Time is truncated to an int and then clamped into [First, Last].
                        newTime = (int)((1d - dist.NextDouble()) * ip.First);
                        newTime = Math.Max(v1, Math.Min(v2, newTime));
                    }
                    double newVal = ip.Second;
                    if (dist2 != null)
                    {
                        // For example, value 200 with a draw of -0.1 gives 220. A discrete uniform
                        // draw is an unscaled integer, so a draw of 2 gives (1 - 2) × 200 = -200.
                        // No rounding is applied here.
                        newVal = (1d - dist2.NextDouble()) * ip.Second;
                        newVal = Math.Max(min2, Math.Min(max2, newVal));
                    }
                    newTSDC.Add(new IntDoublePair(newTime, newVal));
                }
                // Perturbed times can reorder points, so the series is sorted again.
                newTSDC.Sort(new SortByTime());
                return newTSDC;
            }
            throw new InvalidOperationException();
        }

        private static IDistribution GetDistribution(DistributionTypes dt, int sigma, IRandGenerator rng)
        {
            // build the variability object
            var newSigma = sigma / 100.0;
            switch (dt)
            {
                case DistributionTypes.Normal:
                    return new NormalDistribution(0d, newSigma, rng);
                case DistributionTypes.ContinuousUniform:
                    return new ContinuousUniformDistribution(-newSigma, newSigma, rng);
                case DistributionTypes.DiscreteUniform:
                    // Discrete uniform keeps the unscaled integer sigma.
                    return new DiscreteUniformDistribution(-sigma, sigma, rng);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Orders pairs by integer time ascending.
    /// </summary>
    internal class SortByTime : IComparer<IntDoublePair>
    {
        public int Compare(IntDoublePair x, IntDoublePair y)
        {
            // Explicit comparisons, rather than subtracting times, cannot overflow for extreme int
            // values.
            if (x.First < y.First) return -1;
            if (x.First > y.First) return 1;
            return 0;
        }
    }
}
