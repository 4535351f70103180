using System.Linq;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Random source; with CanReset, Reset replays the same sequence.
    /// </summary>
    public interface IRandGenerator
    {
        /// <summary>
        /// Flag indicating whether the described distribution can be reset to recreate the same list of
        /// random numbers within its distribution
        /// </summary>
        bool CanReset { get; }
        ///
        /// Summary:
        ///     Indicates the maximum value for the distribution
        int Next();
        ///
        /// Summary:
        ///     Retuns a value from 0 to the Maximum value provided
        ///
        /// Parameters:
        ///   maxValue:
        ///     Indicates the provided constant maximum
        int Next(int maxValue);
        ///
        /// Summary:
        ///     Provides a value stipulated to be within the minium and the maximum
        ///
        /// Parameters:
        ///   minValue:
        ///     Minimum value for the returned distribution sample
        ///
        ///   maxValue:
        ///     Maximum value for the returned distribution sample
        ///
        /// Returns:
        ///     A value between minValue and maxValue
        int Next(int minValue, int maxValue);
        /// <summary>
        /// Returns a random boolean.
        /// </summary>
        bool NextBoolean();
        /// <summary>
        /// Fill the provided buffer with a distribution random values
        /// </summary>
        /// <param name="buffer"></param>
        void NextBytes(byte[] buffer);
        ///
        /// Summary:
        ///     Returns a value within the distribution
        ///
        /// Returns:
        ///     A value of the Maximum value parameter
        double NextDouble();
        ///
        /// Summary:
        ///     Returns a random double value from the distribution
        ///
        /// Parameters:
        ///   maxValue:
        ///     maximum value sent to the distribution in this sample
        ///
        /// Returns:
        ///     a value within the distribution
        double NextDouble(double maxValue);
        ///
        /// Summary:
        ///     Returns a random double value from the distribution
        ///
        /// Parameters:
        ///   minValue:
        ///     Provides the minimum value of the random distribution selection
        ///
        ///   maxValue:
        ///     Provides the maximum value of the random distribution selection
        ///
        /// Returns:
        ///     A double value stipulated within the constraint of the distribution
        double NextDouble(double minValue, double maxValue);
        ///
        /// Summary:
        ///     Forces a repeat in the distribution so that the distribution can be repeated and the user will get the same set
        ///     of random values within the distribution.
        bool Reset();
    }
}
