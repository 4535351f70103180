/*
 * Simulates one production stage of a supply chain. It collects customer orders into new,
 * replacement and MRO backlogs, turns raw material into output limited by capacity, splits the
 * shipments among customers, and derives costs, finance figures and capacity changes. The
 * constructor builds a shared property map. InitBrix reads the settings and registers the passes,
 * and Configure builds the customer list those passes loop over, so both must run before the first
 * pass. Two init passes seed the stocks, then DoStep and DoStep2 run on every time step and share
 * the instance fields, each reading values the other left behind. Results reach subscribers
 * through publishing property setters, and the ISupplyAgent members answer per-customer shipments,
 * price and yield from the same state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using DranoNo.Simulation;
using DranoNo.Analysis;

using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using PropertyInfo = System.Reflection.PropertyInfo;
using BeerGame.Model;

namespace BeerGame.Simulation
{
    /// <summary>
    /// Summary description for MTO.
    /// </summary>
    public class MTOv3 : Agent, ISupplyAgent
    {

        #region // UI Property Mappings

        /// <summary>
        /// Shared by every instance and filled by the first constructor, this maps each
        /// Production.* setting id to the public property that holds it, and the UI reads it
        /// through PropertyMap. Because it is static, every instance returns the same dictionary,
        /// bound to the property names of whichever instance built it.
        /// </summary>
        private static Dictionary<string, PropertyInfo> mKeyPropertyMap;

        /// <summary>
        /// Each ProductionXxx id is used twice: as the setting name InitBrix asks the converter
        /// for, and as a key in the property map. Keeping both uses on these constants means one
        /// edit here changes InitBrix and the map together.
        /// </summary>
        private const string ProductionDAC = "Production.DAC";
        private const string ProductionPCCM = "Production.PCCM";
        private const string ProductionSPC = "Production.SPC";
        private const string ProductionDRC = "Production.DRC";
        private const string ProductionAY = "Production.AY";
        private const string ProductionSD = "Production.SD";
        private const string ProductionPPCC = "Production.PPCC";
        private const string ProductionOD = "Production.OD";

        /// <summary>
        /// The initial-utilization id is read in InitBrix but has no entry in the property map, so
        /// PropertyMap gives the UI no property for it.
        /// </summary>
        private const string ProductionInitUtilization = "Production.InitUtilization";

        #endregion

        /// <summary>
        /// Construction only prepares containers. No settings are read and no behaviours exist
        /// until InitBrix runs, and no customers are known until Configure runs.
        /// </summary>
        public MTOv3()
        {
            // Publishing starts on. DoStep then limits it to whole time units.
            Publish = true;

            // The property map is static and built once for all instances, using the property
            // names of the first instance's runtime type.
            if (mKeyPropertyMap == null)
                InitKeyPropertyMap();

            // Keyed by supplier agent, each entry holds the Def.Distribution table from that
            // supplier's Orders connection. Configure fills the dictionary and ISANewUnitsOrdered
            // reads it.
            mOrderDistributions = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();

            // A single shipping process lives as long as the agent. Configure clears it and
            // registers the customers, and every init or step pass feeds it customer backlogs and
            // shipped totals.
            mShippingProcess = new ShippingProcess();
        }

        #region // Simulation Execution Methods

        /// <summary>
        /// InitBrix fixes the associations Configure looks up, the input tables the passes sample,
        /// and the four behaviours that drive the passes. Its steps run in a fixed order: depth,
        /// base init, associations, defaults, UI settings, calculation method, validation,
        /// behaviours.
        /// </summary>
        public override void InitBrix(IWorld world, IBrix brix)
        {
            // Depth comes only from a supply brix. Otherwise it stays 0, and this agent's
            // priorities coincide with other depth-0 stages.
            var supplyBrix = brix as ISupplyBrix;
            if (supplyBrix != null)
                mDepth = supplyBrix.Depth;

            // Depth has to be read before the base init so that it is ready when the behaviours
            // are registered below.
            base.InitBrix(world, brix);

            // Shipments connections run from this brix to its customers, and Orders connections
            // run from suppliers to this brix. Configure follows them with
            // GetConnectionsFromMyAssociation and GetConnectionsToMyAssociation respectively.
            mCustomerAssoc = brix.BrixTemplate.GetAssociationByName("Shipments");
            mSupplierAssoc = brix.BrixTemplate.GetAssociationByName("Orders");

            // ui defaults
            mCurrency = "Dollars";
            // None of the cost and price tables created here are read from the brix in this
            // method, unlike the Production settings further down. Each is a new Seconds-scaled
            // table that replaces whatever the matching property held before InitBrix, so a value
            // assigned earlier is lost.
            mDeliveryLaborDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mDeliveryLaborBurdenRateTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mDeliveryFacilityDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mDeliveryFacilityOverheadCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mDeliveryCapitalDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mDeliveryCapitalOverheadCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // The production cost tables feed the labor, facility and capital parts of CosttoMake
            // in the second pass of each step.
            mProductionLaborDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mProductionLaborBurdenRateTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mProductionFacilityDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mProductionFacilityOverheadCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mProductionCapitalDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mProductionCapitalOverheadCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // These two capacity cost tables price the fractions of capacity added and removed per
            // step, not absolute amounts of capacity.
            mAvgCostToDoubleProductionCapacityTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mAvgCostToRemoveAllProductionCapacityTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // The holding cost tables combine a fixed amount with a per-unit rate that is
            // multiplied by the raw material on hand.
            mAdditionalHoldingCostsForRawMaterialTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mAvgHoldingCostPerUnitForRawMaterialTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // The shipping rate is charged per unit shipped and is sampled in the first passes,
            // unlike most cost inputs.
            mAverageShippingCostPerUnitTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // Fixed asset costs are the divisor of the return on fixed assets, and a zero value
            // makes that return report 0.
            mSupplyChainFixedAssetCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // The sourcing tables sum into CosttoSource, which enters the supply chain cost one
            // step later.
            mSourcingLaborDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mSourcingLaborBurdenRateTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mSourcingFacilityDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mSourcingFacilityOverheadCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mSourcingCapitalDirectCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            mSourcingCapitalOverheadCostsTS = new TimeSeriesDataCollection(TimeScales.Seconds);
            // These are defaults for the payment, pay and smoothing times. All three are divisors
            // in the step code and must stay non-zero.
            mAverageTimeForCustomerPayment = 5;
            mAverageTimeToPaySuppliers = 5;
            // PMAT 2 makes AverageProfit close half the gap to Profit per time unit. For example,
            // profit 100 and average 0 give an average of 50 after one step of 1.
            mProfitMovingAvgTime = 2;
            // Cash starts at zero unless ICB is set later. Reset and SDInit2 both copy this value
            // into the cash balance.
            mInitCashBalance = 0;
            // The price table is sampled for customer billings and inventory value, and it is also
            // what ISAUnitCost returns.
            mAverageUnitPriceTS = new TimeSeriesDataCollection(TimeScales.Seconds);

            // the UI properties are resolved from the id  
            // when InitBrix is executed from DranoNo

            mTimeToAddCapacity = World.Converter.GetDoubleVal(brix, ProductionDAC);
            // The capacity method arrives as text and is parsed into mCalcMethod below. Only the
            // Calculated member changes behaviour in the passes. Any other member makes capacity
            // follow the user table.
            mProductionCapacityMethod = World.Converter.GetEnum(brix, ProductionPCCM);
            // The user capacity table is sampled at time 0 in SDInit and at each DoStep time when
            // the method is not Calculated, and it is ignored otherwise.
            mUserProductionCapacityTS = World.Converter.GetTimeSeriesDataCollection(brix, ProductionSPC);
            // The removal delay is a plain number in time units. It divides excess capacity to
            // give the automatic removal rate.
            mTimeToRemoveCapacity = World.Converter.GetDoubleVal(brix, ProductionDRC);
            // Yield is sampled at every pass time. Rejected units are orders times (1 − yield), so
            // a yield of 1 produces no replacement orders.
            mAverageYieldTS = World.Converter.GetTimeSeriesDataCollection(brix, ProductionAY);
            mSD = World.Converter.GetIntDataCollection(brix, ProductionSD);
            // The planned-changes table overrides the automatic capacity rule by sign. Positive
            // values become the add rate, negative values become the remove rate, and zero leaves
            // both rules automatic.
            mPlannedProductionCapacityChangesTS = World.Converter.GetTimeSeriesDataCollection(brix, ProductionPPCC);

            // The UI value is a percentage, so 80 becomes a utilization of 0.8.
            mInitUtilization = (double)World.Converter.GetDouble(brix, ProductionInitUtilization) / 100;

            // The parse is case-insensitive. It throws if the text is not a CalculationMethod
            // member. The PCCM setter repeats this parse so the two stay in step.
            mCalcMethod = (CalculationMethod)Enum.Parse(typeof(CalculationMethod), mProductionCapacityMethod, true);


            // These are the incoming Orders connections, used here only for validation. Configure
            // reads the same connections again to build the supplier list and the distribution
            // tables.
            var supplierConnections = brix.GetConnectionsToMyAssociation(mSupplierAssoc);

            // Order distributions on the supplier connections are validated up front, and problems
            // are reported through the world logger.
            Validation.OrderDistributions(world.Logger, brix, world.Converter, supplierConnections);

            // The two init and two step behaviours use priorities an order of magnitude apart,
            // each offset by the stage depth. The second pass reads ProductionAndTest,
            // TotalSCMCost and the other figures the first pass sets, so it has to run after it.
            AddBehavior(new StartTimeDelegateBehavior(SDInit, scmWorld.SupplyChainStartDepth + mDepth));
            // The second init pass uses the second depth base, the same one DoStep2 uses. SDInit2
            // and DoStep2 therefore share a priority band, just as SDInit and DoStep do.
            AddBehavior(new StartTimeDelegateBehavior(SDInit2, scmWorld.SupplyChainSecondDepth + mDepth));

            // The first pass integrates stocks, takes customer orders and computes throughput and
            // shipments. DoStep2 then derives costs, finance and capacity changes from those
            // results.
            AddBehavior(new FixedStepDelegateBehavior(DoStep, scmWorld.SupplyChainStartDepth + mDepth, world.TimeStep.Value));
            // Both step behaviours are given the world's time step, the same value every stock
            // update in DoStep multiplies its net flow by.
            AddBehavior(new FixedStepDelegateBehavior(DoStep2, scmWorld.SupplyChainSecondDepth + mDepth, World.TimeStep.Value));
        }

        /// <summary>
        /// The UI resolves each production setting id to a property through this shared map.
        /// </summary>
        public override IDictionary<string, PropertyInfo> PropertyMap => mKeyPropertyMap;

        /// <summary>
        /// Configure rebuilds everything that depends on the brix's connections: the customer list,
        /// the supplier list, the per-supplier distribution tables and the per-customer shipping
        /// setup. SDInit and DoStep loop over mCustomers, so Configure must have run before the
        /// first init pass.
        /// </summary>
        public override void Configure()
        {
            base.Configure();

            // Configure can run more than once. Clearing first prevents stale customers or
            // suppliers from carrying over.
            mOrderDistributions.Clear();
            // Clearing the shipping process drops the customers registered by any earlier
            // Configure. They are registered again at the end of this method from the current
            // Shipments connections.
            mShippingProcess.Clear();

            mCustomers = new List<ISupplyAgent>();

            // customers are external from here
            var customerConnections = ReferenceBrix.GetConnectionsFromMyAssociation(mCustomerAssoc);
            // This scratch list of resolved brix objects is filled from the customer connections
            // first and reused for the suppliers further down.
            List<IRenvoDor> customerBrix = new List<IRenvoDor>();
            // Customers are the far ends of this brix's outgoing Shipments connections. Brix that
            // are not ISupplyAgent are skipped.
            foreach (IConnection c in customerConnections)
                customerBrix.Add(World.GetRenvoDorFromId(c.ToId));

            for (int i = 0; i < customerBrix.Count; i++)
            {
                ISupplyAgent customer = customerBrix[i] as ISupplyAgent;
                if (customer != null)
                    mCustomers.Add(customer);
            }

            // suppliers are internal to here
            mSuppliers = new List<ISupplyAgent>();
            var supplierConnections = ReferenceBrix.GetConnectionsToMyAssociation(mSupplierAssoc);

            // The scratch list is emptied so that the supplier pass does not pick up the customers
            // just processed.
            customerBrix.Clear();
            // Suppliers are the sources of incoming Orders connections. The customerBrix list is
            // reused for them.
            foreach (IConnection c in supplierConnections)
                customerBrix.Add(World.GetRenvoDorFromId(c.FromId));

            for (int i = 0; i < customerBrix.Count; i++)
            {
                ISupplyAgent supplier = customerBrix[i] as ISupplyAgent;
                if (supplier != null)
                    mSuppliers.Add(supplier);
            }


            // The distribution loop walks the same incoming Orders connections again.
            // Dictionary.Add throws ArgumentException if two connections come from the same
            // supplier, so each supplier may have only one Orders connection to this brix.
            var connections = ReferenceBrix.GetConnectionsToMyAssociation(mSupplierAssoc);
            foreach (IConnection c in connections)
            {
                var supplier = World.GetRenvoDorFromId(c.FromId) as ISupplyAgent;
                if (supplier != null)
                    mOrderDistributions.Add(supplier, World.Converter.GetTimeSeriesDataCollection(c, "Def.Distribution"));
            }

            // The shipping setup walks the outgoing Shipments connections a second time. Unlike
            // the customer list, it needs the connection object itself to read the per-connection
            // tables.
            connections = ReferenceBrix.GetConnectionsFromMyAssociation(mCustomerAssoc);
            foreach (IConnection c in connections)
            {
                var customer = World.GetRenvoDorFromId(c.ToId) as ISupplyAgent;
                if (customer != null)
                {
                    // Both tables are read from the connection, not from the brix, so two
                    // customers of the same stage can have different shipping delays and
                    // priorities.
                    var shippingTS = World.Converter.GetTimeSeriesDataCollection(c, "Def.Shipping");
                    var priorityTS = World.Converter.GetTimeSeriesDataCollection(c, "Def.Priority");
                    // Each customer gets its own shipping delay and priority table taken from its
                    // connection.
                    mShippingProcess.AddCustomer(customer, shippingTS, priorityTS);
                }
            }

        }

        /// <summary>
        /// Reset reports true whatever the base Reset returned. The cash balance is the only model
        /// figure it restores.
        /// </summary>
        public override bool Reset(bool bStart)
        {
            base.Reset(bStart);

            // Reset restores the configured starting cash before a run.
            mCashBalance = mInitCashBalance;

            return true;
        }

        public override void ReleaseReference()
        {
            base.ReleaseReference();
        }

        /// <summary>
        /// The static map is built only when none exists yet. Any later instance reuses it
        /// unchanged.
        /// </summary>
        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, PropertyInfo>();

                // GetType returns the runtime type. If a subclass instance builds the map first,
                // every key is bound to that subclass's properties.
                Type agentType = GetType();

                // The keys must match the ProductionXxx ids used in InitBrix. The names must match
                // public properties on this type, because GetProperty returns null for a name it
                // does not find.
                mKeyPropertyMap.Add(ProductionDAC, agentType.GetProperty("DAC"));
                // PCCM is the property whose setter also re-parses the calculation method, so a
                // write through the map keeps mCalcMethod in step with the text.
                mKeyPropertyMap.Add(ProductionPCCM, agentType.GetProperty("PCCM"));
                // The table-valued settings map to the TS-suffixed properties SPCTS, AYTS and
                // PPCCTS, which hold the whole time series rather than one sampled value.
                mKeyPropertyMap.Add(ProductionSPC, agentType.GetProperty("SPCTS"));
                mKeyPropertyMap.Add(ProductionDRC, agentType.GetProperty("DRC"));
                mKeyPropertyMap.Add(ProductionAY, agentType.GetProperty("AYTS"));
                mKeyPropertyMap.Add(ProductionSD, agentType.GetProperty("SD"));
                mKeyPropertyMap.Add(ProductionPPCC, agentType.GetProperty("PPCCTS"));
                mKeyPropertyMap.Add(ProductionOD, agentType.GetProperty("OD"));
            }
        }

        /// <summary>
        /// Every result setter passes its stored value and the incoming value here before calling
        /// PublishResult. The doubles are boxed as objects on the way in.
        /// </summary>
        private bool CanPublish(object prevVal, object newVal)
        {
            return prevVal != newVal;
        }

        /// <summary>
        /// SDInit ignores its time argument and samples every table at time 0. It seeds the stocks
        /// from one step of demand so that the first DoStep has backlogs and inventory to work
        /// from.
        /// </summary>
        private void SDInit(double currentTime)
        {
            // Publishing is forced on for the init pass so that starting values reach subscribers
            // regardless of time.
            Publish = true;

            // These totals sum this step's orders over all customers. With no customers both stay
            // 0 and every seeded stock and flow below starts at zero, while Calculated capacity
            // falls back to its floor of 1.
            var totalOrders = 0.0;
            var totalMROOrders = 0.0;
            for (int c = 0, count = mCustomers.Count; c < count; c++)
            {
                // Customer orders are pulled from each customer for time 0 and added to that
                // customer's backlog in the shipping process.
                var order = mCustomers[c].MyOrdersToSupplier(this, 0);
                totalOrders += order;
                mShippingProcess.AddToBacklog(mCustomers[c], order);

                // MRO orders are set to zero here, so every MRO backlog entry receives 0 and MRO
                // flows stay at zero.
                order = 0;
                totalMROOrders += order;
                mShippingProcess.AddToMROBacklog(mCustomers[c], order);
            }

            // All customer orders count as new orders. Replacement orders are derived from yield
            // below, and MRO orders are zero.
            NewUnitsOrdered = totalOrders;
            MROReturnedUnits = totalMROOrders;
            ArrivingNewOrders = NewUnitsOrdered;
            // Yield is sampled at time 0, the same instant the customer orders were requested for.
            AverageYield = mAverageYieldTS.Value(0);
            // Rejected units are the new orders that fail yield, and they come back as replacement
            // orders. For example, 100 ordered at yield 0.95 gives 5 replacement units.
            mUnitsRejected = NewUnitsOrdered * (1 - AverageYield);
            ArrivingReplacementOrders = mUnitsRejected;
            ArrivingMROOrders = MROReturnedUnits;
            // This is floored at 0 because replacement orders turn negative when yield exceeds 1.
            // For example, 100 ordered at yield 1.1 gives −10 replacements and 90 production
            // units, and only a negative sum is clipped.
            ProductionUnitsOrdered = Math.Max(0, ArrivingNewOrders + ArrivingReplacementOrders + ArrivingMROOrders);
            // Raw material is ordered one-for-one with production units, so a stage with 105
            // production units ordered also orders 105 units of raw material.
            RawMaterialUnitsOrdered = ProductionUnitsOrdered;
            // Initial stocks are seeded with one step's worth of inflow (new + replacement + MRO).
            // This starts the chain near equilibrium rather than empty.
            RawMaterialInventory = Math.Max(0, ArrivingNewOrders + ArrivingNewOrders * (1 - AverageYield) + ArrivingMROOrders);
            // The new-order backlog starts equal to the raw material seed, so production is not
            // starved on the first step.
            NewOrdersBacklog = RawMaterialInventory;
            // The MRO backlog starts at this step's MRO arrivals, which are 0 because the MRO
            // orders above are 0.
            MROOrdersBacklog = ArrivingMROOrders;
            // The replacement backlog starts at the rejected units, the same figure as
            // ArrivingReplacementOrders.
            ReplacementReturnOrdersBacklog = ArrivingNewOrders * (1 - AverageYield);
            // With 100 ordered at yield 0.95, the seeds are 105 new, 0 MRO and 5 replacement, so
            // the total backlog starts at 110.
            TotalOrdersBacklog = NewOrdersBacklog + MROOrdersBacklog + ReplacementReturnOrdersBacklog;
            // In Calculated mode, capacity is sized so that the seeded demand runs at the initial
            // utilization. For example, 105 units at 0.8 give 131.25, and the floor of 1 keeps
            // capacity positive when there are no orders. In any other mode the user table at time
            // 0 is used.
            if (mCalcMethod == CalculationMethod.Calculated)
                ProductionCapacity = Math.Max(1, ProductionUnitsOrdered / mInitUtilization);
            else
                ProductionCapacity = mUserProductionCapacityTS.Value(0);
            // The production backlog starts equal to the raw material seed, matching the order
            // backlog.
            ProductionOrdersBacklog = RawMaterialInventory;
            // Continuing the example, inventory 105, capacity 131.25, production backlog 105 and
            // total backlog 110 give an initial output of 105.
            ProductionAndTest = Math.Max(0, Math.Min(RawMaterialInventory, Math.Min(ProductionCapacity,
                Math.Min(ProductionOrdersBacklog, NewOrdersBacklog + MROOrdersBacklog + ReplacementReturnOrdersBacklog))));
            // This reads the backing fields directly, so the values are the ones just assigned
            // through the properties above.
            RawMaterialInventoryDaysofSupply = mProductionAndTest == 0 ? 1 : mRawMaterialInventory / mProductionAndTest;
            // Raw material is the only stock counted, so total days of supply equals raw material
            // days of supply.
            TotalInventoryDaysofSupply = RawMaterialInventoryDaysofSupply;
            ProductionUnitsMoved = ProductionAndTest;
            // The allocation is the same as in DoStep. With 105 moved, a replacement backlog of 5
            // and an MRO backlog of 0, this gives 5 replacement, 0 MRO and 100 new units.
            ReplacementUnitsMoved = Math.Min(ReplacementReturnOrdersBacklog, ProductionUnitsMoved);
            MROUnitsMoved = Math.Min(MROOrdersBacklog, ProductionUnitsMoved);
            NewUnitsMoved = ProductionUnitsMoved - ReplacementUnitsMoved - MROUnitsMoved;
            // There is no finished-goods stock between production and shipping. New units moved in
            // a step are shipped in that step.
            NewUnitsShipped = NewUnitsMoved;
            // ReplacementUnitsMoved is already capped by the same backlog, so this Min returns
            // ReplacementUnitsMoved unchanged.
            ReplacementUnitsShipped = Math.Min(ReplacementReturnOrdersBacklog, ReplacementUnitsMoved);
            // The MRO cap is the same per-step drain limit used in DoStep.
            MROUnitsShipped = Math.Min(MROOrdersBacklog / World.TimeStep.Value, MROUnitsMoved);
            // In the example, 100 new plus 5 replacement plus 0 MRO gives 105 units shipped.
            TotalUnitsShipped = NewUnitsShipped + ReplacementUnitsShipped + MROUnitsShipped;
            // In Calculated mode with a utilization of at most 1, output equals the seeded
            // inventory, so utilization comes out at the configured value. For example, 105 /
            // 131.25 = 0.8.
            ProductionUtilization = ProductionCapacity == 0 ? 0 : ProductionAndTest / ProductionCapacity;
            // Time 0 is passed explicitly for the initial split among customers.
            mShippingProcess.CalculateShipments(0, mNewUnitsShipped, mReplacementUnitsMoved, mMROUnitsShipped, World.TimeStep.Value);
            // The shipping cost rate is sampled at time 0. Shipping cost is the only delivery cost
            // that depends on this pass's volume.
            mAverageShippingCostPerUnit = mAverageShippingCostPerUnitTS.Value(0);
            // For example, 105 units at 2 per unit cost 210.
            ShippingCosts = TotalUnitsShipped * mAverageShippingCostPerUnit;
            // Delivery labor, facility and capital costs are read as they stand. Only SDInit2 and
            // DoStep2 set them, so here they hold the value from the last such pass, or 0 if none
            // has run.
            CosttoDeliverandReturn = DeliveryLaborCosts + DeliveryFacilityCosts + DeliveryCapitalCosts + ShippingCosts;
            // TotalSCMCost likewise combines the sourcing and making costs left by the last second
            // pass with this pass's delivery cost.
            TotalSCMCost = CosttoSource + CosttoMake + CosttoDeliverandReturn;
            TotalInventory = RawMaterialInventory;
            // The unit price is read from the field, which is sampled only in SDInit2 and DoStep2,
            // so this inventory value uses the price from the last such pass.
            InventoryValue = TotalInventory * mAverageUnitPrice;
            // With zero working capital (inventory value plus receivables minus payables), the
            // return is reported as 0 instead of dividing by zero.
            ReturnonWorkingCapital = WorkingCapital == 0 ? 0 : (Revenues - TotalSCMCost) / WorkingCapital;
            // The fixed-asset cost is sampled at time 0 and serves as both the zero guard and the
            // divisor in the next line.
            mSupplyChainFixedAssetCosts = mSupplyChainFixedAssetCostsTS.Value(0);
            // Return on fixed assets is 0 when no fixed asset cost is configured.
            ReturnonSupplyChainFixedAssets = mSupplyChainFixedAssetCosts == 0 ? 0 : (Revenues - TotalSCMCost) / mSupplyChainFixedAssetCosts;
            // The production orders that arrive in the first DoStep are this pass's production
            // units ordered, 105 in the example.
            ArrivingProductionOrders = ProductionUnitsOrdered;
        }

        /// <summary>
        /// SDInit2 seeds the second-pass figures at time 0: order mix, cycle times, finance stocks
        /// and flows, capacity change rates and the cost breakdown. Several lines read a cost
        /// before it is recomputed further down, so they see the value from the previous pass.
        /// </summary>
        private void SDInit2(double currentTime)
        {
            // Raw material arrives in the same step it is ordered, with no supplier lead time.
            // With 105 ordered, 105 are moved here and received into inventory by the next DoStep.
            RawMaterialUnitsMoved = RawMaterialUnitsOrdered;
            ReceiveWorkPackages = RawMaterialUnitsMoved;
            // Per-unit averages use 0 when the divisor is zero, so empty steps report 0 rather
            // than Infinity.
            AvgProductionLaborCostperUnit = ProductionAndTest == 0 ? 0 : ProductionLaborCosts / ProductionAndTest;
            // With 100 new, 0 MRO and 5 rejected, the total is 105 and the new, MRO and
            // replacement fractions are about 0.952, 0 and 0.048.
            TotalUnitsOrdered = NewUnitsOrdered + MROReturnedUnits + mUnitsRejected;
            FractionMROUnitsOrdered = TotalUnitsOrdered == 0 ? 0 : MROReturnedUnits / TotalUnitsOrdered;
            FractionReplacementUnitsOrdered = TotalUnitsOrdered == 0 ? 0 : mUnitsRejected / TotalUnitsOrdered;
            FractionNewUnitsOrdered = TotalUnitsOrdered == 0 ? 0 : NewUnitsOrdered / TotalUnitsOrdered;
            // Cost of goods sold is copied from CosttoMake before CosttoMake is recomputed below,
            // so it carries the previous pass's cost to make.
            CostofGoodsSold = CosttoMake;
            // Cycle time is backlog divided by throughput. For example, a backlog of 200 moving 50
            // per step gives 4. It is 0 when nothing moves.
            AvgProductionCycleTime = ProductionUnitsMoved == 0 ? 0 : ProductionOrdersBacklog / ProductionUnitsMoved;
            // Units moved was set equal to units ordered at the top of this method, so this ratio
            // is 1 when any raw material moves and 0 otherwise.
            AvgSourcingCycleTime = RawMaterialUnitsMoved == 0 ? 0 : RawMaterialUnitsOrdered / RawMaterialUnitsMoved;
            // In the example, a new-order backlog of 105 shipped at 100 per step gives a delivery
            // cycle time of 1.05.
            AvgDeliveryCycleTime = NewUnitsShipped == 0 ? 0 : NewOrdersBacklog / NewUnitsShipped;
            // The example totals 1 for sourcing, 1 for production (105 / 105) and 1.05 for
            // delivery, giving 3.05.
            OrderFulfillmentCycleTime = AvgSourcingCycleTime + AvgProductionCycleTime + AvgDeliveryCycleTime;
            // Fulfilment is reported as yield in percent, so 0.95 becomes 95.
            OrderFulfillmentFraction = 100 * AverageYield;
            // The init pass forces cash back to the configured starting balance. DoStep then
            // integrates from there.
            CashBalance = mInitCashBalance;
            // Expenses are the supply chain cost that SDInit computed.
            Expenses = TotalSCMCost;
            // Revenues still holds its previous value here and is recomputed from receivables
            // further down. The first profit therefore uses the revenue of the last pass, or 0 on
            // a first run.
            Profit = Revenues - Expenses;
            // Percent profit is relative to expenses. It is 0 when there are no expenses.
            PercentProfit = Expenses == 0 ? 0 : 100 * Profit / Expenses;
            // Seeding the average at the current profit makes the smoothing inflow and outflow
            // equal, so the smoothed profit starts without drift.
            AverageProfit = Profit;
            // These are the inflow and outflow of the profit smoothing stock that DoStep
            // integrates. PMAT must be non-zero.
            mAvgProfitIn = Profit / mProfitMovingAvgTime;
            mAvgProfitOut = AverageProfit / mProfitMovingAvgTime;
            // The four per-unit labor figures divide direct or burdened costs by shipments or raw
            // material moved. The costs they divide are only sampled and recomputed later in this
            // method, so these lines use the previous pass's costs with this pass's volumes.
            AvgDeliveryLaborDirectCostperUnit = TotalUnitsShipped == 0 ? 0 : mDeliveryLaborDirectCosts / TotalUnitsShipped;
            AvgDeliveryLaborCostperUnit = TotalUnitsShipped == 0 ? 0 : DeliveryLaborCosts / TotalUnitsShipped;
            AvgSourcingLaborDirectCostperUnit = RawMaterialUnitsMoved == 0 ? 0 : mSourcingLaborDirectCosts / RawMaterialUnitsMoved;
            AvgSourcingLaborCostperUnit = RawMaterialUnitsMoved == 0 ? 0 : SourcingLaborCosts / RawMaterialUnitsMoved;
            // Only accepted units are billed. For example, 100 new units shipped at yield 0.95
            // give 95.
            mUnitsAccepted = NewUnitsShipped * AverageYield;
            mAverageUnitPrice = mAverageUnitPriceTS.Value(0);
            // At a price of 10 per unit, 95 accepted units bill 950.
            CustomerBillings = mUnitsAccepted * mAverageUnitPrice;
            // Receivables are seeded at billings times collection time, so the first revenue
            // equals the billings. For example, billings of 1000 and 5 days give receivables of
            // 5000 and revenue of 1000.
            AccountsReceivable = CustomerBillings * mAverageTimeForCustomerPayment;
            // Revenue is receivables collected over the average payment time. The same division
            // runs every step, so this time must not be zero.
            Revenues = AccountsReceivable / mAverageTimeForCustomerPayment;
            // Receivables are billings times ADCP and revenue is receivables over ADCP. So with
            // any non-zero billings, this days-sales figure equals ADCP, 5 by default.
            DaysSalesOutstanding = Revenues == 0 ? 0 : AccountsReceivable / Revenues;
            // The planned change is sampled at time 0, and its sign decides below whether the
            // planned value or the automatic rule sets each rate.
            mPlannedProductionCapacityChanges = mPlannedProductionCapacityChangesTS.Value(0);
            // With an empty production backlog the ratio is set to 2. The add-capacity formula
            // then gives nothing, and the remove formula sees capacity as twice what is needed.
            CapacityRatio = ProductionOrdersBacklog == 0 ? 2 : ProductionCapacity / ProductionOrdersBacklog;
            // A positive planned change overrides the automatic rule. Otherwise the capacity gap
            // is closed over the add delay. For example, capacity 100 against a backlog of 125
            // gives a ratio of 0.8, a gap of 20, and with a delay of 4 an add rate of 5 per time
            // unit.
            if (mPlannedProductionCapacityChanges > 0)
                mAddCapacity = mPlannedProductionCapacityChanges;
            else if (TimetoAddCapacity == 0)
                mAddCapacity = 0;
            else
                mAddCapacity = Math.Max(0, (1 - CapacityRatio) * ProductionCapacity) / TimetoAddCapacity;
            // The added rate is expressed as a fraction of current capacity, then charged against
            // the cost of doubling capacity. For example, 5 / 100 = 0.05 times the doubling cost.
            mFractionCapacityAdded = ProductionCapacity == 0 ? 0 : mAddCapacity / ProductionCapacity;
            mAvgCostToDoubleProductionCapacity = mAvgCostToDoubleProductionCapacityTS.Value(0);
            CostofAddingCapacity = mFractionCapacityAdded * mAvgCostToDoubleProductionCapacity;
            // A negative planned change is taken as a removal rate. Otherwise excess capacity is
            // shed over the remove delay, capped at the whole current capacity.
            if (mPlannedProductionCapacityChanges < 0)
                mRemoveCapacity = -mPlannedProductionCapacityChanges;
            else if (mTimeToRemoveCapacity == 0)
                mRemoveCapacity = 0;
            else
                mRemoveCapacity = Math.Min(ProductionCapacity, Math.Max(0, (CapacityRatio - 1) * ProductionCapacity) / mTimeToRemoveCapacity);
            // Removal cost scales with the fraction removed. For example, removing 10 of 200 costs
            // 0.05 of the cost to remove everything.
            mFractionCapacityRemoved = ProductionCapacity == 0 ? 0 : mRemoveCapacity / ProductionCapacity;
            mAvgCostToRemoveAllProductionCapacity = mAvgCostToRemoveAllProductionCapacityTS.Value(0);
            CostofRemovingCapacity = mFractionCapacityRemoved * mAvgCostToRemoveAllProductionCapacity;
            // When the automatic rules set both rates, at most one of the two costs is non-zero.
            // Adding uses 1 − ratio and removing uses ratio − 1, each floored at 0, and at a ratio
            // of exactly 1 both are 0.
            CostofChangesinProductionCapacity = CostofAddingCapacity + CostofRemovingCapacity;
            mAdditionalHoldingCostsForRawMaterial = mAdditionalHoldingCostsForRawMaterialTS.Value(0);
            mAvgHoldingCostPerUnitForRawMaterial = mAvgHoldingCostPerUnitForRawMaterialTS.Value(0);
            // Holding cost is a fixed extra amount plus a per-unit cost times units on hand. For
            // example, 50 + 200 × 0.5 = 150.
            RawMaterialInventoryHoldingCosts = mAdditionalHoldingCostsForRawMaterial + RawMaterialInventory * mAvgHoldingCostPerUnitForRawMaterial;
            // CosttoMake reads the labor, facility and capital costs that are assigned further
            // down in this method. It therefore uses the previous pass's values, which are 0 on
            // the init pass. Reordering these lines shifts costs by one step.
            CosttoMake = ProductionLaborCosts + ProductionFacilityCosts + ProductionCapitalCosts + CostofChangesinProductionCapacity + RawMaterialInventoryHoldingCosts + DirectMaterialCost;
            // From here on the cost inputs are sampled at time 0 and their totals computed. These
            // totals are what the next DoStep reads into the delivery, sourcing and supply chain
            // costs.
            mDeliveryLaborDirectCosts = mDeliveryLaborDirectCostsTS.Value(0);
            mDeliveryLaborBurdenRate = mDeliveryLaborBurdenRateTS.Value(0);
            // Burdened labor is direct cost times (1 + rate). For example, 1000 at 0.3 gives 1300.
            DeliveryLaborCosts = mDeliveryLaborDirectCosts * (1 + mDeliveryLaborBurdenRate);
            mDeliveryFacilityDirectCosts = mDeliveryFacilityDirectCostsTS.Value(0);
            mDeliveryFacilityOverheadCosts = mDeliveryFacilityOverheadCostsTS.Value(0);
            DeliveryFacilityCosts = mDeliveryFacilityDirectCosts + mDeliveryFacilityOverheadCosts;
            mDeliveryCapitalDirectCosts = mDeliveryCapitalDirectCostsTS.Value(0);
            mDeliveryCapitalOverheadCosts = mDeliveryCapitalOverheadCostsTS.Value(0);
            DeliveryCapitalCosts = mDeliveryCapitalDirectCosts + mDeliveryCapitalOverheadCosts;
            // Direct material cost is fixed at zero here. Supplier billings, payables and payments
            // all follow from it and are zero as well.
            var directMaterialCost = 0.0;
            // DirectMaterialCost is assigned after CosttoMake has already summed it, so CosttoMake
            // used the previous value. With both at 0, the sum is unaffected.
            DirectMaterialCost = directMaterialCost;
            // Supplier billings equal direct material cost, so they are 0 as well.
            BillingsfromSuppliers = DirectMaterialCost;
            // Payables are seeded the same way as receivables, so that payments equal billings at
            // the start. Because direct material cost is 0, both are 0 here.
            AccountsPayable = BillingsfromSuppliers * mAverageTimeToPaySuppliers;
            PaymentstoSuppliers = AccountsPayable / mAverageTimeToPaySuppliers;
            // With no payments, days payable defaults to 1 instead of dividing by zero.
            DaysPayableOutstanding = PaymentstoSuppliers == 0 ? 1 : AccountsPayable / PaymentstoSuppliers;
            // The cash-to-cash cycle is inventory days plus sales days minus payable days. For
            // example, 2 + 5 - 1 = 6.
            mCashToCashCycleTime = TotalInventoryDaysofSupply + DaysSalesOutstanding - DaysPayableOutstanding;
            mProductionLaborDirectCosts = mProductionLaborDirectCostsTS.Value(0);
            // Unlike the burdened per-unit labor figure earlier, this direct per-unit cost divides
            // the direct cost sampled on the line above, so it reflects the current pass.
            AvgProductionLaborDirectCostperUnit = ProductionAndTest == 0 ? 0 : mProductionLaborDirectCosts / ProductionAndTest;
            mSourcingLaborDirectCosts = mSourcingLaborDirectCostsTS.Value(0);
            mSourcingLaborBurdenRate = mSourcingLaborBurdenRateTS.Value(0);
            // Sourcing labor is burdened the same way as delivery labor. For example, 400 at a
            // rate of 0.5 gives 600.
            SourcingLaborCosts = mSourcingLaborDirectCosts * (1 + mSourcingLaborBurdenRate);
            mSourcingFacilityDirectCosts = mSourcingFacilityDirectCostsTS.Value(0);
            mSourcingFacilityOverheadCosts = mSourcingFacilityOverheadCostsTS.Value(0);
            SourcingFacilityCosts = mSourcingFacilityDirectCosts + mSourcingFacilityOverheadCosts;
            mSourcingCapitalDirectCosts = mSourcingCapitalDirectCostsTS.Value(0);
            mSourcingCapitalOverheadCosts = mSourcingCapitalOverheadCostsTS.Value(0);
            SourcingCapitalCosts = mSourcingCapitalDirectCosts + mSourcingCapitalOverheadCosts;
            // TotalSCMCost was already summed in SDInit, so this sourcing cost first enters the
            // supply chain cost in the next DoStep.
            CosttoSource = SourcingLaborCosts + SourcingFacilityCosts + SourcingCapitalCosts;
            mProductionLaborBurdenRate = mProductionLaborBurdenRateTS.Value(0);
            // Burdened production labor is set near the end, after CosttoMake and the per-unit
            // labor figure have read the old value, so both see this one a pass later.
            ProductionLaborCosts = mProductionLaborDirectCosts * (1 + mProductionLaborBurdenRate);
            mProductionFacilityDirectCosts = mProductionFacilityDirectCostsTS.Value(0);
            mProductionFacilityOverheadCosts = mProductionFacilityOverheadCostsTS.Value(0);
            ProductionFacilityCosts = mProductionFacilityDirectCosts + mProductionFacilityOverheadCosts;
            mProductionCapitalDirectCosts = mProductionCapitalDirectCostsTS.Value(0);
            mProductionCapitalOverheadCosts = mProductionCapitalOverheadCostsTS.Value(0);
            // ProductionCapitalCosts, like the other production costs set above, is read by
            // CosttoMake on the next pass rather than this one.
            ProductionCapitalCosts = mProductionCapitalDirectCosts + mProductionCapitalOverheadCosts;
        }

        /// <summary>
        /// DoStep runs once per time step ahead of DoStep2. It integrates every stock from the
        /// flows of the previous step, collects this step's customer orders, computes output and
        /// shipments, and leaves the cost and finance flows to DoStep2.
        /// </summary>
        private void DoStep(double currentTime)
        {
            // Results are published only on whole time units. With a time step of 0.25, only the
            // passes at 1.0, 2.0 and so on publish, while the stocks still integrate every step.
            Publish = (currentTime % 1) == 0;

            // The stocks are integrated first, using the flows left over from the previous step
            // (Euler). The flows are recomputed below. Moving these lines after the flow
            // calculations would make each stock use its own step's flows and change every result.
            NewOrdersBacklog += (ArrivingNewOrders - NewUnitsShipped) * World.TimeStep.Value;
            // For example, an MRO backlog of 10 with no arrivals and 4 shipped per time unit falls
            // to 8 over a step of 0.5.
            MROOrdersBacklog += (ArrivingMROOrders - MROUnitsShipped) * World.TimeStep.Value;
            // A replacement backlog of 5 that receives 5 and ships 5 per time unit stays at 5.
            ReplacementReturnOrdersBacklog += (ArrivingReplacementOrders - ReplacementUnitsShipped) * World.TimeStep.Value;
            // Raw material grows by what was received and falls by what went into production. For
            // example, receiving 120 and producing 100 over a step of 1 leaves the inventory 20
            // higher.
            RawMaterialInventory += (ReceiveWorkPackages - ProductionAndTest) * World.TimeStep.Value;
            // In Automatic mode capacity drifts by the net add and remove rates. Otherwise it is
            // replaced each step by the user's capacity table at the current time.
            if (mCalcMethod == CalculationMethod.Calculated)
                ProductionCapacity += (mAddCapacity - mRemoveCapacity) * World.TimeStep.Value;
            else
                ProductionCapacity = mUserProductionCapacityTS.Value(currentTime);
            // The production backlog uses ArrivingProductionOrders, which is set at the end of the
            // previous DoStep. That is why the assignment at the bottom of this method must stay
            // last.
            ProductionOrdersBacklog += (ArrivingProductionOrders - ProductionUnitsMoved) * World.TimeStep.Value;
            // Receivables rise by billings and fall by revenue. For example, 5000 receivable with
            // billings of 950 and revenue of 1000 over a step of 1 falls to 4950.
            AccountsReceivable += (CustomerBillings - Revenues) * World.TimeStep.Value;
            // Payables rise by supplier billings and fall by payments, and DoStep2 computes both.
            AccountsPayable += (BillingsfromSuppliers - PaymentstoSuppliers) * World.TimeStep.Value;
            // Cash accumulates revenue minus expenses from the previous pass of DoStep2.
            CashBalance += (Revenues - Expenses) * World.TimeStep.Value;
            // This is first-order smoothing. AverageProfit moves toward Profit by (Profit -
            // AverageProfit) / PMAT per time unit. For example, with profit 100, average 60 and
            // PMAT 2, it rises by 20 per unit time.
            AverageProfit += (mAvgProfitIn - mAvgProfitOut) * World.TimeStep.Value;

            // The order totals restart at zero every step and are not carried over from the
            // previous step.
            var totalOrders = 0.0;
            var totalMROOrders = 0.0;
            for (int c = 0, count = mCustomers.Count; c < count; c++)
            {
                // Each customer is asked for its order at the current time. The amount is added to
                // that customer's backlog in the shipping process before the shipments are split
                // further down.
                var order = mCustomers[c].MyOrdersToSupplier(this, currentTime);
                totalOrders += order;
                mShippingProcess.AddToBacklog(mCustomers[c], order);

                // As in SDInit, the MRO order is zeroed before it is added, so every per-customer
                // MRO backlog receives 0.
                order = 0;
                totalMROOrders += order;
                mShippingProcess.AddToMROBacklog(mCustomers[c], order);
            }

            // The order figures are overwritten with this step's values after the stocks above
            // have already integrated last step's arrivals.
            NewUnitsOrdered = totalOrders;
            MROReturnedUnits = totalMROOrders;
            ArrivingNewOrders = NewUnitsOrdered;
            // Yield is sampled at the current time, so a yield table that changes over time
            // changes the rejected units from this step on.
            AverageYield = mAverageYieldTS.Value(currentTime);
            mUnitsRejected = NewUnitsOrdered * (1 - AverageYield);
            ArrivingReplacementOrders = mUnitsRejected;
            ArrivingMROOrders = MROReturnedUnits;
            // This uses the same floor at 0 as SDInit, for the case where a yield above 1 makes
            // replacement orders negative.
            ProductionUnitsOrdered = Math.Max(0, ArrivingNewOrders + ArrivingReplacementOrders + ArrivingMROOrders);
            RawMaterialUnitsOrdered = ProductionUnitsOrdered;
            // The total backlog is summed from the backlogs integrated at the top of this step, so
            // it does not yet include this step's arrivals.
            TotalOrdersBacklog = NewOrdersBacklog + MROOrdersBacklog + ReplacementReturnOrdersBacklog;
            // Production is the smallest of raw material on hand, capacity, the production backlog
            // and the total order backlog, and never below zero. For example, with inventory 80,
            // capacity 100 and backlogs 120 and 150, production is 80.
            ProductionAndTest = Math.Max(0, Math.Min(RawMaterialInventory, Math.Min(ProductionCapacity,
                Math.Min(ProductionOrdersBacklog, NewOrdersBacklog + MROOrdersBacklog + ReplacementReturnOrdersBacklog))));
            // When nothing is produced, days of supply is reported as 1 instead of dividing by
            // zero.
            RawMaterialInventoryDaysofSupply = ProductionAndTest == 0 ? 1 : RawMaterialInventory / ProductionAndTest;
            // As in SDInit, total days of supply is raw material days of supply.
            TotalInventoryDaysofSupply = RawMaterialInventoryDaysofSupply;
            // Every unit produced counts as moved out of production in the same step.
            ProductionUnitsMoved = ProductionAndTest;
            // Replacement and MRO work take their share of moved units first, up to their
            // backlogs. New orders get what remains. For example, 100 moved with a replacement
            // backlog of 10 and an MRO backlog of 0 gives 90 new units.
            ReplacementUnitsMoved = Math.Min(ReplacementReturnOrdersBacklog, ProductionUnitsMoved);
            // MRO work takes up to its own backlog from the moved units, independently of what
            // replacement work took.
            MROUnitsMoved = Math.Min(MROOrdersBacklog, ProductionUnitsMoved);
            // New units get whatever remains of the moved units after the replacement and MRO
            // shares are taken out.
            NewUnitsMoved = ProductionUnitsMoved - ReplacementUnitsMoved - MROUnitsMoved;
            NewUnitsShipped = NewUnitsMoved;
            // As in SDInit, this Min returns ReplacementUnitsMoved unchanged, since that value is
            // already capped by the same backlog.
            ReplacementUnitsShipped = Math.Min(ReplacementReturnOrdersBacklog, ReplacementUnitsMoved);
            // MRO shipments are limited to the MRO backlog divided by the time step. Over one step
            // they then cannot drain more than the backlog holds.
            MROUnitsShipped = Math.Min(MROOrdersBacklog / World.TimeStep.Value, MROUnitsMoved);
            // For example, 90 new plus 10 replacement plus 0 MRO ships 100 units.
            TotalUnitsShipped = NewUnitsShipped + ReplacementUnitsShipped + MROUnitsShipped;
            // For example, 80 produced against a capacity of 100 gives a utilization of 0.8, and
            // zero capacity reports 0.
            ProductionUtilization = ProductionCapacity == 0 ? 0 : ProductionAndTest / ProductionCapacity;
            // The per-customer split is driven by the field values just assigned. Note that the
            // replacement figure passed is the units moved, not the units shipped.
            mShippingProcess.CalculateShipments(currentTime, mNewUnitsShipped, mReplacementUnitsMoved, mMROUnitsShipped, World.TimeStep.Value);
            // The shipping rate is sampled at the current time and applied to every unit shipped
            // in this step.
            mAverageShippingCostPerUnit = mAverageShippingCostPerUnitTS.Value(currentTime);
            ShippingCosts = TotalUnitsShipped * mAverageShippingCostPerUnit;
            // Delivery labor, facility and capital costs are the values DoStep2 computed on the
            // previous step. Only the shipping cost comes from this step.
            CosttoDeliverandReturn = DeliveryLaborCosts + DeliveryFacilityCosts + DeliveryCapitalCosts + ShippingCosts;
            // Sourcing and making costs also come from the previous DoStep2, so TotalSCMCost
            // combines last step's cost breakdown with this step's shipping cost.
            TotalSCMCost = CosttoSource + CosttoMake + CosttoDeliverandReturn;
            TotalInventory = RawMaterialInventory;
            // The unit price here is the one DoStep2 sampled on the previous step.
            InventoryValue = TotalInventory * mAverageUnitPrice;
            // This goes through the property, as the init pass does, so ReturnonWorkingCapital is
            // published from this step. It is 0 when working capital is zero.
            ReturnonWorkingCapital = WorkingCapital == 0 ? 0 : (Revenues - TotalSCMCost) / WorkingCapital;
            mSupplyChainFixedAssetCosts = mSupplyChainFixedAssetCostsTS.Value(currentTime);
            // For example, revenue of 1000, supply chain cost of 800 and fixed assets of 4000 give
            // a return of 0.05.
            ReturnonSupplyChainFixedAssets = mSupplyChainFixedAssetCosts == 0 ? 0 : (Revenues - TotalSCMCost) / mSupplyChainFixedAssetCosts;
            // This must stay the last statement. The production backlog update at the top of the
            // next DoStep consumes it.
            ArrivingProductionOrders = ProductionUnitsOrdered;
        }

        /// <summary>
        /// DoStep2 runs after DoStep in each step and derives everything that depends on DoStep's
        /// volumes: order mix, cycle times, profit, billings, capacity change rates, and the cost
        /// breakdown that the next DoStep reads.
        /// </summary>
        private void DoStep2(double currentTime)
        {
            // Receipts again equal orders, so the raw material that the next DoStep adds equals
            // this step's production units ordered.
            RawMaterialUnitsMoved = RawMaterialUnitsOrdered;
            ReceiveWorkPackages = RawMaterialUnitsMoved;
            // ProductionLaborCosts is recomputed near the end of this method, so this per-unit
            // figure divides last step's burdened labor cost by this step's output.
            AvgProductionLaborCostperUnit = ProductionAndTest == 0 ? 0 : ProductionLaborCosts / ProductionAndTest;
            // Total ordered counts new, MRO and rejected units. The three fractions below share
            // this total and sum to 1 when it is non-zero.
            TotalUnitsOrdered = NewUnitsOrdered + MROReturnedUnits + mUnitsRejected;
            // For example, 90 new, 0 MRO and 10 rejected give a total of 100 and MRO, replacement
            // and new fractions of 0, 0.1 and 0.9.
            FractionMROUnitsOrdered = TotalUnitsOrdered == 0 ? 0 : MROReturnedUnits / TotalUnitsOrdered;
            FractionReplacementUnitsOrdered = TotalUnitsOrdered == 0 ? 0 : mUnitsRejected / TotalUnitsOrdered;
            FractionNewUnitsOrdered = TotalUnitsOrdered == 0 ? 0 : NewUnitsOrdered / TotalUnitsOrdered;
            // Cost of goods sold takes CosttoMake before this method recomputes it, so it lags by
            // one step.
            CostofGoodsSold = CosttoMake;
            // For example, a production backlog of 120 moving 80 per step gives a cycle time of
            // 1.5.
            AvgProductionCycleTime = ProductionUnitsMoved == 0 ? 0 : ProductionOrdersBacklog / ProductionUnitsMoved;
            // Units moved equals units ordered from the first line of this method, so this is 1
            // when raw material moves and 0 otherwise.
            AvgSourcingCycleTime = RawMaterialUnitsMoved == 0 ? 0 : RawMaterialUnitsOrdered / RawMaterialUnitsMoved;
            // For example, 90 new units shipped against a new-order backlog of 180 gives a
            // delivery cycle time of 2.
            AvgDeliveryCycleTime = NewUnitsShipped == 0 ? 0 : NewOrdersBacklog / NewUnitsShipped;
            // The three cycle times add up, so the example values 1 + 1.5 + 2 give 4.5.
            OrderFulfillmentCycleTime = AvgSourcingCycleTime + AvgProductionCycleTime + AvgDeliveryCycleTime;
            // Fulfilment follows yield only. A yield of 0.9 reports 90 whatever the backlog or
            // shipments.
            OrderFulfillmentFraction = 100 * AverageYield;
            // Expenses take this step's supply chain cost from DoStep.
            Expenses = TotalSCMCost;
            // Revenues still holds last step's value here and is recomputed from receivables
            // further down.
            Profit = Revenues - Expenses;
            // For example, a profit of 200 on expenses of 800 gives 25.
            PercentProfit = Expenses == 0 ? 0 : 100 * Profit / Expenses;
            // These two rates drive the AverageProfit update at the top of the next DoStep.
            mAvgProfitIn = Profit / mProfitMovingAvgTime;
            mAvgProfitOut = AverageProfit / mProfitMovingAvgTime;
            // As in SDInit2, the four per-unit labor figures divide costs that are only resampled
            // later in this method, so they pair last step's costs with this step's volumes.
            AvgDeliveryLaborDirectCostperUnit = TotalUnitsShipped == 0 ? 0 : mDeliveryLaborDirectCosts / TotalUnitsShipped;
            AvgDeliveryLaborCostperUnit = TotalUnitsShipped == 0 ? 0 : DeliveryLaborCosts / TotalUnitsShipped;
            AvgSourcingLaborDirectCostperUnit = RawMaterialUnitsMoved == 0 ? 0 : mSourcingLaborDirectCosts / RawMaterialUnitsMoved;
            AvgSourcingLaborCostperUnit = RawMaterialUnitsMoved == 0 ? 0 : SourcingLaborCosts / RawMaterialUnitsMoved;
            // Billed units are new units shipped times yield, so replacement and MRO shipments
            // bring no billing.
            mUnitsAccepted = NewUnitsShipped * AverageYield;
            // The price sampled here is also what the next DoStep uses for InventoryValue.
            mAverageUnitPrice = mAverageUnitPriceTS.Value(currentTime);
            CustomerBillings = mUnitsAccepted * mAverageUnitPrice;
            // Revenue drains receivables at 1/ADCP per time unit. Receivables themselves are only
            // integrated in DoStep.
            Revenues = AccountsReceivable / mAverageTimeForCustomerPayment;
            // Days sales outstanding is receivables over revenue. For example, 5000 receivable
            // with revenue of 1000 gives 5, and zero revenue reports 0.
            DaysSalesOutstanding = Revenues == 0 ? 0 : AccountsReceivable / Revenues;
            mPlannedProductionCapacityChanges = mPlannedProductionCapacityChangesTS.Value(currentTime);
            // For example, capacity 150 against a production backlog of 100 gives a ratio of 1.5,
            // which calls for removing capacity rather than adding it.
            CapacityRatio = ProductionOrdersBacklog == 0 ? 2 : ProductionCapacity / ProductionOrdersBacklog;
            // A positive planned change is used directly as the add rate. The automatic rule reads
            // the same field as TimetoAddCapacity, so an add delay of 0 turns automatic adding
            // off.
            if (mPlannedProductionCapacityChanges > 0)
                mAddCapacity = mPlannedProductionCapacityChanges;
            else if (TimetoAddCapacity == 0)
                mAddCapacity = 0;
            else
                mAddCapacity = Math.Max(0, (1 - CapacityRatio) * ProductionCapacity) / mTimeToAddCapacity;
            mFractionCapacityAdded = ProductionCapacity == 0 ? 0 : mAddCapacity / ProductionCapacity;
            mAvgCostToDoubleProductionCapacity = mAvgCostToDoubleProductionCapacityTS.Value(currentTime);
            CostofAddingCapacity = mFractionCapacityAdded * mAvgCostToDoubleProductionCapacity;
            // Continuing the example, a ratio of 1.5 with capacity 150 and a removal delay of 5
            // removes (0.5 × 150) / 5 = 15 per time unit. The cap at current capacity stops a
            // short delay from asking for more than the whole capacity per time unit.
            if (mPlannedProductionCapacityChanges < 0)
                mRemoveCapacity = -mPlannedProductionCapacityChanges;
            else if (mTimeToRemoveCapacity == 0)
                mRemoveCapacity = 0;
            else
                mRemoveCapacity = Math.Min(ProductionCapacity, Math.Max(0, (CapacityRatio - 1) * ProductionCapacity) / mTimeToRemoveCapacity);
            // In the example, 15 / 150 = 0.1, so the removal costs a tenth of the cost to remove
            // all capacity.
            mFractionCapacityRemoved = ProductionCapacity == 0 ? 0 : mRemoveCapacity / ProductionCapacity;
            mAvgCostToRemoveAllProductionCapacity = mAvgCostToRemoveAllProductionCapacityTS.Value(currentTime);
            CostofRemovingCapacity = mFractionCapacityRemoved * mAvgCostToRemoveAllProductionCapacity;
            CostofChangesinProductionCapacity = CostofAddingCapacity + CostofRemovingCapacity;
            mAdditionalHoldingCostsForRawMaterial = mAdditionalHoldingCostsForRawMaterialTS.Value(currentTime);
            mAvgHoldingCostPerUnitForRawMaterial = mAvgHoldingCostPerUnitForRawMaterialTS.Value(currentTime);
            // For example, with no fixed amount, 300 units on hand at 0.2 each cost 60.
            RawMaterialInventoryHoldingCosts = mAdditionalHoldingCostsForRawMaterial + RawMaterialInventory * mAvgHoldingCostPerUnitForRawMaterial;
            // CosttoMake uses labor, facility and capital costs from the previous step because
            // those are resampled below, while the capacity change and holding costs are from this
            // step.
            CosttoMake = ProductionLaborCosts + ProductionFacilityCosts + ProductionCapitalCosts + CostofChangesinProductionCapacity + RawMaterialInventoryHoldingCosts + DirectMaterialCost;
            mDeliveryLaborDirectCosts = mDeliveryLaborDirectCostsTS.Value(currentTime);
            mDeliveryLaborBurdenRate = mDeliveryLaborBurdenRateTS.Value(currentTime);
            // Delivery labor is burdened like the other labor costs. For example, 800 at a rate of
            // 0.25 gives 1000.
            DeliveryLaborCosts = mDeliveryLaborDirectCosts * (1 + mDeliveryLaborBurdenRate);
            mDeliveryFacilityDirectCosts = mDeliveryFacilityDirectCostsTS.Value(currentTime);
            mDeliveryFacilityOverheadCosts = mDeliveryFacilityOverheadCostsTS.Value(currentTime);
            DeliveryFacilityCosts = mDeliveryFacilityDirectCosts + mDeliveryFacilityOverheadCosts;
            mDeliveryCapitalDirectCosts = mDeliveryCapitalDirectCostsTS.Value(currentTime);
            mDeliveryCapitalOverheadCosts = mDeliveryCapitalOverheadCostsTS.Value(currentTime);
            DeliveryCapitalCosts = mDeliveryCapitalDirectCosts + mDeliveryCapitalOverheadCosts;
            // Direct material cost is set to 0 on every step, as in SDInit2.
            var directMaterialCost = 0.0;
            DirectMaterialCost = directMaterialCost;
            BillingsfromSuppliers = DirectMaterialCost;
            // Payments drain payables at 1/ADPS per time unit. ADPS must be non-zero.
            PaymentstoSuppliers = AccountsPayable / mAverageTimeToPaySuppliers;
            // Supplier billings are 0, so payables get no inflow. Once payables are 0, payments
            // are 0 and this takes the fallback of 1.
            DaysPayableOutstanding = PaymentstoSuppliers == 0 ? 1 : AccountsPayable / PaymentstoSuppliers;
            mCashToCashCycleTime = TotalInventoryDaysofSupply + DaysSalesOutstanding - DaysPayableOutstanding;
            mProductionLaborDirectCosts = mProductionLaborDirectCostsTS.Value(currentTime);
            // This direct per-unit labor cost divides the direct cost sampled on the line above,
            // so it is current for this step.
            AvgProductionLaborDirectCostperUnit = ProductionAndTest == 0 ? 0 : mProductionLaborDirectCosts / ProductionAndTest;
            mSourcingLaborDirectCosts = mSourcingLaborDirectCostsTS.Value(currentTime);
            mSourcingLaborBurdenRate = mSourcingLaborBurdenRateTS.Value(currentTime);
            SourcingLaborCosts = mSourcingLaborDirectCosts * (1 + mSourcingLaborBurdenRate);
            mSourcingFacilityDirectCosts = mSourcingFacilityDirectCostsTS.Value(currentTime);
            mSourcingFacilityOverheadCosts = mSourcingFacilityOverheadCostsTS.Value(currentTime);
            SourcingFacilityCosts = mSourcingFacilityDirectCosts + mSourcingFacilityOverheadCosts;
            mSourcingCapitalDirectCosts = mSourcingCapitalDirectCostsTS.Value(currentTime);
            mSourcingCapitalOverheadCosts = mSourcingCapitalOverheadCostsTS.Value(currentTime);
            SourcingCapitalCosts = mSourcingCapitalDirectCosts + mSourcingCapitalOverheadCosts;
            // CosttoSource is consumed by TotalSCMCost in the next DoStep.
            CosttoSource = SourcingLaborCosts + SourcingFacilityCosts + SourcingCapitalCosts;
            mProductionLaborBurdenRate = mProductionLaborBurdenRateTS.Value(currentTime);
            // Production labor and the facility and capital costs below are set last, after
            // CosttoMake has read them. This causes the one-step lag in CosttoMake.
            ProductionLaborCosts = mProductionLaborDirectCosts * (1 + mProductionLaborBurdenRate);
            mProductionFacilityDirectCosts = mProductionFacilityDirectCostsTS.Value(currentTime);
            mProductionFacilityOverheadCosts = mProductionFacilityOverheadCostsTS.Value(currentTime);
            ProductionFacilityCosts = mProductionFacilityDirectCosts + mProductionFacilityOverheadCosts;
            mProductionCapitalDirectCosts = mProductionCapitalDirectCostsTS.Value(currentTime);
            mProductionCapitalOverheadCosts = mProductionCapitalOverheadCostsTS.Value(currentTime);
            ProductionCapitalCosts = mProductionCapitalDirectCosts + mProductionCapitalOverheadCosts;
        }

        #endregion

        #region //UI Properties

        /// <summary>
        /// The currency text becomes the unit label of every money-valued result published by the
        /// setters below. It defaults to Dollars in InitBrix.
        /// </summary>
        public string Currency
        {
            get { return mCurrency; }
            set { mCurrency = value; }
        }

        /// <summary>
        /// The cost-table properties expose the input tables that the passes sample at each pass
        /// time. A replacement table takes effect from the next pass, since only one sampled value
        /// per table is kept between passes.
        /// </summary>
        public TimeSeriesDataCollection DLDCTS
        {
            get { return mDeliveryLaborDirectCostsTS; }
            set { mDeliveryLaborDirectCostsTS = value; }
        }

        /// <summary>
        /// Burden rates are fractions added on top of direct cost, so burdened cost is direct × (1
        /// + rate).
        /// </summary>
        public TimeSeriesDataCollection DLBRTS
        {
            get { return mDeliveryLaborBurdenRateTS; }
            set { mDeliveryLaborBurdenRateTS = value; }
        }

        /// <summary>
        /// The facility direct and overhead tables are summed into DeliveryFacilityCosts.
        /// </summary>
        public TimeSeriesDataCollection DFDCTS
        {
            get { return mDeliveryFacilityDirectCostsTS; }
            set { mDeliveryFacilityDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection DFOCTS
        {
            get { return mDeliveryFacilityOverheadCostsTS; }
            set { mDeliveryFacilityOverheadCostsTS = value; }
        }

        /// <summary>
        /// The capital direct and overhead tables are summed into DeliveryCapitalCosts.
        /// </summary>
        public TimeSeriesDataCollection DCDCTS
        {
            get { return mDeliveryCapitalDirectCostsTS; }
            set { mDeliveryCapitalDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection DCOCTS
        {
            get { return mDeliveryCapitalOverheadCostsTS; }
            set { mDeliveryCapitalOverheadCostsTS = value; }
        }

        /// <summary>
        /// The production tables mirror the delivery ones and sum into the production labor,
        /// facility and capital costs that feed CosttoMake.
        /// </summary>
        public TimeSeriesDataCollection PLDCTS
        {
            get { return mProductionLaborDirectCostsTS; }
            set { mProductionLaborDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection PLBRTS
        {
            get { return mProductionLaborBurdenRateTS; }
            set { mProductionLaborBurdenRateTS = value; }
        }

        public TimeSeriesDataCollection PFDCTS
        {
            get { return mProductionFacilityDirectCostsTS; }
            set { mProductionFacilityDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection PFOCTS
        {
            get { return mProductionFacilityOverheadCostsTS; }
            set { mProductionFacilityOverheadCostsTS = value; }
        }

        public TimeSeriesDataCollection PCDCTS
        {
            get { return mProductionCapitalDirectCostsTS; }
            set { mProductionCapitalDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection PCOCTS
        {
            get { return mProductionCapitalOverheadCostsTS; }
            set { mProductionCapitalOverheadCostsTS = value; }
        }

        /// <summary>
        /// The cost to double capacity is multiplied by the fraction of capacity added in the step.
        /// </summary>
        public TimeSeriesDataCollection ACDPCTS
        {
            get { return mAvgCostToDoubleProductionCapacityTS; }
            set { mAvgCostToDoubleProductionCapacityTS = value; }
        }

        /// <summary>
        /// The cost to remove all capacity is multiplied by the fraction of capacity removed in the
        /// step.
        /// </summary>
        public TimeSeriesDataCollection ACRAPCTS
        {
            get { return mAvgCostToRemoveAllProductionCapacityTS; }
            set { mAvgCostToRemoveAllProductionCapacityTS = value; }
        }

        /// <summary>
        /// The fixed extra holding cost is added once per pass whatever the inventory level.
        /// </summary>
        public TimeSeriesDataCollection AHCRMTS
        {
            get { return mAdditionalHoldingCostsForRawMaterialTS; }
            set { mAdditionalHoldingCostsForRawMaterialTS = value; }
        }

        /// <summary>
        /// The per-unit holding cost multiplies the raw material inventory.
        /// </summary>
        public TimeSeriesDataCollection AHCURMTS
        {
            get { return mAvgHoldingCostPerUnitForRawMaterialTS; }
            set { mAvgHoldingCostPerUnitForRawMaterialTS = value; }
        }

        /// <summary>
        /// The shipping cost per unit multiplies the total units shipped in SDInit and DoStep.
        /// </summary>
        public TimeSeriesDataCollection ASCUTS
        {
            get { return mAverageShippingCostPerUnitTS; }
            set { mAverageShippingCostPerUnitTS = value; }
        }

        /// <summary>
        /// Fixed asset costs divide revenue minus supply chain cost to give the return on fixed
        /// assets, and a zero value reports 0.
        /// </summary>
        public TimeSeriesDataCollection SCFACTS
        {
            get { return mSupplyChainFixedAssetCostsTS; }
            set { mSupplyChainFixedAssetCostsTS = value; }
        }

        /// <summary>
        /// The sourcing tables sum into CosttoSource.
        /// </summary>
        public TimeSeriesDataCollection SLDCTS
        {
            get { return mSourcingLaborDirectCostsTS; }
            set { mSourcingLaborDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection SLBRTS
        {
            get { return mSourcingLaborBurdenRateTS; }
            set { mSourcingLaborBurdenRateTS = value; }
        }

        public TimeSeriesDataCollection SFDCTS
        {
            get { return mSourcingFacilityDirectCostsTS; }
            set { mSourcingFacilityDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection SFOCTS
        {
            get { return mSourcingFacilityOverheadCostsTS; }
            set { mSourcingFacilityOverheadCostsTS = value; }
        }

        public TimeSeriesDataCollection SCDCTS
        {
            get { return mSourcingCapitalDirectCostsTS; }
            set { mSourcingCapitalDirectCostsTS = value; }
        }

        public TimeSeriesDataCollection SCOCTS
        {
            get { return mSourcingCapitalOverheadCostsTS; }
            set { mSourcingCapitalOverheadCostsTS = value; }
        }

        /// <summary>
        /// Besides dividing receivables into revenue, ADCP sets the receivables seed in SDInit2 as
        /// billings × ADCP.
        /// </summary>
        public double ADCP
        {
            get { return mAverageTimeForCustomerPayment; }
            set { mAverageTimeForCustomerPayment = value; }
        }

        /// <summary>
        /// ADPS plays the same two roles for payables: it multiplies supplier billings into the
        /// SDInit2 seed and divides payables into payments.
        /// </summary>
        public double ADPS
        {
            get { return mAverageTimeToPaySuppliers; }
            set { mAverageTimeToPaySuppliers = value; }
        }

        /// <summary>
        /// A smaller PMAT makes AverageProfit track Profit faster. With PMAT 1 and a step of 1, the
        /// average jumps to the latest profit in a single step.
        /// </summary>
        public double PMAT
        {
            get { return mProfitMovingAvgTime; }
            set { mProfitMovingAvgTime = value; }
        }

        /// <summary>
        /// The initial balance is copied into the cash balance by Reset and again by SDInit2.
        /// </summary>
        public double ICB
        {
            get { return mInitCashBalance; }
            set { mInitCashBalance = value; }
        }

        /// <summary>
        /// Besides billings and inventory value, this table answers ISAUnitCost.
        /// </summary>
        public TimeSeriesDataCollection AUPTS
        {
            get { return mAverageUnitPriceTS; }
            set { mAverageUnitPriceTS = value; }
        }

        /// <summary>
        /// DAC and TimetoAddCapacity share mTimeToAddCapacity. Setting it here stores the value
        /// without publishing it.
        /// </summary>
        public double DAC
        {
            get { return mTimeToAddCapacity; }
            set { mTimeToAddCapacity = value; }
        }

        /// <summary>
        /// Assigning text that names no CalculationMethod member throws from Enum.Parse after the
        /// string has already been stored, which leaves mCalcMethod at its previous value. A null
        /// value throws as well.
        /// </summary>
        public string PCCM
        {
            get { return mProductionCapacityMethod; }
            set
            {
                mProductionCapacityMethod = value;
                // The parsed method is kept in sync with the string so the step code never sees a
                // stale mode.
                mCalcMethod = (CalculationMethod)Enum.Parse(typeof(CalculationMethod), mProductionCapacityMethod, true);
            }
        }

        /// <summary>
        /// The user capacity table is consulted only when the method is not Calculated, at time 0
        /// in SDInit and at each DoStep time.
        /// </summary>
        public TimeSeriesDataCollection SPCTS
        {
            get { return mUserProductionCapacityTS; }
            set { mUserProductionCapacityTS = value; }
        }

        /// <summary>
        /// A removal delay of 0 turns automatic removal off, while negative planned changes still
        /// apply.
        /// </summary>
        public double DRC
        {
            get { return mTimeToRemoveCapacity; }
            set { mTimeToRemoveCapacity = value; }
        }

        /// <summary>
        /// The same yield table answers ISAYield and sets this stage's rejected units.
        /// </summary>
        public TimeSeriesDataCollection AYTS
        {
            get { return mAverageYieldTS; }
            set { mAverageYieldTS = value; }
        }

        public IntDataCollection SD
        {
            get { return mSD; }
            set { mSD = value; }
        }

        /// <summary>
        /// Planned values are rates per time unit, not one-off amounts. They replace the add or
        /// remove rate for every step the table holds them, and DoStep integrates them into
        /// capacity only in Calculated mode.
        /// </summary>
        public TimeSeriesDataCollection PPCCTS
        {
            get { return mPlannedProductionCapacityChangesTS; }
            set { mPlannedProductionCapacityChangesTS = value; }
        }


        #endregion

        #region // Model Variables

        /// <summary>
        /// Each object is a unique key into ResultEvents for one published figure.
        /// </summary>
        private static readonly object OutNewUnitsOrdered = new Object();
        private static readonly object OutArrivingNewOrders = new Object();
        private static readonly object OutNewOrdersBacklog = new Object();
        private static readonly object OutFractionNewUnitsOrdered = new Object();
        private static readonly object OutFractionReplacementUnitsOrdered = new Object();
        private static readonly object OutFractionMROUnitsOrdered = new Object();
        private static readonly object OutTotalUnitsOrdered = new Object();
        private static readonly object OutMROReturnedUnits = new Object();
        private static readonly object OutArrivingMROOrders = new Object();
        private static readonly object OutMROOrdersBacklog = new Object();
        private static readonly object OutMROUnitsShipped = new Object();
        private static readonly object OutTotalOrdersBacklog = new Object();
        private static readonly object OutNewUnitsMoved = new Object();
        private static readonly object OutReplacementUnitsMoved = new Object();
        private static readonly object OutMROUnitsMoved = new Object();
        private static readonly object OutReplacementUnitsShipped = new Object();
        private static readonly object OutNewUnitsShipped = new Object();
        private static readonly object OutTotalUnitsShipped = new Object();
        private static readonly object OutProductionUnitsOrdered = new Object();
        private static readonly object OutArrivingReplacementOrders = new Object();
        private static readonly object OutReplacementReturnOrdersBacklog = new Object();
        private static readonly object OutReplacementOrdersFulfilled = new Object();
        private static readonly object OutArrivingProductionOrders = new Object();
        private static readonly object OutProductionOrdersBacklog = new Object();
        private static readonly object OutProductionUnitsMoved = new Object();
        private static readonly object OutProductionUtilization = new Object();
        private static readonly object OutReceiveWorkPackages = new Object();
        private static readonly object OutRawMaterialInventory = new Object();
        /// <summary>
        /// The key and the enum member spell ProductionandTest while the property is
        /// ProductionAndTest. The setter uses these names, so subscribers request id 36.
        /// </summary>
        private static readonly object OutProductionandTest = new Object();
        private static readonly object OutRawMaterialUnitsOrdered = new Object();
        private static readonly object OutAverageYield = new Object();
        private static readonly object OutProductionCapacity = new Object();
        private static readonly object OutTimetoAddCapacity = new Object();
        private static readonly object OutCapacityRatio = new Object();
        private static readonly object OutRawMaterialUnitsMoved = new Object();
        private static readonly object OutDeliveryCapitalCosts = new Object();
        private static readonly object OutDeliveryFacilityCosts = new Object();
        private static readonly object OutCosttoDeliverandReturn = new Object();
        private static readonly object OutDeliveryLaborCosts = new Object();
        private static readonly object OutAvgDeliveryLaborCostperUnit = new Object();
        private static readonly object OutAvgDeliveryLaborDirectCostperUnit = new Object();
        private static readonly object OutShippingCosts = new Object();
        private static readonly object OutAvgDeliveryCycleTime = new Object();
        private static readonly object OutOrderFulfillmentFraction = new Object();
        private static readonly object OutDaysSalesOutstanding = new Object();
        private static readonly object OutDaysPayableOutstanding = new Object();
        private static readonly object OutTotalInventoryDaysofSupply = new Object();
        private static readonly object OutReturnonWorkingCapital = new Object();
        private static readonly object OutTotalInventory = new Object();
        private static readonly object OutInventoryValue = new Object();
        private static readonly object OutProductionCapitalCosts = new Object();
        private static readonly object OutProductionFacilityCosts = new Object();
        private static readonly object OutCosttoMake = new Object();
        private static readonly object OutProductionLaborCosts = new Object();
        private static readonly object OutAvgProductionLaborCostperUnit = new Object();
        private static readonly object OutAvgProductionLaborDirectCostperUnit = new Object();
        private static readonly object OutAvgProductionCycleTime = new Object();
        private static readonly object OutRawMaterialInventoryDaysofSupply = new Object();
        private static readonly object OutRawMaterialInventoryHoldingCosts = new Object();
        private static readonly object OutOrderFulfillmentCycleTime = new Object();
        private static readonly object OutTotalSCMCost = new Object();
        private static readonly object OutCustomerBillings = new Object();
        private static readonly object OutAccountsReceivable = new Object();
        private static readonly object OutRevenues = new Object();
        private static readonly object OutCashBalance = new Object();
        private static readonly object OutExpenses = new Object();
        private static readonly object OutProfit = new Object();
        private static readonly object OutPercentProfit = new Object();
        private static readonly object OutAverageProfit = new Object();
        private static readonly object OutSourcingCapitalCosts = new Object();
        private static readonly object OutSourcingFacilityCosts = new Object();
        private static readonly object OutCosttoSource = new Object();
        private static readonly object OutSourcingLaborCosts = new Object();
        private static readonly object OutAvgSourcingLaborCostperUnit = new Object();
        private static readonly object OutAvgSourcingLaborDirectCostperUnit = new Object();
        private static readonly object OutAvgSourcingCycleTime = new Object();
        private static readonly object OutDirectMaterialCost = new Object();
        private static readonly object OutCostofGoodsSold = new Object();
        private static readonly object OutReturnonSupplyChainFixedAssets = new Object();
        private static readonly object OutBillingsfromSuppliers = new Object();
        private static readonly object OutAccountsPayable = new Object();
        private static readonly object OutPaymentstoSuppliers = new Object();
        private static readonly object OutCostofAddingCapacity = new Object();
        private static readonly object OutCostofRemovingCapacity = new Object();
        private static readonly object OutCostofChangesinProductionCapacity = new Object();
        private static readonly object OutAddCapacity = new Object();
        private static readonly object OutRemoveCapacity = new Object();
        private static readonly object OutNewOrdersBacklogDifference = new Object();
        private static readonly object OutNewOrdersBacklogAdjustment = new Object();
        private static readonly object OutProductionOrdersBacklogDifference = new Object();
        private static readonly object OutProductionOrdersBacklogAdjustment = new Object();
        private static readonly object OutDesiredProductionCapacity = new Object();
        private static readonly object OutProductionCapacityDifference = new Object();

        /// <summary>
        /// These numbers are the property ids that subscribers request. Gaps are expected, and
        /// existing values must not be renumbered.
        /// </summary>
        private enum OutputVars : int
        {
            NewUnitsOrdered = 1,
            ArrivingNewOrders = 2,
            NewOrdersBacklog = 3,
            FractionNewUnitsOrdered = 5,
            FractionReplacementUnitsOrdered = 6,
            FractionMROUnitsOrdered = 7,
            TotalUnitsOrdered = 8,
            MROReturnedUnits = 9,
            ArrivingMROOrders = 10,
            MROOrdersBacklog = 11,
            MROUnitsShipped = 12,
            TotalOrdersBacklog = 13,
            NewUnitsMoved = 14,
            ReplacementUnitsMoved = 15,
            MROUnitsMoved = 16,
            ReplacementUnitsShipped = 19,
            NewUnitsShipped = 20,
            TotalUnitsShipped = 21,
            ProductionUnitsOrdered = 24,
            ArrivingReplacementOrders = 27,
            ReplacementReturnOrdersBacklog = 28,
            ReplacementOrdersFulfilled = 29,
            ArrivingProductionOrders = 30,
            ProductionOrdersBacklog = 31,
            ProductionUnitsMoved = 32,
            ProductionUtilization = 33,
            ReceiveWorkPackages = 34,
            RawMaterialInventory = 35,
            ProductionandTest = 36,
            RawMaterialUnitsOrdered = 37,
            AverageYield = 38,
            ProductionCapacity = 42,
            TimetoAddCapacity = 44,
            CapacityRatio = 46,
            RawMaterialUnitsMoved = 62,
            DeliveryCapitalCosts = 65,
            DeliveryFacilityCosts = 66,
            CosttoDeliverandReturn = 67,
            DeliveryLaborCosts = 68,
            AvgDeliveryLaborCostperUnit = 69,
            AvgDeliveryLaborDirectCostperUnit = 70,
            ShippingCosts = 71,
            AvgDeliveryCycleTime = 72,
            OrderFulfillmentFraction = 73,
            DaysSalesOutstanding = 74,
            DaysPayableOutstanding = 75,
            TotalInventoryDaysofSupply = 76,
            ReturnonWorkingCapital = 78,
            TotalInventory = 79,
            InventoryValue = 80,
            ProductionCapitalCosts = 81,
            ProductionFacilityCosts = 82,
            CosttoMake = 83,
            ProductionLaborCosts = 84,
            AvgProductionLaborCostperUnit = 85,
            AvgProductionLaborDirectCostperUnit = 86,
            AvgProductionCycleTime = 87,
            RawMaterialInventoryDaysofSupply = 88,
            RawMaterialInventoryHoldingCosts = 89,
            OrderFulfillmentCycleTime = 90,
            TotalSCMCost = 91,
            CustomerBillings = 92,
            AccountsReceivable = 93,
            Revenues = 94,
            CashBalance = 95,
            Expenses = 96,
            Profit = 97,
            PercentProfit = 98,
            AverageProfit = 99,
            SourcingCapitalCosts = 100,
            SourcingFacilityCosts = 101,
            CosttoSource = 102,
            SourcingLaborCosts = 103,
            AvgSourcingLaborCostperUnit = 104,
            AvgSourcingLaborDirectCostperUnit = 105,
            AvgSourcingCycleTime = 106,
            DirectMaterialCost = 107,
            CostofGoodsSold = 108,
            ReturnonSupplyChainFixedAssets = 109,
            BillingsfromSuppliers = 110,
            AccountsPayable = 111,
            PaymentstoSuppliers = 112,
            CostofAddingCapacity = 113,
            CostofRemovingCapacity = 114,
            CostofChangesinProductionCapacity = 115,
            AddCapacity = 120,
            RemoveCapacity = 121,
            NewOrdersBacklogDifference = 122,
            NewOrdersBacklogAdjustment = 123,
            ProductionOrdersBacklogDifference = 124,
            ProductionOrdersBacklogAdjustment = 125,
            DesiredProductionCapacity = 126,
            ProductionCapacityDifference = 127,
        }

        #region Publications

        /// <summary>
        /// Each Publish event stores its handlers in the shared ResultEvents list under its Out
        /// key, so adding or removing a handler touches only that key. AttachSubscriber is the only
        /// place in this class that adds handlers.
        /// </summary>
        event PublicationHandlerDelegate PublishNewUnitsOrdered { add { ResultEvents.AddHandler(OutNewUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutNewUnitsOrdered, value); } }

        /// <summary>
        /// Every result setter follows the same order: CanPublish, then PublishResult with the new
        /// value, then the store. Anything reading the getter during PublishResult still sees the
        /// old value. NewUnitsOrdered is the sum of all customers' orders for the step.
        /// </summary>
        public double NewUnitsOrdered
        {
            get { return mNewUnitsOrdered; }
            set
            {
                if (CanPublish(mNewUnitsOrdered, value))
                    PublishResult(OutNewUnitsOrdered, (Int32)OutputVars.NewUnitsOrdered, value, "Units");

                mNewUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishArrivingNewOrders { add { ResultEvents.AddHandler(OutArrivingNewOrders, value); } remove { ResultEvents.RemoveHandler(OutArrivingNewOrders, value); } }

        /// <summary>
        /// Arriving new orders equal the orders just collected, and they enter the new-order
        /// backlog at the next DoStep.
        /// </summary>
        public double ArrivingNewOrders
        {
            get { return mArrivingNewOrders; }
            set
            {
                if (CanPublish(mArrivingNewOrders, value))
                    PublishResult(OutArrivingNewOrders, (Int32)OutputVars.ArrivingNewOrders, value, "Units");

                mArrivingNewOrders = value;
            }
        }

        event PublicationHandlerDelegate PublishNewOrdersBacklog { add { ResultEvents.AddHandler(OutNewOrdersBacklog, value); } remove { ResultEvents.RemoveHandler(OutNewOrdersBacklog, value); } }

        /// <summary>
        /// This stock is seeded in SDInit from raw material and integrated in DoStep by arrivals
        /// minus new units shipped.
        /// </summary>
        public double NewOrdersBacklog
        {
            get { return mNewOrdersBacklog; }
            set
            {
                if (CanPublish(mNewOrdersBacklog, value))
                    PublishResult(OutNewOrdersBacklog, (Int32)OutputVars.NewOrdersBacklog, value, "Units");

                mNewOrdersBacklog = value;
            }
        }

        event PublicationHandlerDelegate PublishFractionNewUnitsOrdered { add { ResultEvents.AddHandler(OutFractionNewUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutFractionNewUnitsOrdered, value); } }

        /// <summary>
        /// This is the share of new units in all units ordered, between 0 and 1 for non-negative
        /// orders. For example, 90 of 100 gives 0.9.
        /// </summary>
        public double FractionNewUnitsOrdered
        {
            get { return mFractionNewUnitsOrdered; }
            set
            {
                if (CanPublish(mFractionNewUnitsOrdered, value))
                    PublishResult(OutFractionNewUnitsOrdered, (Int32)OutputVars.FractionNewUnitsOrdered, value, "Percent");

                mFractionNewUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishFractionReplacementUnitsOrdered { add { ResultEvents.AddHandler(OutFractionReplacementUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutFractionReplacementUnitsOrdered, value); } }

        /// <summary>
        /// This is the share of rejected units in all units ordered. For example, 10 rejected of
        /// 100 gives 0.1.
        /// </summary>
        public double FractionReplacementUnitsOrdered
        {
            get { return mFractionReplacementUnitsOrdered; }
            set
            {
                if (CanPublish(mFractionReplacementUnitsOrdered, value))
                    PublishResult(OutFractionReplacementUnitsOrdered, (Int32)OutputVars.FractionReplacementUnitsOrdered, value, "Percent");

                mFractionReplacementUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishFractionMROUnitsOrdered { add { ResultEvents.AddHandler(OutFractionMROUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutFractionMROUnitsOrdered, value); } }

        /// <summary>
        /// This is the share of MRO units in all units ordered, which stays 0 while MRO orders are
        /// 0.
        /// </summary>
        public double FractionMROUnitsOrdered
        {
            get { return mFractionMROUnitsOrdered; }
            set
            {
                if (CanPublish(FractionMROUnitsOrdered, value))
                    PublishResult(OutFractionMROUnitsOrdered, (Int32)OutputVars.FractionMROUnitsOrdered, value, "Percent");

                mFractionMROUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishTotalUnitsOrdered { add { ResultEvents.AddHandler(OutTotalUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutTotalUnitsOrdered, value); } }

        /// <summary>
        /// This is the sum of new, MRO and rejected units, published under the Qty label rather
        /// than Units.
        /// </summary>
        public double TotalUnitsOrdered
        {
            get { return mTotalUnitsOrdered; }
            set
            {
                if (CanPublish(TotalUnitsOrdered, value))
                    PublishResult(OutTotalUnitsOrdered, (Int32)OutputVars.TotalUnitsOrdered, value, "Qty");

                mTotalUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishMROReturnedUnits { add { ResultEvents.AddHandler(OutMROReturnedUnits, value); } remove { ResultEvents.RemoveHandler(OutMROReturnedUnits, value); } }

        /// <summary>
        /// MRO returned units are the summed MRO orders, which each pass sets to 0.
        /// </summary>
        public double MROReturnedUnits
        {
            get { return mMROReturnedUnits; }
            set
            {
                if (CanPublish(MROReturnedUnits, value))
                    PublishResult(OutMROReturnedUnits, (Int32)OutputVars.MROReturnedUnits, value, "Units");

                mMROReturnedUnits = value;
            }
        }

        event PublicationHandlerDelegate PublishArrivingMROOrders { add { ResultEvents.AddHandler(OutArrivingMROOrders, value); } remove { ResultEvents.RemoveHandler(OutArrivingMROOrders, value); } }

        /// <summary>
        /// Arriving MRO orders feed the MRO backlog at the next DoStep.
        /// </summary>
        public double ArrivingMROOrders
        {
            get { return mArrivingMROOrders; }
            set
            {
                if (CanPublish(ArrivingMROOrders, value))
                    PublishResult(OutArrivingMROOrders, (Int32)OutputVars.ArrivingMROOrders, value, "Units");

                mArrivingMROOrders = value;
            }
        }

        event PublicationHandlerDelegate PublishMROOrdersBacklog { add { ResultEvents.AddHandler(OutMROOrdersBacklog, value); } remove { ResultEvents.RemoveHandler(OutMROOrdersBacklog, value); } }

        /// <summary>
        /// This stock is integrated in DoStep by MRO arrivals minus MRO shipments.
        /// </summary>
        public double MROOrdersBacklog
        {
            get { return mMROOrdersBacklog; }
            set
            {
                if (CanPublish(MROOrdersBacklog, value))
                    PublishResult(OutMROOrdersBacklog, (Int32)OutputVars.MROOrdersBacklog, value, "Units");

                mMROOrdersBacklog = value;
            }
        }

        event PublicationHandlerDelegate PublishMROUnitsShipped { add { ResultEvents.AddHandler(OutMROUnitsShipped, value); } remove { ResultEvents.RemoveHandler(OutMROUnitsShipped, value); } }

        /// <summary>
        /// MRO shipments are capped by both the MRO units moved and the MRO backlog per unit of
        /// time.
        /// </summary>
        public double MROUnitsShipped
        {
            get { return mMROUnitsShipped; }
            set
            {
                if (CanPublish(MROUnitsShipped, value))
                    PublishResult(OutMROUnitsShipped, (Int32)OutputVars.MROUnitsShipped, value, "Units");

                mMROUnitsShipped = value;
            }
        }

        event PublicationHandlerDelegate PublishTotalOrdersBacklog { add { ResultEvents.AddHandler(OutTotalOrdersBacklog, value); } remove { ResultEvents.RemoveHandler(OutTotalOrdersBacklog, value); } }

        /// <summary>
        /// This is the sum of the three order backlogs after integration. For example, 180 new, 0
        /// MRO and 12 replacement give 192.
        /// </summary>
        public double TotalOrdersBacklog
        {
            get { return mTotalOrdersBacklog; }
            set
            {
                if (CanPublish(TotalOrdersBacklog, value))
                    PublishResult(OutTotalOrdersBacklog, (Int32)OutputVars.TotalOrdersBacklog, value, "Units");

                mTotalOrdersBacklog = value;
            }
        }

        event PublicationHandlerDelegate PublishNewUnitsMoved { add { ResultEvents.AddHandler(OutNewUnitsMoved, value); } remove { ResultEvents.RemoveHandler(OutNewUnitsMoved, value); } }

        /// <summary>
        /// These are the units moved that remain after replacement and MRO work take their shares.
        /// </summary>
        public double NewUnitsMoved
        {
            get { return mNewUnitsMoved; }
            set
            {
                if (CanPublish(NewUnitsMoved, value))
                    PublishResult(OutNewUnitsMoved, (Int32)OutputVars.NewUnitsMoved, value, "Units");

                mNewUnitsMoved = value;
            }
        }

        event PublicationHandlerDelegate PublishReplacementUnitsMoved { add { ResultEvents.AddHandler(OutReplacementUnitsMoved, value); } remove { ResultEvents.RemoveHandler(OutReplacementUnitsMoved, value); } }

        /// <summary>
        /// This is the replacement share of moved units, capped at the replacement backlog.
        /// </summary>
        public double ReplacementUnitsMoved
        {
            get { return mReplacementUnitsMoved; }
            set
            {
                if (CanPublish(ReplacementUnitsMoved, value))
                    PublishResult(OutReplacementUnitsMoved, (Int32)OutputVars.ReplacementUnitsMoved, value, "Units");

                mReplacementUnitsMoved = value;
            }
        }

        event PublicationHandlerDelegate PublishMROUnitsMoved { add { ResultEvents.AddHandler(OutMROUnitsMoved, value); } remove { ResultEvents.RemoveHandler(OutMROUnitsMoved, value); } }

        /// <summary>
        /// This is the MRO share of moved units, capped at the MRO backlog.
        /// </summary>
        public double MROUnitsMoved
        {
            get { return mMROUnitsMoved; }
            set
            {
                if (CanPublish(MROUnitsMoved, value))
                    PublishResult(OutMROUnitsMoved, (Int32)OutputVars.MROUnitsMoved, value, "Units");

                mMROUnitsMoved = value;
            }
        }

        event PublicationHandlerDelegate PublishReplacementUnitsShipped { add { ResultEvents.AddHandler(OutReplacementUnitsShipped, value); } remove { ResultEvents.RemoveHandler(OutReplacementUnitsShipped, value); } }

        /// <summary>
        /// This equals ReplacementUnitsMoved in both passes, because the Min against the same
        /// backlog never lowers it.
        /// </summary>
        public double ReplacementUnitsShipped
        {
            get { return mReplacementUnitsShipped; }
            set
            {
                if (CanPublish(ReplacementUnitsShipped, value))
                    PublishResult(OutReplacementUnitsShipped, (Int32)OutputVars.ReplacementUnitsShipped, value, "Units");

                mReplacementUnitsShipped = value;
            }
        }

        event PublicationHandlerDelegate PublishNewUnitsShipped { add { ResultEvents.AddHandler(OutNewUnitsShipped, value); } remove { ResultEvents.RemoveHandler(OutNewUnitsShipped, value); } }

        /// <summary>
        /// This equals NewUnitsMoved in both passes, and its backing field is what the shipping
        /// process splits among customers.
        /// </summary>
        public double NewUnitsShipped
        {
            get { return mNewUnitsShipped; }
            set
            {
                if (CanPublish(NewUnitsShipped, value))
                    PublishResult(OutNewUnitsShipped, (Int32)OutputVars.NewUnitsShipped, value, "Units");

                mNewUnitsShipped = value;
            }
        }

        event PublicationHandlerDelegate PublishTotalUnitsShipped { add { ResultEvents.AddHandler(OutTotalUnitsShipped, value); } remove { ResultEvents.RemoveHandler(OutTotalUnitsShipped, value); } }

        /// <summary>
        /// These are the total shipments the per-unit shipping cost is charged against.
        /// </summary>
        public double TotalUnitsShipped
        {
            get { return mTotalUnitsShipped; }
            set
            {
                if (CanPublish(TotalUnitsShipped, value))
                    PublishResult(OutTotalUnitsShipped, (Int32)OutputVars.TotalUnitsShipped, value, "Units");

                mTotalUnitsShipped = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionUnitsOrdered { add { ResultEvents.AddHandler(OutProductionUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutProductionUnitsOrdered, value); } }

        /// <summary>
        /// This is new, replacement and MRO arrivals floored at 0. It becomes
        /// ArrivingProductionOrders at the end of DoStep.
        /// </summary>
        public double ProductionUnitsOrdered
        {
            get { return mProductionUnitsOrdered; }
            set
            {
                if (CanPublish(ProductionUnitsOrdered, value))
                    PublishResult(OutProductionUnitsOrdered, (Int32)OutputVars.ProductionUnitsOrdered, value, "Units");

                mProductionUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishArrivingReplacementOrders { add { ResultEvents.AddHandler(OutArrivingReplacementOrders, value); } remove { ResultEvents.RemoveHandler(OutArrivingReplacementOrders, value); } }

        /// <summary>
        /// Rejected units return as replacement orders and enter the replacement backlog at the
        /// next DoStep.
        /// </summary>
        public double ArrivingReplacementOrders
        {
            get { return mArrivingReplacementOrders; }
            set
            {
                if (CanPublish(ArrivingReplacementOrders, value))
                    PublishResult(OutArrivingReplacementOrders, (Int32)OutputVars.ArrivingReplacementOrders, value, "Units");

                mArrivingReplacementOrders = value;
            }
        }

        event PublicationHandlerDelegate PublishReplacementReturnOrdersBacklog { add { ResultEvents.AddHandler(OutReplacementReturnOrdersBacklog, value); } remove { ResultEvents.RemoveHandler(OutReplacementReturnOrdersBacklog, value); } }

        /// <summary>
        /// This stock is integrated in DoStep by replacement arrivals minus replacement shipments.
        /// </summary>
        public double ReplacementReturnOrdersBacklog
        {
            get { return mReplacementReturnOrdersBacklog; }
            set
            {
                if (CanPublish(ReplacementReturnOrdersBacklog, value))
                    PublishResult(OutReplacementReturnOrdersBacklog, (Int32)OutputVars.ReplacementReturnOrdersBacklog, value, "Units");

                mReplacementReturnOrdersBacklog = value;
            }
        }


        event PublicationHandlerDelegate PublishReplacementOrdersFulfilled { add { ResultEvents.AddHandler(OutReplacementOrdersFulfilled, value); } remove { ResultEvents.RemoveHandler(OutReplacementOrdersFulfilled, value); } }

        public double ReplacementOrdersFulfilled
        {
            get { return mReplacementOrdersFulfilled; }
            set
            {
                if (CanPublish(ReplacementOrdersFulfilled, value))
                    PublishResult(OutReplacementOrdersFulfilled, (Int32)OutputVars.ReplacementOrdersFulfilled, value, "Units");

                mReplacementOrdersFulfilled = value;
            }
        }

        event PublicationHandlerDelegate PublishArrivingProductionOrders { add { ResultEvents.AddHandler(OutArrivingProductionOrders, value); } remove { ResultEvents.RemoveHandler(OutArrivingProductionOrders, value); } }

        /// <summary>
        /// These are the production orders handed to the next DoStep, assigned as the last step of
        /// SDInit and DoStep.
        /// </summary>
        public double ArrivingProductionOrders
        {
            get { return mArrivingProductionOrders; }
            set
            {
                if (CanPublish(ArrivingProductionOrders, value))
                    PublishResult(OutArrivingProductionOrders, (Int32)OutputVars.ArrivingProductionOrders, value, "Units");

                mArrivingProductionOrders = value;
            }
        }
        
        event PublicationHandlerDelegate PublishProductionOrdersBacklog { add { ResultEvents.AddHandler(OutProductionOrdersBacklog, value); } remove { ResultEvents.RemoveHandler(OutProductionOrdersBacklog, value); } }

        /// <summary>
        /// This stock is seeded from raw material and integrated by production arrivals minus units
        /// moved. A zero value makes the second passes set CapacityRatio to 2.
        /// </summary>
        public double ProductionOrdersBacklog
        {
            get { return mProductionOrdersBacklog; }
            set
            {
                if (CanPublish(ProductionOrdersBacklog, value))
                    PublishResult(OutProductionOrdersBacklog, (Int32)OutputVars.ProductionOrdersBacklog, value, "Units");

                mProductionOrdersBacklog = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionUnitsMoved { add { ResultEvents.AddHandler(OutProductionUnitsMoved, value); } remove { ResultEvents.RemoveHandler(OutProductionUnitsMoved, value); } }

        /// <summary>
        /// This equals ProductionAndTest, and it divides the production backlog to give the
        /// production cycle time.
        /// </summary>
        public double ProductionUnitsMoved
        {
            get { return mProductionUnitsMoved; }
            set
            {
                if (CanPublish(ProductionUnitsMoved, value))
                    PublishResult(OutProductionUnitsMoved, (Int32)OutputVars.ProductionUnitsMoved, value, "Units");

                mProductionUnitsMoved = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionUtilization { add { ResultEvents.AddHandler(OutProductionUtilization, value); } remove { ResultEvents.RemoveHandler(OutProductionUtilization, value); } }

        /// <summary>
        /// This is output over capacity, published as a decimal such as 0.8.
        /// </summary>
        public double ProductionUtilization
        {
            get { return mProductionUtilization; }
            set
            {
                if (CanPublish(ProductionUtilization, value))
                    PublishResult(OutProductionUtilization, (Int32)OutputVars.ProductionUtilization, value, "Decimal");

                mProductionUtilization = value;
            }
        }

        event PublicationHandlerDelegate PublishReceiveWorkPackages { add { ResultEvents.AddHandler(OutReceiveWorkPackages, value); } remove { ResultEvents.RemoveHandler(OutReceiveWorkPackages, value); } }

        /// <summary>
        /// This is the raw material received, equal to raw material units ordered, and the inflow
        /// to raw material inventory.
        /// </summary>
        public double ReceiveWorkPackages
        {
            get { return mReceiveWorkPackages; }
            set
            {
                if (CanPublish(ReceiveWorkPackages, value))
                    PublishResult(OutReceiveWorkPackages, (Int32)OutputVars.ReceiveWorkPackages, value, "Qty");

                mReceiveWorkPackages = value;
            }
        }

        event PublicationHandlerDelegate PublishRawMaterialInventory { add { ResultEvents.AddHandler(OutRawMaterialInventory, value); } remove { ResultEvents.RemoveHandler(OutRawMaterialInventory, value); } }

        /// <summary>
        /// This stock is integrated by receipts minus output, and it caps output in the same step.
        /// </summary>
        public double RawMaterialInventory
        {
            get { return mRawMaterialInventory; }
            set
            {
                if (CanPublish(RawMaterialInventory, value))
                    PublishResult(OutRawMaterialInventory, (Int32)OutputVars.RawMaterialInventory, value, "Units");

                mRawMaterialInventory = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionandTest { add { ResultEvents.AddHandler(OutProductionandTest, value); } remove { ResultEvents.RemoveHandler(OutProductionandTest, value); } }

        /// <summary>
        /// This is the step's output, limited by material, capacity and both backlogs. Several
        /// costs and cycle times divide by it behind a zero guard.
        /// </summary>
        public double ProductionAndTest
        {
            get { return mProductionAndTest; }
            set
            {
                if (CanPublish(ProductionAndTest, value))
                    PublishResult(OutProductionandTest, (Int32)OutputVars.ProductionandTest, value, "Units");

                mProductionAndTest = value;
            }
        }

        event PublicationHandlerDelegate PublishRawMaterialUnitsOrdered { add { ResultEvents.AddHandler(OutRawMaterialUnitsOrdered, value); } remove { ResultEvents.RemoveHandler(OutRawMaterialUnitsOrdered, value); } }

        /// <summary>
        /// Raw material ordered equals production units ordered, and ISANewUnitsOrdered reads this
        /// field directly.
        /// </summary>
        public double RawMaterialUnitsOrdered
        {
            get { return mRawMaterialUnitsOrdered; }
            set
            {
                if (CanPublish(RawMaterialUnitsOrdered, value))
                    PublishResult(OutRawMaterialUnitsOrdered, (Int32)OutputVars.RawMaterialUnitsOrdered, value, "Units");

                mRawMaterialUnitsOrdered = value;
            }
        }

        event PublicationHandlerDelegate PublishAverageYield { add { ResultEvents.AddHandler(OutAverageYield, value); } remove { ResultEvents.RemoveHandler(OutAverageYield, value); } }

        /// <summary>
        /// Yield is sampled from the yield table at each DoStep time and at time 0 in SDInit.
        /// </summary>
        public double AverageYield
        {
            get { return mAverageYield; }
            set
            {
                if (CanPublish(AverageYield, value))
                    PublishResult(OutAverageYield, (Int32)OutputVars.AverageYield, value, "Decimal");

                mAverageYield = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionCapacity { add { ResultEvents.AddHandler(OutProductionCapacity, value); } remove { ResultEvents.RemoveHandler(OutProductionCapacity, value); } }

        /// <summary>
        /// In Calculated mode this is a stock integrated from the add and remove rates. Otherwise
        /// DoStep overwrites it from the user table each step.
        /// </summary>
        public double ProductionCapacity
        {
            get { return mProductionCapacity; }
            set
            {
                if (CanPublish(ProductionCapacity, value))
                    PublishResult(OutProductionCapacity, (Int32)OutputVars.ProductionCapacity, value, "Units");

                mProductionCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishTimetoAddCapacity { add { ResultEvents.AddHandler(OutTimetoAddCapacity, value); } remove { ResultEvents.RemoveHandler(OutTimetoAddCapacity, value); } }

        /// <summary>
        /// This publishes in Days and shares its field with DAC. DoStep2 reads it as the add delay.
        /// </summary>
        public double TimetoAddCapacity
        {
            get { return mTimeToAddCapacity; }
            set
            {
                if (CanPublish(mTimeToAddCapacity, value))
                    PublishResult(OutTimetoAddCapacity, (Int32)OutputVars.TimetoAddCapacity, value, "Days");

                mTimeToAddCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishCapacityRatio { add { ResultEvents.AddHandler(OutCapacityRatio, value); } remove { ResultEvents.RemoveHandler(OutCapacityRatio, value); } }

        /// <summary>
        /// This is capacity over production backlog. A value of 1 means capacity matches the
        /// backlog, below 1 drives adding and above 1 drives removal.
        /// </summary>
        public double CapacityRatio
        {
            get { return mCapacityRatio; }
            set
            {
                if (CanPublish(CapacityRatio, value))
                    PublishResult(OutCapacityRatio, (Int32)OutputVars.CapacityRatio, value, "Decimal");

                mCapacityRatio = value;
            }
        }

        event PublicationHandlerDelegate PublishRawMaterialUnitsMoved { add { ResultEvents.AddHandler(OutRawMaterialUnitsMoved, value); } remove { ResultEvents.RemoveHandler(OutRawMaterialUnitsMoved, value); } }

        /// <summary>
        /// This equals raw material units ordered in both second passes.
        /// </summary>
        public double RawMaterialUnitsMoved
        {
            get { return mRawMaterialUnitsMoved; }
            set
            {
                if (CanPublish(RawMaterialUnitsMoved, value))
                    PublishResult(OutRawMaterialUnitsMoved, (Int32)OutputVars.RawMaterialUnitsMoved, value, "Units");

                mRawMaterialUnitsMoved = value;
            }
        }

        event PublicationHandlerDelegate PublishDeliveryCapitalCosts { add { ResultEvents.AddHandler(OutDeliveryCapitalCosts, value); } remove { ResultEvents.RemoveHandler(OutDeliveryCapitalCosts, value); } }

        /// <summary>
        /// This is delivery capital direct plus overhead cost from the last second pass. For
        /// example, 300 plus 100 gives 400.
        /// </summary>
        public double DeliveryCapitalCosts
        {
            get { return mDeliveryCapitalCosts; }
            set
            {
                if (CanPublish(DeliveryCapitalCosts, value))
                    PublishResult(OutDeliveryCapitalCosts, (Int32)OutputVars.DeliveryCapitalCosts, value, mCurrency);

                mDeliveryCapitalCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishDeliveryFacilityCosts { add { ResultEvents.AddHandler(OutDeliveryFacilityCosts, value); } remove { ResultEvents.RemoveHandler(OutDeliveryFacilityCosts, value); } }

        /// <summary>
        /// This is delivery facility direct plus overhead cost from the last second pass.
        /// </summary>
        public double DeliveryFacilityCosts
        {
            get { return mDeliveryFacilityCosts; }
            set
            {
                if (CanPublish(DeliveryFacilityCosts, value))
                    PublishResult(OutDeliveryFacilityCosts, (Int32)OutputVars.DeliveryFacilityCosts, value, mCurrency);

                mDeliveryFacilityCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishCosttoDeliverandReturn { add { ResultEvents.AddHandler(OutCosttoDeliverandReturn, value); } remove { ResultEvents.RemoveHandler(OutCosttoDeliverandReturn, value); } }

        /// <summary>
        /// This is delivery labor, facility and capital costs plus shipping costs. For example,
        /// 1000 + 400 + 400 + 210 gives 2010.
        /// </summary>
        public double CosttoDeliverandReturn
        {
            get { return mCosttoDeliverandReturn; }
            set
            {
                if (CanPublish(CosttoDeliverandReturn, value))
                    PublishResult(OutCosttoDeliverandReturn, (Int32)OutputVars.CosttoDeliverandReturn, value, mCurrency);

                mCosttoDeliverandReturn = value;
            }
        }

        event PublicationHandlerDelegate PublishDeliveryLaborCosts { add { ResultEvents.AddHandler(OutDeliveryLaborCosts, value); } remove { ResultEvents.RemoveHandler(OutDeliveryLaborCosts, value); } }

        /// <summary>
        /// This is burdened delivery labor cost, direct × (1 + rate).
        /// </summary>
        public double DeliveryLaborCosts
        {
            get { return mDeliveryLaborCosts; }
            set
            {
                if (CanPublish(DeliveryLaborCosts, value))
                    PublishResult(OutDeliveryLaborCosts, (Int32)OutputVars.DeliveryLaborCosts, value, mCurrency);

                mDeliveryLaborCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgDeliveryLaborCostperUnit { add { ResultEvents.AddHandler(OutAvgDeliveryLaborCostperUnit, value); } remove { ResultEvents.RemoveHandler(OutAvgDeliveryLaborCostperUnit, value); } }

        /// <summary>
        /// This is burdened delivery labor per unit shipped, and 0 when nothing ships.
        /// </summary>
        public double AvgDeliveryLaborCostperUnit
        {
            get { return mAvgDeliveryLaborCostperUnit; }
            set
            {
                if (CanPublish(AvgDeliveryLaborCostperUnit, value))
                    PublishResult(OutAvgDeliveryLaborCostperUnit, (Int32)OutputVars.AvgDeliveryLaborCostperUnit, value, mCurrency);

                mAvgDeliveryLaborCostperUnit = value;
            }
        }
        
        event PublicationHandlerDelegate PublishAvgDeliveryLaborDirectCostperUnit { add { ResultEvents.AddHandler(OutAvgDeliveryLaborDirectCostperUnit, value); } remove { ResultEvents.RemoveHandler(OutAvgDeliveryLaborDirectCostperUnit, value); } }

        /// <summary>
        /// This is direct delivery labor per unit shipped, before burden.
        /// </summary>
        public double AvgDeliveryLaborDirectCostperUnit
        {
            get { return mAvgDeliveryLaborDirectCostperUnit; }
            set
            {
                if (CanPublish(AvgDeliveryLaborDirectCostperUnit, value))
                    PublishResult(OutAvgDeliveryLaborDirectCostperUnit, (Int32)OutputVars.AvgDeliveryLaborDirectCostperUnit, value, mCurrency);

                mAvgDeliveryLaborDirectCostperUnit = value;
            }
        }

        event PublicationHandlerDelegate PublishShippingCosts { add { ResultEvents.AddHandler(OutShippingCosts, value); } remove { ResultEvents.RemoveHandler(OutShippingCosts, value); } }

        /// <summary>
        /// This is units shipped times the shipping cost per unit.
        /// </summary>
        public double ShippingCosts
        {
            get { return mShippingCosts; }
            set
            {
                if (CanPublish(ShippingCosts, value))
                    PublishResult(OutShippingCosts, (Int32)OutputVars.ShippingCosts, value, mCurrency);

                mShippingCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgDeliveryCycleTime { add { ResultEvents.AddHandler(OutAvgDeliveryCycleTime, value); } remove { ResultEvents.RemoveHandler(OutAvgDeliveryCycleTime, value); } }

        /// <summary>
        /// This is the new-order backlog over new units shipped, and 0 when no new units ship.
        /// </summary>
        public double AvgDeliveryCycleTime
        {
            get { return mAvgDeliveryCycleTime; }
            set
            {
                if (CanPublish(AvgDeliveryCycleTime, value))
                    PublishResult(OutAvgDeliveryCycleTime, (Int32)OutputVars.AvgDeliveryCycleTime, value, "Days");

                mAvgDeliveryCycleTime = value;
            }
        }

        event PublicationHandlerDelegate PublishOrderFulfillmentFraction { add { ResultEvents.AddHandler(OutOrderFulfillmentFraction, value); } remove { ResultEvents.RemoveHandler(OutOrderFulfillmentFraction, value); } }

        /// <summary>
        /// Both second passes set this to 100 times yield.
        /// </summary>
        public double OrderFulfillmentFraction
        {
            get { return mOrderFulfillmentFraction; }
            set
            {
                if (CanPublish(OrderFulfillmentFraction, value))
                    PublishResult(OutOrderFulfillmentFraction, (Int32)OutputVars.OrderFulfillmentFraction, value, "Decimal");

                mOrderFulfillmentFraction = value;
            }
        }

        event PublicationHandlerDelegate PublishDaysSalesOutstanding { add { ResultEvents.AddHandler(OutDaysSalesOutstanding, value); } remove { ResultEvents.RemoveHandler(OutDaysSalesOutstanding, value); } }

        /// <summary>
        /// This is receivables over revenue, and 0 when revenue is 0.
        /// </summary>
        public double DaysSalesOutstanding
        {
            get { return mDaysSalesOutstanding; }
            set
            {
                if (CanPublish(DaysSalesOutstanding, value))
                    PublishResult(OutDaysSalesOutstanding, (Int32)OutputVars.DaysSalesOutstanding, value, "Days");

                mDaysSalesOutstanding = value;
            }
        }

        event PublicationHandlerDelegate PublishDaysPayableOutstanding { add { ResultEvents.AddHandler(OutDaysPayableOutstanding, value); } remove { ResultEvents.RemoveHandler(OutDaysPayableOutstanding, value); } }

        /// <summary>
        /// This is payables over payments, and 1 when payments are 0.
        /// </summary>
        public double DaysPayableOutstanding
        {
            get { return mDaysPayableOutstanding; }
            set
            {
                if (CanPublish(DaysPayableOutstanding, value))
                    PublishResult(OutDaysPayableOutstanding, (Int32)OutputVars.DaysPayableOutstanding, value, "Days");

                mDaysPayableOutstanding = value;
            }
        }

        event PublicationHandlerDelegate PublishTotalInventoryDaysofSupply { add { ResultEvents.AddHandler(OutTotalInventoryDaysofSupply, value); } remove { ResultEvents.RemoveHandler(OutTotalInventoryDaysofSupply, value); } }

        /// <summary>
        /// This equals raw material days of supply, since raw material is the only inventory.
        /// </summary>
        public double TotalInventoryDaysofSupply
        {
            get { return mTotalInventoryDaysofSupply; }
            set
            {
                if (CanPublish(TotalInventoryDaysofSupply, value))
                    PublishResult(OutTotalInventoryDaysofSupply, (Int32)OutputVars.TotalInventoryDaysofSupply, value, "Days");

                mTotalInventoryDaysofSupply = value;
            }
        }

        event PublicationHandlerDelegate PublishReturnonWorkingCapital { add { ResultEvents.AddHandler(OutReturnonWorkingCapital, value); } remove { ResultEvents.RemoveHandler(OutReturnonWorkingCapital, value); } }

        /// <summary>
        /// This is revenue minus supply chain cost over working capital, and 0 when working capital
        /// is 0.
        /// </summary>
        public double ReturnonWorkingCapital
        {
            get { return mReturnonWorkingCapital; }
            set
            {
                if (CanPublish(ReturnonWorkingCapital, value))
                    PublishResult(OutReturnonWorkingCapital, (Int32)OutputVars.ReturnonWorkingCapital, value, "Decimal");

                mReturnonWorkingCapital = value;
            }
        }

        /// <summary>
        /// Inventory value plus receivables minus payables, the divisor of ReturnonWorkingCapital.
        /// </summary>
        private double WorkingCapital
        {
            // For example, an inventory value of 1000 plus receivables of 5000 minus payables of 0
            // gives 6000.
            get { return InventoryValue + AccountsReceivable - AccountsPayable; }
        }

        event PublicationHandlerDelegate PublishTotalInventory { add { ResultEvents.AddHandler(OutTotalInventory, value); } remove { ResultEvents.RemoveHandler(OutTotalInventory, value); } }

        /// <summary>
        /// This equals the raw material inventory.
        /// </summary>
        public double TotalInventory
        {
            get { return mTotalInventory; }
            set
            {
                if (CanPublish(TotalInventory, value))
                    PublishResult(OutTotalInventory, (Int32)OutputVars.TotalInventory, value, "Units");

                mTotalInventory = value;
            }
        }

        event PublicationHandlerDelegate PublishInventoryValue { add { ResultEvents.AddHandler(OutInventoryValue, value); } remove { ResultEvents.RemoveHandler(OutInventoryValue, value); } }

        /// <summary>
        /// This is total inventory times the unit price from the last second pass.
        /// </summary>
        public double InventoryValue
        {
            get { return mInventoryValue; }
            set
            {
                if (CanPublish(InventoryValue, value))
                    PublishResult(OutInventoryValue, (Int32)OutputVars.InventoryValue, value, mCurrency);

                mInventoryValue = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionCapitalCosts { add { ResultEvents.AddHandler(OutProductionCapitalCosts, value); } remove { ResultEvents.RemoveHandler(OutProductionCapitalCosts, value); } }

        /// <summary>
        /// This is production capital direct plus overhead cost.
        /// </summary>
        public double ProductionCapitalCosts
        {
            get { return mProductionCapitalCosts; }
            set
            {
                if (CanPublish(ProductionCapitalCosts, value))
                    PublishResult(OutProductionCapitalCosts, (Int32)OutputVars.ProductionCapitalCosts, value, mCurrency);

                mProductionCapitalCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionFacilityCosts { add { ResultEvents.AddHandler(OutProductionFacilityCosts, value); } remove { ResultEvents.RemoveHandler(OutProductionFacilityCosts, value); } }

        /// <summary>
        /// This is production facility direct plus overhead cost.
        /// </summary>
        public double ProductionFacilityCosts
        {
            get { return mProductionFacilityCosts; }
            set
            {
                if (CanPublish(ProductionFacilityCosts, value))
                    PublishResult(OutProductionFacilityCosts, (Int32)OutputVars.ProductionFacilityCosts, value, mCurrency);

                mProductionFacilityCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishCosttoMake { add { ResultEvents.AddHandler(OutCosttoMake, value); } remove { ResultEvents.RemoveHandler(OutCosttoMake, value); } }

        /// <summary>
        /// This sums production labor, facility and capital costs, capacity change cost, holding
        /// cost and direct material cost.
        /// </summary>
        public double CosttoMake
        {
            get { return mCosttoMake; }
            set
            {
                if (CanPublish(CosttoMake, value))
                    PublishResult(OutCosttoMake, (Int32)OutputVars.CosttoMake, value, mCurrency);

                mCosttoMake = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionLaborCosts { add { ResultEvents.AddHandler(OutProductionLaborCosts, value); } remove { ResultEvents.RemoveHandler(OutProductionLaborCosts, value); } }

        /// <summary>
        /// This is burdened production labor cost, direct × (1 + rate).
        /// </summary>
        public double ProductionLaborCosts
        {
            get { return mProductionLaborCosts; }
            set
            {
                if (CanPublish(ProductionLaborCosts, value))
                    PublishResult(OutProductionLaborCosts, (Int32)OutputVars.ProductionLaborCosts, value, mCurrency);

                mProductionLaborCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgProductionLaborCostperUnit { add { ResultEvents.AddHandler(OutAvgProductionLaborCostperUnit, value); } remove { ResultEvents.RemoveHandler(OutAvgProductionLaborCostperUnit, value); } }

        /// <summary>
        /// This is burdened production labor per unit of output.
        /// </summary>
        public double AvgProductionLaborCostperUnit
        {
            get { return mAvgProductionLaborCostperUnit; }
            set
            {
                if (CanPublish(AvgProductionLaborCostperUnit, value))
                    PublishResult(OutAvgProductionLaborCostperUnit, (Int32)OutputVars.AvgProductionLaborCostperUnit, value, mCurrency);

                mAvgProductionLaborCostperUnit = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgProductionLaborDirectCostperUnit { add { ResultEvents.AddHandler(OutAvgProductionLaborDirectCostperUnit, value); } remove { ResultEvents.RemoveHandler(OutAvgProductionLaborDirectCostperUnit, value); } }

        /// <summary>
        /// This is direct production labor per unit of output.
        /// </summary>
        public double AvgProductionLaborDirectCostperUnit
        {
            get { return mAvgProductionLaborDirectCostperUnit; }
            set
            {
                if (CanPublish(AvgProductionLaborDirectCostperUnit, value))
                    PublishResult(OutAvgProductionLaborDirectCostperUnit, (Int32)OutputVars.AvgProductionLaborDirectCostperUnit, value, mCurrency);

                mAvgProductionLaborDirectCostperUnit = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgProductionCycleTime { add { ResultEvents.AddHandler(OutAvgProductionCycleTime, value); } remove { ResultEvents.RemoveHandler(OutAvgProductionCycleTime, value); } }

        /// <summary>
        /// This is the production backlog over production units moved.
        /// </summary>
        public double AvgProductionCycleTime
        {
            get { return mAvgProductionCycleTime; }
            set
            {
                if (CanPublish(AvgProductionCycleTime, value))
                    PublishResult(OutAvgProductionCycleTime, (Int32)OutputVars.AvgProductionCycleTime, value, "Days");

                mAvgProductionCycleTime = value;
            }
        }

        event PublicationHandlerDelegate PublishRawMaterialInventoryDaysofSupply { add { ResultEvents.AddHandler(OutRawMaterialInventoryDaysofSupply, value); } remove { ResultEvents.RemoveHandler(OutRawMaterialInventoryDaysofSupply, value); } }

        /// <summary>
        /// This is raw material over output, reported as 1 when output is 0.
        /// </summary>
        public double RawMaterialInventoryDaysofSupply
        {
            get { return mRawMaterialInventoryDaysofSupply; }
            set
            {
                if (CanPublish(RawMaterialInventoryDaysofSupply, value))
                    PublishResult(OutRawMaterialInventoryDaysofSupply, (Int32)OutputVars.RawMaterialInventoryDaysofSupply, value, "Days");

                mRawMaterialInventoryDaysofSupply = value;
            }
        }

        event PublicationHandlerDelegate PublishRawMaterialInventoryHoldingCosts { add { ResultEvents.AddHandler(OutRawMaterialInventoryHoldingCosts, value); } remove { ResultEvents.RemoveHandler(OutRawMaterialInventoryHoldingCosts, value); } }

        /// <summary>
        /// This is the fixed holding amount plus inventory times the per-unit holding cost.
        /// </summary>
        public double RawMaterialInventoryHoldingCosts
        {
            get { return mRawMaterialInventoryHoldingCosts; }
            set
            {
                if (CanPublish(RawMaterialInventoryHoldingCosts, value))
                    PublishResult(OutRawMaterialInventoryHoldingCosts, (Int32)OutputVars.RawMaterialInventoryHoldingCosts, value, mCurrency);

                mRawMaterialInventoryHoldingCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishOrderFulfillmentCycleTime { add { ResultEvents.AddHandler(OutOrderFulfillmentCycleTime, value); } remove { ResultEvents.RemoveHandler(OutOrderFulfillmentCycleTime, value); } }

        /// <summary>
        /// This is the sum of the sourcing, production and delivery cycle times.
        /// </summary>
        public double OrderFulfillmentCycleTime
        {
            get { return mOrderFulfillmentCycleTime; }
            set
            {
                if (CanPublish(OrderFulfillmentCycleTime, value))
                    PublishResult(OutOrderFulfillmentCycleTime, (Int32)OutputVars.OrderFulfillmentCycleTime, value, "Days");

                mOrderFulfillmentCycleTime = value;
            }
        }

        event PublicationHandlerDelegate PublishTotalSCMCost { add { ResultEvents.AddHandler(OutTotalSCMCost, value); } remove { ResultEvents.RemoveHandler(OutTotalSCMCost, value); } }

        /// <summary>
        /// This is cost to source plus cost to make plus cost to deliver and return. It becomes
        /// Expenses in the second pass.
        /// </summary>
        public double TotalSCMCost
        {
            get { return mTotalSCMCost; }
            set
            {
                if (CanPublish(TotalSCMCost, value))
                    PublishResult(OutTotalSCMCost, (Int32)OutputVars.TotalSCMCost, value, mCurrency);

                mTotalSCMCost = value;
            }
        }

        event PublicationHandlerDelegate PublishCustomerBillings { add { ResultEvents.AddHandler(OutCustomerBillings, value); } remove { ResultEvents.RemoveHandler(OutCustomerBillings, value); } }

        /// <summary>
        /// This is accepted units times unit price, and it is the inflow to receivables.
        /// </summary>
        public double CustomerBillings
        {
            get { return mCustomerBillings; }
            set
            {
                if (CanPublish(CustomerBillings, value))
                    PublishResult(OutCustomerBillings, (Int32)OutputVars.CustomerBillings, value, mCurrency);

                mCustomerBillings = value;
            }
        }

        event PublicationHandlerDelegate PublishAccountsReceivable { add { ResultEvents.AddHandler(OutAccountsReceivable, value); } remove { ResultEvents.RemoveHandler(OutAccountsReceivable, value); } }

        /// <summary>
        /// This stock is seeded at billings × ADCP and integrated by billings minus revenue.
        /// </summary>
        public double AccountsReceivable
        {
            get { return mAccountsReceivable; }
            set
            {
                if (CanPublish(AccountsReceivable, value))
                    PublishResult(OutAccountsReceivable, (Int32)OutputVars.AccountsReceivable, value, mCurrency);

                mAccountsReceivable = value;
            }
        }

        event PublicationHandlerDelegate PublishRevenues { add { ResultEvents.AddHandler(OutRevenues, value); } remove { ResultEvents.RemoveHandler(OutRevenues, value); } }

        /// <summary>
        /// This is receivables over ADCP. It is the outflow of receivables and the income side of
        /// profit and cash.
        /// </summary>
        public double Revenues
        {
            get { return mRevenues; }
            set
            {
                if (CanPublish(Revenues, value))
                    PublishResult(OutRevenues, (Int32)OutputVars.Revenues, value, mCurrency);

                mRevenues = value;
            }
        }

        event PublicationHandlerDelegate PublishCashBalance { add { ResultEvents.AddHandler(OutCashBalance, value); } remove { ResultEvents.RemoveHandler(OutCashBalance, value); } }

        /// <summary>
        /// This stock is reset to the initial balance and integrated by revenue minus expenses in
        /// each DoStep.
        /// </summary>
        public double CashBalance
        {
            get { return mCashBalance; }
            set
            {
                if (CanPublish(CashBalance, value))
                    PublishResult(OutCashBalance, (Int32)OutputVars.CashBalance, value, mCurrency);

                mCashBalance = value;
            }
        }

        event PublicationHandlerDelegate PublishExpenses { add { ResultEvents.AddHandler(OutExpenses, value); } remove { ResultEvents.RemoveHandler(OutExpenses, value); } }

        /// <summary>
        /// The second passes set this from TotalSCMCost.
        /// </summary>
        public double Expenses
        {
            get { return mExpenses; }
            set
            {
                if (CanPublish(Expenses, value))
                    PublishResult(OutExpenses, (Int32)OutputVars.Expenses, value, mCurrency);

                mExpenses = value;
            }
        }

        event PublicationHandlerDelegate PublishProfit { add { ResultEvents.AddHandler(OutProfit, value); } remove { ResultEvents.RemoveHandler(OutProfit, value); } }

        /// <summary>
        /// This is revenue minus expenses, using the revenue from before this pass's recomputation.
        /// </summary>
        public double Profit
        {
            get { return mProfit; }
            set
            {
                if (CanPublish(Profit, value))
                    PublishResult(OutProfit, (Int32)OutputVars.Profit, value, mCurrency);

                mProfit = value;
            }
        }

        event PublicationHandlerDelegate PublishPercentProfit { add { ResultEvents.AddHandler(OutPercentProfit, value); } remove { ResultEvents.RemoveHandler(OutPercentProfit, value); } }

        /// <summary>
        /// This is profit as a percentage of expenses, published under the Decimal label.
        /// </summary>
        public double PercentProfit
        {
            get { return mPercentProfit; }
            set
            {
                if (CanPublish(PercentProfit, value))
                    PublishResult(OutPercentProfit, (Int32)OutputVars.PercentProfit, value, "Decimal");

                mPercentProfit = value;
            }
        }

        event PublicationHandlerDelegate PublishAverageProfit { add { ResultEvents.AddHandler(OutAverageProfit, value); } remove { ResultEvents.RemoveHandler(OutAverageProfit, value); } }

        /// <summary>
        /// This is smoothed profit, seeded at the first profit and integrated in DoStep.
        /// </summary>
        public double AverageProfit
        {
            get { return mAverageProfit; }
            set
            {
                if (CanPublish(AverageProfit, value))
                    PublishResult(OutAverageProfit, (Int32)OutputVars.AverageProfit, value, mCurrency);

                mAverageProfit = value;
            }
        }

        event PublicationHandlerDelegate PublishSourcingCapitalCosts { add { ResultEvents.AddHandler(OutSourcingCapitalCosts, value); } remove { ResultEvents.RemoveHandler(OutSourcingCapitalCosts, value); } }

        /// <summary>
        /// This is sourcing capital direct plus overhead cost.
        /// </summary>
        public double SourcingCapitalCosts
        {
            get { return mSourcingCapitalCosts; }
            set
            {
                if (CanPublish(SourcingCapitalCosts, value))
                    PublishResult(OutSourcingCapitalCosts, (Int32)OutputVars.SourcingCapitalCosts, value, mCurrency);

                mSourcingCapitalCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishSourcingFacilityCosts { add { ResultEvents.AddHandler(OutSourcingFacilityCosts, value); } remove { ResultEvents.RemoveHandler(OutSourcingFacilityCosts, value); } }

        /// <summary>
        /// This is sourcing facility direct plus overhead cost.
        /// </summary>
        public double SourcingFacilityCosts
        {
            get { return mSourcingFacilityCosts; }
            set
            {
                if (CanPublish(SourcingFacilityCosts, value))
                    PublishResult(OutSourcingFacilityCosts, (Int32)OutputVars.SourcingFacilityCosts, value, mCurrency);

                mSourcingFacilityCosts = value;
            }
        }

        event PublicationHandlerDelegate PublishCosttoSource { add { ResultEvents.AddHandler(OutCosttoSource, value); } remove { ResultEvents.RemoveHandler(OutCosttoSource, value); } }

        /// <summary>
        /// This is sourcing labor, facility and capital costs combined.
        /// </summary>
        public double CosttoSource
        {
            get { return mCosttoSource; }
            set
            {
                if (CanPublish(CosttoSource, value))
                    PublishResult(OutCosttoSource, (Int32)OutputVars.CosttoSource, value, mCurrency);

                mCosttoSource = value;
            }
        }

        event PublicationHandlerDelegate PublishSourcingLaborCosts { add { ResultEvents.AddHandler(OutSourcingLaborCosts, value); } remove { ResultEvents.RemoveHandler(OutSourcingLaborCosts, value); } }

        /// <summary>
        /// This is burdened sourcing labor cost, direct × (1 + rate).
        /// </summary>
        public double SourcingLaborCosts
        {
            get { return mSourcingLaborCosts; }
            set
            {
                if (CanPublish(SourcingLaborCosts, value))
                    PublishResult(OutSourcingLaborCosts, (Int32)OutputVars.SourcingLaborCosts, value, mCurrency);

                mSourcingLaborCosts = value;
            }
        }
        
        event PublicationHandlerDelegate PublishAvgSourcingLaborCostperUnit { add { ResultEvents.AddHandler(OutAvgSourcingLaborCostperUnit, value); } remove { ResultEvents.RemoveHandler(OutAvgSourcingLaborCostperUnit, value); } }

        /// <summary>
        /// This is burdened sourcing labor per raw material unit moved.
        /// </summary>
        public double AvgSourcingLaborCostperUnit
        {
            get { return mAvgSourcingLaborCostperUnit; }
            set
            {
                if (CanPublish(AvgSourcingLaborCostperUnit, value))
                    PublishResult(OutAvgSourcingLaborCostperUnit, (Int32)OutputVars.AvgSourcingLaborCostperUnit, value, mCurrency);

                mAvgSourcingLaborCostperUnit = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgSourcingLaborDirectCostperUnit { add { ResultEvents.AddHandler(OutAvgSourcingLaborDirectCostperUnit, value); } remove { ResultEvents.RemoveHandler(OutAvgSourcingLaborDirectCostperUnit, value); } }

        /// <summary>
        /// This is direct sourcing labor per raw material unit moved.
        /// </summary>
        public double AvgSourcingLaborDirectCostperUnit
        {
            get { return mAvgSourcingLaborDirectCostperUnit; }
            set
            {
                if (CanPublish(AvgSourcingLaborDirectCostperUnit, value))
                    PublishResult(OutAvgSourcingLaborDirectCostperUnit, (Int32)OutputVars.AvgSourcingLaborDirectCostperUnit, value, mCurrency);

                mAvgSourcingLaborDirectCostperUnit = value;
            }
        }

        event PublicationHandlerDelegate PublishAvgSourcingCycleTime { add { ResultEvents.AddHandler(OutAvgSourcingCycleTime, value); } remove { ResultEvents.RemoveHandler(OutAvgSourcingCycleTime, value); } }

        /// <summary>
        /// This is raw material ordered over raw material moved, so it is 1 or 0 while the two are
        /// equal.
        /// </summary>
        public double AvgSourcingCycleTime
        {
            get { return mAvgSourcingCycleTime; }
            set
            {
                if (CanPublish(AvgSourcingCycleTime, value))
                    PublishResult(OutAvgSourcingCycleTime, (Int32)OutputVars.AvgSourcingCycleTime, value, "Days");

                mAvgSourcingCycleTime = value;
            }
        }

        event PublicationHandlerDelegate PublishDirectMaterialCost { add { ResultEvents.AddHandler(OutDirectMaterialCost, value); } remove { ResultEvents.RemoveHandler(OutDirectMaterialCost, value); } }

        /// <summary>
        /// Both second passes set this to 0. It is also counted in CosttoMake and in supplier
        /// billings.
        /// </summary>
        public double DirectMaterialCost
        {
            get { return mDirectMaterialCost; }
            set
            {
                if (CanPublish(DirectMaterialCost, value))
                    PublishResult(OutDirectMaterialCost, (Int32)OutputVars.DirectMaterialCost, value, mCurrency);

                mDirectMaterialCost = value;
            }
        }

        event PublicationHandlerDelegate PublishCostofGoodsSold { add { ResultEvents.AddHandler(OutCostofGoodsSold, value); } remove { ResultEvents.RemoveHandler(OutCostofGoodsSold, value); } }

        /// <summary>
        /// This is CosttoMake as it stood before its recomputation in the same pass.
        /// </summary>
        public double CostofGoodsSold
        {
            get { return mCostofGoodsSold; }
            set
            {
                if (CanPublish(CostofGoodsSold, value))
                    PublishResult(OutCostofGoodsSold, (Int32)OutputVars.CostofGoodsSold, value, mCurrency);

                mCostofGoodsSold = value;
            }
        }

        event PublicationHandlerDelegate PublishReturnonSupplyChainFixedAssets { add { ResultEvents.AddHandler(OutReturnonSupplyChainFixedAssets, value); } remove { ResultEvents.RemoveHandler(OutReturnonSupplyChainFixedAssets, value); } }

        /// <summary>
        /// This is revenue minus supply chain cost over fixed asset costs.
        /// </summary>
        public double ReturnonSupplyChainFixedAssets
        {
            get { return mReturnonSupplyChainFixedAssets; }
            set
            {
                if (CanPublish(ReturnonSupplyChainFixedAssets, value))
                    PublishResult(OutReturnonSupplyChainFixedAssets, (Int32)OutputVars.ReturnonSupplyChainFixedAssets, value, mCurrency);

                mReturnonSupplyChainFixedAssets = value;
            }
        }

        event PublicationHandlerDelegate PublishBillingsfromSuppliers { add { ResultEvents.AddHandler(OutBillingsfromSuppliers, value); } remove { ResultEvents.RemoveHandler(OutBillingsfromSuppliers, value); } }

        /// <summary>
        /// This equals direct material cost and is the inflow to payables.
        /// </summary>
        public double BillingsfromSuppliers
        {
            get { return mBillingsfromSuppliers; }
            set
            {
                if (CanPublish(BillingsfromSuppliers, value))
                    PublishResult(OutBillingsfromSuppliers, (Int32)OutputVars.BillingsfromSuppliers, value, mCurrency);

                mBillingsfromSuppliers = value;
            }
        }

        event PublicationHandlerDelegate PublishAccountsPayable { add { ResultEvents.AddHandler(OutAccountsPayable, value); } remove { ResultEvents.RemoveHandler(OutAccountsPayable, value); } }

        /// <summary>
        /// This stock is seeded at supplier billings × ADPS and integrated by billings minus
        /// payments.
        /// </summary>
        public double AccountsPayable
        {
            get { return mAccountsPayable; }
            set
            {
                if (CanPublish(AccountsPayable, value))
                    PublishResult(OutAccountsPayable, (Int32)OutputVars.AccountsPayable, value, mCurrency);

                mAccountsPayable = value;
            }
        }

        event PublicationHandlerDelegate PublishPaymentstoSuppliers { add { ResultEvents.AddHandler(OutPaymentstoSuppliers, value); } remove { ResultEvents.RemoveHandler(OutPaymentstoSuppliers, value); } }

        /// <summary>
        /// This is payables over ADPS, the outflow of payables.
        /// </summary>
        public double PaymentstoSuppliers
        {
            get { return mPaymentstoSuppliers; }
            set
            {
                if (CanPublish(PaymentstoSuppliers, value))
                    PublishResult(OutPaymentstoSuppliers, (Int32)OutputVars.PaymentstoSuppliers, value, mCurrency);

                mPaymentstoSuppliers = value;
            }
        }

        event PublicationHandlerDelegate PublishCostofAddingCapacity { add { ResultEvents.AddHandler(OutCostofAddingCapacity, value); } remove { ResultEvents.RemoveHandler(OutCostofAddingCapacity, value); } }

        /// <summary>
        /// This is the fraction of capacity added times the cost to double capacity.
        /// </summary>
        public double CostofAddingCapacity
        {
            get { return mCostofAddingCapacity; }
            set
            {
                if (CanPublish(CostofAddingCapacity, value))
                    PublishResult(OutCostofAddingCapacity, (Int32)OutputVars.CostofAddingCapacity, value, mCurrency);

                mCostofAddingCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishCostofRemovingCapacity { add { ResultEvents.AddHandler(OutCostofRemovingCapacity, value); } remove { ResultEvents.RemoveHandler(OutCostofRemovingCapacity, value); } }

        /// <summary>
        /// This is the fraction of capacity removed times the cost to remove all capacity.
        /// </summary>
        public double CostofRemovingCapacity
        {
            get { return mCostofRemovingCapacity; }
            set
            {
                if (CanPublish(CostofRemovingCapacity, value))
                    PublishResult(OutCostofRemovingCapacity, (Int32)OutputVars.CostofRemovingCapacity, value, mCurrency);

                mCostofRemovingCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishCostofChangesinProductionCapacity { add { ResultEvents.AddHandler(OutCostofChangesinProductionCapacity, value); } remove { ResultEvents.RemoveHandler(OutCostofChangesinProductionCapacity, value); } }

        /// <summary>
        /// This is the sum of the add and remove costs, and it is one part of CosttoMake.
        /// </summary>
        public double CostofChangesinProductionCapacity
        {
            get { return mCostofChangesinProductionCapacity; }
            set
            {
                if (CanPublish(CostofChangesinProductionCapacity, value))
                    PublishResult(OutCostofChangesinProductionCapacity, (Int32)OutputVars.CostofChangesinProductionCapacity, value, mCurrency);

                mCostofChangesinProductionCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishAddCapacity { add { ResultEvents.AddHandler(OutAddCapacity, value); } remove { ResultEvents.RemoveHandler(OutAddCapacity, value); } }

        public double AddCapacity
        {
            get { return mAddCapacity; }
            set
            {
                if (CanPublish(mAddCapacity, value))
                    PublishResult(OutAddCapacity, (Int32)OutputVars.AddCapacity, value, "Units");

                mAddCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishRemoveCapacity { add { ResultEvents.AddHandler(OutRemoveCapacity, value); } remove { ResultEvents.RemoveHandler(OutRemoveCapacity, value); } }

        public double RemoveCapacity
        {
            get { return mRemoveCapacity; }
            set
            {
                if (CanPublish(mRemoveCapacity, value))
                    PublishResult(OutRemoveCapacity, (Int32)OutputVars.RemoveCapacity, value, "Units");

                mRemoveCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishNewOrdersBacklogDifference { add { ResultEvents.AddHandler(OutNewOrdersBacklogDifference, value); } remove { ResultEvents.RemoveHandler(OutNewOrdersBacklogDifference, value); } }

        public double NewOrdersBacklogDifference
        {
            get { return mNewOrdersBacklogDifference; }
            set
            {
                if (CanPublish(mNewOrdersBacklogDifference, value))
                    PublishResult(OutNewOrdersBacklogDifference, (Int32)OutputVars.NewOrdersBacklogDifference, value, "Units");

                mNewOrdersBacklogDifference = value;
            }
        }

        event PublicationHandlerDelegate PublishNewOrdersBacklogAdjustment { add { ResultEvents.AddHandler(OutNewOrdersBacklogAdjustment, value); } remove { ResultEvents.RemoveHandler(OutNewOrdersBacklogAdjustment, value); } }

        public double NewOrdersBacklogAdjustment
        {
            get { return mNewOrdersBacklogAdjustment; }
            set
            {
                if (CanPublish(mNewOrdersBacklogAdjustment, value))
                    PublishResult(OutNewOrdersBacklogAdjustment, (Int32)OutputVars.NewOrdersBacklogAdjustment, value, "Units");

                mNewOrdersBacklogAdjustment = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionOrdersBacklogDifference { add { ResultEvents.AddHandler(OutProductionOrdersBacklogDifference, value); } remove { ResultEvents.RemoveHandler(OutProductionOrdersBacklogDifference, value); } }

        public double ProductionOrdersBacklogDifference
        {
            get { return mProductionOrdersBacklogDifference; }
            set
            {
                if (CanPublish(mProductionOrdersBacklogDifference, value))
                    PublishResult(OutProductionOrdersBacklogDifference, (Int32)OutputVars.ProductionOrdersBacklogDifference, value, "Units");

                mProductionOrdersBacklogDifference = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionOrdersBacklogAdjustment { add { ResultEvents.AddHandler(OutProductionOrdersBacklogAdjustment, value); } remove { ResultEvents.RemoveHandler(OutProductionOrdersBacklogAdjustment, value); } }

        public double ProductionOrdersBacklogAdjustment
        {
            get { return mProductionOrdersBacklogAdjustment; }
            set
            {
                if (CanPublish(mProductionOrdersBacklogAdjustment, value))
                    PublishResult(OutProductionOrdersBacklogAdjustment, (Int32)OutputVars.ProductionOrdersBacklogAdjustment, value, "Units");

                mProductionOrdersBacklogAdjustment = value;
            }
        }

        event PublicationHandlerDelegate PublishDesiredProductionCapacity { add { ResultEvents.AddHandler(OutDesiredProductionCapacity, value); } remove { ResultEvents.RemoveHandler(OutDesiredProductionCapacity, value); } }

        public double DesiredProductionCapacity
        {
            get { return mDesiredProductionCapacity; }
            set
            {
                if (CanPublish(mDesiredProductionCapacity, value))
                    PublishResult(OutDesiredProductionCapacity, (Int32)OutputVars.DesiredProductionCapacity, value, "Units");

                mDesiredProductionCapacity = value;
            }
        }

        event PublicationHandlerDelegate PublishProductionCapacityDifference { add { ResultEvents.AddHandler(OutProductionCapacityDifference, value); } remove { ResultEvents.RemoveHandler(OutProductionCapacityDifference, value); } }

        public double ProductionCapacityDifference
        {
            get { return mProductionCapacityDifference; }
            set
            {
                if (CanPublish(mProductionCapacityDifference, value))
                    PublishResult(OutProductionCapacityDifference, (Int32)OutputVars.ProductionCapacityDifference, value, "Units");

                mProductionCapacityDifference = value;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// A subscription is routed to the event whose OutputVars id matches. Ids with no case here
        /// get no handler from this switch.
        /// </summary>
        protected override void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails publication)
        {
            // The base class attaches first. Only subscriptions that carry a handler are then
            // routed to one of the Publish events.
            base.AttachSubscriber(subscription, publication);

            if (subscription.PublicationHandler != null)
            {
                // Each case casts an enum member to its id, so the switch matches the numbers
                // subscribers send. A new result needs an Out key, an enum member, an event, a
                // publishing setter and a case here.
                switch (subscription.PropertyId)
                {
                    case (Int32)OutputVars.NewUnitsOrdered: { PublishNewUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ArrivingNewOrders: { PublishArrivingNewOrders += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.NewOrdersBacklog: { PublishNewOrdersBacklog += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.FractionNewUnitsOrdered: { PublishFractionNewUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.FractionReplacementUnitsOrdered: { PublishFractionReplacementUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.FractionMROUnitsOrdered: { PublishFractionMROUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.TotalUnitsOrdered: { PublishTotalUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.MROReturnedUnits: { PublishMROReturnedUnits += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ArrivingMROOrders: { PublishArrivingMROOrders += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.MROOrdersBacklog: { PublishMROOrdersBacklog += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.MROUnitsShipped: { PublishMROUnitsShipped += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.TotalOrdersBacklog: { PublishTotalOrdersBacklog += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.NewUnitsMoved: { PublishNewUnitsMoved += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReplacementUnitsMoved: { PublishReplacementUnitsMoved += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.MROUnitsMoved: { PublishMROUnitsMoved += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReplacementUnitsShipped: { PublishReplacementUnitsShipped += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.NewUnitsShipped: { PublishNewUnitsShipped += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.TotalUnitsShipped: { PublishTotalUnitsShipped += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionUnitsOrdered: { PublishProductionUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ArrivingReplacementOrders: { PublishArrivingReplacementOrders += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReplacementReturnOrdersBacklog: { PublishReplacementReturnOrdersBacklog += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReplacementOrdersFulfilled: { PublishReplacementOrdersFulfilled += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ArrivingProductionOrders: { PublishArrivingProductionOrders += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionOrdersBacklog: { PublishProductionOrdersBacklog += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionUnitsMoved: { PublishProductionUnitsMoved += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionUtilization: { PublishProductionUtilization += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReceiveWorkPackages: { PublishReceiveWorkPackages += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.RawMaterialInventory: { PublishRawMaterialInventory += subscription.PublicationHandler; break; }
                    // ProductionAndTest publishes under the ProductionandTest id and event, so
                    // subscriptions for id 36 receive that setter's publications.
                    case (Int32)OutputVars.ProductionandTest: { PublishProductionandTest += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.RawMaterialUnitsOrdered: { PublishRawMaterialUnitsOrdered += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AverageYield: { PublishAverageYield += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionCapacity: { PublishProductionCapacity += subscription.PublicationHandler; break; }
                    // This subscribes to TimetoAddCapacity, which publishes only when that
                    // property's setter is used, not when DAC is set.
                    case (Int32)OutputVars.TimetoAddCapacity: { PublishTimetoAddCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CapacityRatio: { PublishCapacityRatio += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.RawMaterialUnitsMoved: { PublishRawMaterialUnitsMoved += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DeliveryCapitalCosts: { PublishDeliveryCapitalCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DeliveryFacilityCosts: { PublishDeliveryFacilityCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CosttoDeliverandReturn: { PublishCosttoDeliverandReturn += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DeliveryLaborCosts: { PublishDeliveryLaborCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgDeliveryLaborCostperUnit: { PublishAvgDeliveryLaborCostperUnit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgDeliveryLaborDirectCostperUnit: { PublishAvgDeliveryLaborDirectCostperUnit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ShippingCosts: { PublishShippingCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgDeliveryCycleTime: { PublishAvgDeliveryCycleTime += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.OrderFulfillmentFraction: { PublishOrderFulfillmentFraction += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DaysSalesOutstanding: { PublishDaysSalesOutstanding += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DaysPayableOutstanding: { PublishDaysPayableOutstanding += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.TotalInventoryDaysofSupply: { PublishTotalInventoryDaysofSupply += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReturnonWorkingCapital: { PublishReturnonWorkingCapital += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.TotalInventory: { PublishTotalInventory += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.InventoryValue: { PublishInventoryValue += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionCapitalCosts: { PublishProductionCapitalCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionFacilityCosts: { PublishProductionFacilityCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CosttoMake: { PublishCosttoMake += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionLaborCosts: { PublishProductionLaborCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgProductionLaborCostperUnit: { PublishAvgProductionLaborCostperUnit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgProductionLaborDirectCostperUnit: { PublishAvgProductionLaborDirectCostperUnit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgProductionCycleTime: { PublishAvgProductionCycleTime += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.RawMaterialInventoryDaysofSupply: { PublishRawMaterialInventoryDaysofSupply += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.RawMaterialInventoryHoldingCosts: { PublishRawMaterialInventoryHoldingCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.OrderFulfillmentCycleTime: { PublishOrderFulfillmentCycleTime += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.TotalSCMCost: { PublishTotalSCMCost += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CustomerBillings: { PublishCustomerBillings += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AccountsReceivable: { PublishAccountsReceivable += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.Revenues: { PublishRevenues += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CashBalance: { PublishCashBalance += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.Expenses: { PublishExpenses += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.Profit: { PublishProfit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.PercentProfit: { PublishPercentProfit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AverageProfit: { PublishAverageProfit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.SourcingCapitalCosts: { PublishSourcingCapitalCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.SourcingFacilityCosts: { PublishSourcingFacilityCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CosttoSource: { PublishCosttoSource += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.SourcingLaborCosts: { PublishSourcingLaborCosts += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgSourcingLaborCostperUnit: { PublishAvgSourcingLaborCostperUnit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgSourcingLaborDirectCostperUnit: { PublishAvgSourcingLaborDirectCostperUnit += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AvgSourcingCycleTime: { PublishAvgSourcingCycleTime += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DirectMaterialCost: { PublishDirectMaterialCost += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CostofGoodsSold: { PublishCostofGoodsSold += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ReturnonSupplyChainFixedAssets: { PublishReturnonSupplyChainFixedAssets += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.BillingsfromSuppliers: { PublishBillingsfromSuppliers += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AccountsPayable: { PublishAccountsPayable += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.PaymentstoSuppliers: { PublishPaymentstoSuppliers += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CostofAddingCapacity: { PublishCostofAddingCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CostofRemovingCapacity: { PublishCostofRemovingCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.CostofChangesinProductionCapacity: { PublishCostofChangesinProductionCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.AddCapacity: { PublishAddCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.RemoveCapacity: { PublishRemoveCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.NewOrdersBacklogDifference: { PublishNewOrdersBacklogDifference += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.NewOrdersBacklogAdjustment: { PublishNewOrdersBacklogAdjustment += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionOrdersBacklogDifference: { PublishProductionOrdersBacklogDifference += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionOrdersBacklogAdjustment: { PublishProductionOrdersBacklogAdjustment += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.DesiredProductionCapacity: { PublishDesiredProductionCapacity += subscription.PublicationHandler; break; }
                    case (Int32)OutputVars.ProductionCapacityDifference: { PublishProductionCapacityDifference += subscription.PublicationHandler; break; }
                }
            }
        }

        #region // ISupplyAgent

        public double ISANewUnitsOrdered(ISupplyAgent supplier, double currentTime)
        {
            // An unknown or null supplier gets 0. The distribution value is read as a percentage,
            // hence the division by 100.
            TimeSeriesDataCollection distribution = null;
            // A null supplier, or one not registered by the last Configure, gets 0 without the
            // table being touched.
            if (supplier != null && mOrderDistributions.TryGetValue(supplier, out distribution))
            {
                double fraction = 0;
                // The result is floored at 0, and the distribution table is sampled at the
                // caller's time.
                return Math.Max(0, mRawMaterialUnitsOrdered * fraction * distribution.Value(currentTime) / 100);
            }
            return 0;
        }

        /// <summary>
        /// The shipping time for a customer comes from the shipping process, which holds the
        /// Def.Shipping table registered for that customer in Configure.
        /// </summary>
        public double ISAShippingTime(ISupplyAgent customer, double currentTime)
        {
            // Shipping time, and the per-customer shipment figures below, come from the shipping
            // process state computed in the last DoStep.
            return mShippingProcess.ShippingTime(customer, currentTime);
        }

        /// <summary>
        /// The time argument is not used. The value is the customer's share of new units from the
        /// last CalculateShipments call.
        /// </summary>
        public double ISANewUnitsShipped(ISupplyAgent customer, double currentTime)
        {
            return mShippingProcess.NewUnitsShipped(customer);
        }

        /// <summary>
        /// This also ignores its time argument and returns the customer's replacement share from
        /// the last split.
        /// </summary>
        public double ISAReplacementUnitsShipped(ISupplyAgent customer, double currentTime)
        {
            return mShippingProcess.ReplacementUnitsShipped(customer);
        }

        /// <summary>
        /// This returns the customer's MRO share from the last split, without using the time
        /// argument.
        /// </summary>
        public double ISAMROUnitsShipped(ISupplyAgent customer, double currrentTime)
        {
            return mShippingProcess.MROUnitsShipped(customer);
        }

        public double ISAUnitCost(double currentTime)
        {
            // The unit cost offered to customers is this agent's average unit price table at the
            // given time.
            return mAverageUnitPriceTS.Value(currentTime);
        }

        /// <summary>
        /// The yield table is sampled at the requested time, independently of the AverageYield this
        /// agent last sampled.
        /// </summary>
        public double ISAYield(double currentTime)
        {
            return mAverageYieldTS.Value(currentTime);
        }

        /// <summary>
        /// This agent acts only as a supplier through the ISA members. These upstream-facing
        /// members throw on every call.
        /// </summary>
        public double MyOrdersToSupplier(ISupplyAgent supplier, double currentTme)
        {
            throw new NotSupportedException();
        }

        public double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime)
        {     
            throw new NotSupportedException();
        }

        /// <summary>
        /// The stage depth used for behaviour priorities is kept in mDepth, and this interface
        /// member does not expose it.
        /// </summary>
        public int Depth
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region // Properties

        /// <summary>
        /// This is the unit label for money results, set to Dollars in InitBrix and changeable
        /// through Currency.
        /// </summary>
        private String mCurrency;

        // delivery labor direct costs
        private TimeSeriesDataCollection mDeliveryLaborDirectCostsTS;
        /// <summary>
        /// Each table field holds an input over time, and the paired double holds its value sampled
        /// at the latest second pass. The double is overwritten on every such pass.
        /// </summary>
        private Double mDeliveryLaborDirectCosts;

        // delivery labor burden rate
        private TimeSeriesDataCollection mDeliveryLaborBurdenRateTS;
        private Double mDeliveryLaborBurdenRate;

        // delivery facility direct costs
        private TimeSeriesDataCollection mDeliveryFacilityDirectCostsTS;
        private Double mDeliveryFacilityDirectCosts;

        // delivery facility overhead costs
        private TimeSeriesDataCollection mDeliveryFacilityOverheadCostsTS;
        private Double mDeliveryFacilityOverheadCosts;

        // delivery capital direct costs
        private TimeSeriesDataCollection mDeliveryCapitalDirectCostsTS;
        private Double mDeliveryCapitalDirectCosts;

        // delivery capital overhead costs
        private TimeSeriesDataCollection mDeliveryCapitalOverheadCostsTS;
        private Double mDeliveryCapitalOverheadCosts;

        // production labor direct costs
        private TimeSeriesDataCollection mProductionLaborDirectCostsTS;
        private Double mProductionLaborDirectCosts;

        // production labor burden rate
        private TimeSeriesDataCollection mProductionLaborBurdenRateTS;
        private Double mProductionLaborBurdenRate;

        // production facility direct costs
        private TimeSeriesDataCollection mProductionFacilityDirectCostsTS;
        private Double mProductionFacilityDirectCosts;

        // production facility overhead costs
        private TimeSeriesDataCollection mProductionFacilityOverheadCostsTS;
        private Double mProductionFacilityOverheadCosts;

        // production capital direct costs
        private TimeSeriesDataCollection mProductionCapitalDirectCostsTS;
        private Double mProductionCapitalDirectCosts;

        // production capital overhead costs
        private TimeSeriesDataCollection mProductionCapitalOverheadCostsTS;
        private Double mProductionCapitalOverheadCosts;

        // average cost to double production capacity
        private TimeSeriesDataCollection mAvgCostToDoubleProductionCapacityTS;
        private Double mAvgCostToDoubleProductionCapacity;

        // average cost to remove all production capacity
        private TimeSeriesDataCollection mAvgCostToRemoveAllProductionCapacityTS;
        private Double mAvgCostToRemoveAllProductionCapacity;

        // additiohal holding costs of raw materials
        private TimeSeriesDataCollection mAdditionalHoldingCostsForRawMaterialTS;
        private Double mAdditionalHoldingCostsForRawMaterial;

        // average holding cost per unit for raw material
        private TimeSeriesDataCollection mAvgHoldingCostPerUnitForRawMaterialTS;
        private Double mAvgHoldingCostPerUnitForRawMaterial;
        
        // average shipping cost per unit
        private TimeSeriesDataCollection mAverageShippingCostPerUnitTS;
        /// <summary>
        /// Unlike the other sampled costs, this rate is sampled in SDInit and DoStep rather than in
        /// the second passes.
        /// </summary>
        private Double mAverageShippingCostPerUnit;

        // supply chain fixed asset costs
        private TimeSeriesDataCollection mSupplyChainFixedAssetCostsTS;
        /// <summary>
        /// Fixed asset costs are also sampled in SDInit and DoStep, just before the return on fixed
        /// assets uses them.
        /// </summary>
        private Double mSupplyChainFixedAssetCosts;

        // sourcing labor direct costs
        private TimeSeriesDataCollection mSourcingLaborDirectCostsTS;
        private Double mSourcingLaborDirectCosts;

        // sourcing labor burden rate
        private TimeSeriesDataCollection mSourcingLaborBurdenRateTS;
        private Double mSourcingLaborBurdenRate;

        // sourcing facility direct costs
        private TimeSeriesDataCollection mSourcingFacilityDirectCostsTS;
        private Double mSourcingFacilityDirectCosts;

        // sourcing facility overhead costs
        private TimeSeriesDataCollection mSourcingFacilityOverheadCostsTS;
        private Double mSourcingFacilityOverheadCosts;

        // sourcing capital direct costs
        private TimeSeriesDataCollection mSourcingCapitalDirectCostsTS;
        private Double mSourcingCapitalDirectCosts;

        // sourcing capital overhead costs
        private TimeSeriesDataCollection mSourcingCapitalOverheadCostsTS;
        private Double mSourcingCapitalOverheadCosts;

        // average time to receive customer payment
        private Double mAverageTimeForCustomerPayment;

        // average time to pay suppliers
        private Double mAverageTimeToPaySuppliers;

        // time to average profit
        private Double mProfitMovingAvgTime;

        // initial cash balance
        private Double mInitCashBalance;

        // average units price
        private TimeSeriesDataCollection mAverageUnitPriceTS;
        /// <summary>
        /// The price is sampled only in SDInit2 and DoStep2, so DoStep's inventory value uses the
        /// previous step's price.
        /// </summary>
        private Double mAverageUnitPrice;

        // time to add capacity
        private Double mTimeToAddCapacity;

        // production capacity method
        private string mProductionCapacityMethod;

        // table function - specified capacity over time
        private TimeSeriesDataCollection mUserProductionCapacityTS;

        /// <summary>
        /// The initial utilization is stored as a fraction after the percentage conversion in
        /// InitBrix. In Automatic mode it is a divisor, so it must be non-zero.
        /// </summary>
        private double mInitUtilization;

        // time to remove capacity
        private Double mTimeToRemoveCapacity;

        // table function - average yield
        private TimeSeriesDataCollection mAverageYieldTS;
        /// <summary>
        /// The passes write yield only through AverageYield, so each new sample goes through that
        /// property's publication.
        /// </summary>
        private Double mAverageYield;

        // shipping delays
        private IntDataCollection mSD;

        // table function - planned production capacity changes
        private TimeSeriesDataCollection mPlannedProductionCapacityChangesTS;
        /// <summary>
        /// This holds the planned change sampled in the current second pass. Its sign picks the
        /// branch for both the add and the remove rate.
        /// </summary>
        private Double mPlannedProductionCapacityChanges;

        // order distributions
        private IntDataCollection mOD;

        #endregion

        #region // Calculated Properties

        /// <summary>
        /// These are the backing fields of the published results. Most are written through their
        /// properties, but a few lines read or write fields directly, such as SDInit reading
        /// mProductionAndTest and the shipping split reading mNewUnitsShipped.
        /// </summary>
        private double mNewUnitsOrdered;
        private double mArrivingNewOrders;
        private double mNewOrdersBacklog;
        private double mFractionNewUnitsOrdered;
        private double mFractionReplacementUnitsOrdered;
        private double mFractionMROUnitsOrdered;
        private double mTotalUnitsOrdered;
        private double mMROReturnedUnits;
        private double mArrivingMROOrders;
        private double mMROOrdersBacklog;
        private double mMROUnitsShipped;
        private double mTotalOrdersBacklog;
        private double mNewUnitsMoved;
        private double mReplacementUnitsMoved;
        private double mMROUnitsMoved;
        private double mReplacementUnitsShipped;
        private double mNewUnitsShipped;
        private double mTotalUnitsShipped;
        private double mProductionUnitsOrdered;
        private double mArrivingReplacementOrders;
        private double mReplacementReturnOrdersBacklog;
        private double mReplacementOrdersFulfilled;
        private double mArrivingProductionOrders;
        private double mProductionOrdersBacklog;
        private double mProductionUnitsMoved;
        private double mProductionUtilization;
        private double mReceiveWorkPackages;
        private double mRawMaterialInventory;
        private double mProductionAndTest;
        private double mRawMaterialUnitsOrdered;
        private double mProductionCapacity;
        private double mCapacityRatio;
        private double mRawMaterialUnitsMoved;
        private double mDeliveryCapitalCosts;
        private double mDeliveryFacilityCosts;
        private double mCosttoDeliverandReturn;
        private double mDeliveryLaborCosts;
        private double mAvgDeliveryLaborCostperUnit;
        private double mAvgDeliveryLaborDirectCostperUnit;
        private double mShippingCosts;
        private double mAvgDeliveryCycleTime;
        private double mOrderFulfillmentFraction;
        private double mDaysSalesOutstanding;
        private double mDaysPayableOutstanding;
        private double mTotalInventoryDaysofSupply;
        private double mReturnonWorkingCapital;
        private double mTotalInventory;
        private double mInventoryValue;
        private double mProductionCapitalCosts;
        private double mProductionFacilityCosts;
        private double mCosttoMake;
        private double mProductionLaborCosts;
        private double mAvgProductionLaborCostperUnit;
        private double mAvgProductionLaborDirectCostperUnit;
        private double mAvgProductionCycleTime;
        private double mRawMaterialInventoryDaysofSupply;
        private double mRawMaterialInventoryHoldingCosts;
        private double mOrderFulfillmentCycleTime;
        private double mTotalSCMCost;
        private double mCustomerBillings;
        private double mAccountsReceivable;
        private double mRevenues;
        /// <summary>
        /// Reset writes this field directly, so the starting balance is published only when SDInit2
        /// assigns CashBalance.
        /// </summary>
        private double mCashBalance;
        private double mExpenses;
        private double mProfit;
        private double mPercentProfit;
        private double mAverageProfit;
        private double mSourcingCapitalCosts;
        private double mSourcingFacilityCosts;
        private double mCosttoSource;
        private double mSourcingLaborCosts;
        private double mAvgSourcingLaborCostperUnit;
        private double mAvgSourcingLaborDirectCostperUnit;
        private double mAvgSourcingCycleTime;
        private double mDirectMaterialCost;
        private double mCostofGoodsSold;
        private double mReturnonSupplyChainFixedAssets;
        private double mBillingsfromSuppliers;
        private double mAccountsPayable;
        private double mPaymentstoSuppliers;
        private double mCostofAddingCapacity;
        private double mCostofRemovingCapacity;
        private double mCostofChangesinProductionCapacity;
        private double mDesiredProductionUtilization;
        private double mNewOrdersBacklogDifference;
        private double mNewOrdersBacklogAdjustment;
        private double mProductionOrdersBacklogDifference;
        private double mProductionOrdersBacklogAdjustment;
        private double mDesiredProductionCapacity;
        private double mProductionCapacityDifference;

        /// <summary>
        /// Configure rebuilds this list and SDInit and DoStep iterate it. It must be non-null
        /// before the first pass, so Configure has to run first.
        /// </summary>
        private IList<ISupplyAgent> mCustomers;
        private IList<ISupplyAgent> mSuppliers;

        /// <summary>
        /// These are the rejected units of the current step, orders times (1 − yield). They feed
        /// replacement arrivals and the order totals in the second pass.
        /// </summary>
        private double mUnitsRejected;
        /// <summary>
        /// These are new units shipped times yield, the units billed to customers.
        /// </summary>
        private double mUnitsAccepted;
        /// <summary>
        /// These are the inflow and outflow rates of the profit smoothing stock, computed in the
        /// second passes and integrated in the next DoStep.
        /// </summary>
        private double mAvgProfitIn;
        private double mAvgProfitOut;
        /// <summary>
        /// This is the rate per time unit added to capacity, which DoStep integrates only in
        /// Calculated mode.
        /// </summary>
        private double mAddCapacity;
        /// <summary>
        /// This is the add rate over capacity, used to price the addition.
        /// </summary>
        private double mFractionCapacityAdded;
        /// <summary>
        /// This is the remove rate over capacity, used to price the removal.
        /// </summary>
        private double mFractionCapacityRemoved;
        /// <summary>
        /// This is the rate per time unit removed from capacity, capped at current capacity by the
        /// automatic rule.
        /// </summary>
        private double mRemoveCapacity;
        private double mCashToCashCycleTime;

        #endregion

        #region // Internal Methods

        /// <summary>
        /// Both associations are looked up by name from the brix template in InitBrix, and
        /// Configure uses them to find connections.
        /// </summary>
        private IAssociation mCustomerAssoc;
        private IAssociation mSupplierAssoc;

        /// <summary>
        /// The depth stays 0 unless the brix is an ISupplyBrix. It is added to both depth bases to
        /// order this agent's behaviours.
        /// </summary>
        private int mDepth;

        private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mOrderDistributions;
        private Dictionary<ISupplyAgent, double> mOrderBacklog;
        private ShippingProcess mShippingProcess;

        /// <summary>
        /// This field is kept in sync with mProductionCapacityMethod by InitBrix and the PCCM
        /// setter.
        /// </summary>
        private CalculationMethod mCalcMethod;

        #endregion
    }
}
