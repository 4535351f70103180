using System;

namespace DranoNo.Analysis.Optimization.PSO
{
    // this variable exposes the particle swarm optimization specific settings
    // Serializable like the variable it extends: a document holding one is saved with it.
    [Serializable]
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
