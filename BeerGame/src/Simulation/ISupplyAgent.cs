/*
 * Simulation contract letting agents report depth and per-partner order and shipment amounts at a
 * given time.
 */
namespace BeerGame.Simulation
{
  public interface ISupplyAgent
  {
      int Depth { get; }
      double MyOrdersToSupplier(ISupplyAgent supplier, double currentTme);
      double MyShipmentsToCustomer(ISupplyAgent customer, double currentTime);
  }
}
