/*
 * Six zero-based time rules: start and end points, plus ForAll and ForEach.
 */
namespace DranoNo.Functions
{
    public enum TimeRule
    {
        SimulationStart,
        InstanceStart,
        SimulationEnd,
        InstanceEnd,
        ForAll,
        ForEach
    }
}
