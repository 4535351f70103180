/*
 * Declares a settable generation limit, typed as a double.
 */
namespace DranoNo.Analysis.Optimization
{
    public interface IOptProcess
    {
        double MaxGenerations { get; set; }
    }
}
