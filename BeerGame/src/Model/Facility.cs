/*
 * Model-side supply facility that reaches its neighbours through two template associations:
 * Shipments for outgoing links and Orders for incoming ones. The two port properties look each
 * association up once and cache it in static fields, and every connection query in the class goes
 * through them. Per-connection time series are gathered into dictionaries keyed by connection.
 * Depth walks outgoing shipment links recursively to rank the facility within the chain.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace BeerGame.Model
{
	/// <summary>
	/// Represents a container for which to analyze the cross-functional specificiations
	/// of a supply chain.  This abstraction grounds the model for a assembly of 'things' and passing of
	/// 'things.'  Thus, the problem domain, analagous to physics, has a 'scale' to which is it most
	/// logically analyzed.
	/// </summary>
	[Serializable]
	public class Facility : Brix, ISupplyBrix
	{
		/// <summary>
		/// These fields are static, so the first instance to read PortOut or PortIn fixes the
		/// association for every Facility and subclass instance.
		/// </summary>
		private static IAssociation mPortOut;
		private static IAssociation mPortIn;

		public Facility()
			: base()
		{
		}

		public override void Initialize(IBrixOwner host, IBrix parent, IBrixTemplate template)
		{
			base.Initialize(host, parent, template);
		}

    protected IAssociation PortOut
    {
      get
      {
        if (mPortOut == null)
        {
          mPortOut = this.BrixTemplate.GetAssociationByName("Shipments");
        }
        return mPortOut;
      }
    }

    protected IAssociation PortIn
    {
      get
      {
        if (mPortIn == null)
        {
          mPortIn = this.BrixTemplate.GetAssociationByName("Orders");
        }
        return mPortIn;
      }
    }

    /// <summary>
    /// True as soon as any connection out of Shipments ends at a Facility; connections to other
    /// brix types are skipped.
    /// </summary>
    internal bool HasUpstreamFacilities
    {
      get
      {
        foreach (IConnection conn in this.GetConnectionsFromMyAssociation(PortOut))
        {
          if (conn.To != null && conn.To is Facility)
          {
            return true;
          }
        }
        return false;
      }
    }
    /// <summary>
    /// Conceptual inputs shared by facilities, regarless of their
    /// specific implementation.
    /// </summary>
    internal virtual object Material
    {
      get { return null; }
    }
    internal IList<object> UpstreamMaterials
    {
      get { return null; }
    }
    internal IList<object> DownstreamMaterials
    {
      get { return null; }
    }

    internal IDictionary<IConnection, TimeSeriesDataCollection> ShippingTimes
    {
      get { return GetConnectionData(ConnectKeys.ShipTime); }
    }

    internal IDictionary<IConnection, TimeSeriesDataCollection> ShippingPriority
    {
      get { return GetConnectionData(ConnectKeys.ShipPriority); }
    }

    /// <summary>
    /// Collects the incoming Orders connections whose To end is set. The Def.Distribution value is
    /// stored as null when it is not a TimeSeriesDataCollection.
    /// </summary>
    internal IDictionary<IConnection, TimeSeriesDataCollection> OrderDistributions
    {
      get
      {
        IDictionary<IConnection, TimeSeriesDataCollection> oDist = new Dictionary<IConnection, TimeSeriesDataCollection>();
        foreach (IConnection conn in this.GetConnectionsToMyAssociation(PortIn))
        {
          if (conn.To != null)
          {
            oDist.Add(conn, conn.GetValue(ConnectKeys.OrderDistribution) as TimeSeriesDataCollection);
          }
        }
        return oDist;
      }
    }
    /// <summary>
    /// Shared by ShippingTimes and ShippingPriority. It reads the given key from each outgoing
    /// Shipments connection whose From end is set, and keys the result by connection.
    /// </summary>
    protected IDictionary<IConnection, TimeSeriesDataCollection> GetConnectionData(string key)
		{
      Dictionary<IConnection, TimeSeriesDataCollection> shipTimes = new Dictionary<IConnection, TimeSeriesDataCollection>();
      foreach (IConnection conn in this.GetConnectionsFromMyAssociation(PortOut))
      {
        if (conn.From != null)
        {
          shipTimes.Add(conn, conn.GetValue(key) as TimeSeriesDataCollection);
        }
      }
      return shipTimes;
    }

    #region ISupplyNode Members

    public int Depth
    {
      get
      {
        // One more than the greatest Depth among ISupplyBrix targets of Shipments connections, so
        // a facility with no targets gets 1. A facility shipping to brixes of depth 1 and 3 gets
        // 4.
        int depth = 0;

        IList<IConnection> conns = this.GetConnectionsFromMyAssociation(PortOut);
        if (conns != null && conns.Count > 0)
        {
          foreach (IConnection conn in conns)
          {
            ISupplyBrix supplyBrix = conn.To as ISupplyBrix;
            if (supplyBrix != null)
            {
              depth = Math.Max(depth, supplyBrix.Depth);
            }
          }
        }
        depth++;
        return depth;
      }
    }

    #endregion
  }
}
