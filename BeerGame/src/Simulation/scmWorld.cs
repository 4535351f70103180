/*
 * Shared constants: two large depth offsets, of which SupplyChainStartDepth is added to agent
 * depth in behaviour ordering, plus unit label strings.
 */
namespace BeerGame.Simulation
{
    class scmWorld
    {

        internal const int SupplyChainStartDepth = 1000000;
        internal const int SupplyChainSecondDepth = 10000000;
        internal const string UnitsLbl = "Units";
        internal const string PercentLbl = "Percent";
        internal const string DecimalLbl = "Decimal";
        internal const string QtyLbl = "Qty";
        internal const string DaysLbl = "Days";
    }
}
