/*
 * Bundles a boundary type with a lower and an upper limit in a ValueSet. The type is stored under
 * its own key, 1000, and the limits under the First and Last keys, and typed properties read them
 * back.
 */
using DranoNo.Analysis;
using DranoNo.Analysis.Value;
using DranoNo.Simulation;
using DranoNo.SLX;

namespace DranoNo.Analysis.Optimization.PSO {
  // Serializable like the genes: a saved swarm keeps its space.
  [System.Serializable]
  public class PSOValueLimits : ValueSet , IBoundary 
{
  private	const int BoundaryValue = 1000;

  public PSOValueLimits(BoundaryType boundary, double lower, double upper) {
    this[BoundaryValue] = boundary;
    this[MetaValueSetKeys.First] = lower;
    this[MetaValueSetKeys.Last] = upper;
  }

  public BoundaryType Boundary {
    get {
      return (BoundaryType)this[BoundaryValue] ;
    }
  }

  public double First {
    get { return (double)this[MetaValueSetKeys.First]; }
  }
  public double Last {
    get { return (double)this[MetaValueSetKeys.Last]; }
  }
}
}
