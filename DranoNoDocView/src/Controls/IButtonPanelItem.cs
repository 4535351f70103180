namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon button.
    /// </summary>
    public interface IButtonPanelItem : IPanelItem
    {
        /// <summary>
        /// Gets the horizontal padding between image and text.
        /// </summary>
        int HPadding { get; }

        /// <summary>
        /// Gets the vertical padding between image and text.
        /// </summary>
        int VPadding { get; }

        /// <summary>
        /// Gets how the button shows image and text.
        /// </summary>
        ButtonStyle ButtonStyle { get; }

        /// <summary>
        /// Gets the shortcut name, or null.
        /// </summary>
        string Shortcut { get; }
    }
}
