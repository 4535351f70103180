/*
 * Declares a read-only boundary type and the three modes WRAP, BOUNCE and STICK.
 */
namespace DranoNo.Analysis.Optimization.PSO
{
    public interface IBoundary
    {
        BoundaryType Boundary {get;}
    } 

    public enum BoundaryType
    {
        WRAP,
        BOUNCE,
        STICK
    }
}
