namespace DranoNo.Analysis
{
    /// <summary>
    /// Enumerates the ways a variable can be varied
    /// </summary>
    public enum VariableMode
    {
        /// <summary>
        /// None is zero, so an unset mode reads as None.
        /// </summary>
        None = 0,
        Constant = 1,
        ContinuousRange = 2,
        DiscreteRange = 3,
        Collection = 4,
        DeltaValue = 5
    }
}
