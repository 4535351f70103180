/*
 * Model-side contract that adds a Depth count to a brix; Facility implements it.
 */
using RenvoDor.Model;

namespace BeerGame.Model
{
    public interface ISupplyBrix : IBrix
    {
        int Depth { get; }
    }
}
