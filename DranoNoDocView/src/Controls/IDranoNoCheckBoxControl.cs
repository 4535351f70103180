using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon check box.
    /// </summary>
    public interface IDranoNoCheckBoxControl : IDranoNoUIControl
    {
        /// <summary>Gets the check state.</summary>
        CheckState CheckState { get; }
    }
}
