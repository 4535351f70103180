/*
 * Checks the random generators and distributions that Converter builds from a document's settings.
 * The first test sets each GeneratorType with a seed and checks the generator's class. It also
 * checks that the same seed repeats the draws, a reset restarts them, another seed changes them,
 * and the world built from the document draws the same values. The second test stores three
 * distributions under one property, draws from each and checks the range of the values.
 */
using System;
using System.Linq;
using DranoNo.Documents;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using RenvoDor.Properties;
using Xunit;
using Dist = RenvoDor.Properties.Value.Distribution;

namespace DranoNo.Tests
{
    /// <summary>Random generators and distributions as a simulation world gets them from a document.</summary>
    public class RandomTests
    {
        /// <summary>
        /// One Converter is shared by both tests.
        /// </summary>
        private static readonly Converter Converter = new Converter(null);

        private static IRandGenerator Generator(DranoNoBrixDoc doc)
        {
            return Converter.GetGenerator(doc, ModelProperties.GeneratorKey, ModelProperties.GeneratorSeedKey);
        }

        private static double[] Draw(IRandGenerator generator)
        {
            // Twenty draws serve as a fingerprint of a generator's sequence.
            return Enumerable.Range(0, 20).Select(i => generator.NextDouble()).ToArray();
        }

        [Fact]
        public void ASeededGeneratorOfEachKindRepeatsItsDraws()
        {
            DranoNoBrixDoc doc = TestApp.NewPlant();
            // Indexed by (int)kind, so this order must follow the numeric values of GeneratorType.
            Type[] classes = { typeof(ALFGenerator), typeof(MT19937Generator), typeof(StandardGenerator), typeof(XorShift128Generator) };
            foreach (GeneratorType kind in Enum.GetValues(typeof(GeneratorType)))
            {
                doc.SetValue(ModelProperties.GeneratorKey, kind.ToString());
                doc.SetValue(ModelProperties.GeneratorSeedKey, 7);
                IRandGenerator generator = Generator(doc);
                Assert.IsType(classes[(int)kind], generator);
                double[] draws = Draw(generator);
                // A second generator built from the same settings must give the same draws.
                Assert.Equal(draws, Draw(Generator(doc)));
                // Reset must report success and restart the sequence from the seed.
                Assert.True(generator.Reset());
                Assert.Equal(draws, Draw(generator));
                doc.SetValue(ModelProperties.GeneratorSeedKey, 8);
                Assert.NotEqual(draws, Draw(Generator(doc)));
            }
            // After the loop the document holds the last kind with seed 8, and the world's
            // generator must match one built directly.
            Assert.Equal(Draw(Generator(doc)), Draw(WorldFactory.ConstructWorld(null, doc, null).Generator));
        }

        [Fact]
        public void EachDistributionStaysInItsRangeAndThePropertysLimits()
        {
            DranoNoBrixDoc doc = TestApp.NewPlant();
            IRandGenerator generator = new MT19937Generator(3);
            // Each case holds a distribution, the lowest allowed value and the highest allowed
            // value; in two cases the allowed range is narrower than the distribution's, so the
            // draws must also stay within the property's limits.
            object[][] cases =
            {
                new object[] { new Dist(DistributionTypes.Normal, 10, 8, 0), 0.0, 20.0 },
                new object[] { new Dist(DistributionTypes.ContinuousUniform, 5, 30, 0), 5.0, 20.0 },
                new object[] { new Dist(DistributionTypes.DiscreteUniform, 1, 6, 0), 1.0, 6.0 },
            };
            // Declared outside the loop so that the final check sees the last case, the discrete
            // uniform.
            double[] draws = null;
            foreach (object[] c in cases)
            {
                doc.SetValue("Model.Demand", c[0]);
                IDistribution distribution = Converter.GetIDistribution(doc, "Model.Demand", generator);
                draws = Enumerable.Range(0, 2000).Select(i => distribution.NextDouble()).ToArray();
                Assert.All(draws, d => Assert.InRange(d, (double)c[1], (double)c[2]));
                // Rules out a distribution that returns a constant.
                Assert.True(draws.Distinct().Count() > 1);
            }
            // Two thousand draws of a discrete uniform from 1 to 6 must give exactly the six
            // integers.
            Assert.Equal(new[] { 1.0, 2, 3, 4, 5, 6 }, draws.Distinct().OrderBy(d => d));
        }
    }
}
