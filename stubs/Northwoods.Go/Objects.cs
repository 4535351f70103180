// Stand-in for the Northwoods GoDiagram library, written from the callers in 004: the diagram
// objects (shapes, text, images, nodes with ports, links between ports, comments) drawn with GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Resources;

namespace Northwoods.Go
{
    public enum GoPortStyle { None, Ellipse, Rectangle, Plus, Triangle, TriangleRight }

    public enum GoStrokeStyle { Line, Bezier, RoundedLine, RoundedLineWithJumpOvers }

    public enum GoStrokeArrowheadStyle { Polygon, Circle, Cross, Slash, BackSlash }

    public interface IGoGraphPart
    {
        object UserObject { get; set; }
        GoObject GoObject { get; }
    }

    public interface IGoNode : IGoGraphPart
    {
        IEnumerable<IGoPort> Ports { get; }
    }

    public interface IGoPort : IGoGraphPart
    {
        int LinksCount { get; }
        IEnumerable<IGoLink> Links { get; }
        IGoNode Node { get; }
    }

    public interface IGoLink : IGoGraphPart
    {
        IGoPort FromPort { get; set; }
        IGoPort ToPort { get; set; }
        IGoNode FromNode { get; }
        IGoNode ToNode { get; }
    }

    /// <summary>Anything drawn in a diagram: a rectangle in document coordinates.</summary>
    [Serializable]
    public class GoObject
    {
        public const int NoSpot = 0;
        private RectangleF mBounds = new RectangleF(0, 0, 10, 10);

        public GoObject()
        {
            Visible = true;
            Selectable = true;
            Deletable = true;
            Movable = true;
        }

        public virtual RectangleF Bounds
        {
            get { return mBounds; }
            set
            {
                if (mBounds == value) return;
                mBounds = value;
                if (Parent != null) Parent.OnChildBoundsChanged(this);
                InvalidateViews();
            }
        }

        public PointF Position
        {
            get { return Bounds.Location; }
            set { Bounds = new RectangleF(value, Bounds.Size); }
        }

        public SizeF Size
        {
            get { return Bounds.Size; }
            set { Bounds = new RectangleF(Bounds.Location, value); }
        }

        public float Width { get { return Bounds.Width; } set { Size = new SizeF(value, Height); } }
        public float Height { get { return Bounds.Height; } set { Size = new SizeF(Width, value); } }

        public PointF Center
        {
            get { RectangleF b = Bounds; return new PointF(b.X + b.Width / 2, b.Y + b.Height / 2); }
        }

        public bool Visible { get; set; }
        public bool Selectable { get; set; }
        public bool Deletable { get; set; }
        public bool Movable { get; set; }

        public GoGroup Parent { get; internal set; }
        internal GoLayer Layer { get; set; }

        public GoObject TopLevelObject
        {
            get { return Parent == null ? this : Parent.TopLevelObject; }
        }

        public GoDocument Document
        {
            get { GoLayer layer = TopLevelObject.Layer; return layer == null ? null : layer.Document; }
        }

        public GoView View
        {
            get { GoLayer layer = TopLevelObject.Layer; return layer == null ? null : layer.View; }
        }

        /// <summary>Takes the object out of its group or layer.</summary>
        public void Remove()
        {
            if (Parent != null)
                Parent.Remove(this);
            else if (Layer != null)
                Layer.Remove(this);
        }

        public void InvalidateViews()
        {
            GoLayer layer = TopLevelObject.Layer;
            if (layer != null) layer.Invalidate();
        }

        public virtual string GetToolTip(GoView view)
        {
            return null;
        }

        public virtual bool ContainsPoint(PointF p)
        {
            return Bounds.Contains(p);
        }

        public virtual void Paint(Graphics g, GoView view)
        {
        }

        /// <summary>A copy standing on its own, outside any group or layer.</summary>
        public virtual GoObject Copy()
        {
            GoObject copy = (GoObject)MemberwiseClone();
            copy.Parent = null;
            copy.Layer = null;
            return copy;
        }
    }

    /// <summary>An object that holds other objects and moves them with it.</summary>
    [Serializable]
    public class GoGroup : GoObject
    {
        private List<GoObject> mChildren = new List<GoObject>();
        private bool mMoving;

        public IList<GoObject> Children { get { return mChildren.AsReadOnly(); } }

        public virtual void Add(GoObject obj)
        {
            obj.Parent = this;
            mChildren.Add(obj);
            OnChildBoundsChanged(obj);
        }

        public virtual void Remove(GoObject obj)
        {
            if (mChildren.Remove(obj)) obj.Parent = null;
            InvalidateViews();
        }

        public override RectangleF Bounds
        {
            get
            {
                RectangleF union = RectangleF.Empty;
                foreach (GoObject child in mChildren.Where(c => c.Visible))
                    union = union.IsEmpty ? child.Bounds : RectangleF.Union(union, child.Bounds);
                return union.IsEmpty ? base.Bounds : union;
            }
            set
            {
                RectangleF old = Bounds;
                float dx = value.X - old.X, dy = value.Y - old.Y;
                mMoving = true;
                foreach (GoObject child in mChildren)
                    child.Position = new PointF(child.Position.X + dx, child.Position.Y + dy);
                mMoving = false;
                base.Bounds = new RectangleF(value.Location, old.Size);
            }
        }

        internal void OnChildBoundsChanged(GoObject child)
        {
            if (!mMoving) LayoutChildren(child);
        }

        /// <summary>Places the children again after one of them changed.</summary>
        protected virtual void LayoutChildren(GoObject changed)
        {
        }

        public override void Paint(Graphics g, GoView view)
        {
            foreach (GoObject child in mChildren.Where(c => c.Visible))
                child.Paint(g, view);
        }

        /// <summary>The deepest visible child at the point, or null.</summary>
        public GoObject PickChild(PointF p)
        {
            for (int i = mChildren.Count - 1; i >= 0; i--)
            {
                GoObject child = mChildren[i];
                if (child.Visible && child.ContainsPoint(p))
                    return child is GoGroup group ? group.PickChild(p) ?? child : child;
            }
            return null;
        }

        public override GoObject Copy()
        {
            GoGroup copy = (GoGroup)base.Copy();
            copy.mChildren = new List<GoObject>();
            foreach (GoObject child in mChildren)
                copy.Add(child.Copy());
            return copy;
        }
    }

    /// <summary>A shape drawn with a pen and filled with a brush.</summary>
    [Serializable]
    public class GoShape : GoObject
    {
        public GoShape()
        {
            Pen = Pens.Black;
        }

        [field: NonSerialized] public Pen Pen { get; set; }
        [field: NonSerialized] public Brush Brush { get; set; }
    }

    [Serializable]
    public class GoRectangle : GoShape
    {
        public override void Paint(Graphics g, GoView view)
        {
            RectangleF b = Bounds;
            if (Brush != null) g.FillRectangle(Brush, b);
            if (Pen != null) g.DrawRectangle(Pen, b.X, b.Y, b.Width, b.Height);
        }
    }

    [Serializable]
    public class GoImage : GoObject
    {
        [field: NonSerialized] public Image Image { get; set; }

        public override void Paint(Graphics g, GoView view)
        {
            RectangleF b = Bounds;
            if (Image != null)
                g.DrawImage(Image, b);
            g.DrawRectangle(Pens.DimGray, b.X, b.Y, b.Width, b.Height);
        }
    }

    /// <summary>A piece of text; its size follows the text, the font and the wrapping width.</summary>
    [Serializable]
    public class GoText : GoObject
    {
        private string mText = string.Empty;

        public GoText()
        {
            FamilyName = "Microsoft Sans Serif";
            FontSize = 9;
            TextColor = Color.Black;
            WrappingWidth = 200;
            Editable = true;
        }

        public string Text { get { return mText; } set { mText = value ?? string.Empty; Measure(); } }
        public string FamilyName { get; set; }
        public float FontSize { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Color TextColor { get; set; }
        public bool Wrapping { get; set; }
        public float WrappingWidth { get; set; }
        public bool Editable { get; set; }

        public Font CreateFont()
        {
            FontStyle style = (Bold ? FontStyle.Bold : FontStyle.Regular) | (Italic ? FontStyle.Italic : FontStyle.Regular);
            return new Font(FamilyName, FontSize <= 0 ? 9 : FontSize, style);
        }

        /// <summary>Sets the size from the text, keeping the position.</summary>
        public void Measure()
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
                Measure(g);
        }

        /// <summary>Sets the size from the text as the graphics will draw it.</summary>
        public void Measure(Graphics g)
        {
            using (Font font = CreateFont())
            {
                SizeF size = Wrapping ? g.MeasureString(mText, font, (int)WrappingWidth) : g.MeasureString(mText, font);
                Size = new SizeF(Math.Max(size.Width, 4), Math.Max(size.Height, 4));
            }
        }

        public override void Paint(Graphics g, GoView view)
        {
            using (Font font = CreateFont())
            using (Brush brush = new SolidBrush(TextColor))
                g.DrawString(mText, font, brush, Bounds);
        }
    }

    /// <summary>A point where links attach; it keeps the links that end on it.</summary>
    [Serializable]
    public class GoPort : GoShape, IGoPort
    {
        private readonly List<IGoLink> mLinks = new List<IGoLink>();

        public GoPort()
        {
            Bounds = new RectangleF(0, 0, 6, 6);
            Brush = Brushes.White;
        }

        public GoPortStyle Style { get; set; }
        public int FromSpot { get; set; }
        public int ToSpot { get; set; }
        public object UserObject { get; set; }
        public GoObject GoObject { get { return this; } }
        public int LinksCount { get { return mLinks.Count; } }
        public IEnumerable<IGoLink> Links { get { return mLinks.ToArray(); } }
        public IGoNode Node { get { return Parent as IGoNode; } }

        internal void AddLink(IGoLink link) { if (!mLinks.Contains(link)) mLinks.Add(link); }
        internal void RemoveLink(IGoLink link) { mLinks.Remove(link); }

        public override void Paint(Graphics g, GoView view)
        {
            RectangleF b = Bounds;
            Brush brush = Brush ?? Brushes.White;
            Pen pen = Pen ?? Pens.Black;
            switch (Style)
            {
                case GoPortStyle.Ellipse:
                    g.FillEllipse(brush, b);
                    g.DrawEllipse(pen, b);
                    break;
                case GoPortStyle.Rectangle:
                    g.FillRectangle(brush, b);
                    g.DrawRectangle(pen, b.X, b.Y, b.Width, b.Height);
                    break;
                case GoPortStyle.Plus:
                    g.DrawLine(pen, b.Left, b.Top + b.Height / 2, b.Right, b.Top + b.Height / 2);
                    g.DrawLine(pen, b.Left + b.Width / 2, b.Top, b.Left + b.Width / 2, b.Bottom);
                    break;
                case GoPortStyle.Triangle:
                case GoPortStyle.TriangleRight:
                    PointF[] tri = Style == GoPortStyle.Triangle
                        ? new[] { new PointF(b.Left, b.Bottom), new PointF(b.Left + b.Width / 2, b.Top), new PointF(b.Right, b.Bottom) }
                        : new[] { new PointF(b.Left, b.Top), new PointF(b.Right, b.Top + b.Height / 2), new PointF(b.Left, b.Bottom) };
                    g.FillPolygon(brush, tri);
                    g.DrawPolygon(pen, tri);
                    break;
            }
        }
    }

    [Serializable]
    public class GoGeneralNodePort : GoPort
    {
        internal bool LeftSide { get; set; }
    }

    /// <summary>A node: a group whose ports are children.</summary>
    [Serializable]
    public class GoNode : GoGroup, IGoNode
    {
        public object UserObject { get; set; }
        public GoObject GoObject { get { return this; } }
        public IEnumerable<IGoPort> Ports { get { return Children.OfType<IGoPort>(); } }

        /// <summary>The links ending on any port of the node.</summary>
        public IEnumerable<IGoLink> Links { get { return Ports.SelectMany(p => p.Links).Distinct(); } }
    }

    /// <summary>An icon with a label above and below, input ports on its left and output ports on its right.</summary>
    [Serializable]
    public class GoGeneralNode : GoNode
    {
        private bool mLaying;

        public GoImage Image { get; private set; }
        public GoObject Icon { get { return Image; } }
        public GoText TopLabel { get; private set; }
        public GoText BottomLabel { get; private set; }
        public SizeF MinimumIconSize { get; set; }
        public SizeF MaximumIconSize { get; set; }

        /// <summary>
        /// MinimumIconSize and MaximumIconSize are stored but never applied in this stub, and the
        /// icon always starts at 32 by 32 whatever the image is; in GoDiagram those two sizes bound
        /// how small or large the icon may be resized.
        /// </summary>
        public void Initialize(ResourceManager res, string iconName, string top, string bottom, int numInPorts, int numOutPorts)
        {
            Image = new GoImage { Selectable = false, Bounds = new RectangleF(Position, new SizeF(32, 32)) };
            if (res != null && !string.IsNullOrEmpty(iconName))
                Image.Image = res.GetObject(iconName) as Image;
            TopLabel = new GoText { Text = top, Selectable = false, Visible = !string.IsNullOrEmpty(top) };
            BottomLabel = new GoText { Text = bottom, Selectable = false };
            Add(Image);
            Add(TopLabel);
            Add(BottomLabel);
            for (int i = 0; i < numInPorts; i++) AddLeftPort(new GoGeneralNodePort());
            for (int i = 0; i < numOutPorts; i++) AddRightPort(new GoGeneralNodePort());
        }

        public string Text
        {
            get { return BottomLabel == null ? string.Empty : BottomLabel.Text; }
            set { if (BottomLabel != null) BottomLabel.Text = value; }
        }

        public void AddLeftPort(GoGeneralNodePort port)
        {
            port.LeftSide = true;
            Add(port);
        }

        public void AddRightPort(GoGeneralNodePort port)
        {
            port.LeftSide = false;
            Add(port);
        }

        protected override void LayoutChildren(GoObject changed)
        {
            if (mLaying || Image == null) return;
            mLaying = true;
            RectangleF icon = Image.Bounds;
            if (changed != Image)
                icon.Location = Image.Position;
            List<GoGeneralNodePort> left = Children.OfType<GoGeneralNodePort>().Where(p => p.LeftSide).ToList();
            List<GoGeneralNodePort> right = Children.OfType<GoGeneralNodePort>().Where(p => !p.LeftSide).ToList();
            for (int i = 0; i < left.Count; i++)
                left[i].Position = new PointF(icon.Left - left[i].Width, icon.Top + icon.Height * (i + 1) / (left.Count + 1) - left[i].Height / 2);
            for (int i = 0; i < right.Count; i++)
                right[i].Position = new PointF(icon.Right, icon.Top + icon.Height * (i + 1) / (right.Count + 1) - right[i].Height / 2);
            if (TopLabel != null)
                TopLabel.Position = new PointF(icon.Left + (icon.Width - TopLabel.Width) / 2, icon.Top - TopLabel.Height);
            if (BottomLabel != null)
                BottomLabel.Position = new PointF(icon.Left + (icon.Width - BottomLabel.Width) / 2, icon.Bottom + 2);
            mLaying = false;
        }

        public override RectangleF Bounds
        {
            get { return Image == null ? base.Bounds : Image.Bounds; }
            set { base.Bounds = value; }
        }

        public override bool ContainsPoint(PointF p)
        {
            return Children.Any(c => c.Visible && c.ContainsPoint(p));
        }
    }

    /// <summary>A line through points, with optional arrowheads at either end.</summary>
    [Serializable]
    public class GoStroke : GoShape
    {
        private readonly List<PointF> mPoints = new List<PointF>();

        public GoStrokeStyle Style { get; set; }
        public bool FromArrow { get; set; }
        public bool FromArrowFilled { get; set; }
        public float FromArrowLength { get; set; }
        public float FromArrowWidth { get; set; }
        public float FromArrowShaftLength { get; set; }
        public GoStrokeArrowheadStyle FromArrowStyle { get; set; }
        public bool ToArrow { get; set; }
        public bool ToArrowFilled { get; set; }
        public float ToArrowLength { get; set; }
        public float ToArrowWidth { get; set; }
        public float ToArrowShaftLength { get; set; }
        public GoStrokeArrowheadStyle ToArrowStyle { get; set; }

        public virtual int PointsCount { get { return mPoints.Count; } }
        public virtual PointF GetPoint(int i) { return mPoints[i]; }
        public void AddPoint(PointF p) { mPoints.Add(p); InvalidateViews(); }
        public void AddPoint(float x, float y) { AddPoint(new PointF(x, y)); }
        public void InsertPoint(int i, PointF p) { mPoints.Insert(i, p); InvalidateViews(); }
        public void RemovePoint(int i) { mPoints.RemoveAt(i); InvalidateViews(); }
        public void SetPoint(int i, PointF p) { mPoints[i] = p; InvalidateViews(); }
        public void ClearPoints() { mPoints.Clear(); }

        public IList<PointF> Points
        {
            get { return Enumerable.Range(0, PointsCount).Select(GetPoint).ToList(); }
        }

        public override RectangleF Bounds
        {
            get
            {
                IList<PointF> pts = Points;
                if (pts.Count == 0) return base.Bounds;
                float l = pts.Min(p => p.X), t = pts.Min(p => p.Y);
                return RectangleF.FromLTRB(l, t, pts.Max(p => p.X), pts.Max(p => p.Y));
            }
            set
            {
                RectangleF old = Bounds;
                for (int i = 0; i < mPoints.Count; i++)
                    mPoints[i] = new PointF(mPoints[i].X + value.X - old.X, mPoints[i].Y + value.Y - old.Y);
                InvalidateViews();
            }
        }

        /// <summary>The index of the segment (from point i to i+1) nearest the point.</summary>
        public int GetSegmentNearPoint(PointF p)
        {
            IList<PointF> pts = Points;
            int best = 0;
            double bestDist = double.MaxValue;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                double d = DistanceToSegment(pts[i], pts[i + 1], p);
                if (d < bestDist) { bestDist = d; best = i; }
            }
            return best;
        }

        /// <summary>The point of the segment a-b nearest p; false when it falls beyond an end.</summary>
        public static bool NearestPointOnLine(PointF a, PointF b, PointF p, out PointF result)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float len = dx * dx + dy * dy;
            float t = len == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len;
            result = new PointF(a.X + t * dx, a.Y + t * dy);
            return t >= 0 && t <= 1;
        }

        private static double DistanceToSegment(PointF a, PointF b, PointF p)
        {
            PointF q;
            if (!NearestPointOnLine(a, b, p, out q))
                q = Dist(a, p) < Dist(b, p) ? a : b;
            return Dist(q, p);
        }

        private static double Dist(PointF a, PointF b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        public override bool ContainsPoint(PointF p)
        {
            IList<PointF> pts = Points;
            for (int i = 0; i + 1 < pts.Count; i++)
                if (DistanceToSegment(pts[i], pts[i + 1], p) <= 4) return true;
            return false;
        }

        /// <summary>Shows the stroke's points as handles while it is selected.</summary>
        public void AddSelectionHandles(GoSelection selection, GoObject selectedObject)
        {
            // No handles are created in this stub. The call only puts the object in the selection
            // if it is missing and then repaints, whereas GoDiagram adds selection handles for the
            // stroke to the view.
            if (!selection.Contains(selectedObject)) selection.Add(selectedObject);
            InvalidateViews();
        }

        public override void Paint(Graphics g, GoView view)
        {
            PointF[] pts = Points.ToArray();
            if (pts.Length < 2) return;
            Pen pen = Pen ?? Pens.Black;
            // Only a Bezier stroke of exactly four points is curved here. Every other case,
            // including RoundedLine and RoundedLineWithJumpOvers, is drawn as straight segments,
            // while GoDiagram rounds the corners of those styles and draws jump-overs where links
            // cross.
            if (Style == GoStrokeStyle.Bezier && pts.Length == 4)
                g.DrawBezier(pen, pts[0], pts[1], pts[2], pts[3]);
            else
                g.DrawLines(pen, pts);
            // FromArrowShaftLength and ToArrowShaftLength are ignored here, and the line is drawn
            // right up to each tip; in GoDiagram the shaft length sets how far back from the tip
            // the line stops inside the arrowhead.
            if (FromArrow) PaintArrow(g, pen, pts[1], pts[0], FromArrowLength, FromArrowWidth, FromArrowFilled, FromArrowStyle);
            if (ToArrow) PaintArrow(g, pen, pts[pts.Length - 2], pts[pts.Length - 1], ToArrowLength, ToArrowWidth, ToArrowFilled, ToArrowStyle);
        }

        private static void PaintArrow(Graphics g, Pen pen, PointF from, PointF tip, float length, float width, bool filled, GoStrokeArrowheadStyle style)
        {
            length = length <= 0 ? 8 : length;
            width = width <= 0 ? 4 : width;
            float dx = tip.X - from.X, dy = tip.Y - from.Y;
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            if (len == 0) return;
            dx /= len; dy /= len;
            PointF back = new PointF(tip.X - dx * length, tip.Y - dy * length);
            PointF side = new PointF(-dy * width, dx * width);
            using (Brush brush = new SolidBrush(pen.Color))
            {
                switch (style)
                {
                    case GoStrokeArrowheadStyle.Circle:
                        RectangleF r = new RectangleF(back.X - width, back.Y - width, width * 2, width * 2);
                        if (filled) g.FillEllipse(brush, r); else g.DrawEllipse(pen, r);
                        break;
                    case GoStrokeArrowheadStyle.Cross:
                    case GoStrokeArrowheadStyle.Slash:
                    case GoStrokeArrowheadStyle.BackSlash:
                        float sign = style == GoStrokeArrowheadStyle.BackSlash ? -1 : 1;
                        g.DrawLine(pen, back.X + side.X * sign, back.Y + side.Y * sign, tip.X - side.X * sign, tip.Y - side.Y * sign);
                        if (style == GoStrokeArrowheadStyle.Cross)
                            g.DrawLine(pen, back.X - side.X, back.Y - side.Y, tip.X + side.X, tip.Y + side.Y);
                        break;
                    default:
                        PointF[] head = { tip, new PointF(back.X + side.X, back.Y + side.Y), new PointF(back.X - side.X, back.Y - side.Y) };
                        if (filled) g.FillPolygon(brush, head); else g.DrawPolygon(pen, head);
                        break;
                }
            }
        }
    }

    /// <summary>A stroke between two ports; while both ends are on ports, its route follows them.</summary>
    [Serializable]
    public class GoLink : GoStroke, IGoLink
    {
        private IGoPort mFromPort;
        private IGoPort mToPort;

        public object UserObject { get; set; }
        public GoObject GoObject { get { return this; } }
        public bool Orthogonal { get; set; }

        public IGoPort FromPort
        {
            get { return mFromPort; }
            set { Attach(ref mFromPort, value); }
        }

        public IGoPort ToPort
        {
            get { return mToPort; }
            set { Attach(ref mToPort, value); }
        }

        public IGoNode FromNode { get { return mFromPort == null ? null : mFromPort.Node; } }
        public IGoNode ToNode { get { return mToPort == null ? null : mToPort.Node; } }

        private void Attach(ref IGoPort end, IGoPort port)
        {
            if (end is GoPort old) old.RemoveLink(this);
            end = port;
            if (port is GoPort now) now.AddLink(this);
            InvalidateViews();
        }

        /// <summary>Takes the link off both ports.</summary>
        public void Unlink()
        {
            FromPort = null;
            ToPort = null;
        }

        private IList<PointF> Route()
        {
            if (mFromPort == null || mToPort == null) return null;
            // The route runs between the port centers and ignores the ports' FromSpot and ToSpot,
            // and points added to the link are not used while both ports are set; in GoDiagram the
            // spots choose where on a port a link leaves and arrives.
            PointF a = mFromPort.GoObject.Center, b = mToPort.GoObject.Center;
            if (!Orthogonal) return new[] { a, b };
            float mid = (a.X + b.X) / 2;
            return new[] { a, new PointF(mid, a.Y), new PointF(mid, b.Y), b };
        }

        public override int PointsCount
        {
            get { IList<PointF> route = Route(); return route == null ? base.PointsCount : route.Count; }
        }

        public override PointF GetPoint(int i)
        {
            IList<PointF> route = Route();
            return route == null ? base.GetPoint(i) : route[i];
        }
    }

    /// <summary>A text with a background box, optionally shadowed.</summary>
    [Serializable]
    public class GoComment : GoGroup
    {
        public GoComment()
        {
            Label = new GoText { Text = string.Empty, Wrapping = true, Selectable = false };
            Background = new GoRectangle { Pen = Pens.Gray, Brush = Brushes.LightYellow, Selectable = false };
            Add(Background);
            Add(Label);
        }

        public GoText Label { get; private set; }
        public GoObject Background { get; private set; }
        public bool Shadowed { get; set; }
        public int PartID { get; set; }

        public string Text
        {
            get { return Label.Text; }
            set { Label.Text = value; LayoutChildren(Label); }
        }

        protected override void LayoutChildren(GoObject changed)
        {
            if (Background == null || Label == null || changed == Background) return;
            Background.Bounds = RectangleF.Inflate(Label.Bounds, 4, 4);
        }

        public override void Paint(Graphics g, GoView view)
        {
            Label.Measure(g);
            LayoutChildren(Label);
            if (Shadowed)
            {
                RectangleF b = Background.Bounds;
                b.Offset(4, 4);
                g.FillRectangle(Brushes.DarkGray, b);
            }
            base.Paint(g, view);
        }
    }
}
