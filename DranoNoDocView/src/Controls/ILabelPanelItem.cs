namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon label.
    /// </summary>
    public interface ILabelPanelItem : IPanelItem
    {
        /// <summary>Gets the text.</summary>
        string Text { get; }

        /// <summary>Gets the width; zero keeps the default.</summary>
        int Width { get; }
    }
}
