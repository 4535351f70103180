using System.Globalization;
using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Message box that reads right to left when its owner or the UI culture does.
    /// </summary>
    public static class RtlAwareMessageBox
    {
        /// <summary>
        /// Shows a message box with buttons only.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Shows a message box; right-to-left reading is added when the owner or culture needs it.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            Control control = owner as Control;
            bool rtl = control != null ? control.RightToLeft == RightToLeft.Yes : CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
            if (rtl)
            {
                options |= MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
            }
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton, options);
        }
    }
}
