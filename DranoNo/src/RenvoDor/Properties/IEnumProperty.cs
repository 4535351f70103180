namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is one string out of a fixed list.
    /// </summary>
    public interface IEnumProperty : IMetaProperty
    {
        /// <summary>Gets the allowed values.</summary>
        string[] GetValues();
    }
}
