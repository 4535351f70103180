namespace RenvoDor.Properties
{
    /// <summary>
    /// A value that is stored and edited as text.
    /// </summary>
    public interface ICustomValue
    {
        /// <summary>Returns the value as text.</summary>
        string ValueToString();

        /// <summary>Sets the value from its text form.</summary>
        void StringToValue(string str);
    }
}
