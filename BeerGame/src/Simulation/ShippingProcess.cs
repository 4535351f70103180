/*
 * Splits a supplier's limited output among its customers on each step and carries shipped units
 * through per-customer conveyors. AddCustomer registers a customer with its shipping-time and
 * priority series, and the AddTo methods build up backlogs. CalculateShipments then allocates
 * supply level by level, from the lowest priority value up, sharing it in proportion to backlog
 * within each level. The Ship methods take what each customer gets off its backlog and push it
 * into the matching conveyor. The UnitsShipped methods read the conveyors' out rates, and the
 * new-order, replacement and MRO streams are allocated independently.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenvoDor.Properties.Value;

namespace BeerGame.Simulation
{
    class ShippingProcess
    {
        /// <summary>
        /// Keys are the same as in mShippingPriority and mShippingTimes, because AddCustomer fills
        /// all three together.
        /// </summary>
        private Dictionary<ISupplyAgent, ShippingDetails> mOrders;
        private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mShippingTimes;
        private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mShippingPriority;
        /// <summary>
        /// Scratch list of the customers at the priority level being served, refilled for every
        /// level.
        /// </summary>
        private List<ISupplyAgent> mCustomers;

        internal ShippingProcess()
        {
            mOrders = new Dictionary<ISupplyAgent, ShippingDetails>();
            mShippingPriority = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
            mShippingTimes = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
            mCustomers = new List<ISupplyAgent>();
        }

        internal void Clear()
        {
            mOrders.Clear();
            mShippingTimes.Clear();
            mShippingPriority.Clear();
        }

        /// <summary>
        /// Dictionary.Add throws if the customer is already registered, so call Clear before
        /// registering customers again.
        /// </summary>
        internal void AddCustomer(ISupplyAgent customer, TimeSeriesDataCollection shipTimes, TimeSeriesDataCollection shipPriority)
        {
            mOrders.Add(customer, new ShippingDetails());
            mShippingPriority.Add(customer, shipPriority);     // Add shipping priority function
            mShippingTimes.Add(customer, shipTimes);
        }

        /// <summary>
        /// Backlog for an unregistered customer is dropped without error; the same holds for the
        /// two methods below.
        /// </summary>
        internal void AddToBacklog(ISupplyAgent customer, double newOrders)
        {
            if (mOrders.ContainsKey(customer))
            {
                mOrders[customer].mOrderBacklog += newOrders;
            }
        }

        internal void AddToReplacementBacklog(ISupplyAgent customer, double newReplacements)
        {
            if (mOrders.ContainsKey(customer))
            {
                mOrders[customer].mReplacementBacklog += newReplacements;
            }
        }

        internal void AddToMROBacklog(ISupplyAgent customer, double mroOrders)
        {
            if (mOrders.ContainsKey(customer))
            {
                mOrders[customer].mMROBacklog += mroOrders;
            }
        }

        private void InitShipments(ISupplyAgent customer, double newShipments, double replacementShipments, double MROShipments, double dt)
        {
            TimeSeriesDataCollection shipTimes = null;
            // A customer without a shipping-time series gets a ship time of 1.
            double shipTime = 1;
            if (mShippingTimes.TryGetValue(customer, out shipTimes))
            {
                shipTime = shipTimes.Value(0);
            }
            // The series is read at time 0, and each conveyor is primed with the rate times the
            // ship time: 10 per unit time with a ship time of 3 gives 30.
            mOrders[customer].mOrderQueue.Init(newShipments * shipTime, shipTime, dt);	// admissions set for initialization * shipping time
            mOrders[customer].mReplacementQueue.Init(replacementShipments * shipTime, shipTime, dt);	// admissions set for initialization * shipping time
            mOrders[customer].mMROQueue.Init(MROShipments * shipTime, shipTime, dt);	// admissions set for initialization * shipping time

        }


        internal void CalculateShipments(double time, double newShipments, double replacementShipments, double dt)
        {
            // Passes 0 as MRO supply, so every customer's MRO share works out to 0 and MRO
            // backlogs stay unshipped.
            CalculateShipments(time, newShipments, replacementShipments, 0, dt);
        }


        /// <summary>
        /// Serves customers by priority level, lowest first. Within a level, if supply exceeds
        /// the level's total backlog, each customer gets its full backlog. Otherwise the supply is
        /// split in proportion to backlog: with 60 available and backlogs of 40 and 80, they
        /// receive 20 and 40.
        /// </summary>
        internal void CalculateShipments(double time, double newShipments, double replacementShipments, double mroShipments, double dt)
        {

            // These pools shrink as each priority level takes its share, and whatever is left
            // passes to the next level.
            double remainingOrders = newShipments;
            double remainingReplacements = replacementShipments;
            double remainingMRO = mroShipments;

            int numLeft = 0;
            int numTotal = mOrders.Count;


            // Starting below every real value makes the first search pick the lowest priority in
            // use.
            double priorityIndex = double.NegativeInfinity;
            // Exits once every customer has been served at its level.
            while (numLeft < numTotal)
            {
                // The next level is the smallest priority above the last one
                // served (not 1, 2, 3...), so 0, 1.5 or gaps in the levels no longer loop forever.
                priorityIndex = mShippingPriority.Values.Select(p => p.Value(time)).Where(p => p > priorityIndex).DefaultIfEmpty(double.NaN).Min();
                // NaN means no priority is above the last one served, which also covers having no
                // customers at all.
                if (double.IsNaN(priorityIndex)) break;
                mCustomers.Clear();
                double totalOrdersBacklog = 0;
                double totalReplacementsBacklog = 0;
                double totalMROBacklog = 0;

                foreach (KeyValuePair<ISupplyAgent, TimeSeriesDataCollection> agentInstance in mShippingPriority)
                {
                    // Every customer whose priority is this level is served in it.
                    if (agentInstance.Value.Value(time) == priorityIndex)
                    {
                        mCustomers.Add(agentInstance.Key);
                        totalOrdersBacklog += mOrders[agentInstance.Key].mOrderBacklog;
                        totalReplacementsBacklog += mOrders[agentInstance.Key].mReplacementBacklog;
                        totalMROBacklog += mOrders[agentInstance.Key].mMROBacklog;
                        numLeft++;
                    }
                }

                // Reset for each level. When a level's total backlog for a stream is 0, that
                // stream's share stays 0 for every customer in the level.
                double shippedOrders = 0;
                double shippedReplacements = 0;
                double shippedMRO = 0;
                double actuallyShippedOrders = 0;
                double actuallyShippedReplacements = 0;
                double actuallyShippedMRO = 0;


                foreach (ISupplyAgent customer in mCustomers)
                {
                    if (totalOrdersBacklog > 0)
                    {
                        // The comparison is strict, but supply equal to the total gives the same
                        // result either way. With 150 available and backlogs of 40 and 80, both
                        // are filled in full and 30 is left for the next level.
                        shippedOrders = ((remainingOrders > totalOrdersBacklog) ? mOrders[customer].mOrderBacklog :
                                                       (mOrders[customer].mOrderBacklog / totalOrdersBacklog * remainingOrders));
                        actuallyShippedOrders += shippedOrders;
                    }

                    if (totalReplacementsBacklog > 0)
                    {
                        shippedReplacements = ((remainingReplacements > totalReplacementsBacklog) ? mOrders[customer].mReplacementBacklog :
                                                   (mOrders[customer].mReplacementBacklog / totalReplacementsBacklog * remainingReplacements));
                        actuallyShippedReplacements += shippedReplacements;
                    }

                    if (totalMROBacklog > 0)
                    {
                        shippedMRO = ((remainingMRO > totalMROBacklog) ? mOrders[customer].mMROBacklog :
                                                   (mOrders[customer].mMROBacklog / totalMROBacklog * remainingMRO));
                        actuallyShippedMRO += shippedMRO;
                    }

                    // Only on the first step: each conveyor is primed with this customer's share
                    // before the first shipment enters it.
                    if (time == 0)
                    {
                        InitShipments(customer, shippedOrders, shippedReplacements, shippedMRO, dt);
                    }

                    ShipNewItems(customer, shippedOrders, time, dt);
                    ShipReplacements(customer, shippedReplacements, time, dt);
                    ShipMROItems(customer, shippedMRO, time, dt);
                }

                // Subtracting what was actually shipped carries unused supply on to the next,
                // higher-valued priority level.
                remainingOrders -= actuallyShippedOrders;               // the remaining shipments we can play with
                remainingReplacements -= actuallyShippedReplacements;    // the remaining replacements we can play with
                remainingMRO -= actuallyShippedMRO;                         // the remaining MROs we can play with

            }

        }

        private void ShipNewItems(ISupplyAgent customer, double shippedOrders, double time, double dt)
        {

            if (mOrders.ContainsKey(customer))
            {
                // The amount is capped at the backlog, so the backlog can never go below 0.
                mOrders[customer].mOrdersShipped = Math.Min(shippedOrders, mOrders[customer].mOrderBacklog);
                mOrders[customer].mOrderBacklog -= mOrders[customer].mOrdersShipped;
                // The amount is treated as a rate and scaled by the step length: a rate of 5 with
                // dt 0.5 puts 2.5 units into the conveyor.
                mOrders[customer].mOrderQueue += mOrders[customer].mOrdersShipped * dt; // conveyor in

                // Refreshed on every step, so a time-varying shipping time affects units entering
                // the conveyor from now on.
                mOrders[customer].mOrderQueue.Duration = ShippingTime(customer, time);
            }
        }


        private void ShipReplacements(ISupplyAgent customer, double shippedReplacements, double time, double dt)
        {

            if (mOrders.ContainsKey(customer))
            {
                // Same cap, backlog reduction, dt scaling and duration refresh as for new orders,
                // applied to replacements.
                mOrders[customer].mReplacementsShipped = Math.Min(shippedReplacements, mOrders[customer].mReplacementBacklog);
                mOrders[customer].mReplacementBacklog -= mOrders[customer].mReplacementsShipped;
                mOrders[customer].mReplacementQueue += mOrders[customer].mReplacementsShipped * dt; // conveyor in

                mOrders[customer].mReplacementQueue.Duration = ShippingTime(customer, time);

            }
        }

        private void ShipMROItems(ISupplyAgent customer, double shippedMRO, double time, double dt)
        {
            if (mOrders.ContainsKey(customer))
            {
                // Same steps again for the MRO stream.
                mOrders[customer].mMROShipped = Math.Min(shippedMRO, mOrders[customer].mMROBacklog);
                mOrders[customer].mMROBacklog -= mOrders[customer].mMROShipped;
                mOrders[customer].mMROQueue += mOrders[customer].mMROShipped * dt;
                mOrders[customer].mMROQueue.Duration = ShippingTime(customer, time);
            }
        }

        // provide shipping times to each customer
        internal double ShippingTime(ISupplyAgent customer, double time)
        {
            TimeSeriesDataCollection shipTimes = null;
            double shipTime = 1;
            // Unregistered customers fall back to a ship time of 1, matching InitShipments.
            if (mShippingTimes.TryGetValue(customer, out shipTimes))
            {
                shipTime = shipTimes.Value(time);
            }
            return shipTime;
        }

        // New orders shipped to a customer
        internal double NewUnitsShipped(ISupplyAgent customer)
        {
            if (mOrders.ContainsKey(customer))
            {
                // Reports the conveyor's out rate, so it gives units arriving this step rather
                // than units dispatched; an unknown customer gives 0.
                return mOrders[customer].mOrderQueue.OutRate;
            }

            return 0;

        }

         // Replacement units shipped to a customer
        internal double ReplacementUnitsShipped(ISupplyAgent customer)
        {
            if (mOrders.ContainsKey(customer))
            {
                return mOrders[customer].mReplacementQueue.OutRate;
            }

            return 0;
        }

        internal double MROUnitsShipped(ISupplyAgent customer)
        {
            if (mOrders.ContainsKey(customer))
            {
                return mOrders[customer].mMROQueue.OutRate;
            }
            return 0;
        }
    }
}
