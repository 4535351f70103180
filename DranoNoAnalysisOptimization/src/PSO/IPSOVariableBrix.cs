/*
 * An IVariableBrix that also reports its boundary type.
 */
using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.PSO
{
    public interface IPSOVariableBrix : IVariableBrix
    {
        BoundaryType BoundaryType { get; }
    }
}
