/*
 * Gene is a value set that also carries an IDistribution for drawing values. The constructor that
 * takes only a meta value set builds a continuous uniform distribution between the set's First and
 * Last entries. The overload that takes a Distribution value maps it through
 * Distribution.GetIDistribution. The other two constructors leave the distribution null until the
 * property is assigned.
 */
using System;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using RenvoDor.Platform.Json.Converters;

using DranoNo.Analysis.Value;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// A class that extends the value set to be an optimization gene with
    /// an associated distribution function
    /// </summary>
    [Serializable]
    public class Gene : ValueSet, IGene
    {
        IDistribution distribution;

        public Gene()
          : base()
        {
        }

        public Gene(PropertyType type)
          : base(type)
        {
        }

        public Gene(IMetaValueSet metavalue, object refvalue)
          : base(metavalue, refvalue)
        {
            // The bounds are read after the base constructor has filled the set. For example,
            // First 2 and Last 8 give a uniform range from 2.0 to 8.0.
            Distribution = new ContinuousUniformDistribution(
              Convert.ToDouble(this[MetaValueSetKeys.First]), 
              Convert.ToDouble(this[MetaValueSetKeys.Last]),
              OptiLib.MT);
        }

        public Gene(IMetaValueSet metavalue, object refvalue, RenvoDor.Properties.Value.Distribution dist)
          : base(metavalue, refvalue)
        {
            Distribution = 
              DranoNo.Simulation.Random.Distribution.GetIDistribution(dist, OptiLib.MT);
        }

        public IDistribution Distribution
        {
            get { return distribution; }
            set { distribution = value; }
        }
    }
}
