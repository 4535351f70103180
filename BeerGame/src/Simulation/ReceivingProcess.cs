/*
 * Holds receiving figures for one supplier. It keeps the supplier it was built for and exposes
 * units received, accepted and rejected through read-only internal properties.
 */
using RenvoDor.Properties.Value;

namespace BeerGame.Simulation
{
    // The receiving process for each supplier
    class ReceivingProcess
    {
        private ISupplyAgent mSupplier;
        private double mArrivals;
        private double mReceivingInspection;
        private double mAccepted;
        private double mRejected;

        internal ReceivingProcess(ISupplyAgent supplier)
        {
            mSupplier = supplier;

        }

        internal double UnitsReceived
        {
            get { return mArrivals; }
        }

        internal double UnitsAccepted
        {
            get { return mAccepted; }
        }

        internal double UnitsRejected
        {
            get { return mRejected; }
        }

    }
}
