/*
 * Hosts a brix document in a view that keeps two pieces of state: the active brix, which is the
 * level being shown (null at the document root), and mSelBrix, the selected brix. Changing the
 * active brix raises BrixOpened with the document, the new active brix and the current selection,
 * so callers set or clear mSelBrix before changing levels. Adds insert under the active brix,
 * while deletes pass only the item. Every edit is skipped when the document is not an
 * IBrixDocument.
 */
using System.Windows.Forms;

using DranoNo;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Views;

using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNoDocView
{
    public class DranoNoBrixView : DranoNoView, IBrixView
    {
        private IBrix mActiveBrix;  //-- brix being viewed/edited in this view

        public DranoNoBrixView()
        {         
            InitializeComponent();
        }

        //-- IView interface
        public override ControlStates GetControlState(FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                // Save is offered only while the document has unsaved changes; Save As is always
                // available.
                case FrameworkControl.FileSave:
                    return Document.IsDirty ? ControlStates.Enabled : ControlStates.Disabled;

                case FrameworkControl.FileSaveAs:
                    return ControlStates.Enabled;

                default:
                    return base.GetControlState(ctrlId);
            }
        }

        public IBrixDocument BrixDocument
        {
            get { return Document as IBrixDocument; }
            set { Document = value; }
        }

        public override void Initialize(IDocManager mgr, IViewTemplate template, IBrix brix)
        {
            base.Initialize(mgr, template, brix);
            // Set on the field rather than through ActiveBrix, so initialization raises no
            // BrixOpened event.
            mActiveBrix = brix;
        }

        public virtual Control LayoutView
        {
            get
            {
                return null;
            }
        }

        public IBrix ActiveBrix
        {
            get { return mActiveBrix; }
            set
            {
                mActiveBrix = value;
                if (BrixOpened != null)
                {
                    BrixOpened(this, new BrixEventArgs(BrixEventArgs.BrixEventType.Opened, Document, mActiveBrix, mSelBrix));
                }
            }
        }

        public event System.EventHandler<BrixEventArgs> BrixOpened;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DranoNoBrixView";
            this.ResumeLayout(false);
        }

        public virtual void OnBrixDoubleClicked(IBrix brix)
        {
            //-- clear any existing instance-level selection
            mSelBrix = null;

            // Null drills back to the root. A non-null brix becomes the active level only if its
            // children can be viewed; otherwise the double click just leaves the selection
            // cleared.
            if (brix == null || brix != null && brix.ChildrenViewable)
            {
                //-- make brix in focus the active brix and the brix double click applies to
                //-- the selected brix
                ActiveBrix = brix;
            }
        }

        public virtual void AddBrix(IBrix brix)
        {
            if (BrixDocument != null)
            {
                // New brix go under whatever brix is active, which is null at the root level.
                BrixDocument.AddBrix(ActiveBrix, brix);
            }
        }

        public virtual void DeleteBrix(IBrix brix)
        {
            if (BrixDocument != null && brix != null)
            {
                BrixDocument.DeleteBrix(brix);
            }
        }

        public virtual void Print(string printerName)
        {
        }

        public virtual void AddConnection(IConnection connection)
        {
            if (BrixDocument != null)
            {
                BrixDocument.AddConnection(ActiveBrix, connection);
            }
        }

        public virtual void DeleteConnection(IConnection connection)
        {
            if (BrixDocument != null)
            {
                BrixDocument.DeleteConnection(connection);
            }
        }

        public virtual bool SelectBrix(IBrix brix)
        {
            // The selection is stored before ActiveBrix may change, so any BrixOpened raised below
            // carries the new selection.
            mSelBrix = brix;

            //-- if the selected brix is a brix in the current view, 
            //-- make sure we deal with the individual brixi as necessary...
            if (brix.Parent != ActiveBrix)
            {
                // A brix outside the shown level moves the view to that brix's parent; true tells
                // the caller the level changed.
                ActiveBrix = brix.Parent;
                return true;
            }
            return false;
        }

        public virtual void SelectConnection(IConnection connection)
        {
        }

        public virtual void SaveViewState()
        {
        }

        /// <summary>
        /// Selected brix at the current level; double clicks clear it, and each BrixOpened event
        /// passes it along.
        /// </summary>
        public IBrix mSelBrix
        {
            get;
            protected set;
        }
    }
}
