/*
 * A docked user control that lets the user pick an open model, function or analysis document and
 * run, pause, step, reset or stop its process, while listing the process's log messages and
 * showing its progress. Initialize subscribes to the application's document-view and
 * process-manager events. OnRun saves the document, gets a process id from the process manager and
 * starts a SimProcessWorker background worker that calls Run for that id. Two dictionaries, mSims
 * (document to process id) and mSimThreads (process id to worker), are read by every handler; they
 * are filled together in OnRun and emptied together in SimCompleted or DocViewManager_DocClosed.
 * Process-manager callbacks go through the worker's ReportProgress so that SimProgressChanged
 * updates the list and progress bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNoDocView;
using DranoNo.Documents;
using RenvoDor.Model;

namespace DranoNo.Extensions
{
	public sealed partial class SimController : UserControl, IExtension
	{
		#region Public Members
		public SimController()
		{
			InitializeComponent();
			// OnSortColumn reads this sorter back and reconfigures it; if a different comparer is
			// set, column clicks do nothing.
			lstBrixInfo.ListViewItemSorter = new ListViewColumnSorter();
            // The order of the images sets the ImageIndex values used in SimProgressChanged and
            // SimCompleted: 0 is the error icon and 1 is the warning icon.
            lstBrixInfo.SmallImageList = new System.Windows.Forms.ImageList();
            lstBrixInfo.SmallImageList.Images.Add(Resources.Error);
			lstBrixInfo.SmallImageList.Images.Add(Resources.Warning);

            Name = Resources.extSimControl;
			mSims = new Dictionary<IDocument, Guid>();
			mSimThreads = new Dictionary<Guid, SimProcessWorker>();
            // Only errors and warnings are listed until the context menu or ApplyUserSettings
            // changes the filter.
            mMessagesToShow = MessageTypes.Error | MessageTypes.Warning;
		}

		#region Overrides
		public override string ToString()
		{
			return Name;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		#region IExtension Implementation

		string IExtension.Name
		{
			get
			{
                return Name;
			}
		}

		/// <summary>
		/// Produces one line such as "Messages=3;Debug=False" followed by a newline;
		/// ApplyUserSettings reads the same two keys back.
		/// </summary>
		public string GetUserSettings()
		{
			StringBuilder sb = new StringBuilder();
            sb.AppendLine("Messages=" + ((int)mMessagesToShow).ToString() + ";" +
                          "Debug=" + mShowDebugMessages.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Splits the text on ';' into entries and each entry on '='. Every adjacent pair of pieces
		/// is tried as key and value, so "Messages=3" sets the filter to (MessageTypes)3. Unknown
		/// keys and entries without '=' are skipped. A Messages value that is not an integer resets
		/// the filter to errors and warnings, and a Debug match stops the scan of that entry.
		/// </summary>
		public void ApplyUserSettings(string settings)
		{
			string[] lines = settings.Split(new char[] { ';' });
			foreach (string line in lines)
			{
				string[] pv = line.Split(new char[] { '=' });
				if (pv.Length >= 2)
				{
					for (int i = 0; i < pv.Length - 1; ++i)
					{
                        if (pv[i] == "Debug")
                        {
                            mShowDebugMessages = Convert.ToBoolean(pv[i + 1]);
                            break;
                        }
                        else if (pv[i] == "Messages")
                        {
                            try
                            {
                                mMessagesToShow = (MessageTypes)Convert.ToInt32(pv[i + 1]);
                            }
                            catch
                            {
                                mMessagesToShow = MessageTypes.Error | MessageTypes.Warning;
                            }
                        }
					}
				}
			}

		}

		public DockStyle DefaultPosition
		{
			get { return DockStyle.Bottom; }
		}

		public Control ExtensionControl
		{
			get { return this; }
		}

		public System.Drawing.Image SmallImage
		{
			get { return null; }
		}

		/// <summary>
		/// This must run before any toolbar handler, because those handlers use mParentApp. If the
		/// document manager is not an IDocViewManager, the combo box is never filled; if
		/// ProcessManager is null, no progress or messages arrive.
		/// </summary>
		public void Initialize(IDranoNoApp parentApp)
		{
			mParentApp = parentApp as IDranoNoAppUI;
			IDocViewManager dvm = parentApp.DocManager as IDocViewManager;
			if (dvm != null)
			{
				dvm.DocOpened += DocViewManager_DocOpened;
				dvm.DocClosed += DocViewManager_DocClosed;
				dvm.DocSaved += DocViewManager_DocSaved;
				dvm.ViewActivated += DocViewManager_ViewActivated;
			}

			IProcessManager pm = parentApp.ProcessManager;
			if (pm != null)
            {
                pm.ProcessProgressed += OnUpdateProgress;
                pm.MessageRaised += OnMessageRaised;
            }
        }

		/// <summary>
		/// Detaches the handlers that Initialize attached, found through the stored mParentApp
		/// rather than the argument. Workers still in mSimThreads are asked to cancel only when the
		/// document manager is an IDocViewManager, and they are not removed from the dictionaries
		/// here.
		/// </summary>
		public void Shutdown(IDranoNoApp parentApp)
		{
			IDocViewManager dvm = mParentApp.DocManager as IDocViewManager;
			if (dvm != null)
			{
				dvm.DocOpened -= DocViewManager_DocOpened;
				dvm.DocClosed -= DocViewManager_DocClosed;
				dvm.DocSaved -= DocViewManager_DocSaved;
				dvm.ViewActivated -= DocViewManager_ViewActivated;

				foreach (SimProcessWorker spw in mSimThreads.Values)
				{
					spw.CancelAsync();
				}
			}

            IProcessManager pm = mParentApp.ProcessManager;
            if (pm != null)
            {
                pm.ProcessProgressed -= OnUpdateProgress;
                pm.MessageRaised -= OnMessageRaised;
            }
        }

		#endregion

		#endregion

		#region Private Members

		private void DocViewManager_DocOpened(object sender, DocEventArgs e)
		{
			// Analysis documents run their template's processes on their reference model.
			if (e.Document.Type == DocType.Model || 
				e.Document.Type == DocType.BrixFunction ||
				e.Document.Type == DocType.Analysis)
			{
				cmbModels.Items.Add(e.Document);
			}
		}

		/// <summary>
		/// The selection is read before the item is removed, because removal changes SelectedItem.
		/// A running process for the document is cancelled, killed and dropped from both maps, so
		/// SimCompleted later finds no document for that worker and skips its own cleanup.
		/// </summary>
		private void DocViewManager_DocClosed(object sender, DocEventArgs e)
		{
			bool selected = cmbModels.SelectedItem == e.Document;
			if (cmbModels.Items.Contains(e.Document))
			{
				cmbModels.Items.Remove(e.Document);
			}

			Guid simId = Guid.Empty;
			if (mSims.TryGetValue(e.Document, out simId))
			{
				SimProcessWorker spw = null;
				if (mSimThreads.TryGetValue(simId, out spw))
				{
					spw.CancelAsync();
					mSimThreads.Remove(simId);
				}
				mParentApp.ProcessManager.Kill(simId);
				mSims.Remove(e.Document);
			}

			if (selected)
			{
				cmbModels.SelectedIndex = -1;
			}
			// Run stays available whenever any runnable document is still listed, even when
			// nothing is selected.
			tsbRun.Enabled = (cmbModels.Items.Count > 0);
		}

		/// <summary>
		/// Removing the document and inserting it again at the same index makes the combo box show
		/// the item's current text after a save. The selection is restored if it pointed at this
		/// document.
		/// </summary>
		private void DocViewManager_DocSaved(object sender, DocEventArgs e)
		{
			if (cmbModels.Items.Contains(e.Document))
			{
				bool selected = cmbModels.SelectedItem == e.Document;
				int index = cmbModels.Items.IndexOf(e.Document);
				cmbModels.Items.RemoveAt(index);
				cmbModels.Items.Insert(index, e.Document);
				if (selected)
				{
					cmbModels.SelectedItem = e.Document;
				}
			}
		}

		/// <summary>
		/// Keeps the combo box in step with the active view, so the toolbar acts on the document
		/// being viewed; views of unlisted documents are ignored.
		/// </summary>
		private void DocViewManager_ViewActivated(object sender, ViewEventArgs e)
		{
			if (e.View != null && e.View.Document != null && cmbModels.Items.Contains(e.View.Document))
			{
				cmbModels.SelectedItem = e.View.Document;
			}
		}

		/// <summary>
		/// Resolves the selected document to its process id through mSims, then to its worker
		/// through mSimThreads. Returns null when nothing is selected or the document has no run.
		/// </summary>
		private SimProcessWorker GetSimProcessWorker()
		{
			SimProcessWorker spw = null;
			IDocument doc = cmbModels.SelectedItem as IDocument;
			if (doc != null)
			{
				Guid simId = Guid.Empty;
				if (mSims.TryGetValue(doc, out simId))
				{
					mSimThreads.TryGetValue(simId, out spw);
				}
			}
			return spw;
		}

		/// <summary>
		/// One button does three things. With no worker it starts a run, with a stopped worker it
		/// resumes, and with a running worker it pauses and enables Step and Reset.
		/// </summary>
		private void OnRun(object sender, EventArgs e)
		{
			IDocument doc = cmbModels.SelectedItem as IDocument;
			if (doc == null)
				return;

			// A document that was never saved must get a path through a Save As dialog, and
			// cancelling the dialog aborts the run. A dirty document that already has a path is
			// saved in place.
			if (String.IsNullOrEmpty(doc.FilePath) ||
				doc.IsDirty)
			{
				if (String.IsNullOrEmpty(doc.FilePath))
				{
					SaveFileDialog sfd = new SaveFileDialog();
					sfd.Filter = doc.DocTemplate.FileExtension.Filter;
					sfd.FilterIndex = 0;

					if (sfd.ShowDialog() == DialogResult.OK)
					{
						mParentApp.DocViewManager.SaveDocumentAs(doc, sfd.FileName);
					}
					else
					{
						MessageBox.Show("You must save your model before running.");
						return;
					}
				}
				else
				{
					mParentApp.DocViewManager.SaveDocument(doc);
				}
			}

			SimProcessWorker spw = GetSimProcessWorker();
			if (spw == null)
			{
				// Observers are told before the process id exists, so they receive only the
				// document id.
				foreach (IUIObserver observer in mParentApp.Observers)
				{
					observer.BeforeProcessStarted(doc.Id);
				}
                lstBrixInfo.Items.Clear();
				spw = new SimProcessWorker(mParentApp.ProcessManager, doc);
				spw.WorkerReportsProgress = true;
				spw.WorkerSupportsCancellation = true;
				// The handlers are attached before RunWorkerAsync so that no completion or
				// progress event is raised without them.
				spw.DoWork += RunSimAsync;
				spw.RunWorkerCompleted += SimCompleted;
				spw.ProgressChanged += SimProgressChanged;

				// The document and process id are registered here, on the UI thread, before the
				// worker starts.
				Guid processId = mParentApp.ProcessManager.InitProcess(mParentApp.DocManager, doc);
				mSims.Add(doc, processId);
				spw.ProcessId = processId;
				// OnUpdateProgress and OnMessageRaised find the worker by this id, so it must be
				// in mSimThreads before the process can report anything.
				mSimThreads.Add(processId, spw);

				spw.RunWorkerAsync(doc);

				tsbKill.Enabled = true;
				tsbRun.Image = Resources.PauseSm;
			}
			else if (spw.IsStopped)
			{
				spw.RestartSim();
				tsbRun.Image = Resources.PauseSm;
				tsbStep.Enabled = false;
				tsbReset.Enabled = false;
			}
			else
			{
				spw.PauseSim();
				tsbRun.Image = Resources.StartSm;
				tsbStep.Enabled = true;
				tsbReset.Enabled = true;
			}
		}

		/// <summary>
		/// Cancels the selected document's run and tells observers it has completed. The toolbar is
		/// not changed here; SimCompleted resets it when the worker completes and its document is
		/// still mapped.
		/// </summary>
		private void OnStopSim(object sender, EventArgs e)
		{
			SimProcessWorker spw = GetSimProcessWorker();
			if (spw != null)
			{
				spw.CancelSim();
				
				if (spw.Document.IsDirty)
				{
					spw.Document.IsDirty = true;
				}

				foreach (IUIObserver observer in mParentApp.Observers)
				{
					observer.AfterProcessCompleted(spw.ProcessId, spw.Document.Id);
				}
			}
		}

		/// <summary>
		/// The worker stays registered in both maps; only the Run icon and the Reset button change
		/// here.
		/// </summary>
		private void OnResetSim(object sender, EventArgs e)
		{
			SimProcessWorker spw = GetSimProcessWorker();
			if (spw != null)
			{
				spw.ResetSim();

				// The run stays (paused at its start), so Stop stays enabled to end it.
				tsbRun.Image = Resources.StartSm;
				tsbReset.Enabled = false;
			}
		}

		private void OnStepSim(object sender, EventArgs e)
		{
			SimProcessWorker spw = GetSimProcessWorker();
			if (spw != null)
			{
				spw.StepSim();
			}
		}

		/// <summary>
		/// Copy writes every row in its current display order, with sub-items separated by tabs and
		/// each row ended by CRLF; a row with texts A, B and C becomes "A\tB\tC\r\n".
		/// </summary>
		private void OnContextMenuClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == mnuClear)
			{
				lstBrixInfo.Items.Clear();
			}
			else if (e.ClickedItem == mnuCopy && lstBrixInfo.Items.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				foreach (ListViewItem lvi in lstBrixInfo.Items)
				{
					for (int i = 0; i < lvi.SubItems.Count; ++i)
					{
						sb.Append(lvi.SubItems[i].Text);
						if (i < (lvi.SubItems.Count - 1))
						{
							sb.Append("\t");
						}
                        else
                        {
                            sb.Append("\r\n");
                        }
					}
				}
				if (sb.Length > 0)
				{
					Clipboard.SetText(sb.ToString(), TextDataFormat.Text);
				}
			}
		}

        private void OnDblClickItem(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// The menu checks are rebuilt from the fields each time the menu opens, because the Show
		/// items do not check themselves on click. Clear and Copy are disabled when the list is
		/// empty.
		/// </summary>
		private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			mnuCopy.Enabled = lstBrixInfo.Items.Count > 0;
			mnuClear.Enabled = lstBrixInfo.Items.Count > 0;
			mnuDebug.Checked = mShowDebugMessages;

            mnuShowErrors.Checked = (mMessagesToShow & MessageTypes.Error) != 0;
            mnuShowWarnings.Checked = (mMessagesToShow & MessageTypes.Warning) != 0;
            mnuShowInfo.Checked = (mMessagesToShow & MessageTypes.Information) != 0;
            mnuShowDebug.Checked = (mMessagesToShow & MessageTypes.Debug) != 0;
        }

		/// <summary>
		/// Clicking the column already sorted flips its order, and clicking another column sorts it
		/// ascending. For example, starting from another column, two clicks on Component give
		/// ascending and then descending.
		/// </summary>
		private void OnSortColumn(object sender, ColumnClickEventArgs e)
		{
			ListViewColumnSorter sorter = lstBrixInfo.ListViewItemSorter as ListViewColumnSorter;
			if (sorter != null)
			{
				if (e.Column == sorter.SortColumn)
				{
					if (sorter.Order == SortOrder.Ascending)
					{
						sorter.Order = SortOrder.Descending;
					}
					else
					{
						sorter.Order = SortOrder.Ascending;
					}
				}
				else
				{
					sorter.SortColumn = e.Column;
					sorter.Order = SortOrder.Ascending;
				}

				lstBrixInfo.Sort();
			}
		}

		/// <summary>
		/// ReportProgress raises SimProgressChanged on the thread that started the worker, so the
		/// list and progress bar are only touched there; a percent equal to the last one is not
		/// reported again. Ids that are not in mSimThreads are ignored.
		/// </summary>
		private void OnUpdateProgress(Guid processId, Guid documentId, int percent)
		{
			SimProcessWorker spw = null;
			if (mSimThreads.TryGetValue(processId, out spw))
			{
				spw.ReportPercent(percent);
			}
		}

        /// <summary>
        /// The message travels as UserState with a percent of -1. SimProgressChanged tells messages
        /// from progress by UserState, not by the percent.
        /// </summary>
        private void OnMessageRaised(Guid processId, ILogMessage message)
        {
            SimProcessWorker spw = null;
            if (mSimThreads.TryGetValue(processId, out spw))
            {
                spw.ReportProgress(-1, message);
            }
        }

        /// <summary>
        /// Runs on a background thread and ends when ProcessManager.Run returns, after which
        /// RunWorkerCompleted calls SimCompleted. Without a worker as sender or a document as
        /// argument, the run is marked cancelled.
        /// </summary>
        private void RunSimAsync(object sender, DoWorkEventArgs e)
		{
			IDocument doc = e.Argument as IDocument;
			SimProcessWorker spw = sender as SimProcessWorker;
			if (spw != null && doc != null)
			{
                // The document and process id were registered in OnRun, on the UI thread.
                mParentApp.ProcessManager.Run(spw.ProcessId);
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A log message passes the mMessagesToShow filter when its type shares a bit with it. Only
		/// messages from the selected document's worker are added to the list, and an error that
		/// passes the filter also cancels the worker that raised it.
		/// </summary>
		private void SimProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			SimProcessWorker spw = sender as SimProcessWorker;
			IDocument doc = cmbModels.SelectedItem as IDocument;
			SimProcessWorker curSpw = GetSimProcessWorker();

			ILogMessage msg = e.UserState as ILogMessage;
			if (msg != null)
			{
                if ((msg.Type & mMessagesToShow) != 0)
                {
                    if (curSpw != null && spw != null && curSpw.ProcessId == spw.ProcessId)
                    {
                        ListViewItem lvi = new ListViewItem(new string[] {
                        null,
                        ((msg.Owner != null ? msg.Owner.ToString() : String.Empty)),
                        (msg.Property != null ? msg.Property.DisplayName : String.Empty),
                        msg.Description
                    });
                        if (msg.Type == MessageTypes.Error)
                        {
                            lvi.ImageIndex = 0;
                        }
                        else if (msg.Type == MessageTypes.Warning)
                        {
                            lvi.ImageIndex = 1;
                        }

                        lvi.Tag = msg.Owner;
                        lstBrixInfo.Items.Add(lvi);

                        lvi.EnsureVisible();
                    }

                    if (msg.Type == MessageTypes.Error)
                    {
                        spw.CancelSim();
                    }
                }
			}
			else if (spw != null && doc != null)
			{
				Guid simId = Guid.Empty;
				if (mSims.TryGetValue(doc, out simId))
				{
					if (spw.ProcessId == simId &&
						curSpw.ProcessId == simId)
					{
						// The value is clamped to 0..100 for the bar, so 130 shows as 100 and -1
						// as 0; the observers below get the unclamped value.
						progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
					}

					foreach (IUIObserver observer in mParentApp.Observers)
					{
						observer.ProcessProgressed(spw.ProcessId, spw.Document.Id, e.ProgressPercentage);
					}
				}
			}
		}

		/// <summary>
		/// Finds the document by searching mSims for the worker's process id. An error thrown by
		/// the run is always listed with the error icon, whichever document is selected. The
		/// stack-trace dialog appears only when exception details are on and the worker belongs to
		/// the selected document.
		/// </summary>
		private void SimCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			IDocument doc = null;
			SimProcessWorker spw = sender as SimProcessWorker;

			foreach (KeyValuePair<IDocument, Guid> kvp in mSims)
			{
				if (spw != null && spw.ProcessId == kvp.Value)
				{
					doc = kvp.Key;
					break;
				}
			}
			SimProcessWorker curSpw = GetSimProcessWorker();

			if (e.Error != null)
			{
				ListViewItem lvi = new ListViewItem(new string[] {
					null,
					null,
					null,
					e.Error.ToString()
				});
				lvi.ImageIndex = 0;
				lstBrixInfo.Items.Add(lvi);

                if (mShowDebugMessages && curSpw != null && spw != null && curSpw.ProcessId == spw.ProcessId)
                {
                    MessageBox.Show(this, e.Error.StackTrace, "Runtime Error Detected.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
			}

			// If DocViewManager_DocClosed already removed the document, doc is null and the steps
			// below are skipped, because that handler killed the process itself. Otherwise the
			// toolbar returns to idle, observers are told, the process is killed and both maps
			// drop the run.
			if (spw != null && doc != null)
			{
				tsbReset.Enabled = false;
				tsbRun.Enabled = true;
				tsbRun.Image = Resources.StartSm;
				tsbStep.Enabled = false;
				tsbKill.Enabled = false;

				foreach (IUIObserver observer in mParentApp.Observers)
				{
					observer.AfterProcessCompleted(spw.ProcessId, spw.Document.Id);
				}

				mParentApp.ProcessManager.Kill(spw.ProcessId);
				if (spw.Document != null)
				{
					mSims.Remove(spw.Document);
				}
				mSimThreads.Remove(spw.ProcessId);

				if (curSpw != null && spw != null && curSpw.ProcessId == spw.ProcessId)
				{
					progressBar.Value = 0;
				}
			}
		}

		/// <summary>
		/// Switching documents clears the message list, so earlier messages are not kept per
		/// document. The buttons follow the worker: with none, only Run is enabled; a stopped
		/// worker enables Step and Reset with the start icon; a running worker shows the pause
		/// icon. Stop is enabled whenever a worker exists.
		/// </summary>
		private void OnSelectDocument(object sender, EventArgs e)
		{
            lstBrixInfo.Items.Clear();
			if (cmbModels.SelectedItem != null)
			{
				tsbRun.Enabled = true;

				SimProcessWorker spw = GetSimProcessWorker();
				if (spw == null)
				{
					tsbReset.Enabled = false;
					tsbRun.Image = Resources.StartSm;
					tsbStep.Enabled = false;
					tsbKill.Enabled = false;
				}
				else
				{
					tsbReset.Enabled = spw.IsStopped;
					tsbStep.Enabled = spw.IsStopped;
					tsbKill.Enabled = true;
					tsbRun.Image = spw.IsStopped ? Resources.StartSm : Resources.PauseSm;
                }
			}
			else
			{
				tsbRun.Enabled = false;
				tsbReset.Enabled = false;
				tsbStep.Enabled = false;
				tsbKill.Enabled = false;
			}
		}

		private void OnToggleDebugMessages(object sender, EventArgs e)
		{
			mShowDebugMessages = !mShowDebugMessages;
		}

        /// <summary>
        /// XOR flips one flag: Error|Warning becomes Error alone when Show Warnings is clicked, and
        /// a second click sets it back.
        /// </summary>
        private void OnToggleMessageTypes(object sender, EventArgs e)
        {
            if (sender == mnuShowErrors)
            {
                mMessagesToShow ^= MessageTypes.Error;
            }
            else if (sender == mnuShowWarnings)
            {
                mMessagesToShow ^= MessageTypes.Warning;
            }
            else if (sender == mnuShowInfo)
            {
                mMessagesToShow ^= MessageTypes.Information;
            }
            else if (sender == mnuShowDebug)
            {
                mMessagesToShow ^= MessageTypes.Debug;
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Set by Initialize; it is null if the application object is not an IDranoNoAppUI.
        /// </summary>
        private IDranoNoAppUI mParentApp;
		/// <summary>
		/// Maps each document to its running process id. Entries are added in OnRun and
		/// removed in SimCompleted or DocViewManager_DocClosed.
		/// </summary>
		private Dictionary<IDocument, Guid> mSims;
        /// <summary>
        /// Toggled by Display Exception Details and saved under the Debug key; it enables the
        /// stack-trace dialog in SimCompleted.
        /// </summary>
        private bool mShowDebugMessages;
		/// <summary>
		/// Keyed by the same process ids that mSims holds as values, and changed together with it.
		/// </summary>
		private Dictionary<Guid, SimProcessWorker> mSimThreads;
        /// <summary>
        /// The set of MessageTypes flags shown in the list, saved under the Messages key.
        /// </summary>
        private MessageTypes mMessagesToShow;
		#endregion
	}

}
