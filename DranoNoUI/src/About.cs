/*
 * Builds a fixed-size modal box that shows the program name, the executing assembly's version, the
 * edition with a trial marker, and the support address, all read from the MainForm it is given.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DranoNoUI
{
    /// <summary>
    /// The About box: program name and version, edition and licence state, support address.
    /// </summary>
    public class About : Form
    {
        /// <summary>
        /// Creates the About box for the running application.
        /// </summary>
        public About(MainForm app)
        {
            Text = "About DranoNo";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 180);

            Label info = new Label();
            info.Dock = DockStyle.Fill;
            info.Padding = new Padding(12);
            // The trial suffix appears only when LicenseInfo is set and reports a trial, so a null
            // LicenseInfo reads as a full edition. {0} puts each part on its own line, and the
            // doubled {0} leaves a blank line.
            info.Text = string.Format("DranoNo{0}Version {1}{0}Edition: {2}{3}{0}{0}Support: {4}",
                Environment.NewLine,
                Assembly.GetExecutingAssembly().GetName().Version,
                app.Edition,
                app.LicenseInfo != null && app.LicenseInfo.IsTrial ? " (trial)" : string.Empty,
                app.SupportEmail);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;

            Controls.Add(info);
            Controls.Add(ok);
            // One button serves as both accept and cancel, so Enter, Esc and a click all close the
            // box with OK.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
