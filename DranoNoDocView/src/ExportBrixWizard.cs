/*
 * Shows a fixed-size modal dialog where the user picks a target file and a check box state, then
 * writes the brix as a brix set to that file and registers the file as a user template. InitWizard
 * must run before ShowWizard, because ShowWizard reads the application, template and brix that
 * InitWizard stores. The browse button only rewrites the path text box, which ShowWizard reads
 * after the dialog closes. Export happens only when the dialog ends with OK and the path is not
 * empty, and registration only when saving returns true.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DranoNo.Platform;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;

using DranoNoDocView.Controls;

namespace DranoNoDocView
{
    /// <summary>
    /// Exports a brix as a user brix template file, which is then registered with the brix
    /// manager. Created by name through <see cref="Dialogs.ShowExportWizard"/>.
    /// </summary>
    public class ExportBrixWizard : Form, IExportWizard
    {
        /// <summary>
        /// Set by InitWizard and null until then; ShowWizard uses the application to register the
        /// saved file.
        /// </summary>
        private IDranoNoApp mApp;
        private IBrixTemplate mTemplate;
        private IBrix mBrix;
        private readonly TextBox txtFile;
        private readonly CheckBox chkChildren;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportBrixWizard"/> class.
        /// </summary>
        public ExportBrixWizard()
        {
            Label lblFile = new Label { Text = "Export to:", Location = new Point(12, 15), AutoSize = true };
            txtFile = new TextBox { Location = new Point(80, 12), Width = 280 };
            Button btnBrowse = new Button { Text = "...", Location = new Point(366, 11), Width = 30 };
            btnBrowse.Click += OnBrowse;
            chkChildren = new CheckBox { Text = "Include the brix it contains", Location = new Point(80, 42), AutoSize = true, Checked = true };
            // Because this button carries DialogResult.OK, clicking it closes the modal dialog
            // with the result that ShowWizard tests.
            Button btnOK = new Button { Text = "Export", Location = new Point(240, 76), DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(321, 76), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblFile, txtFile, btnBrowse, chkChildren, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(408, 111);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Sets the application, the brix and its template; the file defaults to the user
        /// templates folder.
        /// </summary>
        public void InitWizard(IDranoNoApp app, IBrixTemplate template, IBrix brix)
        {
            mApp = app;
            mTemplate = template;
            mBrix = brix;
            Text = "Export " + brix.Name;
            // For a brix named "Pump" this gives the path DranoNo\UserTemplates\Pump.brix under
            // the roaming application data folder.
            txtFile.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"DranoNo\UserTemplates\" + brix.Name + ".brix");
        }

        /// <summary>
        /// Shows the wizard and exports when the user confirms.
        /// </summary>
        public void ShowWizard()
        {
            if (ShowDialog() == DialogResult.OK && txtFile.Text.Length > 0)
            {
                // With no template, a null publisher is passed.
                brixSet set = BrixFactory.CreateBrixSet(mBrix, mTemplate != null ? mTemplate.Publisher : null, null, null, chkChildren.Checked, null);
                // Creates the target folder, such as the default UserTemplates folder, before
                // saving; GetFullPath first resolves a relative path against the current
                // directory.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(txtFile.Text)));
                if (BrixFactory.SaveBrixSet(set, txtFile.Text))
                {
                    mApp.BrixManager.RegisterUserTemplate(txtFile.Text);
                }
            }
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Brix Templates (*.brix)|*.brix";
                dlg.DefaultExt = "brix";
                // Opens the save dialog on the path already typed, so browsing starts from the
                // default or edited file.
                dlg.FileName = txtFile.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;
                }
            }
        }
    }
}
