namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a table function: y values over the x range, one every x step.
    /// </summary>
    public interface ITableFunctionProperty : IMetaProperty
    {
        /// <summary>Smallest x; the first point of a value.</summary>
        double LowerBoundX { get; }

        /// <summary>Largest x; the last point of a value.</summary>
        double UpperBoundX { get; }

        /// <summary>Smallest allowed y.</summary>
        double LowerBoundY { get; }

        /// <summary>Largest allowed y.</summary>
        double UpperBoundY { get; }

        /// <summary>Distance between two x values.</summary>
        double StepX { get; }

        /// <summary>Increment of y used by editors.</summary>
        double StepY { get; }

        /// <summary>Number of decimal places of x.</summary>
        int PrecisionX { get; }

        /// <summary>Number of decimal places of y.</summary>
        int PrecisionY { get; }

        /// <summary>Description of the x axis.</summary>
        string DescriptionX { get; }

        /// <summary>Description of the y axis.</summary>
        string DescriptionY { get; }
    }
}
