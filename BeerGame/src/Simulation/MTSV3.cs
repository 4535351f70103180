/*
 * A supply-chain agent that, when configured, checks the order distributions on its incoming
 * Orders connections and records each ISupplyAgent reached through outgoing Shipments connections
 * as a customer with a zero backlog. It also maps each agent that sends it orders to that
 * connection's distribution series, and registers four timed behaviours whose ordering values are
 * built from its depth. Depth is worked out recursively from the customers downstream and cached
 * once per Configure call. One property map is shared by every instance and is created by the
 * first constructor call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DranoNo.Platform;
using DranoNo.Simulation;
using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using PropertyInfo = System.Reflection.PropertyInfo;

namespace BeerGame.Simulation
{
    public class MTSV3 : Agent, ISupplyAgent
    {
        /// <summary>
        /// Static, so every MTSV3 instance returns this same dictionary from PropertyMap; it is
        /// created on the first construction only.
        /// </summary>
        private static Dictionary<string, PropertyInfo> mKeyPropertyMap;
        /// <summary>
        /// Cached from Depth in Configure, because Depth walks every downstream customer on each
        /// access.
        /// </summary>
        private int mDepth;

        // enum used for output calculations
        private enum OutputVars
        {
            /// <summary>
            /// Members without an explicit value count up from the previous one, so this block runs
            /// 1 to 14; inserting a member here shifts the values of all later members in the
            /// block.
            /// </summary>
            NewUnitsOrdered = 1, 
            ArrivingNewOrders, 
            NewOrdersBacklog,
            NewOrdersFulfilled,
            ReceiveFinishedPackages,
            FinishedGoodsInventory,
            ReplacementUnitsShipped,
            NewUnitsShipped,
            FirmForecast,
            TargetFinishedGoodsInventory,
            PctReplacementUnits,
            ProductionUnitsOrdered,
            DesiredDaysOfFinishedGoodsInventory,
            OrdersBacklogAdjustment,
            /// <summary>
            /// The numbering jumps here, so 15 to 20 are unassigned; ArrivingReplacementOrders is
            /// 22 and RawMaterialUnitsOrdered ends this run at 33.
            /// </summary>
            OutMovingAverage = 21,
            ArrivingReplacementOrders,
            ReplacementReturnOrdersBacklog,
            ReplacementOrdersFulfilled,
            ArrivingProductionOrders,
            ProductionOrdersBacklog,
            ProductionUnitsMoved,
            ProductionUtilization,
            ReceiveWorkPackages,
            RawMaterialInventory,
            ProductionAndTest,
            TargetRawMaterialInventory,
            RawMaterialUnitsOrdered,
            RawMaterialOrderAdjustment = 35,
            DesiredDaysOfRawMaterialInventory,
            TotalUnitsShipped,
            AverageYield,
            ProductionCapacity = 40,
            TimeToAddCapacity = 42,
            CapacityRatio = 44,
            RawMaterialUnitsMoved = 47,
            DeliveryCapitalCosts = 50,
            DeliveryFacilityCosts,
            CosttoDeliverandReturn,
            DeliveryLaborCosts,
            AvgDeliveryLaborCostPerUnit,
            AvgDeliveryLaborDirectCostPerUnit,
            ShippingCosts,
            AvgDeliveryCycleTime,
            FinishedGoodsInventoryDaysOfSupply,
            FinishedGoodsInventoryHoldingCosts,
            OrderFulfillmentFraction,
            DaysSalesOutstanding,
            DaysPayableOutstanding,
            TotalInventoryDaysofSupply,
            ReturnOnWorkingCapital = 65,
            TotalInventory,
            InventoryValue,
            ProductionCapitalCosts,
            ProductionFacilityCosts,
            CosttoMake,
            ProductionLaborCosts,
            AvgProductionLaborCostPerUnit,
            AvgProductionLaborDirectCostPerUnit,
            AvgProductionCycleTime,
            RawMaterialInventoryDaysOfSupply,
            RawMaterialInventoryHoldingCosts,
            OrderFulfillmentCycleTime,
            TotalSCMCost,
            CustomerBillings,
            AccountsReceivable,
            Revenues,
            CashBalance,
            Expenses,
            Profit,
            PercentProfit,
            AverageProfit,
            SourcingCapitalCosts,
            SourcingFacilityCosts,
            CostToSource,
            SourcingLaborCosts,
            AvgSourcingLaborCostPerUnit,
            AvgSourcingLaborDirectCostPerUnit,
            AvgSourcingCycleTime,
            DirectMaterialCost,
            CostOfGoodsSold,
            ReturnOnSupplyChainFixedAssets,
            BillingsFromSuppliers,
            AccountsPayable,
            PaymentsToSuppliers,
            CostOfAddingCapacity,
            CostOfRemovingCapacity,
            CostOfChangesinProductionCapacity,
            AddCapacity = 120,
            RemoveCapacity = 121,
            NewOrdersBacklogDifference = 122, 
            NewOrdersBacklogAdjustment = 123,
            ProductionOrdersBacklogDifference = 124, 
            ProductionOrdersBacklogAdjustment = 125,
            DesiredProductionCapacity = 126,
            ProductionCapacityDifference = 127 
        }

        /// <summary>
        /// Keyed by the agent at the sending end of each incoming Orders connection, holding that
        /// connection's "Def.Distribution" series.
        /// </summary>
        private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mOrderDistributions;
        private List<ISupplyAgent> mCustomers;
        /// <summary>
        /// One entry per customer in mCustomers, each starting at 0 when Configure runs.
        /// </summary>
        private Dictionary<ISupplyAgent, double> mOrderBacklog;

        /// <summary>
        /// Only creates empty collections; Configure fills them from the model's connections.
        /// </summary>
        public MTSV3()
            : base()
        {
            base.Publish = true;
            // The first instance builds the shared map, and later instances reuse it.
            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }

            mOrderDistributions = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
            mCustomers = new List<ISupplyAgent>();
            mOrderBacklog = new Dictionary<ISupplyAgent, double>();
        }

        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
                Type t = GetType();
            }
        }

        public override void InitBrix(DranoNo.Simulation.IWorld world, RenvoDor.Model.IBrix brix)
        {
            world.Logger.LogDebug("Initializing MTSV3 " + brix.Name);

            base.InitBrix(world, brix);
        }

        #region IAgent Implementation

        public override IDictionary<string, PropertyInfo> PropertyMap
        {
            get { return mKeyPropertyMap; }
        }

        public override void Configure()
        {
            World.Logger.LogDebug("Configuring MSTV3 " + Name);
            base.Configure();
            // Read once here, because every behaviour registered below needs the same depth value.
            mDepth = Depth;

            // Validate order distibutions

            IAssociation orders = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
            // Validation only logs warnings or errors and does not stop configuration, so badly
            // allocated distributions are still loaded below.
            IList<IConnection> assoc = ReferenceBrix.GetConnectionsToMyAssociation(orders);
            Validation.OrderDistributions(World.Logger, ReferenceBrix, World.Converter, assoc);

            // Each ordering value is a band plus the depth: at depth 2, SDInit and SDStep get
            // 10002, and SDInit2 and SDStep2 get 1000002. Both fixed-step behaviours use the
            // world's time step.
            AddBehavior(new StartTimeDelegateBehavior(SDInit, 10000 + mDepth));
            AddBehavior(new StartTimeDelegateBehavior(SDInit2, scmWorld.SupplyChainStartDepth + mDepth));
            AddBehavior(new FixedStepDelegateBehavior(SDStep, 10000 + mDepth, World.TimeStep.Value));
            AddBehavior(new FixedStepDelegateBehavior(SDStep2, scmWorld.SupplyChainStartDepth + mDepth, World.TimeStep.Value));

            // add orders backlog amounts
            mOrderBacklog.Clear();
            // Both collections are emptied before refilling. A second Shipments connection to the
            // same customer would make mOrderBacklog.Add throw, because Dictionary rejects
            // duplicate keys.
            mCustomers.Clear();
            IAssociation bldmtrls = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
            IList<IConnection> bldmtrlsconnections = ReferenceBrix.GetConnectionsFromMyAssociation(bldmtrls);
            foreach (IConnection connection in bldmtrlsconnections)
            {
                ISupplyAgent customer = World.GetRenvoDorFromId(connection.ToId) as ISupplyAgent;
                // A connection whose target is not an ISupplyAgent is skipped, so it gets neither
                // a customer entry nor a backlog.
                if (customer != null)
                {
                    mCustomers.Add(customer);
                    mOrderBacklog.Add(customer, 0);
                }
            }

            mOrderDistributions.Clear();
            // add order distributions;
            IAssociation orderdistributions = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
            IList<IConnection> orderconnections = ReferenceBrix.GetConnectionsToMyAssociation(orderdistributions);
            foreach (IConnection connection in orderconnections)
            {
                // Uses FromId, not ToId: on an Orders connection the customer is the sender.
                ISupplyAgent customer = World.GetRenvoDorFromId(connection.FromId) as ISupplyAgent;
                if (customer != null)
                {
                    mOrderDistributions.Add(customer, World.Converter.GetTimeSeriesDataCollection(connection, "Def.Distribution"));
                }
            }
        }

        private void SDInit(double currentTime)
        {
            World.Logger.LogDebug("Initializing the MTSV3 " + Name);
            // Publish is set again at simulation start, on top of the constructor setting it.
            Publish = true;
    
        }

        private void SDInit2(double currentTime)
        {

        }


        private void SDStep(double currentTime)
        {

        }

        private void SDStep2(double currentTime)
        {

        }

        #endregion


        #region ISupplyAgent Implementation

        /// <summary>
        /// Recomputed on every read. An agent with no customers has depth 1, and one that ships to
        /// customers of depth 1 and 3 has depth 4, so agents further upstream get larger values.
        /// </summary>
        public int Depth
        {
            get
            {
                int depth = 0;
                IAssociation customers = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
                IList<IConnection> customerConnections = ReferenceBrix.GetConnectionsFromMyAssociation(customers);
                // A null or empty connection list leaves depth at 0, so the result is 1.
                if (customerConnections != null && customerConnections.Count > 0)
                {
                    foreach (IConnection connection in customerConnections)
                    {
                        ISupplyAgent customer = World.GetRenvoDorFromId(connection.ToId) as ISupplyAgent;
                        if (customer != null)
                        {
                            depth = Math.Max(depth, customer.Depth);
                        }
                    }
                }

                depth++;

                return depth;
            }
        }
        #endregion 

        public double MyOrdersToSupplier(ISupplyAgent supplier, double currentTime)
        {
            return 0;
        }

        public double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime)
        {
            return 0;
        }
    }
}
