/*
 * Per-customer shipping state for one supplier: backlog, in-transit conveyor and last shipped
 * amount, each kept separately for new orders, replacements and MRO items.
 */
namespace BeerGame.Simulation
{
    class ShippingDetails
    {
        internal double mOrderBacklog;
        internal double mReplacementBacklog;
        internal double mMROBacklog;
        internal Conveyor mOrderQueue;
        internal Conveyor mReplacementQueue;
        internal Conveyor mMROQueue;
        internal double mOrdersShipped;
        internal double mReplacementsShipped;
        internal double mMROShipped;

        /// <summary>
        /// Creates the three conveyors up front, so callers can use them at once; the backlogs and
        /// shipped amounts start at 0.
        /// </summary>
        internal ShippingDetails()
        {
            mOrderQueue = new Conveyor();
            mReplacementQueue = new Conveyor();
            mMROQueue = new Conveyor();
        }
    }
}
