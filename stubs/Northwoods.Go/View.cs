// Stand-in for the Northwoods GoDiagram library, written from the callers in 004: the control that
// shows a document, lets the mouse tools act on it, edits, prints, and an overview of another view.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Northwoods.Go
{
    /// <summary>The last mouse or key input a view received.</summary>
    public class GoInputEventArgs : EventArgs
    {
        public PointF DocPoint { get; set; }
        public Point ViewPoint { get; set; }
        public MouseButtons Buttons { get; set; }
        public Keys Modifiers { get; set; }
        public bool Shift { get { return (Modifiers & Keys.Shift) != 0; } }
        public bool Control { get { return (Modifiers & Keys.Control) != 0; } }
    }

    /// <summary>A context menu shown over a view.</summary>
    public class GoContextMenu : ContextMenu
    {
        /// <summary>The view whose context menu holds the item, or null.</summary>
        public static GoView FindView(MenuItem item)
        {
            ContextMenu menu = item == null ? null : item.GetContextMenu();
            return menu == null ? null : menu.SourceControl as GoView;
        }
    }

    public class GoView : Control
    {
        private GoDocument mDocument;
        private float mDocScale = 1;
        private PointF mDocPosition;
        private GoTool mTool;
        private List<GoObject> mClipboard = new List<GoObject>();

        public GoView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Selection = new GoSelection(this);
            Layers = new GoLayerCollection(new GoLayer(null, this));
            LastInput = new GoInputEventArgs();
            AllowCopy = AllowDelete = AllowEdit = AllowInsert = AllowLink = AllowMove = AllowReshape = AllowResize = AllowSelect = true;
            ArrowMoveLarge = 10;
            ArrowMoveSmall = 1;
            HorizontalScrollBar = new HScrollBar { Dock = DockStyle.Bottom, Maximum = 10000, LargeChange = 100, SmallChange = 10 };
            VerticalScrollBar = new VScrollBar { Dock = DockStyle.Right, Maximum = 10000, LargeChange = 100, SmallChange = 10 };
            HorizontalScrollBar.ValueChanged += (s, e) => DocPosition = new PointF(HorizontalScrollBar.Value, mDocPosition.Y);
            VerticalScrollBar.ValueChanged += (s, e) => DocPosition = new PointF(mDocPosition.X, VerticalScrollBar.Value);
            Controls.Add(HorizontalScrollBar);
            Controls.Add(VerticalScrollBar);
            MouseTools = new List<GoTool> { new GoToolRelinking(this), new GoToolLinkingNew(this), new GoToolSelecting(this), new GoToolDragging(this) };
            Document = new GoDocument();
        }

        public GoDocument Document
        {
            get { return mDocument; }
            set
            {
                if (mDocument != null) mDocument.Changed -= OnDocumentChanged;
                mDocument = value;
                if (mDocument != null) mDocument.Changed += OnDocumentChanged;
                Invalidate();
            }
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        public GoSelection Selection { get; private set; }
        public GoLayerCollection Layers { get; private set; }
        public GoInputEventArgs LastInput { get; private set; }
        public HScrollBar HorizontalScrollBar { get; private set; }
        public VScrollBar VerticalScrollBar { get; private set; }

        public float ArrowMoveLarge { get; set; }
        public float ArrowMoveSmall { get; set; }
        public bool AllowCopy { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowDragOut { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowInsert { get; set; }
        public bool AllowLink { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowReshape { get; set; }
        public bool AllowResize { get; set; }
        public bool AllowSelect { get; set; }
        public bool DragsRealtime { get; set; }
        public bool ShowsNegativeCoordinates { get; set; }

        public float DocScale
        {
            get { return mDocScale; }
            set { if (value > 0) { mDocScale = value; Invalidate(); } }
        }

        /// <summary>The document point shown at the view's top left corner.</summary>
        public PointF DocPosition
        {
            get { return mDocPosition; }
            set { mDocPosition = value; Invalidate(); }
        }

        /// <summary>The tools tried in turn when a mouse button goes down.</summary>
        public IList<GoTool> MouseTools { get; private set; }

        /// <summary>The tool handling the mouse now; setting another stops it.</summary>
        public GoTool Tool
        {
            get { return mTool; }
            set
            {
                GoTool old = mTool;
                mTool = value;
                if (old != null && old != value) old.Stop();
                if (value != null && value != old) value.Start();
            }
        }

        /// <summary>Puts the tool in place of the mouse tool of the given type.</summary>
        public void ReplaceMouseTool(Type type, GoTool tool)
        {
            for (int i = 0; i < MouseTools.Count; i++)
            {
                if (type.IsInstanceOfType(MouseTools[i]))
                {
                    MouseTools[i] = tool;
                    return;
                }
            }
            MouseTools.Add(tool);
        }

        public GoTool FindMouseTool(Type type)
        {
            return MouseTools.FirstOrDefault(t => type.IsInstanceOfType(t));
        }

        public PointF ConvertViewToDoc(Point p)
        {
            return new PointF(p.X / mDocScale + mDocPosition.X, p.Y / mDocScale + mDocPosition.Y);
        }

        /// <summary>The selectable top-level object at the document point, or null.</summary>
        public GoObject PickObject(PointF p)
        {
            return mDocument.PickObject(p, true);
        }

        /// <summary>The visible port of a node at the document point, or null.</summary>
        public IGoPort PickPort(PointF p)
        {
            foreach (GoNode node in mDocument.OfType<GoNode>().Reverse())
            {
                foreach (GoPort port in node.Ports.OfType<GoPort>())
                {
                    if (port.Visible && RectangleF.Inflate(port.Bounds, 2, 2).Contains(p))
                        return port;
                }
            }
            return null;
        }

        #region Mouse and keys

        private void Remember(MouseEventArgs e)
        {
            LastInput.ViewPoint = e.Location;
            LastInput.DocPoint = ConvertViewToDoc(e.Location);
            LastInput.Buttons = e.Button;
            LastInput.Modifiers = ModifierKeys;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Remember(e);
            if (mTool == null && e.Button == MouseButtons.Left)
                Tool = MouseTools.FirstOrDefault(t => t.CanStart());
            if (mTool != null) mTool.DoMouseDown();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Remember(e);
            if (mTool != null) mTool.DoMouseMove();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Remember(e);
            if (mTool != null) mTool.DoMouseUp();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Remember(e);
            Tool = null;
            GoObject obj = PickObject(LastInput.DocPoint);
            if (obj != null) OnObjectDoubleClicked(obj);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & Keys.KeyCode) >= Keys.Left && (keyData & Keys.KeyCode) <= Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            float step = e.Control ? ArrowMoveLarge : ArrowMoveSmall;
            SizeF offset = SizeF.Empty;
            switch (e.KeyCode)
            {
                case Keys.Delete: if (AllowDelete) EditDelete(); return;
                case Keys.Left: offset = new SizeF(-step, 0); break;
                case Keys.Right: offset = new SizeF(step, 0); break;
                case Keys.Up: offset = new SizeF(0, -step); break;
                case Keys.Down: offset = new SizeF(0, step); break;
                default: return;
            }
            if (AllowMove && MoveSelection(offset))
                OnSelectionMoved();
        }

        /// <summary>Moves the movable selected objects (links follow their ports).</summary>
        public bool MoveSelection(SizeF offset)
        {
            bool moved = false;
            foreach (GoObject obj in Selection.Where(o => o.Movable && !(o is IGoLink)))
            {
                obj.Position = obj.Position + offset;
                moved = true;
            }
            return moved;
        }

        #endregion

        #region What happened, for derived views

        protected internal virtual void OnSelectionChanged()
        {
            Invalidate();
        }

        protected internal virtual void OnSelectionMoved()
        {
        }

        protected virtual void OnObjectDoubleClicked(GoObject obj)
        {
        }

        /// <summary>Makes a link between the ports in the document.</summary>
        protected internal virtual IGoLink CreateLink(IGoPort from, IGoPort to)
        {
            GoLink link = new GoLink { FromPort = from, ToPort = to };
            Document.Add(link);
            OnLinkCreated(link);
            return link;
        }

        protected virtual void OnLinkCreated(GoLink link)
        {
        }

        /// <summary>Moves the link's ends onto the given ports.</summary>
        protected internal virtual void RelinkLink(GoLink link, IGoPort from, IGoPort to)
        {
            IGoPort oldFrom = link.FromPort, oldTo = link.ToPort;
            link.FromPort = from;
            link.ToPort = to;
            OnLinkRelinked(link, oldFrom, oldTo);
        }

        protected virtual void OnLinkRelinked(GoLink link, IGoPort oldFrom, IGoPort oldTo)
        {
        }

        #endregion

        #region Edit

        public virtual bool CanEditCut() { return AllowCopy && AllowDelete && Selection.Any(o => o.Deletable); }
        public virtual bool CanEditCopy() { return AllowCopy && Selection.Count > 0; }
        public virtual bool CanEditPaste() { return AllowInsert && mClipboard.Count > 0; }
        public virtual bool CanSelectObjects() { return AllowSelect; }

        public void EditCut()
        {
            if (!CanEditCut()) return;
            EditCopy();
            EditDelete();
        }

        /// <summary>Keeps copies of the selected objects (not links) for EditPaste.</summary>
        public virtual void EditCopy()
        {
            // Copies stay in this view's private list, unlike GoDiagram, whose EditCopy puts the
            // selection on the Windows clipboard; here nothing copied can be pasted into another
            // view or program.
            mClipboard = Selection.Where(o => !(o is IGoLink)).Select(o => o.Copy()).ToList();
        }

        /// <summary>Adds copies of the copied objects beside the originals and selects them.</summary>
        public virtual void EditPaste()
        {
            if (!CanEditPaste()) return;
            Selection.Clear();
            foreach (GoObject obj in mClipboard)
                Selection.Add(Document.AddCopy(obj, obj.Position + new SizeF(10, 10)));
        }

        /// <summary>Removes the deletable selected objects.</summary>
        public virtual void EditDelete()
        {
            foreach (GoObject obj in Selection.Where(o => o.Deletable))
            {
                Selection.Remove(obj);
                obj.Remove();
            }
        }

        public void SelectAll()
        {
            foreach (GoObject obj in Document.Where(o => o.Selectable && o.Visible))
                Selection.Add(obj);
        }

        #endregion

        #region Print

        public void Print()
        {
            using (PrintDocument doc = CreatePrintDocument())
                doc.Print();
        }

        public void PrintPreview()
        {
            using (PrintDocument doc = CreatePrintDocument())
            using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = doc })
                dialog.ShowDialog(FindForm());
        }

        /// <summary>A print document drawing the whole diagram scaled onto one page.</summary>
        protected virtual PrintDocument CreatePrintDocument()
        {
            PrintDocument doc = new PrintDocument { DocumentName = Text };
            doc.PrintPage += (s, e) =>
            {
                RectangleF bounds = Document.Bounds;
                Rectangle page = e.MarginBounds;
                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    float scale = Math.Min(1, Math.Min(page.Width / bounds.Width, page.Height / bounds.Height));
                    e.Graphics.TranslateTransform(page.X, page.Y);
                    e.Graphics.ScaleTransform(scale, scale);
                    e.Graphics.TranslateTransform(-bounds.X, -bounds.Y);
                    PaintDocument(e.Graphics);
                }
                e.HasMorePages = false;
            };
            return doc;
        }

        #endregion

        #region Paint

        protected void PaintDocument(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (GoObject obj in Document.Where(o => o.Visible))
                obj.Paint(g, this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            GraphicsState state = g.Save();
            g.ScaleTransform(mDocScale, mDocScale);
            g.TranslateTransform(-mDocPosition.X, -mDocPosition.Y);
            PaintDocument(g);
            foreach (GoObject obj in Layers.Default.Where(o => o.Visible))
                obj.Paint(g, this);
            using (Pen pen = new Pen(Color.DodgerBlue) { DashStyle = DashStyle.Dash })
            {
                foreach (GoObject obj in Selection)
                {
                    if (obj is GoStroke stroke)
                    {
                        foreach (PointF p in stroke.Points)
                            g.FillRectangle(Brushes.DodgerBlue, p.X - 3, p.Y - 3, 6, 6);
                    }
                    else
                    {
                        RectangleF b = RectangleF.Inflate(obj.Bounds, 3, 3);
                        g.DrawRectangle(pen, b.X, b.Y, b.Width, b.Height);
                    }
                }
            }
            g.Restore(state);
            base.OnPaint(e);
        }

        #endregion
    }

    /// <summary>A small view showing the whole document of another view and where that view looks.</summary>
    public class GoOverview : GoView
    {
        private GoView mObserved;

        public GoView Observed
        {
            get { return mObserved; }
            set
            {
                if (mObserved != null) mObserved.Invalidated -= OnObservedInvalidated;
                mObserved = value;
                if (mObserved != null)
                {
                    Document = mObserved.Document;
                    mObserved.Invalidated += OnObservedInvalidated;
                }
            }
        }

        private void OnObservedInvalidated(object sender, InvalidateEventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mObserved == null) return;
            Size size = mObserved.ClientSize;
            PointF at = mObserved.DocPosition;
            float scale = DocScale / mObserved.DocScale;
            e.Graphics.DrawRectangle(Pens.Red, (at.X - DocPosition.X) * DocScale, (at.Y - DocPosition.Y) * DocScale, size.Width * scale, size.Height * scale);
        }
    }
}
