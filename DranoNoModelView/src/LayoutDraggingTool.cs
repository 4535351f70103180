/*
 * A GoDiagram dragging tool that never copies and keeps two tables mapping a link to a rectangle
 * drawn around an object with a 2-pixel blue pen. AddLite creates or resizes a link's rectangle,
 * and RemoveLite removes one. Stop clears every remaining rectangle from both tables before the
 * base tool finishes, so none stay visible after the drag.
 */
using System.Collections;
using System.Drawing;
using Northwoods.Go;

using DranoNo.Documents;

namespace DranoNo.ModelView
{
	/// <summary>
	/// Summary description for LayoutDraggingTool.
	/// </summary>
	public sealed class LayoutDraggingTool : GoToolDragging
	{
		public LayoutDraggingTool(GoView view) : base(view)
		{
		}

		public override void Stop()
		{
			// remove any outstanding lite objects
			RemoveAllLites();

			base.Stop();
		}

		private void AddLite(GoObject link, GoObject obj, Hashtable ht)
		{
			// A Hashtable yields null for an absent key, so the first call for a link creates its
			// rectangle and later calls only move it to the object's current bounds.
			if (ht[link] == null)
			{
				GoRectangle lite = new GoRectangle();
				lite.Bounds = obj.Bounds;
				lite.Pen = litePen;
				// Once it is in the default layer the rectangle is drawn, so it must later be
				// removed through RemoveLite or RemoveAllLites.
				View.Layers.Default.Add(lite);
				ht[link] = lite;
			}
			else
			{
				GoRectangle lite = ht[link] as GoRectangle;
				if (lite != null)
					lite.Bounds = obj.Bounds;
			}
		}

		private static void RemoveLite(GoObject link, Hashtable ht)
		{
			// A link with no entry gives null here, and nothing is removed.
			GoObject lite = ht[link] as GoObject;
			if (lite != null)
			{
				lite.Remove();
				ht.Remove(link);
			}
		}

		private void RemoveAllLites()
		{
			foreach (GoObject lite in mFromLites.Values)
				lite.Remove();
			mFromLites.Clear();
			foreach (GoObject lite in mToLites.Values)
				lite.Remove();
			mToLites.Clear();
		}

		#region Preferred Behaviour

		/// <summary>
		/// Both return false, so the base tool treats every drag as a move and never as a copy.
		/// </summary>
		public override bool MustBeCopying()
		{
			return false;
		}

		public override bool MayBeCopying()
		{
			return false;
		}

		#endregion

		public override void DoDragging(GoInputState evttype)
		{
			base.DoDragging (evttype);
		}


		private Hashtable mFromLites = new Hashtable();				// key is link, value is lite
		private Hashtable mToLites = new Hashtable();				// key is link, value is lite
		/// <summary>
		/// Static, so a single pen is shared by every rectangle of every instance.
		/// </summary>
		private static readonly Pen litePen = new Pen(Color.Blue, 2);
	}
}
