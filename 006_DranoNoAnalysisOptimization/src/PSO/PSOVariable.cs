using System;

namespace DranoNo.Analysis.Optimization.PSO
{
    // this variable exposes the particle swarm optimization specific settings
    public class PSOVariable : VariableBrix, IPSOVariableBrix
    {
        public PSOVariable()
        {
        }
        /// <summary>
        /// With no "Definition.Boundary" value the boundary falls back to STICK. Any other value
        /// must match a BoundaryType name, or Enum.Parse throws.
        /// </summary>
        public BoundaryType BoundaryType
        {
            get
            {
                object prop = base.GetValue("Definition.Boundary");
                if (prop == null)
                {
                    return BoundaryType.STICK;
                }
                return (BoundaryType)Enum.Parse(typeof(BoundaryType), prop.ToString());
            }
        }
    }
}
