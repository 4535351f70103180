namespace RenvoDor.Properties
{
    /// <summary>
    /// When a property is shown to the user.
    /// </summary>
    public enum Visibility
    {
        Visible,
        Hidden,
        VisibleIfEmbedded,
        VisibleIfNotEmbedded,
    }
}
