namespace RenvoDor.Properties
{
    /// <summary>
    /// A variable a template publishes into the simulation.
    /// </summary>
    public interface IPublication
    {
        /// <summary>Id of the publication within its template.</summary>
        int Id { get; }

        /// <summary>Name of the published variable.</summary>
        string Name { get; }

        /// <summary>Description of the published variable.</summary>
        string Description { get; }

        /// <summary>Data type of the published variable.</summary>
        PropertyType Type { get; }
    }
}
