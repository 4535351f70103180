namespace RenvoDor.Properties.Value
{
    /// <summary>
    /// Three values of any type.
    /// </summary>
    public interface ITriplet
    {
        /// <summary>First value.</summary>
        object Alpha { get; }

        /// <summary>Second value.</summary>
        object Beta { get; }

        /// <summary>Third value.</summary>
        object Gamma { get; }
    }
}
