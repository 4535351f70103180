using System;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon gallery.
    /// </summary>
    public interface IGalleryContainer : IPanelItem
    {
        /// <summary>Gets the width of the gallery.</summary>
        int Width { get; }

        /// <summary>Gets whether the gallery can pop up in full.</summary>
        bool EnableGalleryPopup { get; }

        /// <summary>Gets the handler called when the popup closes.</summary>
        EventHandler GalleryPopupClose { get; }
    }
}
