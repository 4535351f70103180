/*
 * Defines two named options, Calculated and Specified, with implicit values 0 and 1.
 */
namespace BeerGame.Simulation
{
  public enum CalculationMethod
  {
    Calculated,
    Specified
  }
}
