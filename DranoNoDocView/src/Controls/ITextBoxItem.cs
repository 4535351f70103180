using System;
using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon text box.
    /// </summary>
    public interface ITextBoxItem : IPanelItem
    {
        /// <summary>Gets the initial text.</summary>
        string Text { get; }

        /// <summary>Gets the width of the text box.</summary>
        int TextBoxWidth { get; }

        /// <summary>Gets the maximum text length.</summary>
        int MaxLength { get; }

        /// <summary>Gets the handler called on each key release.</summary>
        KeyEventHandler TextChangedEventHandler { get; }

        /// <summary>Gets the handler called when the text box loses focus.</summary>
        EventHandler LostFocusHandler { get; }
    }
}
