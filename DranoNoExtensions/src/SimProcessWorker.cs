using System;
using System.ComponentModel;

using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform;

namespace DranoNo.Extensions
{
	/// <summary>
	/// The background worker of one simulation run. SimController's OnRun calls
	/// ProcessManager.InitProcess and sets ProcessId on the UI thread, and its DoWork handler calls
	/// Run on the worker thread; the run is steered from the UI thread with that id.
	/// </summary>
	internal sealed class SimProcessWorker : BackgroundWorker
	{
		public SimProcessWorker(IProcessManager pm, IDocument doc)
		{
			mProcessManager = pm;
			mDocument = doc;
		}

		public IDocument Document
		{
			get { return mDocument; }
		}

		public Guid ProcessId
		{
			get { return mProcessId; }
			set { mProcessId = value; }
		}

		/// <summary>
		/// True while the process is paused (or not started yet).
		/// </summary>
		public bool IsStopped
		{
			get { return mProcessId == Guid.Empty || mProcessManager.IsStopped(mProcessId); }
		}

		public void PauseSim()
		{
			if (mProcessId != Guid.Empty)
				mProcessManager.Stop(mProcessId);
		}

		public void RestartSim()
		{
			if (mProcessId != Guid.Empty)
				mProcessManager.Resume(mProcessId);
		}

		public void StepSim()
		{
			if (mProcessId != Guid.Empty)
				mProcessManager.Step(mProcessId);
		}

		public void ResetSim()
		{
			if (mProcessId != Guid.Empty)
				mProcessManager.Reset(mProcessId);
		}

		/// <summary>
		/// Reports the run's percent to the window only when it differs from the last one reported:
		/// the universe reports after every step, and a report per step flooded the window's queue
		/// until the run ended (no click got through). Messages (ReportProgress(-1, message)) all go.
		/// </summary>
		public void ReportPercent(int percent)
		{
			if (percent != mLastPercent)
			{
				mLastPercent = percent;
				ReportProgress(percent);
			}
		}

		/// <summary>
		/// Ends the run: the process is told to finish (Kill sets it Done), so the blocking Run on
		/// the worker thread returns and RunWorkerCompleted follows; the process manager forgets
		/// the id only when SimController kills it there.
		/// </summary>
		public void CancelSim()
		{
			if (mProcessId != Guid.Empty)
			{
				foreach (IAnalysisProcess proc in mProcessManager.Processes)
				{
					if (proc != null && proc.Id == mProcessId)
					{
						// A paused run's loop sees Done too; restarting it as well could let one more
						// block run before the loop saw Done.
						proc.Kill();
						break;
					}
				}
			}
			if (WorkerSupportsCancellation && IsBusy)
				CancelAsync();
		}

		private readonly IProcessManager mProcessManager;
		private readonly IDocument mDocument;
		private Guid mProcessId;
		private int mLastPercent = -1;
	}
}
