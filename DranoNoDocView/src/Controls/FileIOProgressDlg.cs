using System.Drawing;
using System.Windows.Forms;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Small dialog that shows the progress of loading or saving a document.
    /// </summary>
    public class FileIOProgressDlg : Form
    {
        private readonly Label mLabel;
        private readonly ProgressBar mBar;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileIOProgressDlg"/> class.
        /// </summary>
        public FileIOProgressDlg()
        {
            mLabel = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            mBar = new ProgressBar { Dock = DockStyle.Top, Minimum = 0, Maximum = 100 };
            Controls.Add(mBar);
            Controls.Add(mLabel);
            ClientSize = new Size(320, 56);
            Padding = new Padding(8, 4, 8, 4);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Sets the message shown above the progress bar.
        /// </summary>
        public string Message
        {
            set { mLabel.Text = value; }
        }

        /// <summary>
        /// Sets the progress, from 0 to 100.
        /// </summary>
        public int PercentComplete
        {
            set { mBar.Value = System.Math.Max(0, System.Math.Min(100, value)); }
        }
    }
}
