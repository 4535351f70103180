using System;
using System.Collections.Generic;
using System.Reflection;
using DranoNo.Analysis;
using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace BeerGame.Simulation
{
	/// <summary>
	/// Agent representing a warehouse in the Beer Game
	/// </summary>
	public class Warehouse : Agent, ISupplyAgent
	{
		/// <summary>
		/// Static, so it is shared by every Warehouse and built from the first instance's runtime
		/// type.
		/// </summary>
		private static Dictionary<string, PropertyInfo> mKeyPropertyMap; // property names to property info (for reflection), requires laziness because we can't use GetType in constructor

		private const string DefinitionInvAdjustTime = "Definition.InvAdjustTime";
		private const string DefinitionMinOrderProcTime = "Definition.MinOrderProcTime";
		private const string DefinitionAvgOrderRate = "Definition.AvgOrderRate";
		private const string DefinitionSafetyStockCoverage = "Definition.SafetyStockCoverage";
		private const string DefinitionOrderFillRatio = "Definition.OrderFillRatio";
		private const string DefinitionOrderDist = "Definition.OrderDist";

		private double mInventoryAdjustmentTime;				// Inventory Adjustment Time
		private double mMinimumOrderProcessingTime;				// Minimum Order Processing Time
		private double mTimeToAverageOrderRate;					// Time to Average Order Rate
		private double mSafetyStockCoverage;					// Safety Stock Coverage
		private double mOrderFulfillmentRatio;	// Order Fulfillment Ratio
		private TableFunctionDataCollection mOrderFulfillmentRatioTBL;	// Order Fulfillment Ratio table

		private double mInventory;						// Inventory of the facility
		private double mExpectedOrderRate;				// Expected Order Rate of the facility
		private double mProductionStartRate;			// Production Start Rate of the facility
		private double mShipmentRate;					// Shipment Rate from the facility
		private double mChangeInExpectedOrders;			// Change in Expected Orders
		private double mInventoryCoverage;				// Inventory Coverage of the facility
		private double mMaximumShipmentRate;			// Maximum Shipment Rate from the facility
		private double mOrders;							// Orders received by the facility
		private double mDesiredProduction;				// Desired Production of the facility
		private double mProductionAdjustmentFromInventory; // Production adjustment based on Inventory
		private double mDesiredInventoryCoverage;		// Desired Inventory Coverage of the facility
		private double mDesiredShipmentRate;			// Desired Shipment Rate from the facility
		private double mDesiredInventory;				// Desired Inventory of the facility
		private double mDesiredProductionStartRate;		// Desired Production Start Rate of the facility
		private double mReceipts;						// Production received by the supplier

		// VARIABLES FOR LEVEL 3 DEPTH
		private double mTotalBklg;
		private int mDepth;
		private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mOrderDistributions; // Orders distribution for each supplier
		private List<ISupplyAgent> mCustomers;  // Customers of this level
		private Dictionary<ISupplyAgent, double> mOrderBacklog; // Tracking order backlog for each supplier

		public Warehouse()
		{
			// Set before the first behavior runs, so that AttachSubscriber accepts subscribers
			// during setup.
			this.Publish = true;

			// Must use lazy initialization because we can't use GetType in constructor to set up property map
			if (mKeyPropertyMap == null)
			{
				InitKeyPropertyMap();
			}
			mOrderDistributions = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
			mCustomers = new List<ISupplyAgent>();
			mOrderBacklog = new Dictionary<ISupplyAgent, double>();
		}

		/// <summary>
		/// Initializes component properties from brix description
		/// </summary>
		public override void InitBrix(IWorld world, IBrix brix)
		{
			base.InitBrix(world, brix);

			mInventoryAdjustmentTime = World.Converter.GetDoubleVal(brix, DefinitionInvAdjustTime);
			mMinimumOrderProcessingTime = World.Converter.GetDoubleVal(brix, DefinitionMinOrderProcTime);
			mTimeToAverageOrderRate = World.Converter.GetDoubleVal(brix, DefinitionAvgOrderRate);
			mSafetyStockCoverage = World.Converter.GetDoubleVal(brix, DefinitionSafetyStockCoverage);
			mOrderFulfillmentRatioTBL = World.Converter.GetTableFunctionDataCollection(brix, DefinitionOrderFillRatio);
		}

		/// <summary>
		/// Configures the agent
		/// </summary>
		public override void Configure()
		{
			base.Configure();

			// LEVEL 3 set agent depth
			mDepth = this.Depth;

			IAssociation order = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
			IList<IConnection> orderConnections = ReferenceBrix.GetConnectionsToMyAssociation(order);
			Validation.OrderDistributions(World.Logger, ReferenceBrix, World.Converter, orderConnections);


			//add initialization behavior
			StartTimeDelegateBehavior sb = new StartTimeDelegateBehavior(new DelegateBehavior.PerformDelegate(SDInit), 10000 + mDepth); // for level 3>>
			AddBehavior(sb);
			// The second init pass reads other agents' shipment results, so its larger priority
			// keeps it after every first-pass SDInit.
			StartTimeDelegateBehavior sb2 = new StartTimeDelegateBehavior(new DelegateBehavior.PerformDelegate(SDInit2), scmWorld.SupplyChainStartDepth + mDepth); // for level 3>>
			AddBehavior(sb2);

			//add the physics update functionality
			FixedStepDelegateBehavior p = new FixedStepDelegateBehavior(
				new DelegateBehavior.PerformDelegate(SDStep), 10000 + mDepth, World.TimeStep.Value); // for level 3>>
			AddBehavior(p);
			// The second step pass uses the same split as in initialization: it runs after SDStep,
			// so ShipmentRate and backlogs already hold this step's values.
			FixedStepDelegateBehavior p2 = new FixedStepDelegateBehavior(
				new DelegateBehavior.PerformDelegate(SDStep2), scmWorld.SupplyChainStartDepth + mDepth, World.TimeStep.Value);  // for level 3>>
			AddBehavior(p2);

			// Level 3 - get customers
			mOrderBacklog.Clear();
			mCustomers.Clear();
			IAssociation shipments = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
			IList<IConnection> outs = ReferenceBrix.GetConnectionsFromMyAssociation(shipments);
			foreach (IConnection c in outs)
			{
				ISupplyAgent customer = World.GetRenvoDorFromId(c.ToId) as ISupplyAgent;
				if (customer != null)
				{
					mCustomers.Add(customer);
					// Add throws if the same customer is connected twice.
					mOrderBacklog.Add(customer, 0);
				}
			}

			//LEVEL 3 - get order distribution(s)
			mOrderDistributions.Clear();
			IAssociation orderDists = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
			IList<IConnection> dists = ReferenceBrix.GetConnectionsToMyAssociation(orderDists);
			foreach (IConnection d in dists)
			{
				ISupplyAgent customer = World.GetRenvoDorFromId(d.FromId) as ISupplyAgent;
				if (customer != null)
				{
					// Add throws if two Orders connections come from the same supplier.
					mOrderDistributions.Add(customer, World.Converter.GetTimeSeriesDataCollection(d, "Def.Distribution"));
				}
			}
		}

		/// <summary>
		/// Returns true after the base reset; no state of this class is reset, and backlogs are
		/// reset only in Configure.
		/// </summary>
		public override bool Reset(bool start)
		{
			base.Reset(start);

			return true;
		}

		/// <summary>
		/// creating the behavior method - used to execute SD equations
		/// </summary>
		internal void SDInit(double currentTime)
		{
			Publish = true;

			// LEVEL 3 - get orders from customers
			double orders = 0;
			mTotalBklg = 0; // reset to zero
			foreach (ISupplyAgent customer in mCustomers)
			{
				double newOrders = customer.MyOrdersToSupplier(this, currentTime);
				orders += newOrders;
				this.mTotalBklg += mOrderBacklog[customer] + newOrders; // the divisor of the shipment shares is the sum of the backlogs
				mOrderBacklog[customer] += newOrders;
			}
			Orders = orders;

			DesiredShipmentRate = Orders;
			ExpectedOrderRate = Orders;
			DesiredInventoryCoverage = MinimumOrderProcessingTime + SafetyStockCoverage;
			DesiredInventory = ExpectedOrderRate * DesiredInventoryCoverage;
			Inventory = (DesiredInventory);
			// MinimumOrderProcessingTime must not be zero; that would give an infinite or NaN
			// rate.
			MaximumShipmentRate = Inventory / MinimumOrderProcessingTime;

			// When no orders arrive, the table is read at ratio 1.0 so that no division by zero
			// happens.
			if (DesiredShipmentRate > 0.0)
			{
				// Example: inventory 120 over processing time 2 gives a maximum rate of 60; with
				// 40 desired the table is read at 1.5.
				OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value((MaximumShipmentRate / DesiredShipmentRate));
			}
			else
			{
				OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value(1.0);
			}

			ShipmentRate = DesiredShipmentRate * OrderFulfillmentRatio;
			// TimeToAverageOrderRate and InventoryAdjustmentTime must be non-zero; both appear as
			// divisors here and in SDStep.
			ChangeInExpectedOrders = (Orders - ExpectedOrderRate) / TimeToAverageOrderRate;
			ProductionAdjustmentFromInventory = (DesiredInventory - Inventory) / InventoryAdjustmentTime;
			// Clamped at 0 so that surplus inventory never produces a negative production start
			// rate.
			DesiredProduction = Math.Max(0, ExpectedOrderRate + ProductionAdjustmentFromInventory);
			DesiredProductionStartRate = DesiredProduction;

			// With zero shipments, coverage is reported as 0 rather than infinity.
			if (ShipmentRate != 0)
			{
				InventoryCoverage = Inventory / ShipmentRate;
			}
			else
			{
				InventoryCoverage = 0;
			}
		}

		/// <summary>
		/// Sets the supply inflow: either the sum of what each supplier ships to this warehouse,
		/// or, with no suppliers, the desired rate.
		/// </summary>
		private void SDInit2(double currentTime)
		{
			if (mOrderDistributions.Count == 0)
			{
				// If no distribution data, use normal production logic
				ProductionStartRate = DesiredProductionStartRate;
			}
			else
			{
				// Calculate shipments based on distribution and production
				double totalShipments = 0;
				foreach (ISupplyAgent customer in mOrderDistributions.Keys)
				{
					totalShipments += customer.MyShipmentsToCustomer(this, currentTime);
				}
				ProductionStartRate = totalShipments;
			}

		}

		/// <summary>
		/// creating the behavior method - used to execute SD equations
		/// </summary>
		internal void SDStep(double currentTime)
		{
			// Publishes only at whole time units, so results are not sent at fractional time
			// steps.
			Publish = (currentTime % 1 == 0);

			ExpectedOrderRate += (ChangeInExpectedOrders * World.TimeStep.Value);
			// Uses the ProductionStartRate and ShipmentRate from the previous step; moving this
			// below the recomputation would shift the integration by one step.
			Inventory += ((ProductionStartRate - ShipmentRate) * World.TimeStep.Value);

			// Get orders from customers
			double orders = 0;
			// The total that divides the shipment shares is the sum of the customers' backlogs.
			mTotalBklg = 0; // reset to zero
			foreach (ISupplyAgent customer in mCustomers)
			{
				double newOrders = customer.MyOrdersToSupplier(this, currentTime);
				orders += newOrders;
				this.mTotalBklg += mOrderBacklog[customer] + newOrders; // the divisor of the shipment shares is the sum of the backlogs
				mOrderBacklog[customer] += newOrders;
			}
			Orders = orders;

			DesiredShipmentRate = Orders;
			DesiredInventoryCoverage = MinimumOrderProcessingTime + SafetyStockCoverage;
			DesiredInventory = ExpectedOrderRate * DesiredInventoryCoverage;
			MaximumShipmentRate = Inventory / MinimumOrderProcessingTime;

			if (DesiredShipmentRate > 0.0)
			{
				OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value((MaximumShipmentRate / DesiredShipmentRate));
			}
			else
			{
				OrderFulfillmentRatio = mOrderFulfillmentRatioTBL.Value(1.0);
			}

			ShipmentRate = DesiredShipmentRate * OrderFulfillmentRatio;
			ChangeInExpectedOrders = (Orders - ExpectedOrderRate) / TimeToAverageOrderRate;
			ProductionAdjustmentFromInventory = (DesiredInventory - Inventory) / InventoryAdjustmentTime;
			DesiredProduction = Math.Max(0, ExpectedOrderRate + ProductionAdjustmentFromInventory);
			DesiredProductionStartRate = DesiredProduction;

			if (ShipmentRate != 0)
			{
				InventoryCoverage = Inventory / ShipmentRate;
			}
			else
			{
				InventoryCoverage = 0;
			}
		}

		/// <summary>
		/// After the inflow is set, two error ratios are published: shortfall relative to shipments
		/// and inventory gap relative to inventory. Each is 0 when its divisor is zero.
		/// </summary>
		private void SDStep2(double currentTime)
		{
			if (mOrderDistributions.Count == 0)
			{
				// If no distribution data, use normal production logic
				ProductionStartRate = DesiredProductionStartRate;
			}
			else
			{
				// Calculate shipments based on distribution and production
				double totalShipments = 0;
				foreach (ISupplyAgent customer in mOrderDistributions.Keys)
				{
					totalShipments += customer.MyShipmentsToCustomer(this, currentTime);
				}
				ProductionStartRate = totalShipments;
			}

			CustomerHappiness = (ShipmentRate != 0) ? (Math.Abs(DesiredShipmentRate - ShipmentRate) / ShipmentRate) : 0.0;
			SupplierHappiness = (Inventory != 0) ? Math.Abs(DesiredInventory - Inventory)/Inventory : 0.0;
		}

		/// <summary>
		/// Initialize map between property names and reflection property info
		/// </summary>
		private void InitKeyPropertyMap()
		{
			if (mKeyPropertyMap == null)
			{
				// Init map
				mKeyPropertyMap = new Dictionary<string, PropertyInfo>();

				Type type = this.GetType();
				mKeyPropertyMap.Add(DefinitionInvAdjustTime, type.GetProperty("InventoryAdjustmentTime"));
				mKeyPropertyMap.Add(DefinitionMinOrderProcTime, type.GetProperty("MinimumOrderProcessingTime"));
				mKeyPropertyMap.Add(DefinitionAvgOrderRate, type.GetProperty("TimeToAverageOrderRate"));
				mKeyPropertyMap.Add(DefinitionSafetyStockCoverage, type.GetProperty("SafetyStockCoverage"));
				mKeyPropertyMap.Add(DefinitionOrderFillRatio, type.GetProperty("OrderFulfillmentRatioTBL"));
				mKeyPropertyMap.Add(DefinitionOrderDist, type.GetProperty("OrderDist"));
			}
		}

		/// <summary>
		/// Gets the dictionary for property name to property std::map
		/// </summary>
		public override IDictionary<string, PropertyInfo> PropertyMap
		{
			get { return mKeyPropertyMap; }
		}

		/// <summary>
		/// Gets or sets Inventory Adjustment Time - the time to adjust the inventory towards the desired inventory level
		/// </summary>
		/// <remarks>zero is not a legal value</remarks>
		public double InventoryAdjustmentTime
		{
			get { return mInventoryAdjustmentTime; }
			set { mInventoryAdjustmentTime = value; }
		}

		/// <summary>
		/// Gets or sets Minimum Order Processing Time - the minimum amount of time the manufacturer has to produce the product before shipping the product
		/// </summary>
		/// <remarks>zero is not a legal value</remarks>
		public double MinimumOrderProcessingTime
		{
			get { return mMinimumOrderProcessingTime; }
			set { mMinimumOrderProcessingTime = value; }
		}

		/// <summary>
		/// Gets or sets Time to Average Order Rate - the length of time over which the manufacturer averages customer Order Rate to form the forecasted Order Rate
		/// </summary>
		/// <remarks>zero is not a legal value</remarks>
		public double TimeToAverageOrderRate
		{
			get { return mTimeToAverageOrderRate; }
			set { mTimeToAverageOrderRate = value; }
		}

		/// <summary>
		/// Gets or sets Safety Stock Coverage - the Expected Order Rate that the manufacturer holds in Inventory for unforeseen fluctuations
		/// </summary>
		public double SafetyStockCoverage
		{
			get { return mSafetyStockCoverage; }
			set { mSafetyStockCoverage = value; }
		}

		/// <summary>
		/// Gets or sets Order Fulfillment Ratio TBL - the table function containing the Order Fulfillment Ratios
		/// </summary>
		public TableFunctionDataCollection OrderFulfillmentRatioTBL
		{
			get { return mOrderFulfillmentRatioTBL; }
			set { mOrderFulfillmentRatioTBL = value; }
		}

		//================================ OUTPUTS ===============================================

		private static readonly object OutInventory = new object();
		private event PublicationHandlerDelegate PublishInventory
		{
			add { ResultEvents.AddHandler(OutInventory, value); }
			remove { ResultEvents.RemoveHandler(OutInventory, value); }
		}

		/// <summary>
		/// Gets or sets Inventory - the quantity of product available for shipping by the warehouse
		/// </summary>
		public double Inventory
		{
			get
			{
				return mInventory;
			}
			set
			{
				mInventory = value;
				PublishResult(OutInventory, (int)OutputVars.Inventory, value, "Units");
			}
		}

		private static readonly object OutExpectedOrderRate = new object();
		private event PublicationHandlerDelegate PublishExpectedOrderRate
		{
			add { ResultEvents.AddHandler(OutExpectedOrderRate, value); }
			remove { ResultEvents.RemoveHandler(OutExpectedOrderRate, value); }
		}

		/// <summary>
		/// Gets or sets ExpectedOrderRate
		/// </summary>
		public double ExpectedOrderRate
		{
			get
			{
				return mExpectedOrderRate;
			}
			set
			{
				mExpectedOrderRate = value;
				PublishResult(OutExpectedOrderRate, (int)OutputVars.ExpectedOrderRate, value, "Units");
			}
		}

		private static readonly object OutProductionStartRate = new object();
		private event PublicationHandlerDelegate PublishProductionStartRate
		{
			add { ResultEvents.AddHandler(OutProductionStartRate, value); }
			remove { ResultEvents.RemoveHandler(OutProductionStartRate, value); }
		}

		/// <summary>
		/// Gets or sets ProductionStartRate
		/// </summary>
		public double ProductionStartRate
		{
			get
			{
				return mProductionStartRate;
			}
			set
			{
				mProductionStartRate = value;
				PublishResult(OutProductionStartRate, (int)OutputVars.ProductionStartRate, value, "Units");
			}
		}

		private static readonly object OutShipmentRate = new object();
		private event PublicationHandlerDelegate PublishShipmentRate
		{
			add { ResultEvents.AddHandler(OutShipmentRate, value); }
			remove { ResultEvents.RemoveHandler(OutShipmentRate, value); }
		}

		/// <summary>
		/// Gets or sets ShipmentRate
		/// </summary>
		public double ShipmentRate
		{
			get
			{
				return mShipmentRate;
			}
			set
			{
				mShipmentRate = value;
				PublishResult(OutShipmentRate, (int)OutputVars.ShipmentRate, value, "Units");
			}
		}

		private static readonly object OutChangeInExpectedOrders = new object();
		private event PublicationHandlerDelegate PublishChangeInExpectedOrders
		{
			add { ResultEvents.AddHandler(OutChangeInExpectedOrders, value); }
			remove { ResultEvents.RemoveHandler(OutChangeInExpectedOrders, value); }
		}

		/// <summary>
		/// Gets or sets ChangeInExpectedOrders
		/// </summary>
		public double ChangeInExpectedOrders
		{
			get
			{
				return mChangeInExpectedOrders;
			}
			set
			{
				mChangeInExpectedOrders = value;
				PublishResult(OutChangeInExpectedOrders, (int)OutputVars.ChangeInExpectedOrders, value, "Units");
			}
		}

		private static readonly object OutInventoryCoverage = new object();
		private event PublicationHandlerDelegate PublishInventoryCoverage
		{
			add { ResultEvents.AddHandler(OutInventoryCoverage, value); }
			remove { ResultEvents.RemoveHandler(OutInventoryCoverage, value); }
		}

		/// <summary>
		/// Gets or sets InventoryCoverage
		/// </summary>
		public double InventoryCoverage
		{
			get
			{
				return mInventoryCoverage;
			}
			set
			{
				// Publishes before storing, unlike Inventory, so listeners cannot read the new
				// value through the getter during the callback.
				PublishResult(OutInventoryCoverage, (int)OutputVars.InventoryCoverage, value, "Units");
				mInventoryCoverage = value;
			}
		}

		private static readonly object OutMaxShipRate = new object();
		private event PublicationHandlerDelegate PublishMaxShipRate
		{
			add { ResultEvents.AddHandler(OutMaxShipRate, value); }
			remove { ResultEvents.RemoveHandler(OutMaxShipRate, value); }
		}

		/// <summary>
		/// Gets or sets MaximumShipmentRate
		/// </summary>
		public double MaximumShipmentRate
		{
			get
			{
				return mMaximumShipmentRate;
			}
			set
			{
				PublishResult(OutMaxShipRate, (int)OutputVars.MaxShipRate, value, "Units");
				mMaximumShipmentRate = value;
			}
		}

		private static readonly object OutOrderFulfillmentRatio = new object();
		private event PublicationHandlerDelegate PublishOrderFulfillmentRatio
		{
			add { ResultEvents.AddHandler(OutOrderFulfillmentRatio, value); }
			remove { ResultEvents.RemoveHandler(OutOrderFulfillmentRatio, value); }
		}

		/// <summary>
		/// Gets or sets OrderFulfillmentRatio
		/// </summary>
		public double OrderFulfillmentRatio
		{
			get
			{
				return mOrderFulfillmentRatio;
			}
			set
			{
				PublishResult(OutOrderFulfillmentRatio, (int)OutputVars.OrderFulfillmentRatio, value, "Ratio");
				mOrderFulfillmentRatio = value;
			}
		}

		private static readonly object OutOrders = new object();
		private event PublicationHandlerDelegate PublishOrders
		{
			add { ResultEvents.AddHandler(OutOrders, value); }
			remove { ResultEvents.RemoveHandler(OutOrders, value); }
		}

		/// <summary>
		/// Gets or sets Orders
		/// </summary>
		public double Orders
		{
			get
			{
				return mOrders;
			}
			set
			{
				PublishResult(OutOrders, (int)OutputVars.Orders, value, "Units");
				mOrders = value;
			}
		}

		private static readonly object OutDesiredProduction = new object();
		private event PublicationHandlerDelegate PublishDesiredProduction
		{
			add { ResultEvents.AddHandler(OutDesiredProduction, value); }
			remove { ResultEvents.RemoveHandler(OutDesiredProduction, value); }
		}

		/// <summary>
		/// Gets or sets DesiredProduction
		/// </summary>
		public double DesiredProduction
		{
			get
			{
				return mDesiredProduction;
			}
			set
			{
				PublishResult(OutDesiredProduction, (int)OutputVars.DesiredProduction, value, "Units");
				mDesiredProduction = value;
			}
		}

        private static readonly object OutProductionAdjustmentFromInventory = new object();
		private event PublicationHandlerDelegate PublishProductionAdjustmentFromInventory
		{
			add { ResultEvents.AddHandler(OutProductionAdjustmentFromInventory, value); }
			remove { ResultEvents.RemoveHandler(OutProductionAdjustmentFromInventory, value); }
		}

		/// <summary>
		/// Gets or sets ProductionAdjustmentFromInventory
		/// </summary>
		public double ProductionAdjustmentFromInventory
		{
			get
			{
				return mProductionAdjustmentFromInventory;
			}
			set
			{
				PublishResult(OutProductionAdjustmentFromInventory, (int)OutputVars.ProductionAdjustmentFromInventory, value, "Units");
				mProductionAdjustmentFromInventory = value;
			}
		}

        private static readonly object OutDesiredInventoryCoverage = new object();
		private event PublicationHandlerDelegate PublishDesiredInventoryCoverage
		{
			add { ResultEvents.AddHandler(OutDesiredInventoryCoverage, value); }
			remove { ResultEvents.RemoveHandler(OutDesiredInventoryCoverage, value); }
		}

		/// <summary>
		/// Gets or sets Desired Inventory Coverage
		/// </summary>
		public double DesiredInventoryCoverage
		{
			get
			{
				return mDesiredInventoryCoverage;
			}
			set
			{
				PublishResult(OutDesiredInventoryCoverage, (int)OutputVars.DesiredInventoryCoverage, value, "Units");
				mDesiredInventoryCoverage = value;
			}
		}

		private static readonly object OutDesiredShipmentRate = new object();
		private event PublicationHandlerDelegate PublishDesiredShipmentRate
		{
			add { ResultEvents.AddHandler(OutDesiredShipmentRate, value); }
			remove { ResultEvents.RemoveHandler(OutDesiredShipmentRate, value); }
		}

		/// <summary>
		/// Gets or sets DesiredShipmentRate
		/// </summary>
		public double DesiredShipmentRate
		{
			get
			{
				return mDesiredShipmentRate;
			}
			set
			{
				PublishResult(OutDesiredShipmentRate, (int)OutputVars.DesiredShipmentRate, value, "Units");
				mDesiredShipmentRate = value;
			}
		}

		private static readonly object OutDesiredInventory = new object();
		private event PublicationHandlerDelegate PublishDesiredInventory
		{
			add { ResultEvents.AddHandler(OutDesiredInventory, value); }
			remove { ResultEvents.RemoveHandler(OutDesiredInventory, value); }
		}

		/// <summary>
		/// Gets or sets DesiredInventory
		/// </summary>
		public double DesiredInventory
		{
			get
			{
				return mDesiredInventory;
			}
			set
			{
				PublishResult(OutDesiredInventory, (int)OutputVars.DesiredInventory, value, "Units");
				mDesiredInventory = value;
			}
		}

		private static readonly object OutDesiredProductionStartRate = new object();
		private event PublicationHandlerDelegate PublishDesiredProductionStartRate
		{
			add { ResultEvents.AddHandler(OutDesiredProductionStartRate, value); }
			remove { ResultEvents.RemoveHandler(OutDesiredProductionStartRate, value); }
		}

		/// <summary>
		/// Gets or sets DesiredProductionStartRate
		/// </summary>
		public double DesiredProductionStartRate
		{
			get
			{
				return mDesiredProductionStartRate;
			}
			set
			{
				mDesiredProductionStartRate = value;
				PublishResult(OutDesiredProductionStartRate, (int)OutputVars.DesiredProductionStartRate, mDesiredProductionStartRate, "Units");
			}
		}

		private static readonly object OutReceipts = new object();
		private event PublicationHandlerDelegate PublishReceipts
		{
			add { ResultEvents.AddHandler(OutReceipts, value); }
			remove { ResultEvents.RemoveHandler(OutReceipts, value); }
		}

		/// <summary>
		/// Gets or sets Receipts
		/// </summary>
		public double Receipts
		{
			get
			{
				return mReceipts;
			}
			set
			{
				mReceipts = value;
				PublishResult(OutReceipts, (int)OutputVars.Receipts, mReceipts, "Units");
			}
		}

		// FOR LEVEL 3:
		private static readonly object OutCustomerHappiness = new object();
		private event PublicationHandlerDelegate PublishCustomerHappiness
		{
			add { ResultEvents.AddHandler(OutCustomerHappiness, value); }
			remove { ResultEvents.RemoveHandler(OutCustomerHappiness, value); }
		}
		/// <summary>
		/// Write-only: the value is published but never kept.
		/// </summary>
		public double CustomerHappiness
		{
			set
			{
				PublishResult(OutCustomerHappiness, (int)OutputVars.CustomerHappiness, value, "Ratio");
			}
		}

		private static readonly object OutSupplierHappiness = new object();
		private event PublicationHandlerDelegate PublishSupplierHappiness
		{
            add { ResultEvents.AddHandler(OutSupplierHappiness, value); }
            remove { ResultEvents.RemoveHandler(OutSupplierHappiness, value); }
        }
		public double SupplierHappiness
		{
			set
			{
				PublishResult(OutSupplierHappiness, (int)OutputVars.SupplierHappiness, value, "Ratio");
			}
		}

		/// <summary>
		/// Add subscribers to be notified on publication (Deprecated, use AddResultListener)
		/// </summary>
		/// <param name="subscription">Subscriber info</param>
		/// <param name="publication"></param>
		protected override void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails publication)
		{
			// Subscriptions that arrive while publishing is off are dropped, not queued.
			if (!Publish) return;

			base.AttachSubscriber(subscription, publication);

			if (subscription.PublicationHandler != null)
			{
				// The enum value selects which output event the handler joins; any unknown id
				// attaches only through the base call.
				switch ((OutputVars)subscription.PropertyId)
				{
					case OutputVars.Inventory:
						PublishInventory += subscription.PublicationHandler;
						break;
					case OutputVars.ExpectedOrderRate:
						PublishExpectedOrderRate += subscription.PublicationHandler;
						break;
					case OutputVars.ProductionStartRate:
						PublishProductionStartRate += subscription.PublicationHandler;
						break;
					case OutputVars.ShipmentRate:
						PublishShipmentRate += subscription.PublicationHandler;
						break;
					case OutputVars.ChangeInExpectedOrders:
						PublishChangeInExpectedOrders += subscription.PublicationHandler;
						break;
					case OutputVars.InventoryCoverage:
						PublishInventoryCoverage += subscription.PublicationHandler;
						break;
					case OutputVars.MaxShipRate:
						PublishMaxShipRate += subscription.PublicationHandler;
						break;
					case OutputVars.OrderFulfillmentRatio:
						PublishOrderFulfillmentRatio += subscription.PublicationHandler;
						break;
					case OutputVars.Orders:
						PublishOrders += subscription.PublicationHandler;
						break;
					case OutputVars.DesiredProduction:
						PublishDesiredProduction += subscription.PublicationHandler;
						break;
					case OutputVars.ProductionAdjustmentFromInventory:
						PublishProductionAdjustmentFromInventory += subscription.PublicationHandler;
						break;
					case OutputVars.DesiredInventoryCoverage:
						PublishDesiredInventoryCoverage += subscription.PublicationHandler;
						break;
					case OutputVars.DesiredShipmentRate:
						PublishDesiredShipmentRate += subscription.PublicationHandler;
						break;
					case OutputVars.DesiredInventory:
						PublishDesiredInventory += subscription.PublicationHandler;
						break;
					case OutputVars.DesiredProductionStartRate:
						PublishDesiredProductionStartRate += subscription.PublicationHandler;
						break;
					case OutputVars.Receipts:
						PublishReceipts += subscription.PublicationHandler;
						break;
					case OutputVars.CustomerHappiness:
						PublishCustomerHappiness += subscription.PublicationHandler;
						break;
					case OutputVars.SupplierHappiness:
						PublishSupplierHappiness += subscription.PublicationHandler;
						break;
					default:
						break;
				}
			}
		}

		// FOR LEVEL 3: AMONG SUPPLYAGENTS I.E. WAREHOUSE AND CUSTOMERINTERFACE
		// ================== Defines an emum that is used to identify the outputs ===============================
		internal enum OutputVars
		{
			Inventory = 1,
			ExpectedOrderRate = 2,
			ProductionStartRate = 3,
			ShipmentRate = 4,
			ChangeInExpectedOrders = 5,
			InventoryCoverage = 6,
			MaxShipRate = 7,
			OrderFulfillmentRatio = 8,
			Orders = 9,
			DesiredProduction = 10,
			ProductionAdjustmentFromInventory = 11,
			DesiredInventoryCoverage = 12,
			DesiredShipmentRate = 13,
			DesiredInventory = 14,
			DesiredProductionStartRate = 15,
			Receipts = 16,
			/// <summary>
			/// The happiness ids are placed apart from the stock-and-flow outputs.
			/// </summary>
			CustomerHappiness = 100,
			SupplierHappiness = 101
		}

		/// <summary>
		/// Counts levels toward the end customer: one more than the largest Depth of any agent this
		/// warehouse ships to, so a warehouse with no shipment targets has depth 1. It is
		/// recomputed on every read and recurses through the chain, so it must not be read before
		/// the connections exist.
		/// </summary>
		public int Depth
		{
			get
			{
				int supplierDepth = 0;
				IAssociation supply = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
				IList<IConnection> supplierConnections = ReferenceBrix.GetConnectionsFromMyAssociation(supply);
				if (supplierConnections != null && supplierConnections.Count > 0)
				{
					foreach (IConnection c in supplierConnections)
					{
						ISupplyAgent supplier = World.GetRenvoDorFromId(c.ToId) as ISupplyAgent;
						if (supplier != null)
						{
							supplierDepth = Math.Max(supplierDepth, supplier.Depth);
						}
					}
				}
				supplierDepth++;
				return supplierDepth;
			}
		}

		/// <summary>
		/// Orders this warehouse places on one supplier: DesiredProductionStartRate scaled by that
		/// supplier's distribution value, read as a percentage. Example: rate 40 with a
		/// distribution value of 25 gives 40 * 25 / 100 = 10. A supplier with no distribution gets
		/// 0.
		/// </summary>
		public double MyOrdersToSupplier(ISupplyAgent supplier, double currentTime)
		{
			TimeSeriesDataCollection dist = null;
			if (mOrderDistributions.TryGetValue(supplier, out dist))
			{
				return DesiredProductionStartRate * dist.Value(currentTime) / 100.0;
			}

			return 0;
		}

		/// <summary>
		/// Shares ShipmentRate among customers by each one's backlog share of mTotalBklg, then
		/// lowers that customer's backlog by the amount shipped. Example: ShipmentRate 30, backlog
		/// 20 of a total of 60 gives 30 * 20 / 60 = 10, and the backlog drops to 10. Returns 0 for
		/// a customer not found in Configure or when mTotalBklg is zero, which also avoids a
		/// division by zero.
		/// </summary>
		public double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime)
		{
			// Fractional shipment logic based on customer backlog proportion
			double customerBacklog = 0;
			// mTotalBklg is the sum of the backlogs taken in pass 1, so the shares sum to 1 and
			// no more than ShipmentRate is shipped.
			if (mOrderBacklog.TryGetValue(customer, out customerBacklog) && mTotalBklg != 0)
			{
				double shipmentAmount = ShipmentRate * (customerBacklog / mTotalBklg);
				mOrderBacklog[customer] -= shipmentAmount;
				return shipmentAmount;
			}
			return 0;
		}
	}
}
