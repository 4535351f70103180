namespace DranoNoDocView
{
    /// <summary>
    /// Values a view keeps between openings, by integer key.
    /// </summary>
    public interface IViewState
    {
        /// <summary>
        /// Stores a value under a key.
        /// </summary>
        void SetValue(int key, object value);

        /// <summary>
        /// Gets the value of a key, or null.
        /// </summary>
        object GetValue(int key);
    }
}
