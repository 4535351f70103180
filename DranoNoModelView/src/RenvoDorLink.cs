/*
 * Draws a model connection as a GoDiagram link and lets the user edit its bend points. Each
 * constructor settles on a connection style, either the template's or a built-in default, and then
 * calls ApplyStyle. ApplyStyle copies the line style, pen, orthogonal flag and both arrowheads
 * onto the stroke before any point is added. The two menu handlers insert or remove a point at the
 * last mouse position, clamping the index so the end segments are kept, and then rebuild the
 * selection handles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Northwoods.Go;
using System.Windows.Forms;
using RenvoDor.Model;

namespace DranoNo.ModelView
{
    [Serializable]
    class RenvoDorLink : GoLink
    {
        /// <summary>
        /// Not serialized, so on a deserialized link this is null and ApplyStyle does nothing.
        /// </summary>
        [NonSerialized]
        private IConnectionStyle mStyle;

        /// <summary>
        /// Builds a link from free points using the default style; a null list gives a link with no
        /// points.
        /// </summary>
        internal RenvoDorLink(System.Collections.Generic.IList<PointF> points)
        {
            Movable = true;
            InitDefaultStyle();
            ApplyStyle();
            if (points != null)
            {
                foreach (PointF pt in points)
                {
                    AddPoint(pt);
                }
            }
        }
        /// <summary>
        /// Binds the link to a model connection and copies its points in order. A template with no
        /// style, or with a style lacking either arrow style, falls back to the default so that
        /// ApplyStyle can read both arrows.
        /// </summary>
        internal RenvoDorLink(IConnection connection, IConnectionTemplate template)
        {
            UserObject = connection;
            Movable = true;
            if (template != null)
            {
                mStyle = template.ConnectionStyle;
                if (mStyle == null || mStyle.Arrow1Style == null || mStyle.Arrow2Style == null)
                {
                    InitDefaultStyle();
                }
            }
            else
            {
                InitDefaultStyle();
            }
            ApplyStyle();
            foreach (PointF pt in connection.Points)
            {
                AddPoint(pt);
            }
        }
        /// <summary>
        /// Starts a new link at startPt with a short preset shape. Here a template whose style is
        /// null leaves mStyle null, and ApplyStyle then changes nothing.
        /// </summary>
        internal RenvoDorLink(IConnectionTemplate template, PointF startPt)
        {
            Movable = true;
            if (template != null)
            {
                // A template style with either arrow style missing is replaced by the default.
                mStyle = template.ConnectionStyle;
                if (mStyle != null && (mStyle.Arrow1Style == null || mStyle.Arrow2Style == null))
                {
                    InitDefaultStyle();
                }
            }
            else
            {
                InitDefaultStyle();
            }
            ApplyStyle();
            AddPoint(startPt);
            // ApplyStyle has just set Orthogonal, so the style must be applied before the points
            // are chosen. From (100,100) an orthogonal link gets (125,100), (125,50) and (150,50),
            // all right-angle steps; any other link goes straight to (150,50).
            if(Orthogonal)
            {
                AddPoint(startPt.X + 25f, startPt.Y);
                AddPoint(startPt.X + 25f, startPt.Y - 50f);
                AddPoint(startPt.X + 50f, startPt.Y - 50f);
            }
            else
            {
                AddPoint(startPt.X + 50f, startPt.Y - 50f);
            }
        }
        internal RenvoDorLink(IConnectionTemplate template)
        {
            Movable = true;
            if (template != null)
            {
                mStyle = template.ConnectionStyle;
                if (mStyle != null && (mStyle.Arrow1Style == null || mStyle.Arrow2Style == null))
                {
                    InitDefaultStyle();
                }
            }
            else
            {
                InitDefaultStyle();
            }
            ApplyStyle();
        }

        /// <summary>
        /// Built-in style: a rounded line with jump-overs, a solid black pen of width 1, a circle
        /// at the from end and a polygon arrowhead at the to end.
        /// </summary>
        private void InitDefaultStyle()
        {
            mStyle = new ConnectionStyle(LineStyle.RoundedWithCrossover, System.Drawing.Drawing2D.DashStyle.Solid, Color.Black, 1, true);
            mStyle.Arrow1Style = new ArrowStyle(ArrowDisplay.Circle, false, false, 0, 0, 0);
            mStyle.Arrow2Style = new ArrowStyle(ArrowDisplay.Polygon, true, true, 8, 4, 4);
        }

        /// <summary>
        /// Shows the connection's name when the link is bound to an IConnection, and the base
        /// tooltip otherwise.
        /// </summary>
        public override string GetToolTip(GoView view)
        {
            IConnection connection = UserObject as IConnection;

            return (connection == null) ? base.GetToolTip(view) : connection.Name;
        }

        /// <summary>
        /// Context menu handler that adds a bend point on the segment nearest the last mouse
        /// position, in document coordinates.
        /// </summary>
        private void InsertPoint_Command(object sender, EventArgs e)
        {
            GoView view = GoContextMenu.FindView(sender as MenuItem);
            if (view != null)
            {
                PointF dp = view.LastInput.DocPoint;
                GoStroke stroke = this;
                int near = stroke.GetSegmentNearPoint(dp);
                // With more than three points, the index is clamped to 1 through PointsCount-3, so
                // the first and last segments are never split. With 6 points, segment 0 becomes 1
                // and segment 4 becomes 3.
                if(stroke.PointsCount > 3)
                {
                    if (near < 1)
                        near = 1;
                    else if (near >= stroke.PointsCount - 2)
                        near = stroke.PointsCount - 3;
                }
                
                PointF newPoint;
                // The new point is the click projected onto the chosen segment; if
                // NearestPointOnLine returns false, nothing is inserted.
                if (GoStroke.NearestPointOnLine(stroke.GetPoint(near), stroke.GetPoint(near + 1), dp, out newPoint))
                {
                    stroke.InsertPoint(near + 1, newPoint);
                    // Orthogonal links receive the same point twice, giving two coincident points
                    // at the new spot.
                    if(Orthogonal)
                        stroke.InsertPoint(near + 1, newPoint);
                    
                    // Handles are rebuilt so the added point gets a grip.
                    stroke.AddSelectionHandles(view.Selection, this);
                }
            }
        }

        private void RemoveSegment_Command(object sender, EventArgs e)
        {
            GoView view = GoContextMenu.FindView(sender as MenuItem);
            if (view != null)
            {
                PointF dp = view.LastInput.DocPoint;
                GoStroke stroke = this;
                int near = stroke.GetSegmentNearPoint(dp);
                if (Orthogonal)
                {
                    // Orthogonal links lose two points at once. near is kept at least 2 and at
                    // most PointsCount-5, and because Min runs last, it wins when the bounds
                    // cross. With 8 points, near lies from 2 to 3.
                    near = Math.Max(near, 2);
                    near = Math.Min(near, this.PointsCount - 5);

                    PointF fromPt = stroke.GetPoint(near);
                    PointF pt2 = stroke.GetPoint(near + 1);
                    stroke.RemovePoint(near);
                    stroke.RemovePoint(near);
                    PointF toPt = stroke.GetPoint(near);
                    // The point now at near is moved onto fromPt's line. If the removed segment
                    // was vertical (shared X), it takes fromPt's Y; otherwise it takes fromPt's X.
                    // This keeps the run from the preceding point on the line that used to reach
                    // fromPt.
                    if (fromPt.X == pt2.X)
                        toPt.Y = fromPt.Y;
                    else
                        toPt.X = fromPt.X;

                    stroke.SetPoint(near, toPt);
                }
                else
                {
                    // Point 0 is never removed, nor point 1 when the from port has a spot. At the
                    // other end, the last point is kept, and so is the one before it when the to
                    // port has a spot; the upper bounds run after the lower ones, so they prevail.
                    near = Math.Max(near, 1);

                    GoPort port = FromPort as GoPort;
                    if (port != null)
                    {
                        switch (port.FromSpot)
                        {
                            case GoObject.NoSpot:
                                break;
                            default:
                                near = Math.Max(near, 2);
                                break;
                        }
                    }
                    near = Math.Min(near, this.PointsCount - 2);

                    port = ToPort as GoPort;
                    if (port != null)
                    {
                        switch (port.ToSpot)
                        {
                            case GoObject.NoSpot:
                                break;
                            default:
                                near = Math.Min(near, this.PointsCount - 3);
                                break;
                        }
                    }
                    
                    stroke.RemovePoint(near);
                }
                
                stroke.AddSelectionHandles(view.Selection, this);
            }
        }

        /// <summary>
        /// Copies the style onto the stroke; a LineStyle or ArrowDisplay value outside the listed
        /// cases leaves that setting as it was. Arrow1Style drives the from end and Arrow2Style the
        /// to end. Both must be set, and the constructors replace any template style lacking either
        /// one.
        /// </summary>
        internal void ApplyStyle()
        {
            if (mStyle != null)
            {
                Pen = new Pen(mStyle.Color, mStyle.Width);
                Orthogonal = mStyle.Orthogonal;
                switch (mStyle.LineStyle)
                {
                    case LineStyle.Line:
                        Style = GoStrokeStyle.Line;
                        break;
                    case LineStyle.Bezier:
                        Style = GoStrokeStyle.Bezier;
                        break;
                    case LineStyle.RoundedWithCrossover:
                        Style = GoStrokeStyle.RoundedLineWithJumpOvers;
                        break;
                    case LineStyle.RoundedLine:
                        Style = GoStrokeStyle.RoundedLine;
                        break;
                }

                FromArrow = mStyle.Arrow1Style.Visible;
                FromArrowFilled = mStyle.Arrow1Style.Filled;
                FromArrowLength = mStyle.Arrow1Style.Length;
                FromArrowWidth = mStyle.Arrow1Style.Width;
                FromArrowShaftLength = mStyle.Arrow1Style.ShaftLength;
                switch (mStyle.Arrow1Style.Display)
                {
                    case ArrowDisplay.Polygon:
                        FromArrowStyle = GoStrokeArrowheadStyle.Polygon;
                        break;
                    case ArrowDisplay.Circle:
                        FromArrowStyle = GoStrokeArrowheadStyle.Circle;
                        break;
                    case ArrowDisplay.Cross:
                        FromArrowStyle = GoStrokeArrowheadStyle.Cross;
                        break;
                    case ArrowDisplay.Slash:
                        FromArrowStyle = GoStrokeArrowheadStyle.Slash;
                        break;
                    case ArrowDisplay.Backslash:
                        FromArrowStyle = GoStrokeArrowheadStyle.BackSlash;
                        break;
                }

                ToArrow = mStyle.Arrow2Style.Visible;
                ToArrowFilled = mStyle.Arrow2Style.Filled;
                ToArrowLength = mStyle.Arrow2Style.Length;
                ToArrowWidth = mStyle.Arrow2Style.Width;
                ToArrowShaftLength = mStyle.Arrow2Style.ShaftLength;
                switch (mStyle.Arrow2Style.Display)
                {
                    case ArrowDisplay.Polygon:
                        ToArrowStyle = GoStrokeArrowheadStyle.Polygon;
                        break;
                    case ArrowDisplay.Circle:
                        ToArrowStyle = GoStrokeArrowheadStyle.Circle;
                        break;
                    case ArrowDisplay.Cross:
                        ToArrowStyle = GoStrokeArrowheadStyle.Cross;
                        break;
                    case ArrowDisplay.Slash:
                        ToArrowStyle = GoStrokeArrowheadStyle.Slash;
                        break;
                    case ArrowDisplay.Backslash:
                        ToArrowStyle = GoStrokeArrowheadStyle.BackSlash;
                        break;
                }
            }
        }
	}
}
