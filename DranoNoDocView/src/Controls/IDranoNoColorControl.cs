using System.Drawing;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon colour picker.
    /// </summary>
    public interface IDranoNoColorControl : IDranoNoUIControl
    {
        /// <summary>Gets or sets the selected colour.</summary>
        Color Color { get; set; }
    }
}
