namespace RenvoDor.Properties.Value
{
    /// <summary>
    /// Two values of any type.
    /// </summary>
    public interface IPair
    {
        /// <summary>First value.</summary>
        object Alpha { get; }

        /// <summary>Second value.</summary>
        object Beta { get; }
    }
}
