using System;
using System.Drawing;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon colour picker.
    /// </summary>
    public interface IColorPickerDropDown : IPanelItem
    {
        /// <summary>
        /// Gets the popup width; zero keeps the default.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Gets the label.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets the image, which takes precedence over the label.
        /// </summary>
        new Image Image { get; }

        /// <summary>
        /// Gets the handler called when the colour changes.
        /// </summary>
        EventHandler SelectedColorChanged { get; }
    }
}
