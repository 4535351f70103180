using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RenvoDor.Model;
using RenvoDor.Properties;

using DranoNoDocView.Controls;

namespace DranoNoDocView
{
    /// <summary>
    /// Lists the overridden properties of the given owners; the checked ones are set back to their
    /// template defaults. Created by name through <see cref="Dialogs.ShowResetPropertiesDialog"/>.
    /// </summary>
    public class ResetPropertiesDialog : Form, IResetPropertiesDialog
    {
        private readonly CheckedListBox lstProperties;
        private readonly List<KeyValuePair<IPropertyOwner, IMetaProperty>> mEntries = new List<KeyValuePair<IPropertyOwner, IMetaProperty>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetPropertiesDialog"/> class.
        /// </summary>
        public ResetPropertiesDialog()
        {
            lstProperties = new CheckedListBox { Location = new Point(12, 12), Size = new Size(360, 200), CheckOnClick = true };
            Button btnOK = new Button { Text = "Reset", Location = new Point(216, 222), DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(297, 222), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lstProperties, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 257);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Reset Properties";
        }

        /// <summary>
        /// Lists the overridden properties of each owner as "owner: property".
        /// </summary>
        public void InitDialog(IList<IPropertyOwner> owners)
        {
            foreach (IPropertyOwner owner in owners)
            {
                foreach (IMetaProperty meta in owner.OverriddenProperties)
                {
                    mEntries.Add(new KeyValuePair<IPropertyOwner, IMetaProperty>(owner, meta));
                    lstProperties.Items.Add(owner.Name + ": " + meta.DisplayName);
                }
            }
        }

        /// <summary>
        /// Shows the dialog; when confirmed, each checked property is set back to its template
        /// default (an owner holding null takes the template's value).
        /// </summary>
        public DialogResult DisplayDialog()
        {
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                foreach (int index in lstProperties.CheckedIndices)
                {
                    mEntries[index].Key.SetValue(mEntries[index].Value.Key, null);
                }
            }
            return result;
        }
    }
}
