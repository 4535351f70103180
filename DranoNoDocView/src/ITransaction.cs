namespace DranoNoDocView
{
    /// <summary>
    /// A group of steps that is recorded as one undo step when it is committed.
    /// </summary>
    public interface ITransaction
    {
        /// <summary>
        /// Gets or sets whether the steps are done only at commit (true) or as they are recorded.
        /// </summary>
        bool IsDelayed { get; set; }

        /// <summary>
        /// Gets the steps recorded so far.
        /// </summary>
        IMultiAction AccumulatingAction { get; }
    }
}
