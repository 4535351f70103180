namespace RenvoDor.Properties
{
    /// <summary>
    /// When a property is shown to the user.
    /// </summary>
    public enum Visibility
    {
        Hidden,
        Visible,
        VisibleIfEmbedded,
        VisibleIfNotEmbedded,
    }
}
