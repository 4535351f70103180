namespace RenvoDor.Properties
{
    /// <summary>
    /// A variable a template publishes into the simulation.
    /// </summary>
    public class Publication : IPublication
    {
        private int mId;
        private string mName;
        private string mDescription;
        private PropertyType mType;

        /// <summary>
        /// Creates the publication.
        /// </summary>
        public Publication(int id, string name, string description, PropertyType type)
        {
            mId = id;
            mName = name;
            mDescription = description;
            mType = type;
        }

        /// <summary>Id of the publication within its template.</summary>
        public int Id { get { return mId; } }

        /// <summary>Name of the published variable.</summary>
        public string Name { get { return mName; } }

        /// <summary>Description of the published variable.</summary>
        public string Description { get { return mDescription; } }

        /// <summary>Data type of the published variable.</summary>
        public PropertyType Type { get { return mType; } }
    }
}
