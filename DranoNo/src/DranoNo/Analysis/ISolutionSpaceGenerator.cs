namespace DranoNo.Analysis
{
    #region ISolutionSpaceGenerator
    /// <summary>
    /// Interface for transforming normalized [0,1] values into real variable space
    /// </summary>
    public interface ISolutionSpaceGenerator
    {
        /// <summary>
        /// Decoder and SolutionSpace are exposed together so callers can map a normalized point
        /// through the decoder into the matching solution space.
        /// </summary>
        SolutionDecoder Decoder { get; }
        SolutionSpace SolutionSpace { get; }
    }
    #endregion
}
