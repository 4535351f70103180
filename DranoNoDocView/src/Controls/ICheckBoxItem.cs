using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon check box.
    /// </summary>
    public interface ICheckBoxItem : IPanelItem
    {
        /// <summary>
        /// Gets the text of the check box.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets the look of the check box.
        /// </summary>
        CheckBoxStyle CheckBoxStyle { get; }

        /// <summary>
        /// Gets the initial state.
        /// </summary>
        CheckState State { get; }

        /// <summary>
        /// Gets the position of the box.
        /// </summary>
        CheckBoxPosition CheckBoxPosition { get; }

        /// <summary>
        /// Gets whether the item starts a group.
        /// </summary>
        bool BeginGroup { get; }
    }
}
