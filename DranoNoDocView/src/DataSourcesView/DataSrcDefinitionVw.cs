/*
 * Shows one document's data sources as a two-level tree: top-level nodes for data sources, child
 * nodes for their data bindings, with columns for name, description and test result. Refresh
 * rebuilds the tree from the document, while palette drag-and-drop, paste, cut and the Delete key
 * change the document and the tree together. Initialize subscribes to brix modifications and Close
 * unsubscribes, so renamed or re-described items update their node text. The Testing tab's buttons
 * evaluate bindings through their parent source and write the value or the logged messages into
 * the third column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using RenvoDor.Model;
using RenvoDor.Platform;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Documents;
using DranoNo.Views;

using DranoNoDocView.Controls;

using DevComponents.AdvTree;

namespace DranoNoDocView.DataSourcesView
{
    /// <summary>
    /// Every node's Tag holds the model object it shows, a DataSource at the top level or a
    /// DataBinding below it. The handlers here get the model back through that Tag and keep no
    /// separate map.
    /// </summary>
    public class DataSrcDefinitionVw : DranoNoBrixView
    {
        #region Control Ids
        /// <summary>
        /// Button ids for the Testing tab. GetControlState(int) casts incoming ids back to this
        /// enum, so TestAll is 1001.
        /// </summary>
        private enum CtrlIds
        {
            TestSelected = 1000,
            TestAll
        };
        #endregion
        public DataSrcDefinitionVw()
        {
            InitializeComponent();
        }

        #region IView Members

        public override void Initialize(DranoNo.Platform.IDocManager mgr, DranoNo.Views.IViewTemplate template, IBrix brix)
        {
            // InitUIControls and the event subscription run after the base call. Close removes the
            // same handler.
            base.Initialize(mgr, template, brix);
            InitUIControls();
            // Removing with a new delegate instance in Close works because delegate equality
            // compares target and method.
            ParentApp.BrixManager.BrixModified += new EventHandler<BrixEventArgs>(BrixManager_BrixModified);
        }

        private void InitUIControls()
        {
            // The button ids given here are the ones the framework later passes to
            // GetControlState(int) to enable or disable each button.
            ViewTab tab = new ViewTab("&Testing", true);
            TabPanel panel = null;

            panel = new TabPanel("&Test Bindings", 5);
            panel.AddItem
            (
                new ButtonPanelItem("Test Selected", (int)CtrlIds.TestSelected, Resources.TestSingle,
                ImagePosition.Top, new EventHandler(OnTestSelected))
            );
            panel.AddItem
            (
                new ButtonPanelItem("Test All", (int)CtrlIds.TestAll, Resources.TestAll,
                ImagePosition.Top, new EventHandler(OnTestAll))
            );
            tab.AddPanel(panel);

            TabSet.Add(tab);

        }

        /// <summary>
        /// Test Selected is enabled only when the selected node's Tag is a DataBinding, so
        /// selecting a source node disables it. Test All needs only one top-level node, even a
        /// source with no bindings, in which case OnTestAll does nothing.
        /// </summary>
        public override ControlStates GetControlState(int ctrlId)
        {
            switch ((CtrlIds)ctrlId)
            {
                case CtrlIds.TestSelected:
                    DataBinding binding = null;
                    if (treeSources.SelectedNode != null)
                        binding = treeSources.SelectedNode.Tag as DataBinding;
                    if (binding == null)
                        return ControlStates.Disabled;
                    else
                        return ControlStates.Enabled;

                case CtrlIds.TestAll:
                    if (treeSources.Nodes.Count > 0)
                        return ControlStates.Enabled;
                    else
                        return ControlStates.Disabled;
                default:
                    return base.GetControlState(ctrlId);
            }
        }

        /// <summary>
        /// The edit handlers returned here read treeSources.SelectedNode directly and rely on the
        /// selection checks in GetControlState(FrameworkControl).
        /// </summary>
        public override EventHandler GetEventHandler(FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                case FrameworkControl.EditCut:
                    return new EventHandler(OnEditCut);
                case FrameworkControl.EditCopy:
                    return new EventHandler(OnEditCopy);
                case FrameworkControl.EditPaste:
                    return new EventHandler(OnEditPaste);
                default:
                    return base.GetEventHandler(ctrlId);
            }
        }
        /// <summary>
        /// Paste is enabled when the clipboard holds a data source, which always pastes at the top
        /// level. It is also enabled when the copied brix's template shares any id with a template
        /// the selected source allows as a child. For example, if the source allows a child
        /// template listing id X and the copied item's template also lists X, paste is enabled.
        /// </summary>
        public override ControlStates GetControlState(FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                case FrameworkControl.EditCut:
                case FrameworkControl.EditCopy:
                    if (treeSources.SelectedNode == null)
                        return ControlStates.Disabled;
                    else
                        return ControlStates.Enabled;
                case FrameworkControl.EditPaste:
                {
                    IBrix copyBrix = Clipboard.GetData(ClipboardFormat) as IBrix;
                    if (copyBrix != null)
                    {
                        if (copyBrix as IDataSource != null)
                            return ControlStates.Enabled;
                        IDataSource dataSrc = treeSources.SelectedNode != null ? treeSources.SelectedNode.Tag as IDataSource : null;
                        if (dataSrc != null)
                        {
                            IBrixTemplate bt = ParentApp.BrixManager.GetBrixTemplate(copyBrix.TemplateId);
                            foreach (IBrixTemplate t in ((IBrix)dataSrc).BrixTemplate.AllowedChildBrix)
                            {
                                foreach (Guid id in t.TemplateIds)
                                {
                                    if (bt.TemplateIds.Contains(id))
                                        return ControlStates.Enabled;
                                }
                            }
                        }
                    }
                    return ControlStates.Disabled;
                }
            }
            return base.GetControlState(ctrlId);
        }

        /// <summary>
        /// Unsubscribes after the base close, matching the subscription made in Initialize.
        /// </summary>
        public override void Close()
        {
            base.Close();
            ParentApp.BrixManager.BrixModified -= new EventHandler<BrixEventArgs>(BrixManager_BrixModified);
        }
        #endregion


        #region BaseView Members
        /// <summary>
        /// mInitializing stays true while the tree is rebuilt. The many selection changes made by
        /// AddDataSource and AddDataBinding therefore raise no SelectionChanged events.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            mInitializing = true;
            treeSources.Nodes.Clear();
            DataSrcDocument doc = Document as DataSrcDocument;
            if (doc != null)
            {
                foreach (IDataSource src in doc.DataSources)
                {
                    DataSource dataSrc = (DataSource)src;
                    AddDataSource(dataSrc);
                }
            }
            mInitializing = false;
            // Selecting after the flag is cleared raises one selection notification. For an empty
            // document the selection is null.
            treeSources.SelectedNode = treeSources.Nodes.Count > 0 ? treeSources.Nodes[0] : null;
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Ignores events from other documents. A name change updates cell 0 and a DescKey change
        /// updates cell 1, the Description column. Other property changes leave the tree untouched.
        /// </summary>
        private void BrixManager_BrixModified(object sender, BrixEventArgs e)
        {
            if (e.Document == Document)
            {
                if (e.Property.Key == Brix.NameProperty)
                {
                    Node node = GetNodeFromId(e.Brix.Id);
                    if (node != null)
                    {
                        node.Cells[0].Text = e.Brix.Name;
                    }
                }
                else if (e.Property.Key == DescKey)
                {
                    Node node = GetNodeFromId(e.Brix.Id);
                    if (node != null)
                    {
                        node.Cells[1].Text = e.Brix.GetValue(DescKey).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Searches only two levels, the top-level nodes and their direct children, which matches
        /// the shape built by AddDataSource. Returns the first match, or null.
        /// </summary>
        private Node GetNodeFromId(Guid id)
        {
            foreach (Node node in treeSources.Nodes)
            {
                IBrix brix = node.Tag as IBrix;
                if (brix != null && brix.Id == id)
                    return node;
                foreach (Node childNode in node.Nodes)
                {
                    brix = childNode.Tag as IBrix;
                    if (brix != null && brix.Id == id)
                        return childNode;
                }
            }
            return null;
        }

        /// <summary>
        /// A data source template always gets Move. A binding template gets Move only if the
        /// selected node holds a DataSource whose allowed child templates share an id with it. In
        /// every other case Effect is left as it came.
        /// </summary>
        private void advTree1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(PaletteDataFormat))
            {
                IPaletteItem palItem = e.Data.GetData(PaletteDataFormat) as IPaletteItem;
                IBrixTemplate bt = ParentApp.BrixManager.GetBrixTemplate(palItem.TemplateId);
                if (bt != null)
                {
                    if (bt.TemplateIds.Contains(DataSrcTemplate.ReferenceTemplateId))
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else if (bt.TemplateIds.Contains(DataBindingTemplate.ReferenceTemplateId))
                    {
                        // Make sure data binding template is assignable to the currently selected data source
                        DataSource src = treeSources.SelectedNode != null ? treeSources.SelectedNode.Tag as DataSource : null;
                        if (src != null)
                        {
                            foreach (IBrixTemplate t in ((Brix)src).BrixTemplate.AllowedChildBrix)
                            {
                                foreach (Guid id in t.TemplateIds)
                                {
                                    if (bt.TemplateIds.Contains(id))
                                    {
                                        e.Effect = DragDropEffects.Move;
                                        return;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// New sources are created with a null parent. New bindings are created under the selected
        /// node's DataSource, the same node DragEnter checked, and then attached to that node.
        /// </summary>
        private void advTree1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(PaletteDataFormat))
            {
                IPaletteItem palItem = e.Data.GetData(PaletteDataFormat) as IPaletteItem;
                IBrixTemplate bt = ParentApp.BrixManager.GetBrixTemplate(palItem.TemplateId);
                if (bt != null && bt.TemplateIds.Contains(DataSrcTemplate.ReferenceTemplateId))
                {
                    DataSource src = bt.CreateBrix(BrixDocument, null) as DataSource;
                    AddDataSource(src);
                }
                else if (bt != null && bt.TemplateIds.Contains(DataBindingTemplate.ReferenceTemplateId))
                {
                    DataSource src = treeSources.SelectedNode.Tag as DataSource;
                    DataBinding binding = bt.CreateBrix(BrixDocument, src) as DataBinding;
                    AddDataBinding(binding, treeSources.SelectedNode);
                }
            }

        }
        #endregion

        /// <summary>
        /// Source nodes get two cells, name and description. The node is appended at the top level
        /// and selected, then each DataBinding child is added beneath it, and children of other
        /// types are skipped. Selection ends on the last binding added, or on the source if it has
        /// none.
        /// </summary>
        private void AddDataSource(DataSource src)
        {
            Node node = new Node();
            node.Text = src.Name;
            node.Image = src.Image;
            node.Tag = src;
            node.Cells.Add(new Cell());
            node.Cells[1].Text = src.Description;

            treeSources.Nodes.Add(node);
            treeSources.SelectedNode = node;

            foreach (IBrix child in src.ChildBrix)
            {
                DataBinding binding = child as DataBinding;
                if (binding != null)
                    AddDataBinding(binding, node);
            }
        }

        /// <summary>
        /// Binding nodes get a third, empty cell for the test-results column. TestBinding writes
        /// into Cells[2], which only binding nodes have.
        /// </summary>
        private void AddDataBinding(DataBinding binding, Node parent)
        {
            Node node = new Node();
            node.Text = binding.Name;
            node.Image = binding.Image;
            node.Tag = binding;
            node.Cells.Add(new Cell());
            node.Cells[1].Text = binding.Description;
            node.Cells.Add(new Cell());

            parent.Nodes.Add(node);
            treeSources.SelectedNode = node;
        }

        /// <summary>
        /// Lets the framework re-query control states after a user selection. This is skipped while
        /// Refresh rebuilds the tree.
        /// </summary>
        private void treeSources_AfterNodeSelect(object sender, AdvTreeNodeEventArgs e)
        {
            if (!mInitializing)
                // Raise event to update control state
                OnSelectionChanged(this, new ViewEventArgs(this));
        }

        /// <summary>
        /// Always returns exactly one item: the selected node's model object, or the document
        /// itself when nothing is selected.
        /// </summary>
        public override IList<object> SelectedItems
        {
            get 
            { 
                List<object> selection = new List<object>();
                if (treeSources.SelectedNode != null)
                    selection.Add(treeSources.SelectedNode.Tag);
                else
                    selection.Add(Document);
                return selection;
            }
        }
        private void OnTestSelected(object sender, EventArgs e)
        {
            TestBinding(treeSources.SelectedNode);
        }

        /// <summary>
        /// Tests every binding under every source one after another. Each TestBinding call resets
        /// the shared error flag and message buffer.
        /// </summary>
        private void OnTestAll(object sender, EventArgs e)
        {
            foreach (Node node in treeSources.Nodes)
            {
                foreach (Node childNode in node.Nodes)
                {
                    TestBinding(childNode);
                }
            }
        }

        /// <summary>
        /// Resets mHasErrors and mTestMsgs, then attaches a fresh Logger whose messages feed them,
        /// and asks the binding's parent source for the value by binding id. Exceptions are
        /// swallowed. A non-null value with no logged messages is shown with CRLF turned into "; ",
        /// so "a\r\nb" shows as "a; b". Otherwise the collected messages are shown, which is an
        /// empty text if nothing was logged.
        /// </summary>
        private void TestBinding(Node bindingNode)
        {
            mHasErrors = false;
            Logger logger = new Logger(this, false);
            mTestMsgs = new StringBuilder();
            logger.MessageRaised += new LogMessageDelegate(logger_MessageRaised);
            IDataBinding binding = bindingNode.Tag as IDataBinding;
            IDataSource src = ((IBrix)binding).Parent as IDataSource;
            object ret = null;
            try
            {
                ret = src.GetValue(binding.Id, null, logger, false);
            }
            catch (Exception)
            {
            }
            if (ret != null && !mHasErrors)
            {
                string val = ret.ToString().Replace("\r\n", "; ");
                bindingNode.Cells[2].Text = val;
            }
            else
                bindingNode.Cells[2].Text = mTestMsgs.ToString();
        }

        /// <summary>
        /// Any logged message, whatever its kind, marks the test as failed and adds one line to the
        /// result text.
        /// </summary>
        void logger_MessageRaised(object owner, ILogMessage message)
        {
            mHasErrors = true;
            mTestMsgs.AppendLine(message.Description);
        }

        /// <summary>
        /// Puts the brix on the clipboard before deleting it from the document and removing its
        /// node. Paste later deep-copies what is on the clipboard.
        /// </summary>
        private void OnEditCut(object sender, EventArgs e)
        {
            IBrix brix = treeSources.SelectedNode.Tag as IBrix;
            Clipboard.SetData(ClipboardFormat, brix);
            BrixDocument.DeleteBrix(brix);
            treeSources.SelectedNode.Remove();
        }
        private void OnEditCopy(object sender, EventArgs e)
        {
            IBrix brix = treeSources.SelectedNode.Tag as IBrix;
            Clipboard.SetData(ClipboardFormat, brix);
        }
        /// <summary>
        /// A copied source is deep-copied and added at the document root. A copied binding is
        /// deep-copied and added under the selected node, but only when that node holds a data
        /// source, so nothing happens if a binding is selected.
        /// </summary>
        private void OnEditPaste(object sender, EventArgs e)
        {
            object data = Clipboard.GetData(ClipboardFormat);
            if (data != null)
            {
                IDataSource copyDataSrc = data as IDataSource;
                IDataBinding copyDataBinding = data as IDataBinding;
                if (copyDataSrc != null)
                {
                    DataSource src = ((IBrix)copyDataSrc).DeepCopy(ParentApp.BrixManager, true) as DataSource;
                    BrixDocument.AddBrix(null, src);
                    AddDataSource(src);
                }
                else if (copyDataBinding != null)
                {
                    copyDataSrc = treeSources.SelectedNode.Tag as IDataSource;
                    if (copyDataSrc != null)
                    {
                        DataBinding binding = ((IBrix)copyDataBinding).DeepCopy(ParentApp.BrixManager, true) as DataBinding;
                        BrixDocument.AddBrix((IBrix)copyDataSrc, binding);
                        AddDataBinding(binding, treeSources.SelectedNode);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes the brix from the document and removes its node.
        /// Removing a source node takes its binding nodes with it.
        /// </summary>
        private void treeSources_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && treeSources.SelectedNode != null)
            {
                if (MessageBox.Show(this, "Are you sure you want to delete " +
                    treeSources.SelectedNode.Text + "?", "Confirm Delete",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                IBrix brix = treeSources.SelectedNode.Tag as IBrix;
                BrixDocument.DeleteBrix(brix);
                treeSources.SelectedNode.Remove();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns off the tree's own node dragging and turns on AllowDrop, so palette drops go
        /// through DragEnter and DragDrop only. Sets up three 150-pixel columns matching the cell
        /// order used by AddDataSource and AddDataBinding.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeSources = new DevComponents.AdvTree.AdvTree();
            this.colSrc = new DevComponents.AdvTree.ColumnHeader();
            this.colDesc = new DevComponents.AdvTree.ColumnHeader();
            this.colTest = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this.treeSources)).BeginInit();
            this.SuspendLayout();

            this.treeSources.AccessibleRole = AccessibleRole.Outline;
            this.treeSources.AllowDrop = true;
            this.treeSources.BackColor = SystemColors.Window;
            this.treeSources.BackgroundStyle.Class = "TreeBorderKey";
            this.treeSources.Columns.Add(this.colSrc);
            this.treeSources.Columns.Add(this.colDesc);
            this.treeSources.Columns.Add(this.colTest);
            this.treeSources.Dock = DockStyle.Fill;
            this.treeSources.DragDropEnabled = false;
            this.treeSources.DragDropNodeCopyEnabled = false;
            this.treeSources.LicenseKey = "YOUR_DOTNETBAR_LICENSE_KEY";
            this.treeSources.Location = new Point(0, 0);
            this.treeSources.Name = "treeSources";
            this.treeSources.NodesConnector = this.nodeConnector1;
            this.treeSources.NodeStyle = this.elementStyle1;
            this.treeSources.PathSeparator = ";";
            this.treeSources.SelectionPerCell = true;
            this.treeSources.Size = new Size(423, 176);
            this.treeSources.TabIndex = 0;
            this.treeSources.Text = "advTree1";
            this.treeSources.KeyDown += new KeyEventHandler(this.treeSources_KeyDown);
            this.treeSources.AfterNodeSelect += new AdvTreeNodeEventHandler(this.treeSources_AfterNodeSelect);
            this.treeSources.DragDrop += new DragEventHandler(this.advTree1_DragDrop);
            this.treeSources.DragEnter += new DragEventHandler(this.advTree1_DragEnter);

            this.colSrc.Name = "colSrc";
            this.colSrc.Text = "Source + Bindings";
            this.colSrc.Width.Absolute = 150;

            this.colDesc.Name = "colDesc";
            this.colDesc.Text = "Description";
            this.colDesc.Width.Absolute = 150;

            this.colTest.Name = "colTest";
            this.colTest.Text = "Test Binding Results";
            this.colTest.Width.Absolute = 150;

            this.nodeConnector1.LineColor = SystemColors.ControlText;

            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = SystemColors.ControlText;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeSources);
            this.Name = "DataSrcDefinitionVw";
            this.Size = new Size(423, 176);
            ((System.ComponentModel.ISupportInitialize)(this.treeSources)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Property key watched in BrixManager_BrixModified to refresh the Description cell.
        /// </summary>
        private const string DescKey = "Definition.Description";
        /// <summary>
        /// Custom clipboard format name shared by cut, copy, paste and the paste-enable check.
        /// </summary>
        private const string ClipboardFormat = "DataSrcFmt";

        /// <summary>
        /// Message lines gathered by logger_MessageRaised during the current TestBinding call.
        /// </summary>
        private StringBuilder mTestMsgs;
        private bool mHasErrors = false;
        /// <summary>
        /// True only while Refresh rebuilds the tree; suppresses selection notifications.
        /// </summary>
        private bool mInitializing = false;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.AdvTree.AdvTree treeSources;
        private DevComponents.AdvTree.ColumnHeader colSrc;
        private DevComponents.AdvTree.ColumnHeader colDesc;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.AdvTree.ColumnHeader colTest;

    }
}
