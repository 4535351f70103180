/*
 * Holds the string keys under which model settings are looked up: simulation timing and seeding,
 * the space, dates and the context. PositionProperty reads the space through SpaceDefinitionKey.
 */
namespace RenvoDor.Properties
{
    public sealed class ModelProperties
    {
        #region -- Model Properties --

        //-- Simulation Properties --

        public const string GeneratorKey = "Simulation.Generator";
        /// <summary>
        /// Const values are compiled into each caller, so changing one means rebuilding those
        /// callers.
        /// </summary>
        public const string GeneratorSeedKey = "Simulation.GeneratorSeed";
        public const string StartTimeKey = "Simulation.StartTime";
        public const string StepKey = "Simulation.Step";
        public const string EndTimeKey = "Simulation.EndTime";
        public const string RunScale = "Simulation.RunScale";

        //-- Space Properties --

        public const string SpaceDefinitionKey = "Model.Space";

        //-- NED Properties --
        public const string StartDateKey = "Simulation.StartDate";
        public const string StepScaleKey = "Simulation.StepScale";

        //-- General Properties
        public const string RandomizeStepKey = "RandomizeOnStep";

        //-- Context
        public const string ModelContext = "Model.Context";

        #endregion
    }
}
