/*
 * Immutable description of the variable modes a binding supports. When built with the
 * three-argument constructor, it also records the continuous and discrete distribution types the
 * binding allows.
 */
using DranoNo.Analysis;
using RenvoDor.Properties;

namespace DranoNo.Documents
{
    /// <summary>VariableBindingConfigInfo.cs</summary>
    public sealed class VariableBindingConfigInfo
    {
        /// <summary>
        /// Leaves SupportsDistributions false and both distribution properties at their enum
        /// default value.
        /// </summary>
        public VariableBindingConfigInfo(VariableMode supportedVarModes)
        {
            SupportedVariableModes = supportedVarModes;
        }

        public VariableBindingConfigInfo(VariableMode supportedVarModes, DistributionTypes continuousDist, DistributionTypes discreteDist)
        {
            SupportedVariableModes = supportedVarModes;
            SupportsDistributions = true;
            ContinuousDistributions = continuousDist;
            DiscreteDistributions = discreteDist;
        }

        public VariableMode SupportedVariableModes { get; private set; }

        public bool SupportsDistributions { get; private set; }

        public DistributionTypes ContinuousDistributions { get; private set; }

        public DistributionTypes DiscreteDistributions { get; private set; }
    }
}
