using System;
using System.Drawing;
using System.Windows.Forms;
using DranoNo.Licensing;

namespace DranoNoUI
{
    /// <summary>
    /// The start-up window: the splash picture, the edition, a status line and a progress bar.
    /// It fades itself in on a timer up to full opacity (MainForm_Load waits for that), and
    /// after SetHideTimer fades out and closes.
    /// </summary>
    public class SplashDlg : Form
    {
        private const double FadeStep = 0.1;

        private Label mStatus;
        private ProgressBar mProgress;
        private Timer mTimer;
        private bool mHiding;

        /// <summary>
        /// Creates the splash window for a picture (may be null) and the edition in use.
        /// </summary>
        public SplashDlg(Image image, Edition edition)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            ClientSize = image != null ? new Size(image.Width, image.Height + 40) : new Size(400, 290);
            Opacity = 0.0;

            PictureBox picture = new PictureBox();
            picture.Dock = DockStyle.Fill;
            picture.SizeMode = PictureBoxSizeMode.CenterImage;
            picture.Image = image;

            Label lblEdition = new Label();
            lblEdition.Dock = DockStyle.Top;
            lblEdition.TextAlign = ContentAlignment.MiddleRight;
            lblEdition.Padding = new Padding(0, 0, 8, 0);
            lblEdition.Text = edition.ToString();

            mStatus = new Label();
            mStatus.Dock = DockStyle.Bottom;
            mStatus.Height = 20;

            mProgress = new ProgressBar();
            mProgress.Dock = DockStyle.Bottom;
            mProgress.Height = 12;

            Controls.Add(picture);
            Controls.Add(lblEdition);
            Controls.Add(mStatus);
            Controls.Add(mProgress);

            mTimer = new Timer();
            mTimer.Interval = 40;
            mTimer.Tick += OnTick;
            mTimer.Start();
        }

        /// <summary>
        /// Shows a status text.
        /// </summary>
        public void SetLabel(string text)
        {
            mStatus.Text = text;
            mStatus.Refresh();
        }

        /// <summary>
        /// Shows the progress of the start, 0 to 100.
        /// </summary>
        public void SetPercent(int percent)
        {
            mProgress.Value = Math.Max(0, Math.Min(100, percent));
            mProgress.Refresh();
        }

        /// <summary>
        /// Starts fading out; the window closes itself when it is invisible.
        /// </summary>
        public void SetHideTimer()
        {
            mHiding = true;
            mTimer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (!mHiding)
            {
                // Ends at exactly 1.0, the value the loading form waits for.
                Opacity = Opacity + FadeStep >= 1.0 ? 1.0 : Opacity + FadeStep;
                if (Opacity >= 1.0)
                {
                    mTimer.Stop();
                }
            }
            else if (Opacity > FadeStep)
            {
                Opacity -= FadeStep;
            }
            else
            {
                mTimer.Stop();
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
