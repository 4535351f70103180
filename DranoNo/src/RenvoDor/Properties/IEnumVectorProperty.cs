namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of choices from a fixed set.
    /// </summary>
    public interface IEnumVectorProperty : IMetaProperty
    {
        /// <summary>Returns the allowed choices.</summary>
        string[] GetValues();
    }
}
