/*
 * Builds the ribbon's File menu each time it opens: it refills the recent-documents and
 * recent-places lists from user settings, the printer list and print preview for the active view,
 * and the gallery of new-document templates. Each template button carries its template and context
 * value in Tag. A click marks that button as the selection, and a double-click creates a document
 * view from the selection and binds it to the application. Recent entries are read from settings
 * strings of the form path or path,flag, with places loaded before files so that the folders of
 * recent files join the places list. The chosen printer's full queue name is kept in
 * btnPrinters.Tag, which printing and the printer-properties command both read.
 */
namespace DranoNoUI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Printing;
    using SkyXoft.BusinessSolutions.LicenseManager.Protector;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using DranoNo;
    using DranoNo.Documents;
    using DranoNoDocView;
    using DranoNo.Licensing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The main application form.
    /// </summary>
    public partial class MainForm : Office2007RibbonForm, IDranoNoAppUI, DranoNo.Platform.IDranoNoApp
    {
        private void buttonFile_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            // Recent lists are refreshed first, then the printer tab, then the template gallery;
            // none of these steps reads state set by another.
            SetupRecentTab();
            SetupPrinterTab();
            SetupNewTab();
        }

        // File / New Tab
        private void SetupNewTab()
        {
            // Add Model templates
            pnlModelTemplates.SuspendLayout();
            // The gallery is rebuilt from scratch on every call, so previous buttons and their
            // handlers are detached before new ones are added.
            pnlModelTemplates.Items.Clear();

            // The edition decides which category buttons appear: Pro shows the editor templates
            // and Std shows the analysis templates, so any other edition shows neither.
            this.tsbEditors.Visible = this.LicenseInfo.Edition == Edition.Pro;
            this.tsbAnalysis.Visible = this.LicenseInfo.Edition == Edition.Std;
            // Analysis templates need a source document, so the analysis category is only enabled
            // when the active document is a model or an analysis.
            this.tsbAnalysis.Enabled = this.ActiveDocument != null && (this.ActiveDocument.Type == DocType.Model || this.ActiveDocument.Type == DocType.Analysis);

            // The checked category buttons act as filters. Sections are added in a fixed order:
            // models, analyses, viewers, editors.
            if (this.tsbModels.Checked)
            {
                AddTemplates(DocType.Model);
            }

            if (this.tsbAnalysis.Available && this.tsbAnalysis.Checked)
            {
                // First add templates that support the given model
                IList<IDocTemplate> templates = null;
                if (this.ActiveView != null && this.ActiveView.Document != null)
                {
                    // Only templates that the document manager reports as supporting the active
                    // view's document are listed, and none if there is no active view.
                    templates = this.DocViewManager.SupportTemplates(this.ActiveView.Document);
                }
                if (templates != null)
                {
                    foreach (var template in templates)
                    {
                        // Analysis templates are added without a context value, so they are never
                        // split per context.
                        AddTemplate(this.pnlModelTemplates, template, string.Empty);
                    }
                }
            }

            if (this.tsbViewer.Checked)
            {
                AddTemplates(DocType.Viewer);
            }

            if (this.tsbEditors.Available && this.tsbEditors.Checked)
            {
                AddTemplates(DocType.Editor);
            }

            this.pnlModelTemplates.ResumeLayout(true);
            this.pnlModelTemplates.Invalidate();
        }

        private void AddTemplates(DocType type)
        {
            // Then add the other templates
            IEnumerable<IDocTemplate> iterator = this.mDocManager.DocumentTemplates.Where(t => t.Type == type).OrderBy(t => t.Name);
            foreach (var template in iterator)
            {
                IList<DranoNo.Views.ViewInfo> views = template.Views;

                // Singleton or inaccessible templates are skipped, and so are templates that
                // declare no views.
                if (!template.Singleton && template.Accessible && views.Count > 0)
                {
                    // A template whose "Model.Context" property is an enumeration gets one button
                    // per enumerated value; all other templates get a single button with an empty
                    // context.
                    RenvoDor.Properties.IEnumProperty context = template.GetProperty("Model.Context") as RenvoDor.Properties.IEnumProperty;
                    if (context != null)
                    {
                        foreach (string val in context.GetValues())
                        {
                            AddTemplate(this.pnlModelTemplates, template, val);
                        }
                    }
                    else
                    {
                        AddTemplate(this.pnlModelTemplates, template, string.Empty);
                    }
                }
            }
        }

        private void AddTemplate(ItemPanel pnl, IDocTemplate dt, string context)
        {
            var addTemplate = new ButtonItem();
            addTemplate.ButtonStyle = eButtonStyle.ImageAndText;
            addTemplate.ImagePosition = eImagePosition.Top;
            string name = string.IsNullOrEmpty(context) ? dt.Name : string.Format("{0} - {1}", dt.Name, context);
            addTemplate.Text = "<span align='center'>" + name.Replace(" ", "<br/>") + "</span>";
            if (dt.LargeImage != null)
                addTemplate.Image = dt.LargeImage;
            else
            {
                // A built-in icon is used when the template has no large image.
                addTemplate.Image = Resource1.FileNew;
            }
            // The template and context pair stored here is what OnTemplateClick and
            // OnCreateFromTemplate cast Tag back to.
            addTemplate.Tag = new KeyValuePair<IDocTemplate, string>(dt, context);
            // A single click only selects a button; a double-click creates the document.
            addTemplate.DoubleClick += OnCreateFromTemplate;
            addTemplate.Click += this.OnTemplateClick;
            pnl.Items.Add(addTemplate);
        }

        /// <summary>
        /// Holds the last clicked template button. It stays null until the first click, and until
        /// then OnCreateFromTemplate returns without doing anything.
        /// </summary>
        private ButtonItem SelectedTemplate { get; set; }
        private void OnTemplateClick(object sender, EventArgs e)
        {
            // Only one button stays checked: the previous selection is unchecked before the sender
            // is checked.
            if (this.SelectedTemplate != null)
            {
                ((ButtonItem)this.SelectedTemplate).Checked = false;
            }
            ButtonItem selected = sender as ButtonItem;
            selected.Checked = true;
            this.SelectedTemplate = selected;

            // Get selected template
            KeyValuePair<IDocTemplate, string> entry = (KeyValuePair<IDocTemplate, string>)((ButtonItem)selected).Tag;
        }

        private void OnCreateFromTemplate(object sender, EventArgs e)
        {
            // The document is created from the stored selection, not from the sender of the
            // double-click.
            if (this.SelectedTemplate == null) return;

            // Get selected template
            KeyValuePair<IDocTemplate, string> entry = (KeyValuePair<IDocTemplate, string>)((ButtonItem)this.SelectedTemplate).Tag;

            // Collapse tab
            this.buttonFile.Expanded = false;

            // Create new document view for given template
            IView dv = null;
            // Analysis templates are given the active document as their input; every other type is
            // created on its own.
            if (entry.Key.Type == DocType.Analysis)
            {
                dv = this.mDocManager.NewAnalysisDocView(entry.Key, this.ActiveDocument);
            }
            else
            {
                dv = this.mDocManager.NewDocView(entry.Key);
            }

            // See if we need to set the context property after we've created a valid new document
            RenvoDor.Properties.IEnumProperty context = dv.Document.GetProperty("Model.Context") as RenvoDor.Properties.IEnumProperty;

            // Configure the document
            if (dv.Document.Configure())
            {
                // Refresh UI
                dv.Refresh();
            }

            // Set the context property
            if (context != null && !string.IsNullOrEmpty(entry.Value))
            {
                // The context is applied after Configure has run, and only when the new document
                // has the enumerated property and the button carried a non-empty context.
                dv.Document.SetValue("Model.Context", entry.Value, false);
            }

            // Finally connect the view on the Ribbon UI
            this.BindViewToApp(dv);
        }

        private void AvailTemplate_Click(object sender, EventArgs e)
        {
            // Rebuilds the template gallery from the current state of the filter buttons.
            SetupNewTab();
        }

        /// <summary>
        /// Set by the first SetupRecentTab call and never cleared afterwards.
        /// </summary>
        private bool mMruLoaded;

        private void SetupRecentTab()
        {
            // The lists as shown (this session's files and pins included) are stored first, so
            // the reload below keeps them; before the first load the panels are still empty. The
            // old entries are disposed, because Clear only detaches them; the separators are kept.
            if (mMruLoaded)
                SaveMruSettings();
            // Pinned entries are listed first, then the separator, then the unpinned entries. The
            // separator is only added when at least one pinned entry exists, and TogglePinnedItem
            // relies on this layout.
            mMruLoaded = true;
            foreach (BaseItem item in this.recentDocsItemPanel.Items)
            {
                if (item is MruEntryItem) item.Dispose();
            }
            foreach (BaseItem item in this.recentPlacesItemsPanel.Items)
            {
                if (item is MruEntryItem) item.Dispose();
            }

            // Places are read before files because GetMruFiles appends the folder of each recent
            // file that is not already a known place.
            this.recentDocsItemPanel.Items.Clear();

            // Retrieve places first, since we might need to add more places
            // as we're reading the MRU list
            List<MruEntryItem> places = GetMruPlaces();

            // Then read recent docs
            List<MruEntryItem> docs = GetMruFiles(places);

            // Add pinned docs first
            foreach (var item in docs.Where(m => m.Pinned))
            {
                this.recentDocsItemPanel.Items.Add(item);
            }
            // Separator is added only when at least one pinned document was added above.
            if (this.recentDocsItemPanel.Items.Count > 0) this.recentDocsItemPanel.Items.Add(lblDocSeparator);

            // Then add normal docs
            foreach (var item in docs.Where(m => !m.Pinned))
            {
                this.recentDocsItemPanel.Items.Add(item);
            }

            // Finally, add the recent places
            this.recentPlacesItemsPanel.Items.Clear();

            // First pinned places
            foreach (var item in places.Where(m => m.Pinned))
            {
                this.recentPlacesItemsPanel.Items.Add(item);
            }
            // Separator is added only when at least one pinned place was added above.
            if (this.recentPlacesItemsPanel.Items.Count > 0) this.recentPlacesItemsPanel.Items.Add(lblPlaceSeparator);

            // Then add normal places
            foreach (var item in places.Where(m => !m.Pinned))
            {
                this.recentPlacesItemsPanel.Items.Add(item);
            }
        }

        /// <summary>
        /// Handles the pin button inside an MRU entry. The entry's Parent is the MruEntryItem, and
        /// which panel holds it decides which separator is used.
        /// </summary>
        private void TogglePinnedItem(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item == null) return;
            MruEntryItem mru = item.Parent as MruEntryItem;
            if (mru == null) return;

            ItemPanel panel = null;
            LabelItem separator = null;

            if (this.recentDocsItemPanel.Items.Contains(mru))
            {
                panel = this.recentDocsItemPanel;
                separator = lblDocSeparator;
            }
            else if (this.recentPlacesItemsPanel.Items.Contains(mru))
            {
                panel = this.recentPlacesItemsPanel;
                separator = lblPlaceSeparator;
            }

            // Pinning moves the entry to the end of the pinned group, just above the separator. If
            // nothing was pinned yet, the separator is inserted at index 0 first and the entry is
            // then put in front of it.
            mru.Pinned = !mru.Pinned;
            if (mru.Pinned)
            {
                panel.Items.Remove(mru);
                int index = panel.Items.IndexOf(separator);
                if (index == -1)    // Nothing pinned yet?
                {
                    // Add separator line and pinned item...
                    panel.Items.Insert(0, separator);
                    panel.Items.Insert(0, mru);
                }
                else
                {
                    panel.Items.Insert(index, mru);
                }
            }
            else
            {
                // The entry is pinned and sits above the separator, so removing it shifts the
                // separator down by one. The old sepIndex then points just past the separator, and
                // sepIndex + Position puts the entry back in its original place among the unpinned
                // entries. For example, in [A, P, sep, B], unpinning A with Position 0 gives
                // sepIndex 2 and an insert at 2, which results in [P, sep, A, B].
                int currentIndex = panel.Items.IndexOf(mru);
                int sepIndex = panel.Items.IndexOf(separator);
                panel.Items.Remove(mru);
                // When the entry was the only pinned item, the separator is removed as well. For
                // example, [A, sep, B, C] with Position 2 becomes [B, C], and the insert index
                // Math.Min(3, 2) = 2 places A last.
                if (sepIndex == 1)  // Only item pinned...
                {
                    panel.Items.Remove(separator);
                }
                panel.Items.Insert(Math.Min(sepIndex + mru.Position, panel.Items.Count), mru);
            }
            panel.Refresh();
        }

        private List<MruEntryItem> GetMruPlaces()
        {
            List<MruEntryItem> list = new List<MruEntryItem>();
            // Missing settings are replaced with an empty collection, so the loop and a later save
            // always have a list to work with.
            if (Properties.Settings.Default.mruPlaces == null) Properties.Settings.Default.mruPlaces = new System.Collections.Specialized.StringCollection();
            int posCount = 0;
            foreach (var mru in Properties.Settings.Default.mruPlaces)
            {
                if (string.IsNullOrEmpty(mru)) continue;
                string[] fields = mru.Split(',');
                DirectoryInfo di = new DirectoryInfo(fields[0]);
                // Folders that no longer exist are dropped, and so are repeats of a folder already
                // loaded (compared by full path). posCount only advances for kept entries, so
                // Position matches the entry's order in the loaded list.
                if (di.Exists && list.FirstOrDefault(m => m.FullPath == di.FullName) == null)
                {
                    // The optional second field is the pinned flag; an entry that is only a path
                    // loads as unpinned.
                    bool pinned = fields.Length == 2 ? bool.Parse(fields[1]) : false;
                    MruEntryItem item = new MruEntryItem(di.Name, di.FullName, pinned, false, posCount++, TogglePinnedItem, OnOpenDocumentInFolder);
                    list.Add(item);
                }
            }

            return list;
        }

        private List<MruEntryItem> GetMruFiles(List<MruEntryItem> places)
        {
            List<MruEntryItem> list = new List<MruEntryItem>();
            if (Properties.Settings.Default.mruList == null) Properties.Settings.Default.mruList = new System.Collections.Specialized.StringCollection();
            int posCount = 0;
            foreach (var mru in Properties.Settings.Default.mruList)
            {
                if (string.IsNullOrEmpty(mru)) continue;
                string[] fields = mru.Split(',');
                FileInfo fi = new FileInfo(fields[0]);
                // Only existing files are kept. Unlike places, duplicate file entries are not
                // filtered out here.
                if (fi.Exists)
                {
                    bool pinned = fields.Length == 2 ? bool.Parse(fields[1]) : false;
                    MruEntryItem item = new MruEntryItem(fi.Name, fi.DirectoryName, pinned, true, posCount++, TogglePinnedItem, OnOpenMruDocument);
                    list.Add(item);
                    if (places.FirstOrDefault(p => p.FullPath == fi.DirectoryName) == null)
                    {
                        // Folders found this way are added unpinned, and their Position is their
                        // index at the end of the places list.
                        places.Add(new MruEntryItem(fi.Directory.Name, fi.Directory.FullName, false, false, places.Count, TogglePinnedItem, OnOpenDocumentInFolder));
                    }
                }
            }
            return list;
        }

        private void AboutDranoNo(object sender, EventArgs e)
        {
            // Modal dialog is disposed once it closes.
            About about = new About(this);
            about.ShowDialog();
            about.Dispose();
        }

        private void OnDisplayOptions(object sender, EventArgs e)
        {
            // The File tab is collapsed before the modal options dialog opens.
            this.buttonFile.Expanded = false;

            DranoNoUI.AppOptionsDlg dlg = new DranoNoUI.AppOptionsDlg(this);
            dlg.ShowDialog();
            dlg.Dispose();
        }

        private void GoToWebsite(object sender, EventArgs e)
        {
            try
            {
                // The button's Tag is handed to Process.Start as the target. Any exception is
                // caught, so a failed launch does nothing.
                System.Diagnostics.Process.Start((sender as ButtonItem).Tag.ToString());
            }
            catch { }
        }

        private void OnPrintActiveView(object sender, EventArgs e)
        {
            IView view = this.ActiveView;
            // btnPrinters.Tag holds the full queue name set by SetupPrinterTab or
            // OnSelectActivePrinter. Nothing is printed without an active view or a selected
            // printer.
            string printer = btnPrinters.Tag != null ? btnPrinters.Tag.ToString() : string.Empty;
            if (view != null && !string.IsNullOrEmpty(printer))
            {
                view.Print(printer);
            }
        }

        // File / Printer Tab
        private void SetupPrinterTab()
        {
            IView view = this.ActiveView;
            // Without an active view, printing is disabled and the preview resets to a single
            // blank page.
            btnFilePrint.Enabled = view != null;
            if (view != null)
            {
                int count = view.PageCount;
                this.numPreviewPage.Maximum = count;
                this.numPreviewPage.Value = 1;
                this.lblPageCount.Text = string.Format("of {0}", count);

                // Page 1 is previewed in portrait orientation at an 8.5 by 11 page size.
                System.Drawing.Image preview =
                    view.GetPreviewPage((int)this.numPreviewPage.Value, DranoNoDocView.Controls.Orientation.Portrait, new PointF(8.5f, 11f));
                this.pictPagePreview.Image = preview;
            }
            else
            {
                this.numPreviewPage.Maximum = 1;
                this.numPreviewPage.Value = 1;
                this.lblPageCount.Text = "of 1";
                this.pictPagePreview.Image = null;
            }
            // Printer list is rebuilt on every call, one button per queue on the local print
            // server, with the status text in gray below the name.
            btnPrinters.SubItems.Clear();
            Bitmap printerDefault = Resource1.DefaultPrinter;
            // Yellow is the color keyed out as transparent in both printer icons.
            printerDefault.MakeTransparent(Color.Yellow);
            Bitmap printer = Resource1.Printer;
            printer.MakeTransparent(Color.Yellow);
            using (PrintServer printServer = new PrintServer())
            {
                PrintQueue defaultQueue = LocalPrintServer.GetDefaultPrintQueue();
                foreach (PrintQueue pq in printServer.GetPrintQueues())
                {
                    ButtonItem printerItem = new ButtonItem();
                    printerItem.Text = string.Format("{0}<br/><font color='Gray'>{1}</font>",
                        pq.Name,
                        GetPrinterStatus(pq));
                    printerItem.Tag = pq.FullName;
                    btnPrinters.SubItems.Add(printerItem);
                    printerItem.Click += new EventHandler(OnSelectActivePrinter);
                    // Queue names are compared case-insensitively. When the default queue is
                    // found, it also becomes the selected printer, so each opening of the File
                    // menu resets the selection to the default printer.
                    if (defaultQueue != null && string.Equals(pq.FullName, defaultQueue.FullName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        printerItem.Image = printerDefault;
                        btnPrinters.Image = printerDefault;
                        btnPrinters.Text = printerItem.Text;
                        btnPrinters.Tag = printerItem.Tag;
                    }
                    else
                        printerItem.Image = printer;
                }
            }
        }

        private void OnSelectActivePrinter(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item == null) return;
            using (PrintServer printServer = new PrintServer())
            {
                PrintQueue defaultQueue = LocalPrintServer.GetDefaultPrintQueue();
                // The queue is looked up again by the full name stored in Tag, so the label shows
                // its current status.
                PrintQueue pq = printServer.GetPrintQueue(item.Tag.ToString());
                if (pq != null)
                {
                    btnPrinters.Text = string.Format("{0}<br/><font color='Gray'>{1}</font>",
                            pq.Name,
                            GetPrinterStatus(pq));
                    btnPrinters.Tag = pq.FullName;
                    // The default-printer icon marks the selection only when it is the default
                    // queue.
                    if (defaultQueue != null && string.Equals(pq.FullName, defaultQueue.FullName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        btnPrinters.Image = Resource1.DefaultPrinter;
                    }
                    else
                    {
                        btnPrinters.Image = Resource1.Printer;
                    }
                }
            }
        }

        private string GetPrinterStatus(PrintQueue queue)
        {
            // Only the first matching state is reported, checked in this order: offline, out of
            // memory, out of paper, waiting, paused; if none matches, the printer is Ready.
            string status = "Ready";
            if (queue.IsOffline)
            {
                status = "Offline";
            }
            else if (queue.IsOutOfMemory)
            {
                status = "Out of Memory";
            }
            else if (queue.IsOutOfPaper)
            {
                status = "Out of Paper";
            }
            else if (queue.IsWaiting)
            {
                status = "Waiting";
            }
            else if (queue.IsPaused)
            {
                status = "Paused";
            }
            // Pending jobs are appended to the status. For example, an offline queue with 2 jobs
            // reads "Offline: 2 documents waiting.", and with 1 job "Offline: 1 document
            // waiting.".
            if (queue.NumberOfJobs > 0)
            {
                status += string.Format(": {0} document{1} waiting.", queue.NumberOfJobs, queue.NumberOfJobs > 1 ? "s" : string.Empty);
            }
            return status;
        }

        internal void OnDisplayPrinterProperties(object sender, EventArgs e)
        {
            // Uses the printer chosen in btnPrinters; with none chosen, nothing is launched.
            var name = btnPrinters.Tag != null ? btnPrinters.Tag.ToString() : "";
             if (!string.IsNullOrEmpty(name))
            {
                // Open up Printer Properties for this printer
                // rundll32 printui.dll,PrintUIEntry /n "printer share name" action switch
                Process process = new Process();
                process.StartInfo.FileName = "rundll32";
                // The name is wrapped in quotes so that printer names containing spaces stay one
                // argument.
                process.StartInfo.Arguments = "printui.dll,PrintUIEntry /e /n \"" + name + "\"";
                process.Start();
            }
        }
    }
}
