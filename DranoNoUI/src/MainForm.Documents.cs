using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using DranoNo;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Views;

using DranoNoDocView;
using DranoNoDocView.Controls;

using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNoUI
{
    /// <summary>
    /// The Main UI window and UI manager for the DranoNoUI application.
    /// </summary>
    public partial class MainForm : Office2007RibbonForm, IDranoNoAppUI, IDranoNoApp
    {
        /// <summary>
        /// Shows the default view of an opened brix or document and selects the opened brix in it.
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Brix event args</param>
        void OnBrixOpened(object sender, BrixEventArgs e)
        {
            if (e.Document != null)
            {
                Guid defViewTemplateId = Guid.Empty;
                // The brix's own default view takes precedence over the document's.
                if (e.Brix != null)
                {
                    defViewTemplateId = DocViewManager.DefaultView(e.Brix);
                }
                else
                {
                    defViewTemplateId = DocViewManager.DefaultView(e.Document);
                }

                // Without a default view template nothing is shown.
                if (defViewTemplateId == Guid.Empty)
                    return;
                else
                {
                    bool isNewView = false;
                    // NewView may return a view that already exists for this document and brix;
                    // either kind is shown in the active frame.
                    IView view = mDocManager.NewView(e.Document, e.Brix, defViewTemplateId, out isNewView);
                    ViewFrame viewFrame = mActiveFrame;
                    if (viewFrame != null)
                    {
                        if (viewFrame.View != view)
                        {
                            // Tabs are cleared before the frame and DocViewManager.ActiveView are
                            // switched, because ClearRibbonTabs detaches the handlers it gets from
                            // ActiveView, which must still be the outgoing view. The ribbon is
                            // rebuilt only when the frame actually changes view.
                            ribbonBar.SuspendLayout();
                            ClearRibbonTabs();
                            viewFrame.View = view;
                            DocViewManager.ActiveView = view;
                            InitViewRibbonTabs(view);
                            ribbonBar.ResumeLayout();
                        }

                        // Palettes and crumbs are rebuilt even when the frame already showed this
                        // view.
                        viewFrame.BuildPalettes();
                        viewFrame.BuildCookieCrumbs();
                    }

                    // The brix to select comes from e.Value, not e.Brix, and is selected only in a
                    // view that supports brix selection.
                    IBrix brix = e.Value as IBrix;
                    IBrixView brixView = view as IBrixView;
                    if (brix != null && brixView != null)
                    {
                        brixView.SelectBrix(brix);
                    }
                }
            }
        }
        #region General Document and View event handlers
        /// <summary>
        /// Event handler for creating a new view based on user selection
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void DisplayNewView(object sender, EventArgs e)
        {
            DranoNoButtonItem bi = sender as DranoNoButtonItem;
            if (bi != null && mActiveFrame != null)
            {
                IViewTemplate vt = bi.UserObject as IViewTemplate;

                if (vt != null)
                {
                    ChangeView(vt);
                }
            }
        }

        /// <summary>
        /// Changes the active view
        /// </summary>
        /// <param name="vt">View to change to</param>
        public void ChangeView(IViewTemplate vt)
        {
            IBrixView brixView = ActiveView as IBrixView;
            IBrix brix = brixView != null ? brixView.ActiveBrix : null;
            if (brix != null)
            {
                List<IView> viewsOfBrix = (List<IView>)mDocManager.Views(brix);
            }
            else
            {
                List<IView> viewsOfDoc = (List<IView>)mDocManager.Views(ActiveView.Document);
            }
            bool isNewView = false;
            IView newView = mDocManager.NewView(ActiveView.Document, ActiveBrix, vt.Id, out isNewView);
            // An existing view of this template is brought forward: the dock tab change is raised
            // by hand from the current tab to the view's tab, then that tab is selected. A new
            // view gets its frame through BindViewToApp.
            if (!isNewView)
            {
                // activate the existing view
                ViewFrame vf = GetViewFrame(ActiveView.Document, newView.Template.Id);
                DockContainerItem dock = GetDockContainerForFrame(vf);
                if (dock != null)
                {
                    OnDockTabChanged(newView, new DockTabChangeEventArgs(ActiveDockContainerItem, dock));
                    dock.Selected = true;
                }
            }
            else
            {
                // otherwise create one.
                BindViewToApp(newView);
            }
        }
        
        /// <summary>
        /// Event handler for switching the view based on the current active document frame
        /// </summary>
        /// <param name="frame">The ViewFrame document wrapper.</param>
        void SelectViewFrame(ViewFrame frame)
        {
            foreach (Bar bar in extensionUIManager.Bars)
            {
                if (bar.DockSide == eDockSide.Document)
                {
                    foreach (DockContainerItem item in bar.Items)
                    {
                        if (item.Control == frame)
                        {
                            bar.SelectedDockContainerItem = item;
                            this.SetActiveViewFrame(frame, false);
                            // break ends only the loop over this bar's items; the remaining
                            // document bars are still searched.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Property for interacting with the current status bar text.
        /// </summary>
        public string StatusBarText
        {
            get { return lblViewStatus.Text; }
            set { lblViewStatus.Text = value; }
        }

        /// <summary>
        /// Sets the current active view frame wrapper for the MainForm instance and updates the label in the status bar
        /// to reflect the current active document.
        /// </summary>
        /// <param name="frame"></param>
        void SetActiveViewFrame(ViewFrame frame, bool floating)
        {
            DockContainerItem dock = ActiveDockContainerItem;
            // A floating frame only records itself; the docked active frame and
            // DocViewManager.ActiveView stay as they were. Selecting a docked frame clears the
            // floating one.
            if (floating)
            {
                mActiveFloatingView = frame;
            }
            else
            {
                DocViewManager.ActiveView = frame != null ? frame.View : null;
                mActiveFrame = frame;
                mActiveFloatingView = null;
            }
            lblViewStatus.Text = string.Empty;
            if (ActiveView == null)
            {
                lblActiveDocVw.Text = string.Empty;
            }
            else
            {
                // Example: an unsaved document Model1 with template Diagram shows "Active
                // Document: Model1:Diagram"; once saved under C:\Models it shows "Active Document:
                // C:\Models\Model1:Diagram".
                if (string.IsNullOrEmpty(ActiveView.Document.FilePath))
                {
                    lblActiveDocVw.Text = string.Format("Active Document: {0}:{1}", ((IPropertyOwner)ActiveView.Document).Name, ActiveView.Template.Name);
                }
                else
                {
                    lblActiveDocVw.Text = string.Format("Active Document: {0}\\{1}:{2}", ActiveView.Document.Directory, ((IPropertyOwner)ActiveView.Document).Name, ActiveView.Template.Name);
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DockContainerItem"/> for the current active <see cref="eDockSide.Document"/> <see cref="Bar"/>.
        /// </summary>
        DockContainerItem ActiveDockContainerItem
        {
            get
            {
                // Returns the first document tab hosting mActiveFrame, or null when none does.
                foreach (Bar current in extensionUIManager.Bars)
                {
                    if (current.DockSide != eDockSide.Document)
                    {
                        continue;
                    }

                    foreach (DockContainerItem item in (IEnumerable)current.Items)
                    {
                        if ((item.Control as ViewFrame) != this.mActiveFrame)
                        {
                            continue;
                        }
                        return item;
                    }
                }
                return null;
            }
        }

        DockContainerItem GetDockContainerForFrame(ViewFrame frame)
        {
            // Returns null when the frame is not docked in a document bar.
            foreach (Bar bar in extensionUIManager.Bars)
            {
                if (bar.DockSide == eDockSide.Document)
                {
                    foreach (DockContainerItem item in bar.Items)
                    {
                        ViewFrame f = item.Control as ViewFrame;
                        if (f != null && f == frame)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds and returns the specified view frame to the caller. When the view isn't found returns null.
        /// </summary>
        /// <param name="doc">The document that is represented by the view frame to look for.</param>
        /// <param name="vwTemplateId">The particular view type to look for. If the GUID is empty, then no view template will filter the results.</param>
        /// <returns>A <see cref="ViewFrame" /> instance whose document equals the parameter specified.</returns>
        ViewFrame GetViewFrame(IDocument doc, Guid vwTemplateId)
        {
            foreach (Bar dockBar in extensionUIManager.Bars)
            {
                if (dockBar.DockSide == eDockSide.Document)
                {
                    foreach (object dockItem in dockBar.Items)
                    {
                        DockContainerItem dockContainerItem = (DockContainerItem)dockItem;
                        ViewFrame vf = dockContainerItem.Control as ViewFrame;
                        if (vf.View.Document == doc)
                        {
                            // An empty template id matches any view of the document; the first
                            // match in bar order is returned.
                            if (vwTemplateId == System.Guid.Empty || vf.View.Template.Id == vwTemplateId)
                            {
                                return vf;
                            }
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        #region Standard MDI Support Events
        /// <summary>
        /// Event handler for creating a new document
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void OnNewDocument(object sender, EventArgs e)
        {
            // if only one document is supported and the context selection is not available
            // we do not ask the user the template they want to work with. Just showing it.
            if (mAppSpecialization != null)
            {
                IList<Guid> templateIds = null;
                // With no document open, a model template supported by the specialization, and no
                // Model.Context enum on the first such template, that template is opened directly
                // without the dialog.
                if (mDocManager.Documents.Count == 0 &&
                    mAppSpecialization.SupportedTemplates.TryGetValue(DocType.Model, out templateIds) &&
                    templateIds.Count > 0 &&
                    (mDocManager.GetDocTemplate(templateIds[0]).GetProperty("Model.Context") as IEnumProperty) == null)
                {
                    BindViewToApp(mDocManager.NewDocView(mDocManager.GetDocTemplate(templateIds[0])));
                    return;
                }
            }
            
            using (NewDocumentDlg dlg = new NewDocumentDlg(this, mDocManager.DocumentTemplates))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    KeyValuePair<IDocTemplate, string> template = dlg.SelectedTemplate;
                    if (template.Key != null)
                    {
                        IView view = mDocManager.NewDocView(template.Key);

                        IEnumProperty ep = (view.Document as IPropertyOwner).GetProperty("Model.Context") as IEnumProperty;
                        // The view is refreshed only when Configure reports true.
                        if (view.Document.Configure())
                        {
                            view.Refresh();
                        }

                        // The context is applied only when the document has a Model.Context enum
                        // property and the dialog returned a non-empty value.
                        if (ep != null)
                        {
                            if (!string.IsNullOrEmpty(template.Value))
                            {
                                ((IPropertyOwner)view.Document).SetValue("Model.Context", template.Value, false);
                            }
                        }

                        BindViewToApp(view);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for opening a document
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void OnOpenDocument(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                int defaultFilter = 0;
                dlg.Filter = GetFilter(ref defaultFilter);
                dlg.FilterIndex = defaultFilter;
                dlg.Multiselect = false;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    LoadUserFile(dlg.FileName);
                }
            }
        }

        void OnOpenDocumentInFolder(object sender, EventArgs e)
        {
            ButtonItem bi = sender as ButtonItem;
            MruEntryItem entry = bi != null ? bi.Parent as MruEntryItem : null;

            if (entry == null)
                return;

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                int defaultFilter = 0;
                dlg.Filter = GetFilter(ref defaultFilter);
                dlg.FilterIndex = defaultFilter;
                // Falls back to the application directory when the entry has no folder.
                dlg.InitialDirectory = entry.FullPath ?? AppDomain.CurrentDomain.BaseDirectory;
                dlg.Multiselect = false;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    LoadUserFile(dlg.FileName);
                }
            }
        }

        void LoadUserFile(string filename)
        {
            // The recent list is updated only after the document opened. Only FileLoadException is
            // reported here; other exceptions reach the caller.
            try
            {
                (buttonFile as BaseItem).Expanded = false;
                BindViewToApp(mDocManager.OpenDocView(filename));
                UpdateMru(filename);
            }
            catch (FileLoadException fle)
            {
                AppErrorDlg.Show(Resource1.exFileNotOpenTitle + "\r\n" + fle.Message, this);
            }
        }

        /// <summary>
        /// Event handler for opening an existing document from the most recently used list
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void OnOpenMruDocument(object sender, EventArgs e)
        {
            ButtonItem bi = sender as ButtonItem;
            MruEntryItem entry = bi != null ? bi.Parent as MruEntryItem : null;

            if (entry == null)
                return;

            try
            {
                // The full path is rebuilt from the entry's folder and file name.
                string path = System.IO.Path.Combine(entry.FullPath, entry.Name);
                (buttonFile as BaseItem).Expanded = false;
                BindViewToApp(mDocManager.OpenDocView(path));
                UpdateMru(path);
            }
            catch (Exception fle)
            {
                // Any failure to open removes the entry from the recent documents list.
                AppErrorDlg.Show(Resource1.exFileNotOpenTitle + "\r\n" + fle.Message, this);
                if (entry != null)
                {
                    recentDocsItemPanel.Items.Remove(entry);
                    recentDocsItemPanel.Refresh();
                }
            }
        }

        /// <summary>
        /// When File -> Save event occurs, handle the request to the MDI child Window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSave(object sender, EventArgs e)
        {
            // The default save runs only when the active view supplies no Save handler of its own.
            if (ActiveView.GetEventHandler(FrameworkControl.Save) == null)
            {
                DoSave();
            }
        }

        /// <summary>
        /// Event handler for saving the topmost open controlled document to persistent store
        /// </summary>
        /// <returns>DialogResult based on user action</returns>
        DialogResult DoSave()
        {
            // None is returned when there is no active frame with a document, or when saving
            // throws.
            DialogResult res = DialogResult.None;

            try
            {
                ViewFrame viewWindow = mActiveFrame;

                if (viewWindow != null && viewWindow.View != null && viewWindow.View.Document != null)
                {
                    // A document without a file path goes through Save As, so the result may be
                    // Cancel.
                    if (viewWindow.View.Document.FilePath != null && viewWindow.View.Document.FilePath.Length > 0)
                    {
                        mDocManager.SaveDocument(viewWindow.View.Document);
                        res = DialogResult.OK;
                    }
                    else
                    {
                        res = DoSaveAs();
                    }
                }
                
                // we need to update the label that shows current doc and view
                SetActiveViewFrame(mActiveFrame, false); 
            }
            catch (Exception fex)
            {
                AppErrorDlg.Show(Resource1.exFileNotOpenTitle + "\r\n" + fex.Message, this);
            }

            return res;
        }

        /// <summary>
        /// Event handler for saving the current open document to persistent store, and changing the filename of the document.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSaveAs(object sender, EventArgs e)
        {
            DoSaveAs();
        }

        /// <summary>
        /// Event handler for saving the current open document to persistent store, and changing the filename of the document.
        /// </summary>
        /// <returns>DialogResult based on user action</returns>
        DialogResult DoSaveAs()
        {
            DialogResult res = DialogResult.None;

            try
            {
                ViewFrame viewWindow = mActiveFrame;

                if (viewWindow != null && viewWindow.View != null && viewWindow.View.Document != null)
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = viewWindow.View.Document.DocTemplate.FileExtension.Filter;
                    dlg.FilterIndex = 0;

                    res = dlg.ShowDialog(this);
                    // The recent list and status label are updated only after a confirmed save; a
                    // cancelled dialog returns Cancel to the caller.
                    if (res == DialogResult.OK)
                    {
                        mDocManager.SaveDocumentAs(viewWindow.View.Document, dlg.FileName);
                        UpdateMru(dlg.FileName);
                        SetActiveViewFrame(mActiveFrame, false); // we need to update the label that shows current doc and view
                    }

                    dlg.Dispose();
                }
            }
            catch (Exception ex)
            {
                AppErrorDlg.Show(Resource1.exFileNotSavedTitle + "\r\n" + ex.Message, this);
            }

            return res;
        }

        /// <summary>
        /// Updates or inserts a new MRU entry based on the filename.
        /// </summary>
        /// <param name="filename"></param>
        void UpdateMru(string filename)
        {
            FileInfo fileInfo = new FileInfo(filename);
            MruEntryItem entryItem = null;
            foreach (var item in recentDocsItemPanel.Items)
            {
                var item1 = item as MruEntryItem;
                // The entry's folder and name are joined and compared with filename ignoring case.
                if (item1 != null && (string.Compare(Path.Combine(item1.FullPath, item1.Name).ToLower(), filename, true) == 0))
                {
                    // A pinned entry keeps its place, and the recent folders list is left
                    // untouched.
                    if (item1.Pinned)
                    {
                        return; // Already tracked in the list...
                    }
                    else
                    {
                        entryItem = item1;
                        // An unpinned match is taken out and reused, so reopening a file moves it
                        // to the top instead of adding a duplicate.
                        recentDocsItemPanel.Items.Remove(item1);
                        break;
                    }
                }
            }
            // New and moved entries go directly after the separator; with the separator at index 0
            // the entry lands at index 1.
            int i = recentDocsItemPanel.Items.IndexOf(lblDocSeparator);
            if (entryItem == null)
                entryItem = new MruEntryItem(fileInfo.Name, fileInfo.DirectoryName, false, true, i, new EventHandler(TogglePinnedItem), new EventHandler(OnOpenMruDocument));
            recentDocsItemPanel.Items.Insert(i + 1, entryItem);
            bool addPlace = true;
            foreach (var item in recentPlacesItemsPanel.Items)
            {
                var entry = item as MruEntryItem;
                // The folder match is an exact, case-sensitive string comparison on the directory
                // path.
                if (entry != null && entry.FullPath == fileInfo.DirectoryName)
                {
                    addPlace = false;
                    break;
                }
            }
            if (addPlace)
            {
                // A new folder is appended at the end of the places list and shown by the folder's
                // own name.
                MruEntryItem placeItem = new MruEntryItem(fileInfo.Directory.Name, fileInfo.Directory.FullName, false, false, recentPlacesItemsPanel.Items.Count, new EventHandler(TogglePinnedItem), new EventHandler(OnOpenDocumentInFolder));
                recentPlacesItemsPanel.Items.Add(placeItem);
            }
            recentDocsItemPanel.Refresh();
            recentPlacesItemsPanel.Refresh();
        }

        /// <summary>
        /// Format a filter string for file open dialog
        /// </summary>
        /// <param name="defaultFilter">The filter that should be displayed by default.</param>
        /// <returns>open file dialog knows how to handle</returns>
        string GetFilter(ref int defaultFilter)
        {
            StringBuilder filter = new StringBuilder();

            int i = 1;
            // OpenFileDialog.FilterIndex is 1-based, so 1 selects the first filter.
            defaultFilter = i;

            ReadOnlyCollection<IFileExtensionInfo> extensions = mDocManager.DocumentExtensions();
            foreach (var extension in extensions)
            {
                // Null extensions and those with an empty filter add nothing.
                if (extension != null && extension.Filter.Length > 0)
                {
                    // "|" goes between entries; three extensions with filters A, B and C give
                    // "A|B|C", also when the last extension adds nothing.
                    if (filter.Length > 0)
                        filter.Append("|");

                    filter.Append(extension.Filter);
                }
            }

            return filter.ToString();
        }

        /// <summary>
        /// Event handler for closing the currently selected window frame.
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void OnClose(object sender, EventArgs e)
        {
            if (mActiveFrame != null)
            {
                foreach (Bar bar in extensionUIManager.Bars)
                {
                    if (bar.DockSide == eDockSide.Document)
                    {
                        if (bar.Items != null && bar.Items.Count > 0)
                        {
                            DockContainerItem c = ActiveDockContainerItem;
                            if (c != null && bar.Items.Contains(c))
                            {
                                bar.CloseDockTab(c);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for closing the main application window
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void OnExit(object sender, EventArgs e)
        {
            Close();
        }
        

        /// <summary>
        /// Event handler when option is chosen to undo the last operation on the active view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnUndo(object sender, EventArgs e)
        {
            if (ActiveView != null)
            {
                ActiveView.UndoManager.Undo();
            }
        }

        /// <summary>
        /// Event handler when option is chosen to repeat the last undo operation on the active view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnRedo(object sender, EventArgs e)
        {
            if (ActiveView != null)
            {
                ActiveView.UndoManager.Redo();
            }
        }

        /// <summary>
        /// Document modified event handler
        /// </summary>
        /// <param name="sender">The global application manager sending the message.</param>
        /// <param name="e">Document event arguments including the document in question.</param>
        void OnDocModified(object sender, DocEventArgs e)
        {
            SetTabText(e.Document);
        }

        /// <summary>
        /// Document saved event handler
        /// </summary>
        /// <param name="sender">The global application manager sending the message.</param>
        /// <param name="e">Document event arguments including the document in question.</param>
        void OnDocSaved(object sender, DocEventArgs e)
        {
            SetTabText(e.Document);
        }

        void SetTabText(IDocument document)
        {
            // Every document tab whose view shows this document is renamed, since one document can
            // be open in several tabs.
            IEnumerator barItemsEnum = extensionUIManager.Bars.GetEnumerator();
            Bar barItem = null;
            while (barItemsEnum.MoveNext())
            {
                barItem = (Bar)barItemsEnum.Current;
                if (barItem.DockSide == eDockSide.Document)
                {
                    foreach (DockContainerItem a in barItem.Items)
                    {
                        ViewFrame frame = a.Control as ViewFrame;
                        if ((frame != null) && (frame.View != null) && (frame.View.Document == document))
                        {
                            try
                            {
                                // A failure to build the name leaves that tab's text unchanged.
                                a.Text = GetViewName(frame.View);
                            }
                            catch { }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the the Configuration window is closing, user should be asked whether to save changes
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="e">Event args</param>
        void OnChildViewClosing(object sender, FormClosingEventArgs e)

        {
            ViewFrame frame = sender as ViewFrame;
            // Reset on every close attempt so that a Cancel from an earlier prompt does not keep
            // blocking this frame.
            frame.CancelClose = false;
            if (frame != null)
            {
                if ((frame.View != null) && (frame.View.Document != null))
                {
                    IDocument doc = frame.View.Document;
                    // Only a dirty document prompts. During application shutdown each document
                    // prompts at most once: it is recorded in mDocsThatClosed before the question,
                    // so its other frames closing afterwards skip the prompt.
                    if ((((IPropertyOwner)doc).IsDirty) && (!mDocsThatClosed.Contains(doc)))
                    {
                        if (mClosingApp)
                        {
                            mDocsThatClosed.Add(doc);
                        }
                        // While another view of the document stays open, the close goes ahead
                        // without asking; the question comes with the last view of the document.
                        if (mDocManager.Views(doc).Count < 2)
                        {
                            DialogResult result = RtlAwareMessageBox.Show(this,
                                string.Format(CultureInfo.CurrentCulture, Resource1.msgSaveFile, doc.DocName),
                                Resource1.msgSaveFileTitle,
                                MessageBoxButtons.YesNoCancel);

                            // Cancel is reported through both the frame flag and the event args.
                            if (result == DialogResult.Cancel)
                            {
                                frame.CancelClose = true;
                                e.Cancel = true;
                            }
                            else if (result == DialogResult.Yes)
                            {
                                // Save works on the active frame: the closing one becomes it.
                                SetActiveViewFrame(frame, false);
                                OnSave(null, null);
                                // A save that did not happen (Save As cancelled, or a failed
                                // write) leaves the document dirty: the frame stays open.
                                if (((IPropertyOwner)doc).IsDirty)
                                {
                                    frame.CancelClose = true;
                                    e.Cancel = true;
                                }
                            }
                            mBrixManager.TemplateRegistered -= frame.BrixManager_TemplateRegistered;
                        }
                    }
                    // A cancelled close keeps the view working.
                    if (!e.Cancel)
                    {
                        frame.View.Close();
                    }
                    
                }
            }


        }
        #endregion

        #region Ribbon tabs
        /// <summary>
        /// Removes every ribbon bar from a standard ribbon tab that is not one of its default bars.
        /// </summary>
        /// <param name="tab">The standard ribbon tab to clean up.</param>
        /// <param name="items">The ribbon bars that belong to the tab by default.</param>
        void CleanupDefaultRibbonTab(RibbonTabItem tab, IList<RibbonBar> items)
        {
            // Only RibbonBar children not listed in items are removed; controls of other types
            // stay on the tab.
            List<Control> toRemove = new List<Control>();
            foreach (Control ctrl in tab.Panel.Controls)
            {
                RibbonBar rb = ctrl as RibbonBar;
                if (rb != null && !items.Contains(rb))
                {
                    toRemove.Add(ctrl);
                }
            }

            // Removal happens in a second loop because changing a Controls collection while
            // enumerating it throws InvalidOperationException.
            foreach (RibbonBar rb in toRemove)
            {
                tab.Panel.Controls.Remove(rb);
            }
        }

        /// <summary>
        /// Removes the view-defined ribbon tabs and detaches the framework control handlers that InitViewRibbonTabs attached.
        /// </summary>
        void ClearRibbonTabs()
        {
            // View and Analysis stay hidden until a view's tabs show them again; Home stays
            // visible and is selected at the end.
            ribbonTabView.Visible = false;
            ribbonTabAnalysis.Visible = false;

            // Standard tabs are kept and trimmed back to their default bars. Any other tab in
            // mViewTabs was created for a view and is removed together with its panel.
            foreach (RibbonTabItem tab in mViewTabs)
            {
                if (tab == ribbonTabAnalysis)
                {
                    CleanupDefaultRibbonTab(tab, new List<RibbonBar>() { ribbonBarAnalysisDocs });
                }
                else if (tab == ribbonTabHome)
                {
                    CleanupDefaultRibbonTab(tab, new List<RibbonBar>() { rgHomeClipboard });
                }
                else if (tab == ribbonTabView)
                {
                    CleanupDefaultRibbonTab(tab, new List<RibbonBar>() { ribbonBarLinks, ribbonBarViews, ribbonBarFilter });
                }
                else
                {
                    ribbonBar.Controls.Remove(tab.Panel);
                    ribbonBar.Items.Remove(tab);
                }
            }
            ribbonBar.PerformLayout();
            // Cleared after the loop, so a later call does not process these tabs again.
            mViewTabs.Clear();
            mUserControls.Clear();

            IView view = mRibbonView;
            if (view != null)
            {
                // Detaches exactly the pairs InitViewRibbonTabs attached. The two loops must stay
                // in step, or a button keeps firing a handler of a view that is no longer active.
                foreach (KeyValuePair<FrameworkControl, BaseItem> pair in mFrameworkControls)
                {
                    EventHandler handler = view.GetEventHandler(pair.Key);
                    if (handler != null)
                    {
                        pair.Value.Click -= handler;
                    }
                }
            }
            ribbonTabHome.Checked = true;
        }

        /// <summary>
        /// Builds the ribbon tabs defined by a view and wires up its framework and user controls.
        /// </summary>
        /// <param name="view">The view whose tabs are shown.</param>
        void InitViewRibbonTabs(IView view)
        {
            InitViewTab(view);
            // Tabs added by the view are inserted from ribbon position 2 onward, each one after
            // the previous.
            int tabPosition = 2;
            DranoNoView dranoNoView = view as DranoNoView;
            if (dranoNoView != null && dranoNoView.Tabs != null)
            {
                RibbonTabItem defaultTab = null;
                foreach (IViewTab viewTab in dranoNoView.Tabs)
                {
                    // A view tab whose name equals a standard tab's text reuses that tab and adds
                    // its panels there instead of creating a new tab.
                    RibbonTabItem tab = FindStandardTab(viewTab.Name);
                    RibbonPanel panel = null;
                    if (tab == null)
                    {
                        tab = ribbonBar.CreateRibbonTab(viewTab.Name, viewTab.Name, tabPosition++);
                        panel = new RibbonPanel();
                        panel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
                        panel.Dock = DockStyle.Fill;
                        panel.Location = new Point(0, 55);
                        panel.Name = viewTab.Name + ".panel";
                        panel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
                        tab.Panel = panel;
                    }
                    else
                    {
                        panel = tab.Panel;
                    }

                    // If several tabs are marked default, the last one wins.
                    if (viewTab.Default)
                    {
                        defaultTab = tab;
                    }

                    foreach (ITabPanel tabPanel in viewTab.Panels)
                    {
                        panel.Controls.Add(BuildPanel(tabPanel));
                    }

                    ribbonBar.Controls.Add(panel);
                    // A tab is shown and recorded in mViewTabs only when it received controls, so
                    // ClearRibbonTabs later handles exactly the tabs that were shown.
                    if (panel.Controls.Count > 0)
                    {
                        tab.RecalcSize();
                        panel.PerformLayout();
                        panel.Show();
                        tab.Visible = true;
                        mViewTabs.Add(tab);
                    }
                    else
                    {
                        panel.Hide();
                        tab.Visible = false;
                    }
                    panel.PerformLayout();
                }

                // Without a default tab the first visible tab is selected, which may be a standard
                // tab.
                if (defaultTab != null)
                {
                    defaultTab.RecalcSize();
                    defaultTab.Panel.Refresh();
                    defaultTab.Refresh();
                    ribbonBar.SelectedRibbonTabItem = defaultTab;
                }
                else
                {
                    ribbonBar.SelectFirstVisibleRibbonTab();
                }
            }

            // Runs even when the view is not a DranoNoView, so framework buttons are wired for any
            // view; ClearRibbonTabs removes them again.
            foreach (KeyValuePair<FrameworkControl, BaseItem> pair in mFrameworkControls)
            {
                EventHandler handler = view != null ? view.GetEventHandler(pair.Key) : null;
                if (handler != null)
                {
                    pair.Value.Click += handler;
                }
            }
            mRibbonView = view;

            IDranoNoUIControl uiControl = null;
            // A user control is either hosted inside a ControlContainerItem or is the ribbon item
            // itself.
            foreach (BaseItem item in mUserControls.Values)
            {
                ControlContainerItem container = item as ControlContainerItem;
                if (container != null)
                {
                    uiControl = container.Control as IDranoNoUIControl;
                }
                else
                {
                    uiControl = item as IDranoNoUIControl;
                }

                if (uiControl != null)
                {
                    view.InitializeUserControl(uiControl);
                }
            }
        }

        /// <summary>
        /// Finds the standard ribbon tab with the given text.
        /// </summary>
        /// <param name="name">The tab text to look for.</param>
        /// <returns>The matching standard tab, or null when none matches.</returns>
        RibbonTabItem FindStandardTab(string name)
        {
            // Matching uses exact, case-sensitive text and checks Analysis, View and Home in that
            // order.
            if (ribbonTabAnalysis.Text == name)
            {
                return ribbonTabAnalysis;
            }
            if (ribbonTabView.Text == name)
            {
                return ribbonTabView;
            }
            if (ribbonTabHome.Text == name)
            {
                return ribbonTabHome;
            }
            return null;
        }
        #endregion
    }
}
