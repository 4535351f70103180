using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using DranoNo;
using DranoNo.Platform;
using DranoNo.Documents;
using DranoNo.Views;
using DranoNo.Platform.Events;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;

using DranoNoDocView.Controls;
using DranoNoDocView.Properties;

namespace DranoNoDocView
{
    /// <summary>
    /// Summary description for DranoNoView.
    /// </summary>
    public class DranoNoView : UserControl, IView
    {
        #region Fields

        /// <summary>
        /// The package clipboard format
        /// </summary>
        public const string PaletteDataFormat = "DranoNoDocView.PaletteItem";

        /// <summary>
        /// The id of the view
        /// </summary>
        private Guid mId;

        /// <summary>
        /// The document that belongs to the view
        /// </summary>
        private IDocument mDocument;

        /// <summary>
        /// The parent app
        /// </summary>
        private IDranoNoAppUI mParentApp;

        /// <summary>
        /// The view template.  The template tells the view how to handle 
        /// a document when the view is open.
        /// </summary>
        private IViewTemplate mTemplate;

        /// <summary>
        /// The active filter.
        /// </summary>
        private IViewFilter mActiveFilter;

        /// <summary>
        /// The view tabs.
        /// </summary>
        private IList<IViewTab> mTabs;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="DranoNoView"/> class.
        /// </summary>
        public DranoNoView()
        {
            InitializeComponent();

            // Each view gets its own id at construction, so two views of the same document are
            // still told apart by Id.
            this.mId = System.Guid.NewGuid();
            this.mTabs = new List<IViewTab>();
            // The undo manager has to exist before any call to GetControlState, which reads
            // CanUndo and CanRedo without a null check.
            this.UndoManager = new UndoRedoManager();
        }

        /// <summary>
        /// Initializes the layout of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DranoNoView
            // 
            this.AutoSize = true;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Name = "DranoNoView";
            this.Size = new System.Drawing.Size(182, 129);
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the specified manager.
        /// </summary>
        /// <param name="mgr">The manager.</param>
        /// <param name="template">The view template.</param>
        /// <param name="brix">The active brix when the view is opened.</param>
        public virtual void Initialize(IDocManager mgr, IViewTemplate template, IBrix brix)
        {
            // With a null manager nothing is set, so ParentApp and Template stay null and a later
            // SupportsContext call will throw.
            if (mgr != null)
            {
                // The cast yields null when the host app is not an IDranoNoAppUI; the checks below
                // and in Close allow for that.
                this.mParentApp = mgr.ParentApp as IDranoNoAppUI;
                this.mTemplate = template;
                // This goes through the ActiveFilter setter, so a filter that differs from the
                // current one refreshes the view and raises ViewModified during initialization.
                this.ActiveFilter = this.mTemplate.DefaultViewFilter;

                // Only views that also implement ISubscriber are registered with the process
                // manager; Close cancels the same registration.
                DranoNo.Analysis.ISubscriber sub = this as DranoNo.Analysis.ISubscriber;
                if (sub != null && this.mParentApp != null && this.mParentApp.ProcessManager != null)
                {
                    this.mParentApp.ProcessManager.RegisterSubscriber(sub);
                }
            }
        }

        /// <summary>
        /// Initializes the user control.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        public virtual void InitializeUserControl(IDranoNoUIControl ctrl)
        {
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public virtual void Close()
        {
            // This mirrors the registration in Initialize, so a subscriber view stops receiving
            // notifications once it is closed.
            DranoNo.Analysis.ISubscriber sub = this as DranoNo.Analysis.ISubscriber;
            if (sub != null && this.mParentApp != null && this.mParentApp.ProcessManager != null)
            {
                this.mParentApp.ProcessManager.CancelSubscriber(sub);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        /// <value>The document.</value>
        public virtual IDocument Document
        {
            get { return this.mDocument; }
            set { this.mDocument = value; }
        }

        /// <summary>
        /// Gets the parent app.
        /// </summary>
        /// <value>The parent app.</value>
        public IDranoNoApp ParentApp
        {
            get { return this.mParentApp; }
        }

        /// <summary>
        /// Gets the parent app as an <see cref="IDranoNoAppUI"/>
        /// </summary>
        /// <value>The parent app UI.</value>
        public IDranoNoAppUI ParentAppUI
        {
            get { return this.mParentApp; }
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <value>The template.</value>
        public IViewTemplate Template
        {
            get { return this.mTemplate; }
        }

        /// <summary>
        /// Gets the name of the view.
        /// </summary>
        /// <value>The name of the view.</value>
        public virtual string ViewName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the undo manager.
        /// </summary>
        /// <value>The undo manager.</value>
        public IUndoRedoManager UndoManager { get; protected set; }

        /// <summary>
        /// Gets the selected brix.
        /// </summary>
        /// <value>The selected brix.</value>
        public virtual IList<object> SelectedItems
        {
            get
            {
                // Without a selection, the base view reports the whole document as the single
                // selected item.
                return new List<object>(new object[] { this.mDocument });
            }
        }

        #endregion

        #region IView Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            get { return this.mId; }
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public virtual void Activate()
        {
        }

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        public virtual void Deactivate()
        {
        }

        /// <summary>
        /// Gets or sets the active filter.
        /// </summary>
        /// <value>The active filter.</value>
        public virtual IViewFilter ActiveFilter
        {
            get { return this.mActiveFilter; }
            set
            {
                // Setting the same filter again does nothing, so no redundant refresh or
                // ViewModified event happens.
                if (value != this.mActiveFilter)
                {
                    this.mActiveFilter = value;
                    // The view is refreshed before listeners are told, so handlers of ViewModified
                    // see the view already drawn with the new filter.
                    this.Refresh();

                    if (this.ViewModified != null)
                    {
                        this.ViewModified(this, new DranoNo.Platform.Events.ViewEventArgs(this, this.mActiveFilter));
                    }
                }
            }
        }

        /// <summary>
        /// Supports the context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public bool SupportsContext(string context)
        {
            // This throws when Initialize was never given a manager, because the template is only
            // assigned there.
            return this.Template.SupportsContext(context);
        }

        /// <summary>
        /// Gets the view tabs.
        /// </summary>
        /// <value>The tabs.</value>
        public IList<IViewTab> Tabs
        {
            get
            {
                // TabSet can set the list to null; callers still always get a list, empty in that
                // case.
                if (this.mTabs != null)
                {
                    // Callers get a read-only snapshot, so changes to TabSet later do not show up
                    // in a list that was handed out earlier.
                    return (new List<IViewTab>(this.mTabs)).AsReadOnly();
                }

                return (new List<IViewTab>()).AsReadOnly();
            }
        }

        /// <summary>
        /// Returns the control state of the framework specified control.
        /// </summary>
        /// <param name="ctrlId">The control identifier.</param>
        public virtual ControlStates GetControlState(int ctrlId)
        {
            // The base view claims no state for numeric control ids; derived views override this
            // to take part.
            return ControlStates.None;
        }

        /// <summary>
        /// Gets the state of the control.
        /// </summary>
        /// <param name="ctrlId">The control id.</param>
        /// <returns>The state of the control</returns>
        public virtual ControlStates GetControlState(FrameworkControl ctrlId)
        {
            if (ctrlId == FrameworkControl.EditUndo)
            {
                // Undo and Redo follow the undo manager; every other framework control gets None.
                return (this.UndoManager.CanUndo ? ControlStates.Enabled : ControlStates.Disabled);
            }
            else if (ctrlId == FrameworkControl.EditRedo)
            {
                return (this.UndoManager.CanRedo ? ControlStates.Enabled : ControlStates.Disabled);
            }

            return ControlStates.None;
        }

        /// <summary>
        /// Gets the event handler.
        /// </summary>
        /// <param name="ctrlId">The ctrl id.</param>
        /// <returns></returns>
        public virtual EventHandler GetEventHandler(FrameworkControl ctrlId)
        {
            return null;
        }

        /// <summary>
        /// Occurs when the view's selection changes.
        /// </summary>
        public event EventHandler<ViewEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs when the view is modified.
        /// </summary>
        public event EventHandler<ViewEventArgs> ViewModified;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets or sets the tab set.
        /// </summary>
        /// <value>The tab set.</value>
        protected IList<IViewTab> TabSet
        {
            get { return this.mTabs; }
            set { this.mTabs = value; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when selection changed.
        /// </summary>
        protected void OnSelectionChanged(object sender, ViewEventArgs e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Called when view was modified.
        /// </summary>
        protected void OnViewModified(object sender, ViewEventArgs e)
        {
            if (this.ViewModified != null)
            {
                this.ViewModified(sender, e);
            }
        }

        #endregion

        #region Print Methods

        /// <summary>
        /// Prints the specified printer name.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        public virtual void Print(string printerName)
        {
        }

        /// <summary>
        /// Gets the page count.
        /// </summary>
        /// <value>The page count.</value>
        public virtual int PageCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the preview page.
        /// </summary>
        /// <param name="pg">The page.</param>
        /// <param name="pgOrientation">The page orientation.</param>
        /// <param name="pgSize">The page size.</param>
        /// <returns></returns>
        public virtual Image GetPreviewPage(int pg, DranoNoDocView.Controls.Orientation pgOrientation, PointF pgSize)
        {
            return Resources.NoPreview;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Exports to brix file in the user templates folder
        /// </summary>
        /// <param name="brix">The brix</param>
        protected virtual void ExportBrix(IBrix brix)
        {
            if (brix != null)
            {
                try
                {
                    // A null set means nothing is written, and the templates file is left
                    // unchanged.
                    brixSet set = BrixFactory.CreateBrixSet(brix, null, null, null, true, null);
                    if (set != null)
                    {
                        DateTime ts = System.DateTime.Now;
                        // The date parts are zero-padded, so 1 Feb 2014 at 03:04:05 gives
                        // "Export_20140201_030405". An export within the same second reuses
                        // the name.
                        string baseFileName = string.Format("Export_{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}", ts.Year, ts.Month, ts.Day, ts.Hour, ts.Minute, ts.Second);
                        string relPath = @"DranoNo\UserTemplates\" + baseFileName + ".brix";
                        // The file goes under the roaming application data folder, for example
                        // %APPDATA%\DranoNo\UserTemplates\Export_….brix.
                        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), relPath);
                        BrixFactory.SaveBrixSet(set, path);
                        
                        //create entry in templates.xml for the new exported brix
                        if (File.Exists(path))
                        {
                            string addXmlPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"DranoNo\UserTemplates\templates.addin");
                            // The export is only registered when templates.addin already exists;
                            // this code never creates it.
                            if (File.Exists(addXmlPath))
                            {
                                XmlDocument mDoc = new XmlDocument();
                                // Clearing the resolver stops the load from fetching external DTDs
                                // or entities that the file refers to.
                                mDoc.XmlResolver = null;
                                mDoc.Load(addXmlPath);

                                // Only a brixTemplates element directly under the root is looked
                                // for; without it the file is saved again with nothing added.
                                XmlNode tempsNode = mDoc.DocumentElement.SelectSingleNode("brixTemplates");
                                if (tempsNode != null)
                                {
                                    XmlElement temp = mDoc.CreateElement("template");
                                    XmlElement xmlsrc = mDoc.CreateElement("xmlSrc");
                                    // Only the base name is recorded, without folder or the .brix
                                    // extension.
                                    xmlsrc.InnerText = baseFileName;
                                    temp.AppendChild(xmlsrc);
                                    tempsNode.AppendChild(temp);
                                }
                                mDoc.Save(addXmlPath);
                            }
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // Only InvalidOperationException is shown to the user; IO, XML and other
                    // exceptions reach the caller.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        #endregion
    }
}
