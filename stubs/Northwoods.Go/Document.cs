// Stand-in for the Northwoods GoDiagram library, written from the callers in 004: the document of
// diagram objects, the layers that hold them and the selection of a view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Northwoods.Go
{
    /// <summary>An ordered list of top-level objects, kept by a document or by a view.</summary>
    public class GoLayer : IEnumerable<GoObject>
    {
        private readonly List<GoObject> mObjects = new List<GoObject>();

        internal GoLayer(GoDocument document, GoView view)
        {
            Document = document;
            View = view;
        }

        public GoDocument Document { get; private set; }
        public GoView View { get; private set; }

        public void Add(GoObject obj)
        {
            if (obj.Layer != null) obj.Remove();
            obj.Layer = this;
            mObjects.Add(obj);
            Invalidate();
        }

        public void Remove(GoObject obj)
        {
            if (obj is GoLink link) link.Unlink();
            if (mObjects.Remove(obj)) obj.Layer = null;
            Invalidate();
        }

        public void Clear()
        {
            foreach (GoObject obj in mObjects) obj.Layer = null;
            mObjects.Clear();
            Invalidate();
        }

        internal void Invalidate()
        {
            if (Document != null) Document.OnChanged();
            if (View != null) View.Invalidate();
        }

        public IEnumerator<GoObject> GetEnumerator() { return mObjects.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The layers of a view: Default holds objects the view shows over its document.</summary>
    public class GoLayerCollection
    {
        internal GoLayerCollection(GoLayer layer) { Default = layer; }
        public GoLayer Default { get; private set; }
    }

    /// <summary>The objects of a diagram, shown by any number of views.</summary>
    public class GoDocument : IEnumerable<GoObject>
    {
        private readonly GoLayer mLayer;

        public GoDocument()
        {
            mLayer = new GoLayer(this, null);
        }

        public event EventHandler Changed;

        internal void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        public void Add(GoObject obj) { mLayer.Add(obj); }
        public void Remove(GoObject obj) { mLayer.Remove(obj); }
        public void Clear() { mLayer.Clear(); }

        /// <summary>Adds a copy of the object at the location and returns it.</summary>
        public GoObject AddCopy(GoObject obj, PointF location)
        {
            GoObject copy = obj.Copy();
            copy.Position = location;
            Add(copy);
            return copy;
        }

        /// <summary>The bounds of all the visible objects.</summary>
        public RectangleF Bounds
        {
            get
            {
                RectangleF union = RectangleF.Empty;
                foreach (GoObject obj in mLayer.Where(o => o.Visible))
                    union = union.IsEmpty ? obj.Bounds : RectangleF.Union(union, obj.Bounds);
                return union;
            }
        }

        /// <summary>The top-level object at the point (the last drawn first), or null.</summary>
        public GoObject PickObject(PointF p, bool selectableOnly)
        {
            foreach (GoObject obj in mLayer.Reverse())
            {
                if (obj.Visible && (!selectableOnly || obj.Selectable) && obj.ContainsPoint(p))
                    return obj;
            }
            return null;
        }

        public IEnumerator<GoObject> GetEnumerator() { return mLayer.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The selected objects of a view; the first one is the primary selection.</summary>
    public class GoSelection : IEnumerable<GoObject>
    {
        private readonly List<GoObject> mItems = new List<GoObject>();
        private readonly GoView mView;

        internal GoSelection(GoView view) { mView = view; }

        public int Count { get { return mItems.Count; } }
        public GoObject Primary { get { return mItems.Count > 0 ? mItems[0] : null; } }
        public bool Contains(GoObject obj) { return mItems.Contains(obj); }

        public void Add(GoObject obj)
        {
            if (obj == null || mItems.Contains(obj)) return;
            mItems.Add(obj);
            mView.OnSelectionChanged();
        }

        public void Remove(GoObject obj)
        {
            if (mItems.Remove(obj)) mView.OnSelectionChanged();
        }

        public void Clear()
        {
            if (mItems.Count == 0) return;
            mItems.Clear();
            mView.OnSelectionChanged();
        }

        public IEnumerator<GoObject> GetEnumerator() { return mItems.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
