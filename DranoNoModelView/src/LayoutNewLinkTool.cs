/*
 * A GoDiagram tool for drawing new links that styles the temporary link after the starting port's
 * connection template, highlights the nearest port, and leaves validity to
 * ModelLayout.CanLinkPorts. StartNewLink lets the base tool create the link, then finds the
 * template through the view's parent chain and hands it to ApplyStyle. ApplyStyle is internal and
 * static, so other code can also copy a template's pen, routing, line style and arrowheads onto
 * any GoLink. PickNearestPort remembers the port it coloured in mLastNearestPort so that it can
 * hide the highlight once no port is near.
 */
using System;
using System.Drawing;
using Northwoods.Go;
using DranoNo.Documents;
using DranoNo.Platform;
using RenvoDor.Model;

namespace DranoNo.ModelView
{
	/// <summary>
	/// Summary description for LayoutNewLinkTool.
	/// </summary>
	[Serializable()]
	public sealed class LayoutNewLinkTool : GoToolLinkingNew
	{
		public LayoutNewLinkTool(GoView view) : base(view)
		{
		}

		public override void StartNewLink(IGoPort port, PointF dc)
		{
			// The base call must come first, because it creates the Link that is styled below.
			base.StartNewLink(port, dc);
			RenvoDorPort shapePort = port as RenvoDorPort;
			// if the starting port belongs to a particular connection template, style the new link after it
			if (shapePort != null && shapePort.Association != null)
			{
				// The view must be a ModelLayout or this cast throws. The template is looked up by
				// the port association's ConnectionTemplateId.
				RenvoDor.Model.IConnectionTemplate template =
					((ModelLayout)View).ParentView.BrixDocument.DocManager.ParentApp.BrixManager.GetConnectionTemplate(shapePort.Association.ConnectionTemplateId);
				GoLink link = Link as GoLink;
				// With no template, or a link that is not a GoLink, the link keeps the base tool's
				// default look.
				if (template != null && link != null)
					ApplyStyle(link, template);
			}
		}

        internal static void ApplyStyle(GoLink link, RenvoDor.Model.IConnectionTemplate template)
        {
            RenvoDor.Model.IConnectionStyle style = template.ConnectionStyle;
            // A null style leaves the link untouched, and a null arrow style leaves that end
            // unchanged.
            if (style != null)
            {
                // A new Pen is built on each call from the style's colour and width, replacing the
                // link's existing pen.
                link.Pen = new Pen(style.Color, style.Width);
                link.Orthogonal = style.Orthogonal;

                // A LineStyle value without a case here keeps the link's current Style.
                switch (style.LineStyle)
                {
                    case RenvoDor.Model.LineStyle.Line:
                        link.Style = GoStrokeStyle.Line;
                        break;

                    case RenvoDor.Model.LineStyle.Bezier:
                        link.Style = GoStrokeStyle.Bezier;
                        break;

                    case RenvoDor.Model.LineStyle.RoundedWithCrossover:
                        link.Style = GoStrokeStyle.RoundedLineWithJumpOvers;
                        break;

                    case RenvoDor.Model.LineStyle.RoundedLine:
                        link.Style = GoStrokeStyle.RoundedLine;
                        break;
                }

                // Arrow1Style drives the From end and Arrow2Style drives the To end.
                if (style.Arrow1Style != null)
                {
                    link.FromArrow = style.Arrow1Style.Visible;
                    link.FromArrowFilled = style.Arrow1Style.Filled;
                    link.FromArrowLength = style.Arrow1Style.Length;
                    link.FromArrowWidth = style.Arrow1Style.Width;
                    link.FromArrowShaftLength = style.Arrow1Style.ShaftLength;
                    // An ArrowDisplay value not listed keeps the current FromArrowStyle.
                    switch (style.Arrow1Style.Display)
                    {
                        case RenvoDor.Model.ArrowDisplay.Polygon:
                            link.FromArrowStyle = GoStrokeArrowheadStyle.Polygon;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Circle:
                            link.FromArrowStyle = GoStrokeArrowheadStyle.Circle;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Cross:
                            link.FromArrowStyle = GoStrokeArrowheadStyle.Cross;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Slash:
                            link.FromArrowStyle = GoStrokeArrowheadStyle.Slash;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Backslash:
                            link.FromArrowStyle = GoStrokeArrowheadStyle.BackSlash;
                            break;
                    }
                }

                if (style.Arrow2Style != null)
                {
                    link.ToArrow = style.Arrow2Style.Visible;
                    link.ToArrowFilled = style.Arrow2Style.Filled;
                    link.ToArrowLength = style.Arrow2Style.Length;
                    link.ToArrowWidth = style.Arrow2Style.Width;
                    link.ToArrowShaftLength = style.Arrow2Style.ShaftLength;
                    // As for the From end, an unlisted Display value keeps the current
                    // ToArrowStyle.
                    switch (style.Arrow2Style.Display)
                    {
                        case RenvoDor.Model.ArrowDisplay.Polygon:
                            link.ToArrowStyle = GoStrokeArrowheadStyle.Polygon;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Circle:
                            link.ToArrowStyle = GoStrokeArrowheadStyle.Circle;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Cross:
                            link.ToArrowStyle = GoStrokeArrowheadStyle.Cross;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Slash:
                            link.ToArrowStyle = GoStrokeArrowheadStyle.Slash;
                            break;

                        case RenvoDor.Model.ArrowDisplay.Backslash:
                            link.ToArrowStyle = GoStrokeArrowheadStyle.BackSlash;
                            break;
                    }
                }
            }
        }

		/// <summary>
		/// A one-pixel green pen shared by all instances; the relink tool uses Pens.Green instead.
		/// </summary>
		private static readonly Pen HighlightPen = new Pen(Color.Green,1);
		/// <summary>
		/// The port currently painted as a highlight, or null when none is shown.
		/// </summary>
		private GoPort mLastNearestPort = null;

		// override parent function to highlight (if required) the near port
		public override IGoPort PickNearestPort(PointF dc)
		{
			// The base tool picks the port; this override only changes appearance and returns that
			// same result.
			GoPort nearestPort = base.PickNearestPort(dc) as GoPort;

			// When a port is near, the tool's end port takes that port's shape and is painted
			// green. When none is near, its style is set to None, which hides it again.
			if (EndPort != null && EndPort.GoObject is GoPort)
			{
				if (nearestPort != null)
				{
					mLastNearestPort = EndPort.GoObject as GoPort;
					mLastNearestPort.Style = nearestPort.Style;
					mLastNearestPort.Pen = HighlightPen;
					mLastNearestPort.Brush = Brushes.Green;
				}
				else if (mLastNearestPort != null)
				{
					mLastNearestPort.Style = GoPortStyle.None;
					mLastNearestPort = null;
				}
			}

			return nearestPort;
		}

		/// <summary>
		/// The decision rests entirely with ModelLayout.CanLinkPorts; a false result makes the base
		/// tool refuse the pair.
		/// </summary>
		public override bool IsValidLink(IGoPort fromPort, IGoPort toPort)
		{
            // make sure the port can accept this connection
            return ModelLayout.CanLinkPorts(fromPort, toPort);
		}
	}
}
