// Stand-in for the Northwoods GoDiagram library, written from the callers in 004: the mouse tools
// that select, drag, draw a new link from a port and move a link's end to another port.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Northwoods.Go
{
    public enum GoInputState { Start, Continue, Finish, Cancel }

    /// <summary>A way of handling the mouse in a view, from the button going down until it stops.</summary>
    public abstract class GoTool
    {
        protected GoTool(GoView view)
        {
            View = view;
        }

        public GoView View { get; private set; }
        public GoSelection Selection { get { return View.Selection; } }
        public GoInputEventArgs LastInput { get { return View.LastInput; } }

        public virtual bool CanStart() { return false; }
        public virtual void Start() { }
        public virtual void Stop() { }
        public virtual void DoMouseDown() { }
        public virtual void DoMouseMove() { }
        public virtual void DoMouseUp() { }

        /// <summary>Hands the mouse back to the view.</summary>
        protected void StopTool()
        {
            // This stub sets the view's Tool to null, while GoDiagram's StopTool sets it to the
            // view's DefaultTool.
            if (View.Tool == this) View.Tool = null;
        }
    }

    /// <summary>Clicks select (Shift adds, Control toggles); moving a selected object starts dragging.</summary>
    public class GoToolSelecting : GoTool
    {
        private GoObject mDown;
        private Point mDownPoint;

        public GoToolSelecting(GoView view) : base(view) { }

        public override bool CanStart() { return View.AllowSelect; }

        public override void DoMouseDown()
        {
            mDownPoint = LastInput.ViewPoint;
            mDown = View.PickObject(LastInput.DocPoint);
            if (mDown == null)
            {
                if (!LastInput.Shift && !LastInput.Control) Selection.Clear();
            }
            else if (LastInput.Control && Selection.Contains(mDown))
                Selection.Remove(mDown);
            else if (!Selection.Contains(mDown))
            {
                if (!LastInput.Shift && !LastInput.Control) Selection.Clear();
                Selection.Add(mDown);
            }
        }

        public override void DoMouseMove()
        {
            Size drag = SystemInformation.DragSize;
            Point p = LastInput.ViewPoint;
            if (mDown != null && Selection.Contains(mDown) && mDown.Movable && View.AllowMove &&
                (Math.Abs(p.X - mDownPoint.X) > drag.Width || Math.Abs(p.Y - mDownPoint.Y) > drag.Height))
            {
                GoToolDragging dragging = View.FindMouseTool(typeof(GoToolDragging)) as GoToolDragging;
                if (dragging != null)
                {
                    dragging.StartPoint = View.ConvertViewToDoc(mDownPoint);
                    View.Tool = dragging;
                    dragging.DoMouseMove();
                }
            }
        }

        public override void DoMouseUp() { StopTool(); }

        public override void Stop() { mDown = null; }
    }

    /// <summary>Moves the selection with the mouse, or copies it where copying is allowed.</summary>
    public class GoToolDragging : GoTool
    {
        private PointF mLast;

        public GoToolDragging(GoView view) : base(view) { }

        internal PointF StartPoint { get; set; }

        public override void Start()
        {
            mLast = StartPoint;
            DoDragging(GoInputState.Start);
        }

        public override void DoMouseMove() { DoDragging(GoInputState.Continue); }

        public override void DoMouseUp()
        {
            DoDragging(GoInputState.Finish);
            StopTool();
        }

        public virtual bool MustBeCopying() { return false; }
        public virtual bool MayBeCopying() { return View.AllowCopy && View.AllowInsert; }

        public virtual void DoDragging(GoInputState evttype)
        {
            PointF now = LastInput.DocPoint;
            switch (evttype)
            {
                case GoInputState.Continue:
                    View.MoveSelection(new SizeF(now.X - mLast.X, now.Y - mLast.Y));
                    mLast = now;
                    break;
                case GoInputState.Cancel:
                    View.MoveSelection(new SizeF(StartPoint.X - mLast.X, StartPoint.Y - mLast.Y));
                    break;
                case GoInputState.Finish:
                    if (MustBeCopying() || (MayBeCopying() && LastInput.Control))
                    {
                        SizeF back = new SizeF(StartPoint.X - mLast.X, StartPoint.Y - mLast.Y);
                        View.MoveSelection(back);
                        GoObject[] originals = Selection.Where(o => !(o is IGoLink)).ToArray();
                        Selection.Clear();
                        foreach (GoObject obj in originals)
                            Selection.Add(View.Document.AddCopy(obj, obj.Position - back));
                    }
                    else
                        View.OnSelectionMoved();
                    break;
            }
        }
    }

    /// <summary>What new-link and relink share: a link drawn from a start port to the mouse, snapping to the nearest valid port.</summary>
    public abstract class GoToolLinking : GoTool
    {
        protected GoToolLinking(GoView view) : base(view) { }

        /// <summary>The link drawn while the mouse moves.</summary>
        public IGoLink Link { get; protected set; }
        /// <summary>The port that follows the mouse.</summary>
        public IGoPort EndPort { get; protected set; }
        public IGoPort OriginalStartPort { get; protected set; }
        public IGoPort OriginalEndPort { get; protected set; }
        protected IGoPort StartPort { get; set; }
        /// <summary>True when the start port is the from end of the link.</summary>
        protected bool Forwards { get; set; }

        public virtual bool IsValidLink(IGoPort fromPort, IGoPort toPort)
        {
            return View.AllowLink && fromPort != null && toPort != null && fromPort != toPort;
        }

        /// <summary>The valid port nearest the document point within a few pixels, or null.</summary>
        public virtual IGoPort PickNearestPort(PointF dc)
        {
            IGoPort best = null;
            double bestDist = 16 / View.DocScale;
            foreach (GoNode node in View.Document.OfType<GoNode>())
            {
                foreach (IGoPort port in node.Ports)
                {
                    if (port == StartPort || !port.GoObject.Visible) continue;
                    bool valid = Forwards ? IsValidLink(StartPort, port) : IsValidLink(port, StartPort);
                    PointF c = port.GoObject.Center;
                    double dist = Math.Sqrt((c.X - dc.X) * (c.X - dc.X) + (c.Y - dc.Y) * (c.Y - dc.Y));
                    if (valid && dist < bestDist)
                    {
                        best = port;
                        bestDist = dist;
                    }
                }
            }
            return best;
        }

        protected void StartLinking(IGoPort start, bool forwards, PointF dc)
        {
            StartPort = start;
            Forwards = forwards;
            GoPort end = new GoPort { Style = GoPortStyle.None, Selectable = false };
            end.Position = new PointF(dc.X - end.Width / 2, dc.Y - end.Height / 2);
            GoLink link = new GoLink { Selectable = false, Pen = Pens.Gray };
            EndPort = end;
            Link = link;
            View.Layers.Default.Add(end);
            View.Layers.Default.Add(link);
            Follow(dc);
        }

        private void Follow(PointF dc)
        {
            GoStroke link = Link as GoStroke;
            if (link == null || StartPort == null) return;
            link.ClearPoints();
            link.AddPoint(StartPort.GoObject.Center);
            link.AddPoint(dc);
        }

        public override void DoMouseMove()
        {
            PointF dc = LastInput.DocPoint;
            if (EndPort == null) return;
            GoObject end = EndPort.GoObject;
            end.Position = new PointF(dc.X - end.Width / 2, dc.Y - end.Height / 2);
            IGoPort near = PickNearestPort(dc);
            Follow(near != null ? near.GoObject.Center : dc);
        }

        public override void DoMouseUp()
        {
            IGoPort target = EndPort == null ? null : PickNearestPort(LastInput.DocPoint);
            IGoPort start = StartPort;
            StopTool();
            if (target != null) Finish(start, target);
        }

        /// <summary>Makes or moves the link once the mouse is let go over a valid port.</summary>
        protected abstract void Finish(IGoPort start, IGoPort target);

        public override void Stop()
        {
            if (Link != null) Link.GoObject.Remove();
            if (EndPort != null) EndPort.GoObject.Remove();
            Link = null;
            EndPort = null;
            StartPort = null;
        }
    }

    /// <summary>Draws a new link from the port under the mouse.</summary>
    public class GoToolLinkingNew : GoToolLinking
    {
        public GoToolLinkingNew(GoView view) : base(view) { }

        public override bool CanStart()
        {
            return View.AllowLink && View.PickPort(LastInput.DocPoint) != null;
        }

        public override void Start()
        {
            StartNewLink(View.PickPort(LastInput.DocPoint), LastInput.DocPoint);
        }

        public virtual void StartNewLink(IGoPort port, PointF dc)
        {
            OriginalStartPort = null;
            OriginalEndPort = null;
            StartLinking(port, true, dc);
        }

        protected override void Finish(IGoPort start, IGoPort target)
        {
            View.CreateLink(start, target);
        }
    }

    /// <summary>Moves an end of a selected link, grabbed at its end point, to another port.</summary>
    public class GoToolRelinking : GoToolLinking
    {
        private GoLink mLink;
        private bool mMovingTo;

        public GoToolRelinking(GoView view) : base(view) { }

        public override bool CanStart()
        {
            if (!View.AllowLink || !View.AllowReshape) return false;
            PointF dc = LastInput.DocPoint;
            foreach (GoLink link in Selection.OfType<GoLink>().Where(l => l.FromPort != null && l.ToPort != null))
            {
                if (Near(link.GetPoint(link.PointsCount - 1), dc)) { mLink = link; mMovingTo = true; return true; }
                if (Near(link.GetPoint(0), dc)) { mLink = link; mMovingTo = false; return true; }
            }
            return false;
        }

        private bool Near(PointF a, PointF b)
        {
            return Math.Abs(a.X - b.X) <= 5 / View.DocScale && Math.Abs(a.Y - b.Y) <= 5 / View.DocScale;
        }

        public override void Start()
        {
            OriginalStartPort = mLink.FromPort;
            OriginalEndPort = mLink.ToPort;
            StartLinking(mMovingTo ? mLink.FromPort : mLink.ToPort, mMovingTo, LastInput.DocPoint);
        }

        protected override void Finish(IGoPort start, IGoPort target)
        {
            if (mMovingTo)
                View.RelinkLink(mLink, start, target);
            else
                View.RelinkLink(mLink, target, start);
        }
    }
}
