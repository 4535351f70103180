/*
 * Adds to the EA solver an indexed list of migrators, managed by add, get and remove, and a
 * parameterless Migrate step.
 */
using System.Collections.Generic;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    public interface IMultiPopulationSolver : ISolver, IEASolver
    {
        void AddMigrator(IMigrator migrator);

        IMigrator GetMigrator(int index);
        
        void RemoveMigrator(int index);

        IList<IMigrator> Migrators { get; }

        void Migrate();
    }
}
