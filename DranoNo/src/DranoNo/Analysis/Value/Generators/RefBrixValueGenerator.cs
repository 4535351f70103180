/*
 * Picks a Guid reference value for a value set. Constant mode returns the stored ReferenceValue
 * Guid, or Guid.Empty when none is set; Collection mode draws uniformly from a BrixDataCollection.
 * Any other mode or any exception ends in NotImplementedException.
 */
using System;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Analysis.Value.Generators;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis.Value.Generators
{
    public static class RefBrixValueGenerator
    {
        public static object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            try
            {
                var mode = (VariableMode)valueset[MetaValueSetKeys.Mode];
                switch (mode)
                {
                    case VariableMode.Constant:
                        return GetConstantValue(valueset);
                    case VariableMode.Collection:
                        return GetSetValue(valueset, rng);
                }
            }
            catch { }
            throw new NotImplementedException("Generator could not get value for specified value set.");
        }

        public static object GetRandomValue(IValueSet valueset)
        {
            return GetRandomValue(valueset, new MT19937Generator());
        }

        private static object GetConstantValue(IValueSet valueset)
        {
            // A stored value that is not a boxed Guid throws here, and the caller reports it as
            // NotImplementedException.
            if (valueset[MetaValueSetKeys.ReferenceValue] != null)
                return (Guid)valueset[MetaValueSetKeys.ReferenceValue];
            return Guid.Empty;
        }
        private static object GetSetValue(IValueSet valueset, IRandGenerator rng)
        {
            // The ReferenceValue property is checked before the metadata entry, the reverse of the
            // calendar series generator.
            var dc = valueset.ReferenceValue as BrixDataCollection;
            if (dc == null) dc = valueset[MetaValueSetKeys.ReferenceValue] as BrixDataCollection;
            if (dc != null)
            {
                // One entry is returned without drawing; more are drawn uniformly by index.
                if (dc.Count == 1) return dc[0];
                else
                {
                    var dud = new DiscreteUniformDistribution(0, dc.Count - 1, rng);
                    return dc[dud.Next()];
                }
            }
            // Without a collection the result is Guid.Empty instead of an exception.
            return Guid.Empty;
        }
    }
}
