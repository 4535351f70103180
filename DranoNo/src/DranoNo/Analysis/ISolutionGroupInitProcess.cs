/*
 * Exposes a solution group together with a solution decoder.
 */
using RenvoDor.Model;

namespace DranoNo.Analysis
{
    public interface ISolutionGroupInitProcess
    {
        ISolutionGroup SolutionGroup { get; }
        ISolutionDecoder Decoder { get; }
    }
}
