// Stand-in for the C5 collections library: the priority queue with handles that
// DranoNo.Simulation.BehaviorScheduler uses, written from its calls as a binary min-heap.
using System;
using System.Collections.Generic;

namespace C5
{
    /// <summary>A handle to an item queued in a priority queue; lets the item be deleted directly.</summary>
    public interface IPriorityQueueHandle<T>
    {
    }

    /// <summary>A queue that hands out its least item first.</summary>
    public interface IPriorityQueue<T>
    {
        int Count { get; }
        bool IsEmpty { get; }
        bool Add(ref IPriorityQueueHandle<T> handle, T item);
        T FindMin();
        /// <summary>
        /// C5's IPriorityQueue also has FindMax and DeleteMax, and IntervalHeap supports both ends;
        /// this stub offers the minimum only.
        /// </summary>
        T DeleteMin();
        T Delete(IPriorityQueueHandle<T> handle);
    }

    /// <summary>A binary min-heap ordered by a comparer, whose handles follow their items as they move.</summary>
    public class IntervalHeap<T> : IPriorityQueue<T>
    {
        private sealed class Handle : IPriorityQueueHandle<T>
        {
            internal int Index = -1;
            internal T Item;
        }

        private readonly List<Handle> mHeap;
        private readonly IComparer<T> mComparer;

        public IntervalHeap(int capacity, IComparer<T> comparer)
        {
            mHeap = new List<Handle>(capacity);
            // C5's IntervalHeap throws when the comparer is null, while this stub falls back to
            // the default comparer.
            mComparer = comparer ?? Comparer<T>.Default;
        }

        public int Count { get { return mHeap.Count; } }

        public bool IsEmpty { get { return mHeap.Count == 0; } }

        public bool Add(ref IPriorityQueueHandle<T> handle, T item)
        {
            Handle h = handle as Handle;
            if (h != null && h.Index >= 0)
                throw new InvalidOperationException("Handle is already in use");
            if (h == null)
                handle = h = new Handle();
            h.Item = item;
            h.Index = mHeap.Count;
            mHeap.Add(h);
            SiftUp(h.Index);
            return true;
        }

        public T FindMin()
        {
            if (IsEmpty)
                throw new InvalidOperationException("Priority queue is empty");
            return mHeap[0].Item;
        }

        public T DeleteMin()
        {
            T min = FindMin();
            RemoveAt(0);
            return min;
        }

        public T Delete(IPriorityQueueHandle<T> handle)
        {
            Handle h = handle as Handle;
            if (h == null || h.Index < 0 || h.Index >= mHeap.Count || mHeap[h.Index] != h)
                throw new InvalidOperationException("Invalid handle");
            T item = h.Item;
            RemoveAt(h.Index);
            return item;
        }

        private void RemoveAt(int index)
        {
            Handle removed = mHeap[index];
            int last = mHeap.Count - 1;
            if (index != last)
            {
                Place(mHeap[last], index);
                mHeap.RemoveAt(last);
                SiftDown(index);
                SiftUp(index);
            }
            else
                mHeap.RemoveAt(last);
            removed.Index = -1;
        }

        private void Place(Handle h, int index)
        {
            mHeap[index] = h;
            h.Index = index;
        }

        private bool Less(int a, int b)
        {
            return mComparer.Compare(mHeap[a].Item, mHeap[b].Item) < 0;
        }

        private void Swap(int a, int b)
        {
            Handle h = mHeap[a];
            Place(mHeap[b], a);
            Place(h, b);
        }

        private void SiftUp(int index)
        {
            while (index > 0)
            {
                int parent = (index - 1) / 2;
                if (!Less(index, parent))
                    break;
                Swap(index, parent);
                index = parent;
            }
        }

        private void SiftDown(int index)
        {
            while (true)
            {
                int least = index, left = 2 * index + 1, right = left + 1;
                if (left < mHeap.Count && Less(left, least)) least = left;
                if (right < mHeap.Count && Less(right, least)) least = right;
                if (least == index)
                    break;
                Swap(index, least);
                index = least;
            }
        }
    }
}
