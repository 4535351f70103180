namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value holds one double per referenced brix; the referenced templates come
    /// from <see cref="IReferenceBrixProperty"/>, the bounds and units of each double from
    /// <see cref="IDoubleProperty"/>.
    /// </summary>
    public interface IRefBrixDoubleMatrixProperty : IReferenceBrixProperty, IDoubleProperty
    {
        /// <summary>Value given to a newly referenced brix.</summary>
        double DefaultValue { get; }

        /// <summary>True if the values must add up to <see cref="SumValue"/>.</summary>
        bool CheckSum { get; }

        /// <summary>The sum the values must reach when <see cref="CheckSum"/> is set.</summary>
        double SumValue { get; }
    }
}
