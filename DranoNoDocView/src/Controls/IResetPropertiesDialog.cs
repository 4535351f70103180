using System.Collections.Generic;
using System.Windows.Forms;

using RenvoDor.Model;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Dialog that resets overridden properties to their template defaults.
    /// </summary>
    public interface IResetPropertiesDialog
    {
        /// <summary>
        /// Sets the owners whose overridden properties are offered.
        /// </summary>
        void InitDialog(IList<IPropertyOwner> owners);

        /// <summary>
        /// Shows the dialog and resets what the user picked when it is confirmed.
        /// </summary>
        DialogResult DisplayDialog();
    }
}
