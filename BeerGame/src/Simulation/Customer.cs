/*
 * Simulation agent that turns a demand time series into published order values and sums what its
 * suppliers ship back. InitBrix reads the Definition.Orders series. Configure then rebuilds the
 * supplier list and per-supplier distribution series from incoming Orders connections, and
 * registers two start-time and two fixed-step behaviors. In each pair, the first behavior sets
 * Orders from the series and the second sums MyShipmentsToCustomer over the suppliers into
 * Receipts; each assignment calls PublishResult. Suppliers read their share of the demand through
 * MyOrdersToSupplier.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DranoNo.Analysis;
using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace BeerGame.Simulation
{
    public class Customer : Agent, ISupplyAgent
    {
        #region Members

        private RenvoDor.Properties.Value.TimeSeriesDataCollection mOrdersTS;
        private double mOrders;
        private double mReceipts;
        private List<ISupplyAgent> mSuppliers;
        private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mOrderDistributions;
        /// <summary>
        /// A static map from property key to PropertyInfo. It is filled once, on the first
        /// constructor call, from that instance's runtime type, and PropertyMap returns it for
        /// every instance.
        /// </summary>
        private static Dictionary<string, PropertyInfo> mKeyPropertyMap;
        private const string DefinitionOrders = "Definition.Orders";
        private const string DefinitionOrderDist = "Definition.OrderDist";
        #endregion
        #region Construction

        public Customer() : base()
        {
            Publish = true;
            if (mKeyPropertyMap == null)
                InitKeyPropertyMap();

            mOrderDistributions = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
            mSuppliers = new List<ISupplyAgent>();
        }

        public override void InitBrix(IWorld world, IBrix brix)
        {
            world.Logger.LogDebug("Initializing customer " + brix.Name);
            base.InitBrix(world, brix);
            mOrdersTS = World.Converter.GetTimeSeriesDataCollection(brix, DefinitionOrders);
        }

        public override void Configure()
        {
            World.Logger.LogDebug("Configuring customer " + Name);
            base.Configure();

            // Both collections are cleared first because Dictionary.Add throws on a duplicate key,
            // so a second Configure call would otherwise fail on the first supplier already
            // present.
            mOrderDistributions.Clear();
            mSuppliers.Clear();
            IAssociation assoc = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
            Validation.OrderDistributions(World.Logger, ReferenceBrix, World.Converter, ReferenceBrix.GetConnectionsToMyAssociation(assoc) );

            foreach (IConnection conn in ReferenceBrix.GetConnectionsToMyAssociation(assoc))
            {
                // Only connections whose source resolves to an ISupplyAgent become suppliers; all
                // others are skipped without error.
                ISupplyAgent supplier = (World.GetRenvoDorFromId(conn.FromId) as ISupplyAgent);
                if (supplier != null)
                {
                    mSuppliers.Add(supplier);
                    mOrderDistributions.Add(supplier, World.Converter.GetTimeSeriesDataCollection(conn, "Def.Distribution"));
                }
            }

            // Depth offsets the value passed to each behavior. Customer.Depth is always 0, so here
            // the values are 10000 and scmWorld.SupplyChainStartDepth, while a warehouse of depth
            // 2 uses 10002 and that start depth plus 2.
            AddBehavior(new StartTimeDelegateBehavior(SDInit, 10000 + Depth));
            AddBehavior(new StartTimeDelegateBehavior(SDInit2, scmWorld.SupplyChainStartDepth + Depth));
            AddBehavior(new FixedStepDelegateBehavior(SDStep, 10000 + Depth, World.TimeStep.Value));
            AddBehavior(new FixedStepDelegateBehavior(SDStep2, scmWorld.SupplyChainStartDepth + Depth, World.TimeStep.Value));
        }

        private void InitKeyPropertyMap()
        {
            // Registers the two Definition keys against properties found by name through
            // reflection; the null check keeps a repeated call from adding duplicate keys.
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
                Type thisType = this.GetType();
                mKeyPropertyMap.Add(DefinitionOrders, thisType.GetProperty("OrdersTS"));
                mKeyPropertyMap.Add(DefinitionOrderDist, thisType.GetProperty("OrderDist"));
            }
        }

        #endregion
        #region Properties
        public override IDictionary<string, PropertyInfo> PropertyMap
        {
            get { return mKeyPropertyMap; }
        }

        //Supplied State Variables
        /// <summary>
        /// Definition.Orders
        /// </summary>
        public TimeSeriesDataCollection OrdersTS
        {
          get { return mOrdersTS; }
          set { mOrdersTS = value; }
        }
        #endregion
        #region Results

        private static readonly object OutOrders = new object();
        /// <summary>
        /// The custom accessors store handlers in ResultEvents under the static OutOrders key, so
        /// the event needs no backing field of its own.
        /// </summary>
        private event PublicationHandlerDelegate PublishOrders
        {
            add { ResultEvents.AddHandler(OutOrders, value); }
            remove { ResultEvents.RemoveHandler(OutOrders, value); }
        }
        public double Orders
        {
            get { return mOrders; }
            set
            {
                mOrders = value;
                // Every assignment, even of an unchanged value, passes the value to PublishResult
                // under output id 1 with the unit label Units.
                PublishResult(OutOrders, (int)OutputVars.Orders, mOrders, "Units");
            }
        }

        private static readonly object OutReceipts = new object();
        private event PublicationHandlerDelegate PublishReceipts
        {
            add { ResultEvents.AddHandler(OutReceipts, value); }
            remove { ResultEvents.RemoveHandler(OutReceipts, value); }
        }
        public double Receipts
        {
            get { return mReceipts; }
            set
            {
                mReceipts = value;
                PublishResult(OutReceipts, (int)OutputVars.Receipts, value, "Units");
            }
        }

        /// <summary>
        /// Links a subscriber's handler to the matching event by PropertyId: 1 for Orders and 2 for
        /// Receipts. Any other id gets only the base handling.
        /// </summary>
        protected override void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails publication)
        {

            // While Publish is false, the request is dropped before the base class sees it, so a
            // subscription made at that point is not attached.
            if (!Publish)
                return;

            base.AttachSubscriber(subscription, publication);

            if (subscription.PublicationHandler == null)
                return;

            switch (subscription.PropertyId)
            {
                case (int)OutputVars.Orders:
                    PublishOrders += subscription.PublicationHandler;
                    break;
                case (int)OutputVars.Receipts:
                    PublishReceipts += subscription.PublicationHandler;
                    break;
            }
        }
        private enum OutputVars
        {
            Orders = 1,
            Receipts = 2

        }
        #endregion
        #region Agent Logic
        public int Depth
        {
            get { return 0; }
        }

        /// <summary>
        /// Gives a supplier its share of the current demand, treating the distribution value as a
        /// percentage: Orders of 40 with a distribution of 25 yields 10. A supplier with no
        /// distribution entry gets 0.
        /// </summary>
        public double MyOrdersToSupplier(ISupplyAgent supplier, double currentTime)
        {
            TimeSeriesDataCollection dist = null;
            if (mOrderDistributions.TryGetValue(supplier, out dist))
                return (Orders * dist.Value(currentTime) / 100.0d);
            else
                return 0;
        }

        public double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime)
        {
            return 0.0;
        }

        #endregion
        #region Hey Listen

        private void SDInit(double currentTime)
        {
            // Publish is set before Orders is assigned, and the start-time order value comes from
            // the same series that SDStep reads.
            World.Logger.LogDebug("Running intialization code for customer " + Name);
            Publish = true;
            Orders = mOrdersTS.Value(currentTime);
        }

        private void SDInit2(double currentTime)
        {
            // Receipts is the sum of each supplier's MyShipmentsToCustomer for this customer at
            // the current time; with no suppliers it is 0.
            double rcpts = 0.0d;
            foreach (ISupplyAgent supplier in mSuppliers)
            {
                rcpts += supplier.MyShipmentsToCustomer(this, currentTime);
            }
            Receipts = rcpts;
        }

        private void SDStep(double currentTime)
        {
            // Publish is true only at whole time values: with a time step of 0.25 it is true at
            // 2.0 and false at 2.25, 2.5 and 2.75.
            Publish = ((currentTime % 1.0d) == 0.0d);
            Orders = mOrdersTS.Value(currentTime);
        }

        private void SDStep2(double currentTime)
        {
            double rcpts = 0.0d;
            foreach (ISupplyAgent supplier in mSuppliers)
            {
                rcpts += supplier.MyShipmentsToCustomer(this, currentTime);
            }
            Receipts = rcpts;
        }
        #endregion
    }
}
