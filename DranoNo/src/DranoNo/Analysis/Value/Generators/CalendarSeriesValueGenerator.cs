/*
 * Draws random calendar series values from a value set's metadata. The public entry checks the
 * type, reads the Mode entry and hands off to a collection, delta or continuous-range helper, all
 * drawing from the same random generator. Each helper reads its own metadata keys, and the two
 * series helpers build a new collection with the source dates and return it sorted by date through
 * SortByDateTime. Any failure in a helper, including its own exceptions, is swallowed and replaced
 * by one InvalidOperationException with a fixed message.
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
    public static class CalendarSeriesValueGenerator
    {
        public static object GetRandomValue(IValueSet valueset)
        {
            // A new MT19937Generator is created on every call, so repeated calls do not share one
            // random sequence.
            return GetRandomValue(valueset, new MT19937Generator());
        }

        public static object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            // Exceptions from the cast or the helpers are caught here, so a non-CalendarSeries
            // type, an unhandled mode and a helper failure all end at the throw below.
            try
            {
                if (valueset.Type == PropertyType.CalendarSeries)
                {
                    var mode = (VariableMode)valueset[MetaValueSetKeys.Mode];
                    switch (mode)
                    {
                        case VariableMode.Collection:
                            return GetCollectionValue(valueset, rng);
                        case VariableMode.DeltaValue:
                            return GetDeltaValue(valueset, rng);
                        case VariableMode.ContinuousRange:
                            return GetContinuousRangeValue(valueset, rng);
                    }
                }
            }
            catch { }
            throw new InvalidOperationException("Could not generate a calendarseries value for the valueset provided.");
        }
        private static object GetCollectionValue(IValueSet valueset, IRandGenerator rng)
        {
            // The candidates come from the ReferenceValue property, not from the metadata entries.
            var list = valueset.ReferenceValue as IList<object>;
            if (list != null)
            {
                // A single candidate is returned directly without drawing; otherwise an index from
                // 0 to Count - 1 is drawn uniformly.
                if (list.Count == 1) return list[0];
                else
                {
                    var dud = new DiscreteUniformDistribution(0, list.Count - 1, rng);
                    return list[dud.Next()] as CalendarSeriesDataCollection;
                }
            }
            // A ReferenceValue that is not an IList<object> lands here and is turned into the
            // caller's message.
            throw new InvalidOperationException();
        }
        /// <summary>
        /// Replaces every value with a fresh draw across the second range, keeping the dates;
        /// the original values are ignored when a draw is made.
        /// </summary>
        private static object GetContinuousRangeValue(IValueSet vs, IRandGenerator rng)
        {
            var tsdc = vs.ReferenceValue as CalendarSeriesDataCollection;
            // A CalendarSeriesDataCollection stored under the ReferenceValue metadata key takes
            // precedence over the ReferenceValue property.
            if (vs[MetaValueSetKeys.ReferenceValue] is CalendarSeriesDataCollection)
                tsdc = vs[MetaValueSetKeys.ReferenceValue] as CalendarSeriesDataCollection;
            // get the randomize info
            bool rndmze = vs[MetaValueSetKeys.Randomize] != null ? (bool)vs[MetaValueSetKeys.Randomize] : false;
            bool rndmze2 = vs[MetaValueSetKeys.Randomize2] != null ? (bool)vs[MetaValueSetKeys.Randomize2] : false;
            // int.MaxValue means no Decimals2 entry, and no rounding is applied below.
            int deci = vs[MetaValueSetKeys.Decimals2] != null ? (int)vs[MetaValueSetKeys.Decimals2] : int.MaxValue;
            IDistribution dist = null;
            IDistribution dist2 = null;
            int v1 = 0;
            int v2 = int.MaxValue;
            // These defaults span all doubles, so the clamp is harmless if Randomize2 is off; then
            // dist2 stays null and each value is copied unchanged.
            double min2 = double.MinValue;
            double max2 = double.MaxValue;
            if (rndmze)
            {
                var distType = (DistributionTypes)vs[MetaValueSetKeys.Distribution];
                v1 = Convert.ToInt32(vs[MetaValueSetKeys.First]);
                v2 = Convert.ToInt32(vs[MetaValueSetKeys.Last]);
                int sig = Convert.ToInt32(vs[MetaValueSetKeys.Sigma]);
                dist = GetDistribution(distType, sig, rng);
            }
            if (rndmze2)
            {
                var dist2Type = (DistributionTypes)vs[MetaValueSetKeys.Distribution2];
                min2 = Convert.ToDouble(vs[MetaValueSetKeys.First2]);
                max2 = Convert.ToDouble(vs[MetaValueSetKeys.Last2]);
                int sig = Convert.ToInt32(vs[MetaValueSetKeys.Sigma2]);
                // As for a number's continuous range, the draw is uniform from First2 to Last2;
                // the distribution type and sigma read above do not shape it.
                dist2 = new ContinuousUniformDistribution(min2, max2, rng);
            }
            if (tsdc != null)
            {
                var newTSDC = new CalendarSeriesDataCollection();
                foreach (var ip in tsdc)
                {
                    var d = ip.First;
                    double newVal = ip.Second;
                    if (dist2 != null)
                    {
                        newVal = dist2.NextDouble();
                        // The clamp keeps the draw within First2 to Last2; with Decimals2 of 1, a
                        // draw of 13.47 between 10 and 20 becomes 13.5.
                        newVal = Math.Max(min2, Math.Min(max2, newVal));
                        if (deci != int.MaxValue)
                            newVal = Math.Round(newVal, deci);
                    }
                    newTSDC.Add(new DateDoublePair(d, newVal));
                }
                // Sorting by date makes the output ordered even if the source series was not.
                newTSDC.Sort(new SortByDateTime());
                return newTSDC;
            }
            // A missing source series throws, and the caller reports it with its own message.
            throw new InvalidOperationException();
        }
        private static object GetDeltaValue(IValueSet vs, IRandGenerator rng)
        {
            var tsdc = vs.ReferenceValue as CalendarSeriesDataCollection;
            // As in the continuous case, the metadata ReferenceValue entry wins over the
            // ReferenceValue property.
            if (vs[MetaValueSetKeys.ReferenceValue] is CalendarSeriesDataCollection)
                tsdc = vs[MetaValueSetKeys.ReferenceValue] as CalendarSeriesDataCollection;
            // get the randomize info
            bool rndmze = vs[MetaValueSetKeys.Randomize] != null ? (bool)vs[MetaValueSetKeys.Randomize] : false;
            bool rndmze2 = vs[MetaValueSetKeys.Randomize2] != null ? (bool)vs[MetaValueSetKeys.Randomize2] : false;
            int deci = vs[MetaValueSetKeys.Decimals2] != null ? (int)vs[MetaValueSetKeys.Decimals2] : int.MaxValue;
            IDistribution dist = null;
            double min2 = double.MinValue;
            double max2 = double.MaxValue;
            // Sigma2 is read as a percentage; its value sets the spread of the normal draw built
            // below, and without Randomize2 this default of 10 is never used.
            int sig = 10;
            if (rndmze2)
            {
                var dist2Type = (DistributionTypes)vs[MetaValueSetKeys.Distribution2];
                min2 = Convert.ToDouble(vs[MetaValueSetKeys.First2]);
                max2 = Convert.ToDouble(vs[MetaValueSetKeys.Last2]);
                sig = Convert.ToInt32(vs[MetaValueSetKeys.Sigma2]);
                dist = GetDistribution(dist2Type, sig, rng);
            }
            if (tsdc != null)
            {
                // Mean 0 and standard deviation sig / 100, so Sigma2 of 10 gives a spread of 0.1.
                var dist2 = new NormalDistribution(0.0, sig / 100.0, rng);
                var newTSDC = new CalendarSeriesDataCollection();
                foreach (var ip in tsdc)
                {
                    var d = ip.First;
                    double newVal = ip.Second;
                    if (rndmze2)
                    {
                        // Each value is scaled by one minus its own draw: a draw of 0.05 on a
                        // value of 200 gives 190, then it is clamped to First2..Last2 and rounded
                        // if Decimals2 is set.
                        newVal = (1 - dist2.NextDouble()) * ip.Second;
                        newVal = Math.Max(min2, Math.Min(max2, newVal));
                        if (deci != int.MaxValue)
                            newVal = Math.Round(newVal, deci);
                    }
                    newTSDC.Add(new DateDoublePair(d, newVal));
                }
                newTSDC.Sort(new SortByDateTime());
                return newTSDC;
            }
            // A missing source series throws, and the caller reports it with its own message.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Turns a percentage sigma into a zero-centred spread: for sigma 5, Normal has standard
        /// deviation 0.05, ContinuousUniform spans -0.05 to 0.05, and DiscreteUniform spans the
        /// whole numbers -5 to 5, unscaled; other types give null.
        /// </summary>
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
                    return new DiscreteUniformDistribution(-sigma, sigma, rng);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Orders date-value pairs by their date alone, for sorting the generated series.
    /// </summary>
    internal class SortByDateTime : IComparer<DateDoublePair>
    {
        public int Compare(DateDoublePair x, DateDoublePair y)
        {
            return x.First.CompareTo(y.First);
        }
    }
}
