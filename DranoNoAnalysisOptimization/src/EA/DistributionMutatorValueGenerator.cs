/*
 * Produces a mutated value for one gene by drawing from the gene's own distribution object, which
 * may be normal, continuous uniform or discrete uniform. The draw is then shaped with the gene's
 * metadata: first, last, step, decimals and units. For a normal distribution outside grid mode, a
 * new normal centred on the current reference value, with the gene's sigma, is sampled instead,
 * and the result is clamped to first..last. The result is a bare int or double, or a NumberUnit of
 * the same kind when units are set, so callers must accept either form.
 */
using System;
using System.Linq;

using RenvoDor.Model;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Optimization.EA
{
    class DistributionMutatorValueGenerator : IValueGenerator
    {
        #region public object GetRandomValue(IValueSet valueset)
        public object GetRandomValue(IValueSet valueset)
        {
            // Delegates to the two-argument overload, passing a new MT19937Generator on each call.
            return GetRandomValue(valueset, new MT19937Generator());
        }

        #endregion

        #region public object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        public object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            // Get the information from the valueset.
            Gene gene = valueset as Gene;

            // Get the current value
            double curVal = Double.NaN;
            // The reference value may be wrapped in a NumberUnit or stored as a plain number; both
            // become a double here, and for any other type curVal stays NaN. Only the normal
            // branch below reads it, as the mean of the mutation.
            if (valueset.Type == PropertyType.Int)
            {
                NumberUnit<int> currIN = valueset.ReferenceValue as NumberUnit<int>;
                curVal = (currIN != null) ? Convert.ToDouble(currIN.Value) : Convert.ToDouble(valueset.ReferenceValue);
            }
            else if (valueset.Type == PropertyType.Double)
            {
                NumberUnit<double> currIN = valueset.ReferenceValue as NumberUnit<double>;
                curVal = (currIN != null) ? currIN.Value : Convert.ToDouble(valueset.ReferenceValue);
            }

            // Get the current mutation mode information from the valueset
            VariableMode varMode = (VariableMode)valueset[MetaValueSetKeys.Mode];

            double first = Convert.ToDouble(valueset[MetaValueSetKeys.First]);
            double last = Convert.ToDouble(valueset[MetaValueSetKeys.Last]);
            double inc = Convert.ToDouble(valueset[MetaValueSetKeys.Step]);
            // Decimals defaults to 0 and units to an empty string when absent; an empty units
            // string makes every branch return a bare number.
            int nv = (valueset[MetaValueSetKeys.Decimals] != null) ? Convert.ToInt32(valueset[MetaValueSetKeys.Decimals]) : 0;
            string units = (valueset[MetaValueSetKeys.Units] != null) ? valueset[MetaValueSetKeys.Units].ToString() : string.Empty;

            // The cast truncates: first 0, last 10, step 2.5 gives 10 / 2.5 + 1 = 5 grid values,
            // namely 0, 2.5, 5, 7.5 and 10.
            int nVals = (int)((last - first) / inc + 1);  // # possible integer values

            // Get the current mutation distribution
            NormalDistribution norm = gene.Distribution as NormalDistribution;
            ContinuousUniformDistribution contuni = gene.Distribution as ContinuousUniformDistribution;
            DiscreteUniformDistribution disuni = gene.Distribution as DiscreteUniformDistribution;

            if (norm != null) // Normal Distribution
            {
                // In Set mode the draw is rounded to the nearest grid step, kept within 0..nVals-1
                // and mapped to that grid value.
                if (varMode == VariableMode.DiscreteRange)
                {
                    double tVal = gene.Distribution.NextDouble();
                    // Math.Round rounds halves to even, so a draw of 6.25 with first 0 and step
                    // 2.5 gives 2.5 steps, rounded to step 2, value 5. This draw comes from the
                    // gene's own distribution, not from one centred on curVal.
                    int newStep = Math.Max(0, Math.Min((int)Math.Round((tVal - first) / inc), nVals - 1));
                    double setVal = first + newStep * inc;
                    if (gene.Type == PropertyType.Int)
                    {
                        return (int)Math.Round(setVal);
                    }
                    return setVal;
                }

                RenvoDor.Properties.Value.Distribution dist = new RenvoDor.Properties.Value.Distribution(DistributionTypes.Normal, curVal, norm.Sigma, 0);
                IDistribution d = DranoNo.Simulation.Random.Distribution.GetIDistribution(dist, OptiLib.MT);


                if (gene.Type == PropertyType.Int)
                {
                    if (string.IsNullOrEmpty(units))
                    {
                        // The draw is truncated toward zero before clamping, whereas the units
                        // branch clamps and rounds to nv decimals first; with nv 0 a draw of 3.7
                        // yields 3 here but 4 there.
                        return Math.Max((int)first, Math.Min((int)last, (int)d.NextDouble()));
                    }
                    return new NumberUnit<int>((int)Math.Round(Math.Max(first, Math.Min(last, d.NextDouble())), nv), units);
                }
                else
                {
                    if (string.IsNullOrEmpty(units))
                    {
                        // Float draws from the Normal branch are clamped to first..last.
                        return Math.Max(first, Math.Min(last, d.NextDouble()));
                    }
                    return new NumberUnit<double>(Math.Round(Math.Max(first, Math.Min(last, d.NextDouble())), nv), units);
                }
            }
            else if (contuni != null) // Continuous Uniform Distribution
            {
                double d = Math.Round(Math.Max(first, Math.Min(last, contuni.NextDouble())), nv);
                // For Int genes the clamped value, already rounded to nv decimals, is rounded
                // again to a whole number.
                if (gene.Type == PropertyType.Int)
                {
                    int r = (int)Math.Round(d);
                    if (string.IsNullOrEmpty(units))
                    {
                        return r;
                    }
                    return new NumberUnit<int>(r, units);
                }
                if (string.IsNullOrEmpty(units))
                {
                    return d;
                }
                return new NumberUnit<double>(d, units);
            }
            else if (disuni != null) // Discrete Uniform Distribution
            {
                if (gene.Type == PropertyType.Int)
                {
                    // Integer genes take the draw as it comes, without the first..last clamp or
                    // rounding applied to doubles.
                    int r = disuni.Next();
                    if (string.IsNullOrEmpty(units))
                    {
                        return r;
                    }
                    return new NumberUnit<int>(r, units);
                }
                else if (gene.Type == PropertyType.Double)
                {
                    double d = Math.Round(Math.Max(first, Math.Min(last, disuni.NextDouble())), nv);
                    if (string.IsNullOrEmpty(units))
                    {
                        return d;
                    }
                    return new NumberUnit<double>(d, units);
                }
            }

            // Reached when the gene carries none of the three distributions, or a discrete uniform
            // one whose type is neither Int nor Double.
            throw new NotSupportedException();
        }

        #endregion
    }
}
