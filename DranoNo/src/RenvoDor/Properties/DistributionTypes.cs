using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Distribution types (a set of flags); the declaration order is the row order of
    /// <see cref="DistributionProperty.Bounds"/> and <see cref="DistributionProperty.Labels"/>.
    /// </summary>
    [Flags]
    public enum DistributionTypes
    {
        None = 0,
        ContinuousUniform = 0x1,
        DiscreteUniform = 0x2,
        Normal = 0x4,
    }
}
