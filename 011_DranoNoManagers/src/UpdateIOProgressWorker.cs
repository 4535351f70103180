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
            mDlg = new DranoNoDocView.Controls.FileIOProgressDlg();
            mDlg.Text = mTxt;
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
                    mDlg.Invoke(msgCallback, new object[] { evt.Message });
                }
                else if (e.ProgressPercentage == 100)
                {
                    closeCallback = new SetVoidCallback(CloseDialog);
                    // Invoke waits for the dialog thread, so Complete is set only after the dialog
                    // has closed.
                    mDlg.Invoke(closeCallback);
                    this.Complete = true;
                }
                else
                {
                    evt = e.UserState as DocIOEventArgs;
                    intCallback = new SetIntCallback(UpdatePercent);
                    mDlg.Invoke(intCallback, new object[] { e.ProgressPercentage });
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
