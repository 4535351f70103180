using System;
using System.Drawing;
using System.Windows.Forms;

namespace DranoNoUI
{
    /// <summary>
    /// Shows an error message in a read-only text box. The user either goes on (Continue) or
    /// quits the program (Quit, returned as Abort).
    /// </summary>
    public class AppErrorDlg : Form
    {
        private AppErrorDlg(string message)
        {
            Text = Resource1.exUIError;
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 260);

            TextBox txtMessage = new TextBox();
            txtMessage.Multiline = true;
            txtMessage.ReadOnly = true;
            txtMessage.ScrollBars = ScrollBars.Both;
            txtMessage.WordWrap = false;
            txtMessage.Dock = DockStyle.Fill;
            txtMessage.Text = message;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;

            Button btnContinue = new Button();
            btnContinue.Text = "Continue";
            btnContinue.DialogResult = DialogResult.OK;

            Button btnQuit = new Button();
            btnQuit.Text = "Quit";
            btnQuit.DialogResult = DialogResult.Abort;

            buttons.Controls.Add(btnContinue);
            buttons.Controls.Add(btnQuit);
            Controls.Add(txtMessage);
            Controls.Add(buttons);
            AcceptButton = btnContinue;
            CancelButton = btnContinue;
            ActiveControl = btnContinue;
        }

        /// <summary>
        /// Shows the message modally over owner (may be null). Returns Abort when the user chose
        /// to quit, OK otherwise.
        /// </summary>
        public static DialogResult Show(string message, IWin32Window owner)
        {
            using (AppErrorDlg dlg = new AppErrorDlg(message))
            {
                return dlg.ShowDialog(owner);
            }
        }
    }
}
