/*
 * Keeps one static random generator for the optimization code and a standard normal distribution
 * that draws from that same generator, so uniform and Gaussian draws share one stream.
 */
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Optimization
{
    class OptiLib
    {
        internal static MT19937Generator MT
        {
            get
            {
                return mt;
            }
        }

        internal static double NextGaussian
        {
            get
            {
                // Each read draws a fresh sample from the N(0, 1) distribution, so reading the
                // property twice gives two different values; store the result if it is needed
                // again.
                return gaussian.NextDouble();
            }
        }

        /// <summary>
        /// A solution value as a double: values are held either as plain doubles or as NumberUnit
        /// wrappers.
        /// </summary>
        internal static double ToDouble(object value)
        {
            RenvoDor.Properties.Value.NumberUnit<double> nu = value as RenvoDor.Properties.Value.NumberUnit<double>;
            // A null value, or a boxed type other than double or NumberUnit<double>, makes the
            // unboxing cast throw.
            return nu != null ? nu.Value : (double)value;
        }

        //------------------------------------------------------------
        // Private section
        //------------------------------------------------------------
        private OptiLib() 
        { 
        }

        private static MT19937Generator mt = new MT19937Generator();
        /// <summary>
        /// Static initializers run in textual order, so mt must stay declared above this line or
        /// gaussian would be built with a null generator.
        /// </summary>
        private static NormalDistribution gaussian = new NormalDistribution(0.0,1.0,mt);
    }
}
