using System.ComponentModel;

using DranoNo.Platform.Events;

namespace DranoNo.Managers
{
    /// <summary>
    /// Shows a modal progress dialog on the worker thread while document I/O runs elsewhere;
    /// progress reports update or close it.
    /// </summary>
    public class UpdateIOProgressWorker : BackgroundWorker
    {
        private DranoNoDocView.Controls.FileIOProgressDlg mDlg;
        private string mTxt;

        public UpdateIOProgressWorker(string name)
        {
            // Notify the worker thread that we do not support cancelling.
            this.WorkerSupportsCancellation = false;

            // Notify the worker thread that we do report progress.
            this.WorkerReportsProgress = true;

            // Notify the worker thread that we adding events
            this.DoWork += new DoWorkEventHandler(OnDoWork);
            this.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            mTxt = name;
        }

        public bool Complete { get; private set; }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            // Mono keeps a dialog on a second thread only unreliably, so work done within a second
            // shows none.
            for (int i = 0; i < 20 && !Complete; i++)
            {
                System.Threading.Thread.Sleep(50);
            }
            if (Complete)
            {
                return;
            }
            mDlg = new DranoNoDocView.Controls.FileIOProgressDlg();
            mDlg.Text = mTxt;
            // The last report may come before the dialog can take it; then the dialog closes as it shows.
            mDlg.Shown += (s, a) => { if (Complete) ((System.Windows.Forms.Form)s).Close(); };
            // ShowDialog blocks until the dialog is closed, so this worker's DoWork runs for as
            // long as the dialog is open.
            mDlg.ShowDialog();
            if (mDlg != null)
                mDlg.BringToFront();
        }

        private delegate void SetIntCallback(int val);
        private delegate void SetTextCallback(string text);
        private delegate void SetVoidCallback();

        private void CloseDialog()
        {
            if (mDlg != null)
            {
                mDlg.Close();
                mDlg.Dispose();
                mDlg = null;
            }
        }
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                this.Complete = true;
            }
            // Reports arriving before the dialog exists, or when no cross-thread call is needed,
            // are dropped.
            if (mDlg != null && mDlg.InvokeRequired)
            {
                DocIOEventArgs evt;
                SetTextCallback msgCallback;
                SetVoidCallback closeCallback;
                SetIntCallback intCallback;

                // A percentage of -1 means the report carries a message in UserState instead of a
                // percentage.
                if (e.ProgressPercentage == -1)
                {
                    // UserState must be a DocIOEventArgs here, or evt is null and reading Message
                    // throws.
                    evt = e.UserState as DocIOEventArgs;
                    msgCallback = new SetTextCallback(UpdateMessage);
                    mDlg.BeginInvoke(msgCallback, new object[] { evt.Message });
                }
                else if (e.ProgressPercentage == 100)
                {
                    closeCallback = new SetVoidCallback(CloseDialog);
                    // Queued, not waited for: under Mono a wait for the dialog's thread from inside
                    // this thread's message loop never ends.
                    mDlg.BeginInvoke(closeCallback);
                }
                else
                {
                    evt = e.UserState as DocIOEventArgs;
                    intCallback = new SetIntCallback(UpdatePercent);
                    mDlg.BeginInvoke(intCallback, new object[] { e.ProgressPercentage });
                }
            }
        }

        private void UpdateMessage(string msg)
        {
            mDlg.Message = msg;
        }

        private void UpdatePercent(int pct)
        {
            mDlg.PercentComplete = pct;
        }

    }
}
