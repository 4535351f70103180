using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon combo box.
    /// </summary>
    public interface IDranoNoComboControl : IDranoNoUIControl
    {
        /// <summary>Gets or sets the selected item.</summary>
        object SelectedItem { get; set; }

        /// <summary>Gets or sets the index of the selected item.</summary>
        int SelectedIndex { get; set; }

        /// <summary>Gets the selected text.</summary>
        string SelectedText { get; }

        /// <summary>Gets the items.</summary>
        ComboBox.ObjectCollection Items { get; }
    }
}
