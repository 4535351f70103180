namespace DranoNo.Simulation
{
    /// <summary>
    /// Interface describing a generalized probability distribuion setup
    /// </summary>
    public interface IDistribution
    {
        /// <summary>
        /// Flag indicating whether the described distribution can be reset to recreate the same list of
        /// random numbers within its distribution
        /// </summary>
        bool CanReset { get; }
        /// <summary>
        /// Indicates the maximum value 
        /// </summary>
        double Maximum { get; set; }
        /// <summary>
        /// Provides the computated mean value of the distribution.
        /// </summary>
        double Mean { get; }
        /// <summary>
        /// Provides the computed median value of the distribution.
        /// </summary>
        double Median { get; }
        /// <summary>
        /// Indicates the minium value for the distribtion.
        /// </summary>
        double Minimum { get; set; }
        /// <summary>
        /// Provides the mode of the distribution.
        /// </summary>
        double[] Mode { get; }
        /// <summary>
        /// Retuns the variance of the distribution
        /// </summary>
        double Variance { get; }
        /// <summary>
        /// Returns a value within the distribution
        /// </summary>
        /// <returns>A value of the Maximum value parameter</returns>
        double NextDouble();
        /// <summary>
        /// Force a reset of the distribution such that subsequent calls to the distribution will 
        /// replay past values as originally generated.
        /// </summary>
        /// <returns></returns>
        bool Reset();
        /// <summary>
        /// Random source that feeds the distribution; with CanReset, Reset replays the draws.
        /// </summary>
        IRandGenerator Generator { get; set; }
    }
}
