/*
 * Simulates one producer in a supply chain as a stock-and-flow model: inventory, a three-stage
 * production pipeline and a smoothed expected order rate are integrated each time step, and a
 * chain of auxiliary rates is recomputed from them. Configure finds the customers through outgoing
 * "Shipments" connections and the suppliers through incoming "Orders" connections, then registers
 * four behaviors. SDInit and SDStep take in orders and compute shipments and desired production.
 * SDInit2 and SDStep2 pull material from suppliers and compute the production rate. Orders arrive
 * by asking each customer for MyOrdersToSupplier, and customers collect goods through
 * MyShipmentsToCustomer, which splits ShipmentRate by each customer's backlog. Each output setter
 * publishes its value under an OutputVars id, and AttachSubscriber wires subscribers to those same
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DranoNo;
using DranoNo.Analysis;
using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace BeerGame.Simulation
{
    public class Factory : Agent, ISupplyAgent
    {
        /// <summary>
        /// Keys that InitBrix passes to World.Converter to read each parameter and that
        /// InitKeyPropertyMap pairs with a property name; both use these same constants, so
        /// changing a key affects both the read and the map.
        /// </summary>
        private const string DefinitionMfrCycleTime = "Definition.MfrCycleTime";
        private const string DefinitionWIPAdjustment = "Definition.WIPAdjustment";
        private const string DefinitionInvAdjustmentTime = "Definition.InvAdjustmentTime";
        private const string DefinitionMinOrderProcTime = "Definition.MinOrderProcTime";
        private const string DefinitionTimeToAvgOrders = "Definition.TimeToAvgOrders";
        private const string DefinitionSafetyStockCoverage = "Definition.SafetyStockCoverage";
        private const string DefinitionOrderFillRatio = "Definition.OrderFillRatio";
        private const string DefinitionProductionContraint = "Definition.ProductionConstraint";
        /// <summary>
        /// Used only in the property map; the per-supplier distributions are read from each
        /// incoming Orders connection under "Def.Distribution" in Configure.
        /// </summary>
        private const string DefinitionOrderDist = "Definition.OrderDist";

        /// <summary>
        /// Static, so the map is built once, on the first Factory constructed, and every instance
        /// returns the same dictionary through PropertyMap.
        /// </summary>
        static private Dictionary<string, PropertyInfo> mKeyPropertyMap;

        #region SD Properties

        /// <summary>
        /// The parameters below are filled in InitBrix and only read by the SD behaviors. Most are
        /// used as divisors, so a zero value gives an infinite or NaN double rather than an
        /// exception.
        /// </summary>
        double mManufacturingCycleTime;
        public double ManufacturingCycleTime
        {
            get { return mManufacturingCycleTime; }
            set { mManufacturingCycleTime = value; }
        }

        double mWIPAdjustmentTime;
        public double WIPAdjustmentTime
        {
            get { return mWIPAdjustmentTime; }
            set { mWIPAdjustmentTime = value; }
        }

        double mInventoryAdjustmentTime;
        public double InventoryAdjustmentTime
        {
            get { return mInventoryAdjustmentTime; }
            set { mInventoryAdjustmentTime = value; }
        }

        double mMinimumOrderProcessingTime;
        public double MinimumOrderProcessingTime
        {
            get { return mMinimumOrderProcessingTime; }
            set { mMinimumOrderProcessingTime = value; }
        }

        double mTimeToAverageOrderRate;
        public double TimeToAverageOrderRate 
        {
            get { return mTimeToAverageOrderRate; }
            set { mTimeToAverageOrderRate = value; }
        }

        double mSafetyStockCoverage;
        public double SafetyStockCoverage
        {
            get { return mSafetyStockCoverage; }
            set { mSafetyStockCoverage = value; }
        }

        /// <summary>
        /// Lookup table read with Value(x), where x is MaximumShipmentRate / DesiredShipRate; its
        /// output is the fraction of desired shipments actually sent.
        /// </summary>
        TableFunctionDataCollection mOrderFulfillmentRatioTBL;
        public TableFunctionDataCollection OrderFulfillmentRatioTBL
        {
            get { return mOrderFulfillmentRatioTBL; }
            set { mOrderFulfillmentRatioTBL = value; }
        }

        /// <summary>
        /// Time series sampled at time 0 in SDInit and at the current time in SDStep; its value
        /// multiplies every stage outflow, so 1 leaves the pipeline flows unchanged and 0.5 halves
        /// them.
        /// </summary>
        TimeSeriesDataCollection mProductionConstraintTS;

        #endregion

        #region Stock Variables

        #region Outputs Map

        /// <summary>
        /// Ids that a subscription carries as PropertyId; each setter below publishes under one of
        /// them, and AttachSubscriber maps the same ints back to events, so the numbers are what a
        /// subscription must match.
        /// </summary>
        internal enum OutputVars
        {
            Inventory = 0x01,
            FirstStage = 0x02,
            SecondStage = 0x03,
            ThirdStage = 0x04,
            ExpectedOrderRate = 0x05,
            ShipmentRate = 0x06,
            Orders = 0x07,
            DesiredProduction = 0x08,
            WorkInProcess = 0x09,
            ProductionRate = 0x0A,
            DesiredShipRate = 0x0B,
            DesiredInventory = 0x0C,
            DesiredInventoryCoverage = 0x0D,
            ProductionStartRate = 0x0E,
            DesiredProductionStartRate = 0x0F,
            DesiredWIP = 0x10,
            ProdAdjustmentFromInv = 0x11,
            InventoryCoverage = 0x12,
            MaximumShipmentRate = 0x13,
            OrderFulfillmentRatio = 0x14,
            ChangeInExpectedOrders = 0x15,
            AdjustmentForWIP = 0x16,
            ProductionConstraint = 0x17,
            /// <summary>
            /// The two happiness outputs use ids outside the 0x01 to 0x17 block used by the model
            /// variables.
            /// </summary>
            CustomerHappiness = 0x64,
            SupplierHappiness = 0x65
        }

        #endregion

        /// <summary>
        /// Each output has a static key object; the event accessors store handlers in ResultEvents
        /// under that key, and the setter passes the same key to PublishResult together with the
        /// OutputVars id and a unit.
        /// </summary>
        static readonly object OutFirstStage = new object();
        /// <summary>
        /// Private event with custom accessors: AttachSubscriber adds handlers to it, and they live
        /// in the shared ResultEvents store rather than in a delegate field.
        /// </summary>
        private event PublicationHandlerDelegate PublishFirstStage { add { ResultEvents.AddHandler(Factory.OutFirstStage, value); } remove { ResultEvents.RemoveHandler(Factory.OutFirstStage, value); } }

        /// <summary>
        /// FirstStage, SecondStage and ThirdStage form a production pipeline: material enters
        /// FirstStage at ProductionStartRate, moves on at FirstMove and SecondMove, and leaves
        /// ThirdStage as ProductionRate into Inventory.
        /// </summary>
        double mFirstStage;
        public double FirstStage
        {
            get { return mFirstStage; }
            set
            {
                // Publishes before storing, so every set sends a value out, including each Euler
                // update in SDStep.
                this.PublishResult(Factory.OutFirstStage, (int)Factory.OutputVars.FirstStage, value, "Units");
                mFirstStage = value;
            }
        }

        /// <summary>
        /// Flow from FirstStage to SecondStage, computed as ProductionConstraint * FirstStage /
        /// (ManufacturingCycleTime / 3), so each stage delays material by a third of the cycle
        /// time; it has no OutputVars id and is not published.
        /// </summary>
        double mFirstMove;
        public double FirstMove
        {
            get { return mFirstMove; }
            set { mFirstMove = value; }
        }

        /// <summary>
        /// Flow from SecondStage to ThirdStage, computed the same way as FirstMove but from
        /// SecondStage.
        /// </summary>
        double mSecondMove;
        public double SecondMove
        {
            get { return mSecondMove; }
            set { mSecondMove = value; }
        }

        static readonly object OutSecondStage = new object();
        private event PublicationHandlerDelegate PublishSecondStage { add { ResultEvents.AddHandler(Factory.OutSecondStage, value); } remove { ResultEvents.RemoveHandler(Factory.OutSecondStage, value); } }

        double mSecondStage;
        public double SecondStage
        {
            get { return mSecondStage; }
            set
            {
                this.PublishResult(Factory.OutSecondStage, (int)Factory.OutputVars.SecondStage, value, "Units");
                mSecondStage = value;
            }
        }

        static readonly object OutThirdStage = new object();
        private event PublicationHandlerDelegate PublishThirdStage { add { ResultEvents.AddHandler(Factory.OutThirdStage, value); } remove { ResultEvents.RemoveHandler(Factory.OutThirdStage, value); } }

        double mThirdStage;
        public double ThirdStage
        {
            get { return mThirdStage; }
            set
            {
                this.PublishResult(Factory.OutThirdStage, (int)Factory.OutputVars.ThirdStage, value, "Units");
                mThirdStage = value;
            }
        }

        static readonly object OutInventory = new object();
        private event PublicationHandlerDelegate PublishInventory { add { ResultEvents.AddHandler(Factory.OutInventory, value); } remove { ResultEvents.RemoveHandler(Factory.OutInventory, value); } }

        /// <summary>
        /// Finished-goods stock: SDStep raises it by ProductionRate and lowers it by ShipmentRate,
        /// each multiplied by the time step.
        /// </summary>
        double mInventory;
        public double Inventory
        {
            get { return mInventory; }
            set
            {
                this.PublishResult(Factory.OutInventory, (int)Factory.OutputVars.Inventory, value, "Units");
                mInventory = value;
            }
        }

        #endregion

        #region Auxillary Variables

        #region Outputs Map

        static readonly object OutExpectedOrderRate = new object();
        private event PublicationHandlerDelegate PublishExpectedOrderRate { add { ResultEvents.AddHandler(Factory.OutExpectedOrderRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutExpectedOrderRate, value); } }

        /// <summary>
        /// A stock that moves toward Orders by ChangeInExpectedOrders each step, which is
        /// first-order smoothing with TimeToAverageOrderRate as its time constant.
        /// </summary>
        double mExpectedOrderRate;
        public double ExpectedOrderRate
        {
            get { return mExpectedOrderRate; }
            set
            {
                this.PublishResult(Factory.OutExpectedOrderRate, (int)Factory.OutputVars.ExpectedOrderRate, value, "Units");
                mExpectedOrderRate = value;
            }
        }

        static readonly object OutShipmentRate = new object();
        private event PublicationHandlerDelegate PublishShipmentRate { add { ResultEvents.AddHandler(Factory.OutShipmentRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutShipmentRate, value); } }

        /// <summary>
        /// Total shipped this step; MyShipmentsToCustomer divides it among customers in proportion
        /// to their backlogs.
        /// </summary>
        double mShipmentRate;
        public double ShipmentRate
        {
            get { return mShipmentRate; }
            set
            {
                this.PublishResult(Factory.OutShipmentRate, (int)Factory.OutputVars.ShipmentRate, value, "Units");
                mShipmentRate = value;
            }
        }

        static readonly object OutOrders = new object();
        private event PublicationHandlerDelegate PublishOrders { add { ResultEvents.AddHandler(Factory.OutOrders, value); } remove { ResultEvents.RemoveHandler(Factory.OutOrders, value); } }

        /// <summary>
        /// Sum of every customer's orders received this step.
        /// </summary>
        double mOrders;
        public double Orders
        {
            get { return mOrders; }
            set
            {
                this.PublishResult(Factory.OutOrders, (int)Factory.OutputVars.Orders, value, "Units");
                mOrders = value;
            }
        }

        static readonly object OutDesiredProduction = new object();
        private event PublicationHandlerDelegate PublishDesiredProduction { add { ResultEvents.AddHandler(Factory.OutDesiredProduction, value); } remove { ResultEvents.RemoveHandler(Factory.OutDesiredProduction, value); } }

        /// <summary>
        /// ExpectedOrderRate plus the inventory correction, floored at zero so a large inventory
        /// surplus never gives negative planned production.
        /// </summary>
        double mDesiredProduction;
        public double DesiredProduction
        {
            get { return mDesiredProduction; }
            set
            {
                this.PublishResult(Factory.OutDesiredProduction, (int)Factory.OutputVars.DesiredProduction, value, "Units");
                mDesiredProduction = value;
            }
        }

        static readonly object OutWorkInProcess = new object();
        private event PublicationHandlerDelegate PublishWorkInProcess { add { ResultEvents.AddHandler(Factory.OutWorkInProcess, value); } remove { ResultEvents.RemoveHandler(Factory.OutWorkInProcess, value); } }

        /// <summary>
        /// Sum of the three stage stocks, compared with DesiredWIP to give AdjustmentForWIP.
        /// </summary>
        double mWorkInProcess;
        public double WorkInProcess
        {
            get { return mWorkInProcess; }
            set
            {
                this.PublishResult(Factory.OutWorkInProcess, (int)Factory.OutputVars.WorkInProcess, value, "Units");
                mWorkInProcess = value;
            }
        }

        static readonly object OutProductionRate = new object();
        private event PublicationHandlerDelegate PublishProductionRate { add { ResultEvents.AddHandler(Factory.OutProductionRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutProductionRate, value); } }

        /// <summary>
        /// Outflow of ThirdStage into Inventory, set in SDInit2 and SDStep2 and then used by the
        /// next SDStep's integration.
        /// </summary>
        double mProductionRate;
        public double ProductionRate
        {
            get { return mProductionRate; }
            set
            {
                this.PublishResult(Factory.OutProductionRate, (int)Factory.OutputVars.ProductionRate, value, "Units");
                mProductionRate = value;
            }
        }

        static readonly object OutDesiredShipRate = new object();
        private event PublicationHandlerDelegate PublishDesiredShipRate { add { ResultEvents.AddHandler(Factory.OutDesiredShipRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutDesiredShipRate, value); } }

        /// <summary>
        /// Set equal to Orders each time it is computed, but kept as a separate published output.
        /// </summary>
        double mDesiredShipRate;
        public double DesiredShipRate
        {
            get { return mDesiredShipRate; }
            set
            {
                this.PublishResult(Factory.OutDesiredShipRate, (int)Factory.OutputVars.DesiredShipRate, value, "Units");
                mDesiredShipRate = value;
            }
        }

        static readonly object OutDesiredInventory = new object();
        private event PublicationHandlerDelegate PublishDesiredInventory { add { ResultEvents.AddHandler(Factory.OutDesiredInventory, value); } remove { ResultEvents.RemoveHandler(Factory.OutDesiredInventory, value); } }

        /// <summary>
        /// ExpectedOrderRate times DesiredInventoryCoverage; e.g. 4 units per time unit with a
        /// coverage of 4 gives 16.
        /// </summary>
        double mDesiredInventory;
        public double DesiredInventory
        {
            get { return mDesiredInventory; }
            set
            {
                this.PublishResult(Factory.OutDesiredInventory, (int)Factory.OutputVars.DesiredInventory, value, "Units");
                mDesiredInventory = value;
            }
        }

        static readonly object OutDesiredInventoryCoverage = new object();
        private event PublicationHandlerDelegate PublishDesiredInventoryCoverage { add { ResultEvents.AddHandler(Factory.OutDesiredInventoryCoverage, value); } remove { ResultEvents.RemoveHandler(Factory.OutDesiredInventoryCoverage, value); } }

        double mDesiredInventoryCoverage;
        public double DesiredInventoryCoverage 
        {
            get { return mDesiredInventoryCoverage; }
            set
            {
                this.PublishResult(Factory.OutDesiredInventoryCoverage, (int)Factory.OutputVars.DesiredInventoryCoverage, value, "Units");
                mDesiredInventoryCoverage = value;
            } 
        }

        static readonly object OutProductionStartRate = new object();
        private event PublicationHandlerDelegate PublishProductionStartRate { add { ResultEvents.AddHandler(Factory.OutProductionStartRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutProductionStartRate, value); } }

        /// <summary>
        /// Actual inflow to FirstStage: what the suppliers ship to this factory, or
        /// DesiredProductionStartRate when there are no suppliers.
        /// </summary>
        double mProductionStartRate;
        public double ProductionStartRate
        {
            get { return mProductionStartRate; }
            set
            {
                this.PublishResult(Factory.OutProductionStartRate, (int)Factory.OutputVars.ProductionStartRate, value, "Units");
                mProductionStartRate = value;
            }
        }

        static readonly object OutDesiredProductionStartRate = new object();
        private event PublicationHandlerDelegate PublishDesiredProductionStartRate { add { ResultEvents.AddHandler(Factory.OutDesiredProductionStartRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutDesiredProductionStartRate, value); } }

        /// <summary>
        /// The start rate the factory wants; MyOrdersToSupplier splits it among suppliers by their
        /// distribution percentages.
        /// </summary>
        double mDesiredProductionStartRate;
        public double DesiredProductionStartRate
        {
            get { return mDesiredProductionStartRate; }
            set
            {
                this.PublishResult(Factory.OutDesiredProductionStartRate, (int)Factory.OutputVars.DesiredProductionStartRate, value, "Units");
                mDesiredProductionStartRate = value;
            }
        }

        static readonly object OutDesiredWIP = new object();
        private event PublicationHandlerDelegate PublishDesiredWIP { add { ResultEvents.AddHandler(Factory.OutDesiredWIP, value); } remove { ResultEvents.RemoveHandler(Factory.OutDesiredWIP, value); } }

        double mDesiredWIP;
        public double DesiredWIP
        {
            get { return mDesiredWIP; }
            set
            {
                this.PublishResult(Factory.OutDesiredWIP, (int)Factory.OutputVars.DesiredWIP, value, "Units");
                mDesiredWIP = value;
            }
        }

        static readonly object OutProductionAdjustmentFromInventory = new object();
        private event PublicationHandlerDelegate PublishProductionAdjustmentFromInventory { add { ResultEvents.AddHandler(Factory.OutProductionAdjustmentFromInventory, value); } remove { ResultEvents.RemoveHandler(Factory.OutProductionAdjustmentFromInventory, value); } }

        /// <summary>
        /// (DesiredInventory - Inventory) / InventoryAdjustmentTime, positive when stock is short
        /// and negative when it is in surplus.
        /// </summary>
        double mProductionAdjustmentFromInventory;
        public double ProductionAdjustmentFromInventory
        {
            get { return mProductionAdjustmentFromInventory; }
            set
            {
                this.PublishResult(Factory.OutProductionAdjustmentFromInventory, (int)Factory.OutputVars.ProdAdjustmentFromInv, value, "Units");
                mProductionAdjustmentFromInventory = value;
            }
        }

        static readonly object OutInventoryCoverage = new object();
        private event PublicationHandlerDelegate PublishInventoryCoverage { add { ResultEvents.AddHandler(Factory.OutInventoryCoverage, value); } remove { ResultEvents.RemoveHandler(Factory.OutInventoryCoverage, value); } }

        /// <summary>
        /// Inventory / ShipmentRate, how many time units the current stock lasts at the current
        /// shipment rate; 0 when nothing ships.
        /// </summary>
        double mInventoryCoverage;
        public double InventoryCoverage
        {
            get { return mInventoryCoverage; }
            set
            {
                this.PublishResult(Factory.OutInventoryCoverage, (int)Factory.OutputVars.InventoryCoverage, value, "Units");
                mInventoryCoverage = value;
            }
        }

        static readonly object OutMaximumShipmentRate = new object();
        private event PublicationHandlerDelegate PublishMaximumShipmentRate { add { ResultEvents.AddHandler(Factory.OutMaximumShipmentRate, value); } remove { ResultEvents.RemoveHandler(Factory.OutMaximumShipmentRate, value); } }

        /// <summary>
        /// Inventory / MinimumOrderProcessingTime, the most that could ship if all stock left
        /// within the minimum processing time; e.g. 16 units over 2 gives 8.
        /// </summary>
        double mMaximumShipmentRate;
        public double MaximumShipmentRate
        {
            get { return mMaximumShipmentRate; }
            set
            {
                this.PublishResult(Factory.OutMaximumShipmentRate, (int)Factory.OutputVars.MaximumShipmentRate, value, "Units");
                mMaximumShipmentRate = value;
            }
        }

        static readonly object OutOrderFulfillmentRatio = new object();
        private event PublicationHandlerDelegate PublishOrderFulfillmentRatio { add { ResultEvents.AddHandler(Factory.OutOrderFulfillmentRatio, value); } remove { ResultEvents.RemoveHandler(Factory.OutOrderFulfillmentRatio, value); } }

        /// <summary>
        /// Output of the fulfillment table; multiplied by DesiredShipRate to give ShipmentRate.
        /// </summary>
        double mOrderFulfillmentRatio;
        public double OrderFulfillmentRatio
        {
            get { return mOrderFulfillmentRatio; }
            set
            {
                this.PublishResult(Factory.OutOrderFulfillmentRatio, (int)Factory.OutputVars.OrderFulfillmentRatio, value, "Ratio");
                mOrderFulfillmentRatio = value;
            }
        }

        static readonly object OutProductionConstraint = new object();
        private event PublicationHandlerDelegate PublishProductionConstraint { add { ResultEvents.AddHandler(Factory.OutProductionConstraint, value); } remove { ResultEvents.RemoveHandler(Factory.OutProductionConstraint, value); } }

        /// <summary>
        /// Stored as a fraction but published times 100 under the unit "Percent", so a stored 0.5
        /// reaches subscribers as 50.
        /// </summary>
        double mProductionConstraint;
        public double ProductionConstraint
        {
            get { return mProductionConstraint; }
            set
            {
                this.PublishResult(Factory.OutProductionConstraint, (int)Factory.OutputVars.ProductionConstraint, value * 100, "Percent");
                mProductionConstraint = value;
            }
        }

        static readonly object OutChangeInExpectedOrders = new object();
        private event PublicationHandlerDelegate PublishChangeInExpectedOrders { add { ResultEvents.AddHandler(Factory.OutChangeInExpectedOrders, value); } remove { ResultEvents.RemoveHandler(Factory.OutChangeInExpectedOrders, value); } }

        /// <summary>
        /// (Orders - ExpectedOrderRate) / TimeToAverageOrderRate; e.g. orders 6, expected 4 and
        /// averaging time 4 give 0.5 per time unit.
        /// </summary>
        double mChangeInExpectedOrders;
        public double ChangeInExpectedOrders 
        {
            get { return mChangeInExpectedOrders; }
            set
            {
                this.PublishResult(Factory.OutChangeInExpectedOrders, (int)Factory.OutputVars.ChangeInExpectedOrders, value, "Units");
                mChangeInExpectedOrders = value;
            }
        }

        static readonly object OutAdjustmentForWIP = new object();
        private event PublicationHandlerDelegate PublishAdjustmentForWIP { add { ResultEvents.AddHandler(Factory.OutAdjustmentForWIP, value); } remove { ResultEvents.RemoveHandler(Factory.OutAdjustmentForWIP, value); } }

        /// <summary>
        /// (DesiredWIP - WorkInProcess) / WIPAdjustmentTime, added to DesiredProduction to form
        /// DesiredProductionStartRate.
        /// </summary>
        double mAdjustmentForWIP;
        public double AdjustmentForWIP
        {
            get { return mAdjustmentForWIP; }
            set
            {
                this.PublishResult(Factory.OutAdjustmentForWIP, (int)Factory.OutputVars.AdjustmentForWIP, value, "Units");
                mAdjustmentForWIP = value;
            }
        }

        static readonly object OutCustomerHappiness = new object();
        private event PublicationHandlerDelegate PublishCustomerHappiness { add { ResultEvents.AddHandler(Factory.OutCustomerHappiness, value); } remove { ResultEvents.RemoveHandler(Factory.OutCustomerHappiness, value); } }

        /// <summary>
        /// Write-only: the value is published but not stored, so it cannot be read back.
        /// </summary>
        public double CustomerHappiness
        {
            set
            {
                this.PublishResult(Factory.OutCustomerHappiness, (int)Factory.OutputVars.CustomerHappiness, value, "Ratio");
            }
        }

        static readonly object OutSupplierHappiness = new object();
        private event PublicationHandlerDelegate PublishSupplierHappiness { add { ResultEvents.AddHandler(Factory.OutSupplierHappiness, value); } remove { ResultEvents.RemoveHandler(Factory.OutSupplierHappiness, value); } }

        public double SupplierHappiness
        {
            set
            {
                this.PublishResult(Factory.OutSupplierHappiness, (int)Factory.OutputVars.SupplierHappiness, value, "Ratio");
            }
        }

        #endregion

        #endregion

        #region Supply Agent Interface Implementation

        /// <summary>
        /// Per-supplier percentage series keyed by the supplier agent, rebuilt in Configure from
        /// incoming Orders connections.
        /// </summary>
        Dictionary<ISupplyAgent, TimeSeriesDataCollection> mOrderDistributions;
        /// <summary>
        /// Customers in connection order; SDInit and SDStep poll each one for its orders.
        /// </summary>
        List<ISupplyAgent> mCustomers;
        /// <summary>
        /// Unshipped orders per customer: grows by each step's orders and shrinks when that
        /// customer takes its shipment share.
        /// </summary>
        Dictionary<ISupplyAgent, double> mOrderBacklog;
        /// <summary>
        /// Sum of all backlogs, this step's orders included, computed before any customer takes a
        /// shipment; MyShipmentsToCustomer divides by it but never lowers it, so every share in one
        /// step uses the same divisor.
        /// </summary>
        double mTotalBklg;
        /// <summary>
        /// Depth captured once in Configure and added to each behavior's ordering value.
        /// </summary>
        int mDepth;

        /// <summary>
        /// Position counted from the downstream end: one more than the deepest customer reached
        /// through outgoing Shipments connections, or 1 with no customers. Each read walks the
        /// customers again and reads their Depth in turn.
        /// </summary>
        public int Depth
        {
            get
            {
                int depth = 0;
                IAssociation association = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
                IList<IConnection> connectionsFromAssociation = ReferenceBrix.GetConnectionsFromMyAssociation(association);
                if (connectionsFromAssociation != null && connectionsFromAssociation.Count > 0)
                {

                    foreach (IConnection conn in connectionsFromAssociation)
                    {
                        // Targets that are not an ISupplyAgent are skipped and do not raise the
                        // depth.
                        ISupplyAgent customerAgent = World.GetRenvoDorFromId(conn.ToId) as ISupplyAgent;
                        if (customerAgent != null)
                        {
                            depth = Math.Max(depth, customerAgent.Depth);
                        }
                    }
                }
                depth++;    //custs dwn stream w/ deeper depth
                return depth;
            }
        }

        /// <summary>
        /// Orders this factory places with one supplier: DesiredProductionStartRate times that
        /// supplier's distribution value at currentTime, read as a percentage; e.g. 10 units with a
        /// value of 60 gives 6. A supplier with no distribution entry gets 0.
        /// </summary>
        public double MyOrdersToSupplier(ISupplyAgent supplier, double currentTime)
        {
            double supplierOrders = 0d;
            TimeSeriesDataCollection tsds;
            if (mOrderDistributions.TryGetValue(supplier, out tsds))
            {
                supplierOrders = DesiredProductionStartRate * tsds.Value(currentTime) / 100;
            }
            return supplierOrders;
        }

        /// <summary>
        /// Gives one customer its share of ShipmentRate in proportion to its backlog and subtracts
        /// that share from the backlog. Example: backlogs 30 and 10 make mTotalBklg 40; with
        /// ShipmentRate 20 the first gets 15 and the second 5, leaving 15 and 5. An unknown
        /// customer, or a total backlog of 0, gets 0.
        /// </summary>
        public double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime)
        {
            double cumulativeShipmentToCustomer = 0d;
            double customerBacklog;
            if (mOrderBacklog.TryGetValue(customer, out customerBacklog))
            {
                if (mTotalBklg != 0d)
                {
                    cumulativeShipmentToCustomer = ShipmentRate * (customerBacklog / mTotalBklg);
                    // The divisor stays fixed while the backlog falls, so each customer is meant
                    // to call once per step; a second call would ship again from the reduced
                    // backlog.
                    mOrderBacklog[customer] -= cumulativeShipmentToCustomer;
                }
            }
            return cumulativeShipmentToCustomer;
        }

        #endregion

        /// <summary>
        /// Turns publishing on and builds the shared property map on first construction; the three
        /// collections start empty and are filled in Configure.
        /// </summary>
        public Factory()
            : base()
        {
            Publish = true;
            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
            mOrderDistributions = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
            mCustomers = new List<ISupplyAgent>();
            mOrderBacklog = new Dictionary<ISupplyAgent, double>();
        }

        /// <summary>
        /// Reads every parameter by its definition key after the base Agent has run its own
        /// InitBrix; the fulfillment ratio comes back as a lookup table, the production constraint
        /// as a time series and the rest as plain doubles.
        /// </summary>
        public override void InitBrix(IWorld world, IBrix brix)
        {

            world.Logger.LogDebug("Initializing Factory " + brix.Name);
            base.InitBrix(world, brix);

            #region SD Properties
            mManufacturingCycleTime = World.Converter.GetDoubleVal(brix, Factory.DefinitionMfrCycleTime);
            mWIPAdjustmentTime = World.Converter.GetDoubleVal(brix, Factory.DefinitionWIPAdjustment);
            mInventoryAdjustmentTime = World.Converter.GetDoubleVal(brix, Factory.DefinitionInvAdjustmentTime);
            mMinimumOrderProcessingTime = World.Converter.GetDoubleVal(brix, Factory.DefinitionMinOrderProcTime);
            mTimeToAverageOrderRate = World.Converter.GetDoubleVal(brix, Factory.DefinitionTimeToAvgOrders);
            mSafetyStockCoverage = World.Converter.GetDoubleVal(brix, Factory.DefinitionSafetyStockCoverage);
            mOrderFulfillmentRatioTBL = World.Converter.GetTableFunctionDataCollection(brix, Factory.DefinitionOrderFillRatio);
            mProductionConstraintTS = World.Converter.GetTimeSeriesDataCollection(brix, Factory.DefinitionProductionContraint);
            #endregion
        }

        /// <summary>
        /// Pairs each definition key with a property found by reflection on the runtime type; the
        /// inner null check repeats the constructor's so the map is built only once.
        /// </summary>
        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
                Type type = GetType();

                mKeyPropertyMap.Add(Factory.DefinitionMfrCycleTime, type.GetProperty("ManufacturingCycleTime"));
                mKeyPropertyMap.Add(Factory.DefinitionWIPAdjustment, type.GetProperty("WIPAdjustmentTime"));
                mKeyPropertyMap.Add(Factory.DefinitionInvAdjustmentTime, type.GetProperty("InventoryAdjustmentTime"));
                mKeyPropertyMap.Add(Factory.DefinitionMinOrderProcTime, type.GetProperty("MinimumOrderProcessingTime"));
                mKeyPropertyMap.Add(Factory.DefinitionTimeToAvgOrders, type.GetProperty("TimeToAverageOrderRate"));
                mKeyPropertyMap.Add(Factory.DefinitionSafetyStockCoverage, type.GetProperty("SafetyStockCoverage"));
                mKeyPropertyMap.Add(Factory.DefinitionOrderFillRatio, type.GetProperty("OrderFulfillmentRatioTBL"));
                mKeyPropertyMap.Add(Factory.DefinitionProductionContraint, type.GetProperty("ProductionConstraintTS"));
                mKeyPropertyMap.Add(Factory.DefinitionOrderDist, type.GetProperty("OrderDist"));
            }
        }

        /// <summary>
        /// Returns the static map, so every Factory hands out the same dictionary.
        /// </summary>
        public override IDictionary<string, PropertyInfo> PropertyMap
        {
            get { return mKeyPropertyMap; }
        }

        /// <summary>
        /// Stores Depth, validates the order distributions on incoming Orders connections,
        /// registers the four SD behaviors, then rebuilds the customer and supplier tables.
        /// Clearing the tables first means a repeated Configure starts again from empty backlogs.
        /// </summary>
        public override void Configure()
        {
            World.Logger.LogDebug("Configuring Factory " + Name);
            base.Configure();

            mDepth = this.Depth;

            IAssociation association = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
            IList<IConnection> oConnsFromAssociation = ReferenceBrix.GetConnectionsToMyAssociation(association);
            Validation.OrderDistributions(World.Logger, ReferenceBrix, World.Converter, oConnsFromAssociation);

            // SDInit and SDStep get 10000 plus depth and SDInit2 and SDStep2 get
            // SupplyChainStartDepth plus depth, so agents at different chain positions get
            // different values within each pair. SDInit2 and SDStep2 read supplier shipments, and
            // suppliers read this factory's DesiredProductionStartRate set in SDInit and SDStep.
            AddBehavior(new StartTimeDelegateBehavior(SDInit, 10000 + mDepth));
            AddBehavior(new StartTimeDelegateBehavior(SDInit2, scmWorld.SupplyChainStartDepth + mDepth));
            // Both step behaviors run at World.TimeStep.Value, the same step size SDStep uses in
            // its integration.
            AddBehavior(new FixedStepDelegateBehavior(SDStep, 10000 + mDepth, World.TimeStep.Value));
            AddBehavior(new FixedStepDelegateBehavior(SDStep2, scmWorld.SupplyChainStartDepth + mDepth, World.TimeStep.Value));


            mOrderBacklog.Clear();
            mCustomers.Clear();
            IAssociation factoryShipmentsAssoc = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
            // Customers are the targets of this brix's outgoing Shipments connections; each starts
            // with a zero backlog, and a second connection to the same customer would make
            // Dictionary.Add throw.
            foreach (IConnection outCon in ReferenceBrix.GetConnectionsFromMyAssociation(factoryShipmentsAssoc))
            {
                ISupplyAgent customer = World.GetRenvoDorFromId(outCon.ToId) as ISupplyAgent;
                if (customer != null)
                {
                    mCustomers.Add(customer);
                    mOrderBacklog.Add(customer, 0d);
                }
            }

            mOrderDistributions.Clear();
            IAssociation factoryOrdersAssoc = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
            // Suppliers are the sources of incoming Orders connections; each connection carries
            // its own Def.Distribution series, later read by MyOrdersToSupplier.
            foreach (IConnection inCon in ReferenceBrix.GetConnectionsToMyAssociation(factoryOrdersAssoc))
            {
                ISupplyAgent supplier = World.GetRenvoDorFromId(inCon.FromId) as ISupplyAgent;
                if (supplier != null)
                {
                    mOrderDistributions.Add(supplier, World.Converter.GetTimeSeriesDataCollection(inCon, "Def.Distribution"));
                }
            }
        }

        #region SD Behaviors

        /// <summary>
        /// Puts every variable in a steady state at the start: Inventory equals DesiredInventory
        /// and each stage holds a third of DesiredWIP, so the inventory adjustment, the WIP
        /// adjustment and ChangeInExpectedOrders all start at 0. Example: Orders 4, processing time
        /// 2, safety coverage 2, cycle time 3 and constraint 1 give DesiredInventory 16, DesiredWIP
        /// 12, 4 per stage and FirstMove 4, matching Orders.
        /// </summary>
        private void SDInit(double currentTime)
        {
            World.Logger.LogDebug("Initializing the Factory " + Name);

            #region Auxillary Variables - No Def Dependents

            Publish = true;
            double totalOrders = 0d;
            // Order intake matches SDStep: mTotalBklg is rebuilt from zero while each customer's
            // orders are added to its backlog.
            mTotalBklg = 0d;
            foreach (ISupplyAgent customer in mCustomers)
            {
                double cumulativeOrdersReceived = customer.MyOrdersToSupplier(this, currentTime);
                totalOrders += cumulativeOrdersReceived;
                mTotalBklg += mOrderBacklog[customer] + cumulativeOrdersReceived; // the divisor of the shipment shares is the sum of the backlogs
                mOrderBacklog[customer] += cumulativeOrdersReceived;
            }
            Orders = totalOrders;

            DesiredShipRate = Orders;
            // Seeding the smoothed rate with current orders means no change is pending at the
            // start.
            ExpectedOrderRate = Orders;

            DesiredInventoryCoverage = MinimumOrderProcessingTime + SafetyStockCoverage;
            DesiredInventory = ExpectedOrderRate * DesiredInventoryCoverage;
            // Starting at the target makes ProductionAdjustmentFromInventory exactly 0.
            Inventory = DesiredInventory;
            // Sampled at time 0 here rather than at currentTime.
            ProductionConstraint = mProductionConstraintTS.Value(0d);
            ProductionAdjustmentFromInventory = (DesiredInventory - Inventory) / InventoryAdjustmentTime;
            DesiredProduction = Math.Max(0d, ExpectedOrderRate + ProductionAdjustmentFromInventory);
            DesiredWIP = DesiredProduction * ManufacturingCycleTime;
            // An even split over three stages, each with a delay of ManufacturingCycleTime / 3,
            // makes every stage outflow equal DesiredProduction when the constraint is 1.
            FirstStage = DesiredWIP / 3d;
            SecondStage = DesiredWIP / 3d;
            ThirdStage = DesiredWIP / 3d;
            FirstMove = ProductionConstraint * FirstStage / (ManufacturingCycleTime / 3d);
            SecondMove = ProductionConstraint * SecondStage / (ManufacturingCycleTime / 3d);

            WorkInProcess = FirstStage + SecondStage + ThirdStage;

            DesiredShipRate = Orders;

            MaximumShipmentRate = Inventory / MinimumOrderProcessingTime;
            // With no orders the table is read at ratio 1 instead of dividing by zero.
            if (DesiredShipRate != 0d)
            {
                OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value(MaximumShipmentRate / DesiredShipRate);
            }
            else
            {
                OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value(1d);
            }
            // Example: DesiredShipRate 4 and MaximumShipmentRate 8 read the table at 2; a table
            // value of 1 there ships all 4.
            ShipmentRate = DesiredShipRate * OrderFulfillmentRatio;

            ChangeInExpectedOrders = (Orders - ExpectedOrderRate) / TimeToAverageOrderRate;

            if (ShipmentRate != 0d)
            {
                InventoryCoverage = Inventory / ShipmentRate;
            }
            else
            {
                InventoryCoverage = 0d;
            }

            AdjustmentForWIP = (DesiredWIP - WorkInProcess) / WIPAdjustmentTime;
            // This is the value MyOrdersToSupplier splits among suppliers, so suppliers' first
            // orders from this factory depend on this method having run.
            DesiredProductionStartRate = AdjustmentForWIP + DesiredProduction;
            #endregion
        }

        /// <summary>
        /// Sets pipeline inflow and outflow: with no suppliers the factory starts what it wants,
        /// otherwise exactly what its suppliers ship to it now.
        /// </summary>
        private void SDInit2(double currentTime)
        {
            if (mOrderDistributions.Count == 0)
            {
                ProductionStartRate = DesiredProductionStartRate;
            }
            else
            {
                double totalProductionStarts = 0d;
                foreach (ISupplyAgent supplier in mOrderDistributions.Keys)
                {
                    // Each call takes this factory's share from the supplier and lowers its
                    // backlog there, so it runs once per supplier per step.
                    totalProductionStarts += supplier.MyShipmentsToCustomer(this, currentTime);
                }
                ProductionStartRate = totalProductionStarts;
            }

            // Outflow of the last stage, in the same form as FirstMove and SecondMove.
            ProductionRate = ProductionConstraint * ThirdStage / (ManufacturingCycleTime / 3d);
        }

        /// <summary>
        /// One Euler step: the stocks are integrated first with the rates left from the previous
        /// step, then the auxiliaries are recomputed from the new stocks. Publish is true only at
        /// whole time values; e.g. with a TimeStep of 0.25, one step in four.
        /// </summary>
        private void SDStep(double currentTime)
        {
            Publish = ((currentTime % 1) == 0);
            // The stocks are updated before the auxiliary block, so each one uses the previous
            // step's rates; moving these lines below it would change the integration.
            ExpectedOrderRate += (ChangeInExpectedOrders * World.TimeStep.Value);
            Inventory += (ProductionRate - ShipmentRate) * World.TimeStep.Value;
            // The three stage updates conserve material: what leaves one stage enters the next, so
            // WorkInProcess changes only by ProductionStartRate minus ProductionRate.
            FirstStage += (ProductionStartRate - FirstMove) * World.TimeStep.Value;
            SecondStage += (FirstMove - SecondMove) * World.TimeStep.Value;
            ThirdStage += (SecondMove - ProductionRate) * World.TimeStep.Value;

            #region Aux
            double totalOrders = 0d;
            // mTotalBklg is rebuilt as the sum of the customers' backlogs, this step's orders included.
            mTotalBklg = 0d;
            foreach (ISupplyAgent customer in mCustomers)
            {
                double cumulativeOrdersReceived = customer.MyOrdersToSupplier(this, currentTime);
                totalOrders += cumulativeOrdersReceived;
                mTotalBklg += mOrderBacklog[customer] + cumulativeOrdersReceived; // the divisor of the shipment shares is the sum of the backlogs
                mOrderBacklog[customer] += cumulativeOrdersReceived;
            }
            Orders = totalOrders;

            DesiredInventoryCoverage = MinimumOrderProcessingTime + SafetyStockCoverage;
            DesiredInventory = ExpectedOrderRate * DesiredInventoryCoverage;
            // Unlike SDInit, Inventory and the stages are not reset here; only the targets and
            // rates are recomputed.
            ProductionConstraint = mProductionConstraintTS.Value(currentTime);
            ProductionAdjustmentFromInventory = (DesiredInventory - Inventory) / InventoryAdjustmentTime;
            DesiredProduction = Math.Max(0d, ExpectedOrderRate + ProductionAdjustmentFromInventory);
            DesiredWIP = DesiredProduction * ManufacturingCycleTime;
            FirstMove = ProductionConstraint * FirstStage / (ManufacturingCycleTime / 3d);
            SecondMove = ProductionConstraint * SecondStage / (ManufacturingCycleTime / 3d);

            WorkInProcess = FirstStage + SecondStage + ThirdStage;

            DesiredShipRate = Orders;

            // Reads the backing field where SDInit uses the property; both hold the same value.
            MaximumShipmentRate = Inventory / mMinimumOrderProcessingTime;
            if (DesiredShipRate != 0d)
            {
                OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value(MaximumShipmentRate / DesiredShipRate);
            }
            else
            {
                OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value(1d);
            }
            ShipmentRate = DesiredShipRate * OrderFulfillmentRatio;

            ChangeInExpectedOrders = (Orders - ExpectedOrderRate) / TimeToAverageOrderRate;

            if (ShipmentRate != 0d)
            {
                InventoryCoverage = Inventory / ShipmentRate;
            }
            else
            {
                InventoryCoverage = 0d;
            }

            AdjustmentForWIP = (DesiredWIP - WorkInProcess) / WIPAdjustmentTime;
            DesiredProductionStartRate = AdjustmentForWIP + DesiredProduction;
            #endregion
        }

        /// <summary>
        /// The same inflow and outflow calculation as SDInit2, run each step, followed by the two
        /// happiness measures.
        /// </summary>
        private void SDStep2(double currentTime)
        {
            if (mOrderDistributions.Count == 0)
            {
                ProductionStartRate = DesiredProductionStartRate;
            }
            else
            {
                double totalProductionStarts = 0d;
                foreach (ISupplyAgent supplier in mOrderDistributions.Keys)
                {
                    totalProductionStarts += supplier.MyShipmentsToCustomer(this, currentTime);
                }
                ProductionStartRate = totalProductionStarts;
            }

            // The ProductionRate set here drives the next SDStep's Inventory and ThirdStage
            // updates.
            ProductionRate = (ProductionConstraint * ThirdStage) / (ManufacturingCycleTime / 3d);

            // Relative shipping shortfall |DesiredShipRate - ShipmentRate| / ShipmentRate, 0 when
            // nothing ships; e.g. desired 5 and shipped 4 give 0.25, and lower means closer to
            // demand.
            CustomerHappiness = ShipmentRate != 0d ? Math.Abs(DesiredShipRate - ShipmentRate) / ShipmentRate : 0d;
            // Relative inventory gap |DesiredInventory - Inventory| / Inventory, 0 when Inventory
            // is exactly 0; e.g. 16 desired and 20 held give 0.2.
            SupplierHappiness = Inventory != 0d ? Math.Abs(DesiredInventory - Inventory) / Inventory : 0d;
        }

        #endregion

        #region Attach Subscriber

        /// <summary>
        /// A subscription that arrives while Publish is false is dropped, so one made at a
        /// non-whole time after SDStep has run gets no handler. Otherwise the base attaches first,
        /// then PropertyId selects which output event receives the handler.
        /// </summary>
        protected override void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails publication)
        {
            if (Publish == false)
            {
                return;
            }
            base.AttachSubscriber(subscription, publication);
            if (subscription.PublicationHandler != null)
            {
                #region SD Outputs
                switch (subscription.PropertyId)
                {
                    case (int)OutputVars.FirstStage: PublishFirstStage += subscription.PublicationHandler; break;
                    case (int)OutputVars.SecondStage: PublishSecondStage += subscription.PublicationHandler; break;
                    case (int)OutputVars.ThirdStage: PublishThirdStage += subscription.PublicationHandler; break;
                    case (int)OutputVars.Inventory: PublishInventory += subscription.PublicationHandler; break;

                    case (int)OutputVars.ExpectedOrderRate: PublishExpectedOrderRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.ShipmentRate: PublishShipmentRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.Orders: PublishOrders += subscription.PublicationHandler; break;
                    case (int)OutputVars.DesiredProduction: PublishDesiredProduction += subscription.PublicationHandler; break;
                    case (int)OutputVars.WorkInProcess: PublishWorkInProcess += subscription.PublicationHandler; break;
                    case (int)OutputVars.ProductionRate: PublishProductionRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.DesiredShipRate: PublishDesiredShipRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.DesiredInventory: PublishDesiredInventory += subscription.PublicationHandler; break;
                    case (int)OutputVars.DesiredInventoryCoverage: PublishDesiredInventoryCoverage += subscription.PublicationHandler; break;
                    case (int)OutputVars.ProductionStartRate: PublishProductionStartRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.DesiredProductionStartRate: PublishDesiredProductionStartRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.DesiredWIP: PublishDesiredWIP += subscription.PublicationHandler; break;
                    case (int)OutputVars.ProdAdjustmentFromInv: PublishProductionAdjustmentFromInventory += subscription.PublicationHandler; break;
                    case (int)OutputVars.InventoryCoverage: PublishInventoryCoverage += subscription.PublicationHandler; break;
                    case (int)OutputVars.MaximumShipmentRate: PublishMaximumShipmentRate += subscription.PublicationHandler; break;
                    case (int)OutputVars.OrderFulfillmentRatio: PublishOrderFulfillmentRatio += subscription.PublicationHandler; break;
                    case (int)OutputVars.ProductionConstraint: PublishProductionConstraint += subscription.PublicationHandler; break;
                    case (int)OutputVars.ChangeInExpectedOrders: PublishChangeInExpectedOrders += subscription.PublicationHandler; break;
                    case (int)OutputVars.AdjustmentForWIP: PublishAdjustmentForWIP += subscription.PublicationHandler; break;

                    case (int)OutputVars.CustomerHappiness: PublishCustomerHappiness += subscription.PublicationHandler; break;
                    case (int)OutputVars.SupplierHappiness: PublishSupplierHappiness += subscription.PublicationHandler; break;

                    // Ids with no matching output, such as those of other agents, attach nothing
                    // here.
                    default: break;
                }
                #endregion
            }
        }

        #endregion
    }
}
