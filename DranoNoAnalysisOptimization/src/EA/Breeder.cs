using System;
using RenvoDor.Platform;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// Base abstract class representing a Breeder, which a Solution Creator that creates new solutions 
    /// via reproduction.  This base class defines a selector, a mutator, and a recombinator.
    /// </summary>
    public abstract class Breeder : DranoNo.Simulation.RenvoDor, ISolutionCreator
    {
        private ISelector mSelector;
        private IMutator mMutator;
        private IRecombinator mRecombinator;

        /// <summary>
        /// Default constructor
        /// </summary>
        protected Breeder()
        {
            // All operators start as null. A subclass must not use them before Configure or the
            // setters have assigned them.
            mSelector = null;
            mMutator = null;
            mRecombinator = null;
        }

        /// <summary>
        /// Constructor using selector, mutator, and recombinator.
        /// </summary>
        /// <param name="selector">A selector</param>
        /// <param name="mutator">A mutator</param>
        /// <param name="recombinator">A recombinator</param>
        protected Breeder(ISelector selector, IMutator mutator, IRecombinator recombinator)
        {
            mSelector = selector;
            mMutator = mutator;
            mRecombinator = recombinator;
        }

        /// <summary>
        /// Gets or sets the <see cref="ISelector"/> used for this Breeder
        /// </summary>
        public ISelector Selector
        {
            get { return mSelector; }
            set { mSelector = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="IMutator"/> used in this Breeder.
        /// </summary>
        public IMutator Mutator
        {
            get { return mMutator; }
            set { mMutator = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="IRecombinator"/> used in this Breeder.
        /// </summary>
        public IRecombinator Recombinator
        {
            get { return mRecombinator; }
            set { mRecombinator = value; }
        }

        /// <summary>
        /// Configures thie Breeder via initialization of its properties.  Expects 
        /// in Properties a reference brix for the Selector, Mutator, and Recombinator, the keys
        /// to which are "Definition.Selector", "Definition.Mutator", and "Definition.Recombinator", respectively.
        /// </summary>
        public override void Configure()
        {
            // The base Configure runs first so that World and ReferenceBrix are available for the
            // lookups below.
            base.Configure();

            Guid sel_id = World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Selector");
            // A missing or wrongly typed reference only logs an error and leaves the current
            // Selector unchanged, which is null after the default constructor. Configuration
            // continues with the next operator.
            ISelector sel = World.GetRenvoDorFromId(sel_id) as ISelector;
            if (sel != null)
                Selector = sel;
            else
                World.Logger.LogError("Missing Selector", "No selector was found in the breeder definition.", ReferenceBrix);

            Guid mut_id = World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Mutator");
            // As with the selector, a failed lookup keeps the previous Mutator instead of clearing
            // it.
            IMutator mut = World.GetRenvoDorFromId(mut_id) as IMutator;
            if (mut != null)
                this.Mutator = mut;
            else
                World.Logger.LogError("Missing Mutator", "No mutator was found in the breeder definition.", ReferenceBrix);

            Guid rec_id = World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Recombinator");
            // As with the selector, a failed lookup keeps the previous Recombinator instead of
            // clearing it.
            IRecombinator rec = World.GetRenvoDorFromId(rec_id) as IRecombinator;
            if (rec != null)
                this.Recombinator = rec;
            else
                World.Logger.LogError("Missing Recombinator", "No recombinator was found in the breeder definition.", ReferenceBrix);
        }

        #region ISolutionCreator Members

        /// <summary>
        /// Creates new solutions based on a reproductive method optimized to search.  To be implemented by
        /// derived classes.
        /// </summary>
        /// <param name="solutionsIn">The input <see cref="IOptSolutionGroup"/></param>
        /// <param name="solutionsOut">The output <see cref="IOptSolutionGroup"/></param>
        public abstract void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut);

        #endregion
    }
}
