/*
 * MultiPopulationSolver adds migration to the Solver's ordered behaviors and keeps a list of
 * migrators that subclasses use in Migrate. The Solver constructor gives MakeNewSolutionsBehavior
 * order 5. This constructor registers MigrateBehavior at 5 and moves solution creation to 6, so
 * migration comes before new solutions are made in each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

using RenvoDor.Platform.Json.Converters;

using DranoNo.Optimization;
using DranoNo.Analysis.Optimization;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Simulation.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// A base class for all evolutionary algorithms that are multi-population based
    /// </summary>
    public abstract class MultiPopulationSolver : Solver, IEASolver, IMultiPopulationSolver
    {
        #region fields

        List<IMigrator> mMigrators;
        MigrateBehavior mMigrateBehavior;

        #endregion

        #region constructions

        protected MultiPopulationSolver()
          : base()
        {
            mMigrators = new List<IMigrator>();
            // Order 5 is the slot that the Solver constructor gave MakeNewBehavior, which is moved
            // to 6 just below.
            mMigrateBehavior = new MigrateBehavior(5);
            this.AddBehavior(mMigrateBehavior);
            MakeNewBehavior.Order = 6;
        }

        #endregion

        #region public interfaces

        #region model behaviors

        public MigrateBehavior MigrateBehavior
        {
            get { return mMigrateBehavior; }
            set { mMigrateBehavior = value; }
        }

        #endregion

        #region Migrators

        /// <summary>
        /// A migrator that is already in the list is ignored, so each migrator is registered at
        /// most once.
        /// </summary>
        public void AddMigrator(IMigrator migrator)
        {
            if (mMigrators != null &&
                !mMigrators.Contains(migrator))
            {
                mMigrators.Add(migrator);
            }
        }

        /// <summary>
        /// An index outside the list throws from List, and it does not return null.
        /// </summary>
        public IMigrator GetMigrator(int index)
        {
            if (mMigrators != null)
                return mMigrators[index];
            return null;
        }

        public void RemoveMigrator(int index)
        {
            if (mMigrators != null)
                mMigrators.RemoveAt(index);
        }

        public IList<IMigrator> Migrators
        {
            get { return mMigrators; }
        }

        #endregion

        #region abstracts

        /// <summary>
        /// Subclasses supply migration between groups, elite handling and the fitness sort of one
        /// group.
        /// </summary>
        public abstract void Migrate();
        public abstract void ProcessElites();
        public abstract void SortFitness(IOptSolutionGroup pop);

        #endregion

        #endregion
    }
}
