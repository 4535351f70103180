namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is three doubles.
    /// </summary>
    public interface ITripletProperty : IMetaProperty
    {
        /// <summary>The first element.</summary>
        IDoubleProperty Alpha { get; }

        /// <summary>The second element.</summary>
        IDoubleProperty Beta { get; }

        /// <summary>The third element.</summary>
        IDoubleProperty Gamma { get; }
    }
}
