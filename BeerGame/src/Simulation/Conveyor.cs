using System;
using System.Collections.Generic;

namespace BeerGame.Simulation
{
    /// <summary>
    /// System-dynamics conveyor (pipeline delay): what goes in leaves Duration time units later.
    /// Each "conveyor += quantity" puts this step's quantity in at the input end and advances the
    /// conveyor by one time step; OutRate is the quantity that left in that step divided by the step.
    /// A parcel keeps the transit time in force when it went in, so a change of Duration acts on
    /// later inflows; transit times are rounded up to whole steps.
    /// </summary>
    class Conveyor
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// Quantities in transit, oldest first, each with the time it has still to travel.
        /// </summary>
        private readonly LinkedList<Parcel> mParcels = new LinkedList<Parcel>();
        private double mDuration = 1;
        private double mDt = 1;
        private double mOutRate;

        private class Parcel
        {
            internal double Quantity;
            internal double Remaining;
        }

        internal Conveyor()
        {
        }

        /// <summary>
        /// Transit time of the quantities that go in from now on.
        /// </summary>
        internal double Duration
        {
            get { return mDuration; }
            set { mDuration = Math.Max(0, value); }
        }

        /// <summary>
        /// Quantity that left in the latest step, per unit of time.
        /// </summary>
        internal double OutRate
        {
            get { return mOutRate; }
        }

        /// <summary>
        /// Quantity in transit.
        /// </summary>
        internal double Content
        {
            get
            {
                double sum = 0;
                foreach (Parcel p in mParcels)
                {
                    sum += p.Quantity;
                }
                return sum;
            }
        }

        /// <summary>
        /// Empties the conveyor and fills it evenly with initialContent spread over transitTime, as if a
        /// steady rate of initialContent/transitTime had always flowed: from the next step on one
        /// slice leaves per step, so OutRate starts at initialContent/transitTime.
        /// </summary>
        internal void Init(double initialContent, double transitTime, double dt)
        {
            mParcels.Clear();
            mDt = dt > 0 ? dt : 1;
            Duration = transitTime;

            int slices = Math.Max(1, (int)Math.Ceiling(mDuration / mDt - Tolerance));
            for (int k = 0; k < slices; k++)
            {
                // the k-th slice leaves in the (k+1)-th step from now
                mParcels.AddLast(new Parcel { Quantity = initialContent / slices, Remaining = k * mDt });
            }
            mOutRate = initialContent / slices / mDt;
        }

        /// <summary>
        /// Puts the quantity in at the input end and advances the conveyor by one step.
        /// </summary>
        public static Conveyor operator +(Conveyor c, double inflowQty)
        {
            c.mParcels.AddLast(new Parcel { Quantity = inflowQty, Remaining = c.mDuration });
            c.Advance();
            return c;
        }

        private void Advance()
        {
            double outflow = 0;
            LinkedListNode<Parcel> node = mParcels.First;
            while (node != null)
            {
                LinkedListNode<Parcel> next = node.Next;
                if (node.Value.Remaining <= Tolerance)
                {
                    outflow += node.Value.Quantity;
                    mParcels.Remove(node);
                }
                else
                {
                    node.Value.Remaining -= mDt;
                }
                node = next;
            }
            mOutRate = outflow / mDt;
        }
    }
}
