namespace DranoNo.Analysis
{
    /// <summary>
    /// Enumerates the ways a variable can be varied; a set of supported modes combines them.
    /// </summary>
    [System.Flags]
    public enum VariableMode
    {
        /// <summary>
        /// None is zero, so an unset mode reads as None.
        /// </summary>
        None = 0,
        Constant = 1,
        ContinuousRange = 2,
        DiscreteRange = 4,
        Collection = 8,
        DeltaValue = 16
    }
}
