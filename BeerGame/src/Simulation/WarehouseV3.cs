/*
 * Simulation agent for a warehouse. Configure measures the warehouse's depth in the chain and
 * validates the incoming order distributions. It then registers start-time and fixed-step behavior
 * pairs offset by that depth, and builds a customer list, a zeroed backlog per customer and
 * per-supplier distribution series from the reference model's connections. At run time, the first
 * behavior of each pair sets the Publish flag, and both ISupplyAgent amounts are returned as 0.
 * OutputVars lists numeric ids for many result quantities.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DranoNo.Simulation;
using RenvoDor.Model;
using DranoNo.Analysis;
using RenvoDor.Properties.Value;
using System.Windows.Forms;

namespace BeerGame.Simulation
{
  public class WarehouseV3 : Agent, ISupplyAgent
  {
    #region Members
    private int mDepth;
    /// <summary>
    /// Keyed by supplier agent; each value is the Def.Distribution series on that supplier's
    /// incoming Orders connection.
    /// </summary>
    private Dictionary<ISupplyAgent, TimeSeriesDataCollection> mOrderDistributions;
    private List<ISupplyAgent> mCustomers;
    /// <summary>
    /// Holds one backlog entry per customer, set to 0 for each customer in Configure.
    /// </summary>
    private Dictionary<ISupplyAgent, double> mOrderBacklog;
    /// <summary>
    /// Static, and created empty by the first constructor; PropertyMap returns this same dictionary
    /// for every instance.
    /// </summary>
    private static Dictionary<string, PropertyInfo> mKeyPropertyMap;
    #endregion

    #region Construction

    public WarehouseV3()
      : base()
    {
      Publish = true;
      if (mKeyPropertyMap == null)
        InitKeyPropertyMap();

      mOrderDistributions = new Dictionary<ISupplyAgent, TimeSeriesDataCollection>();
      mCustomers = new List<ISupplyAgent>();
      mOrderBacklog = new Dictionary<ISupplyAgent, double>();
    }
    #endregion

    #region Properties

    public override IDictionary<string, PropertyInfo> PropertyMap
    {
      get { return mKeyPropertyMap; }
    }

    private void InitKeyPropertyMap()
    {
      if (mKeyPropertyMap == null)
      {
        mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
        Type thisType = this.GetType();
      }
    }

    #endregion

    #region Setup

    //Likely the first work when a agent is brought to life in the simulation.
    //This work takes place only one time.
    public override void InitBrix(IWorld world, IBrix brix)
    {
      base.InitBrix(world, brix);
    }

    public override void Configure()
    {
      base.Configure();

      //------------
      //Query the model for how deep this facility sits in the supply chain.
      //------------
      mDepth = Depth;

      //Validate the order distributions on incoming links
      IAssociation orderAssoc = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
      // The incoming Orders connections are fetched here for validation, and the supplier loop
      // further down queries them again.
      IList<IConnection> conns = ReferenceBrix.GetConnectionsToMyAssociation(orderAssoc);
      Validation.OrderDistributions(World.Logger, ReferenceBrix, World.Converter, conns);

      //------------
      //Configure the initialization behaviors
      //------------
      AddBehavior(new StartTimeDelegateBehavior(SDInit, 10000 + mDepth));
      // Depth offsets the behavior values as in Customer: a warehouse at depth 1 registers 10001
      // and scmWorld.SupplyChainStartDepth plus 1.
      AddBehavior(new StartTimeDelegateBehavior(SDInit2, scmWorld.SupplyChainStartDepth + mDepth));

      //------------
      //Configure the runtime behaviors
      //------------
      AddBehavior(new FixedStepDelegateBehavior(SDStep, 10000 + mDepth, World.TimeStep.Value));
      AddBehavior(new FixedStepDelegateBehavior(SDStep2, scmWorld.SupplyChainStartDepth + mDepth, World.TimeStep.Value));

      // Cleared before refilling because Dictionary.Add throws on a duplicate key, so Configure
      // can run again without failing.
      mOrderBacklog.Clear();
      mCustomers.Clear();
      //upstream facilities
      IAssociation assocOut = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
      foreach (IConnection conn in ReferenceBrix.GetConnectionsFromMyAssociation(assocOut))
      {
        // Customers are the agents at the To end of Shipments connections; targets that do not
        // resolve to an ISupplyAgent are skipped.
        ISupplyAgent cust = (World.GetRenvoDorFromId(conn.ToId) as ISupplyAgent);
        if (cust != null)
        {
          mCustomers.Add(cust);
          mOrderBacklog.Add(cust, 0.0d);
        }
      }

      mOrderDistributions.Clear();
      IAssociation assoc = ReferenceBrix.BrixTemplate.GetAssociationByName("Orders");
      foreach (IConnection conn in ReferenceBrix.GetConnectionsToMyAssociation(assoc))
      {
        // Suppliers come from the From end of incoming Orders connections.
        ISupplyAgent supplier = (World.GetRenvoDorFromId(conn.FromId) as ISupplyAgent);
        if (supplier != null)
        {
          mOrderDistributions.Add(supplier, World.Converter.GetTimeSeriesDataCollection(conn, "Def.Distribution"));
        }
      }
    }

    #endregion

    #region Runtime

    private void SDInit(double currentTime)
    {
      Publish = true;
    }

    private void SDInit2(double currentTime)
    {
    }

    private void SDStep(double currentTime)
    {
      // True only at whole time values; with a half step it is true at 3.0 and false at 3.5.
      Publish = ((currentTime % 1.0d) == 0.0d);
    }

    private void SDStep2(double currentTime)
    {
    }
    #endregion
    #region Agent Logic
    /// <summary>
    /// Query for the number of steps on this escalator
    /// </summary>
    public int Depth
    {
      get
      {
        // Resolves each Shipments target through World to an ISupplyAgent and takes one more than
        // the largest depth found. Shipping only to a Customer (depth 0) gives 1, and shipping to
        // that warehouse gives 2; with no targets the result is 1.
        int depth = 0;

        IAssociation assocOut = ReferenceBrix.BrixTemplate.GetAssociationByName("Shipments");
        IList<IConnection> conns = ReferenceBrix.GetConnectionsFromMyAssociation(assocOut);
        if (conns != null && conns.Count > 0)
        {
          foreach (IConnection conn in conns)
          {
            ISupplyAgent customer = (World.GetRenvoDorFromId(conn.ToId) as ISupplyAgent);
            if (customer != null)
            {
              depth = Math.Max(depth, customer.Depth);
            }
          }
        }
        depth = depth + 1;
        return depth;
      }
    }

    public double MyOrdersToSupplier(ISupplyAgent supplier, double currentTime)
    {
      return 0;
    }

    public double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime)
    {
      return 0.0d;
    }

    #endregion
    #region Results
    /// <summary>
    /// Values are explicit, with gaps at 15, 20, 26 through 39, and 55; changing a value changes
    /// the id that member stands for.
    /// </summary>
    private enum OutputVars
    {
      NewUnitsOrdered = 1,
      ArrivingNewOrders = 2,
      NewOrdersBacklog = 3,
      NewOrdersFulfilled = 4,
      ReceiveFinishedPackages = 5,
      FinishedGoodsInventory = 6,
      ReplacementUnitsShipped = 7,
      NewUnitsShipped = 8,
      TotalUnitsShipped = 9,
      TargetFinishedGoodsInventory = 10,
      PctReplacementUnits = 11,
      ProductionUnitsOrdered = 12,
      DesiredDaysofFinishedGoodsInventory = 13,
      OrdersBacklogAdjustment = 14,
      FirmForecast = 16,
      ForecastAdjustment = 17,
      AveragingPeriod = 18,
      ForecastedUnitsRequired = 19,
      OutMovingAverage = 21,
      ArrivingReplacementOrders = 22,
      ReplacementReturnOrdersBacklog = 23,
      ReplacementOrdersFulfilled = 24,
      AverageYield = 25,
      RawMaterialUnitsMoved = 40,
      DeliveryCapitalCosts = 41,
      DeliveryFacilityCosts = 42,
      CosttoDeliverandReturn = 43,
      DeliveryLaborCosts = 44,
      AvgDeliveryLaborCostperUnit = 45,
      AvgDeliveryLaborDirectCostperUnit = 46,
      ShippingCosts = 47,
      AvgDeliveryCycleTime = 48,
      FinishedGoodsInventoryDaysofSupply = 49,
      FinishedGoodsInventoryHoldingCosts = 50,
      OrderFulfillmentFraction = 51,
      DaysSalesOutstanding = 52,
      DaysPayableOutstanding = 53,
      TotalInventoryDaysofSupply = 54,
      ReturnonWorkingCapital = 56,
      TotalInventory = 57,
      InventoryValue = 58,
      OrderFulfillmentCycleTime = 59,
      TotalSCMCost = 60,
      CustomerBillings = 61,
      AccountsReceivable = 62,
      Revenues = 63,
      CashBalance = 64,
      Expenses = 65,
      Profit = 66,
      PercentProfit = 67,
      AverageProfit = 68,
      SourcingCapitalCosts = 69,
      SourcingFacilityCosts = 70,
      CosttoSource = 71,
      SourcingLaborCosts = 72,
      AvgSourcingLaborCostperUnit = 73,
      AvgSourcingLaborDirectCostperUnit = 74,
      AvgSourcingCycleTime = 75,
      DirectMaterialCost = 76,
      CostofGoodsSold = 77,
      ReturnonSupplyChainFixedAssets = 78,
      BillingsfromSuppliers = 79,
      AccountsPayable = 80,
      PaymentstoSuppliers = 81
    }
    #endregion
  }
}
