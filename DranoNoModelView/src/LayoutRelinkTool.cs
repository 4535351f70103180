/*
 * A GoDiagram relinking tool that passes both the link's original ports and the proposed ones to
 * ModelLayout.CanReLinkPorts. It highlights the end port in green the same way the new-link tool
 * does, and Stop resets that highlight so it does not stay after relinking ends.
 */
using System;
using System.Drawing;
using Northwoods.Go;

namespace DranoNo.ModelView
{
	/// <summary>
	/// Summary description for LayoutRelinkTool.
	/// </summary>
	[Serializable()]
	public sealed class LayoutRelinkTool : GoToolRelinking
	{
		public LayoutRelinkTool(GoView view) : base(view)
		{
		}

		public override bool IsValidLink(IGoPort fromPort, IGoPort toPort)
		{
			// OriginalStartPort and OriginalEndPort are the ports the link had before the drag, so
			// the check can compare the old ends with the new ones.
			return ModelLayout.CanReLinkPorts(OriginalStartPort, OriginalEndPort, fromPort, toPort);
		}

		private GoPort mLastNearestPort = null;

		// override parent function to highlight (if required) the near port
		public override IGoPort PickNearestPort(PointF dc)
		{
			GoPort nearestPort = base.PickNearestPort(dc) as GoPort;

			if (EndPort != null && EndPort.GoObject is GoPort)
			{
				if (nearestPort != null)
				{
					mLastNearestPort = EndPort.GoObject as GoPort;
					mLastNearestPort.Style = nearestPort.Style;
					mLastNearestPort.Pen = Pens.Green;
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

		public override void Stop()
		{
			base.Stop ();
			// The reset runs after base.Stop and sets the end port's style back to None, so no
			// green highlight remains.
			if (mLastNearestPort != null)
			{
				mLastNearestPort.Style = GoPortStyle.None;
				mLastNearestPort = null;
			}
		}
	}
}
