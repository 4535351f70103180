using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Timers;

using RenvoDor.Platform.Json.Converters;

using DranoNo.Optimization;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Simulation.Simulation;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// Base optimization simulation class for all Solvers
    /// </summary>
    public abstract class Solver : Agent, ISolver
    {
        #region fields

        /// <summary>
        /// These objects serve only as keys into ResultEvents, one per publication; their identity
        /// is the point, not their contents.
        /// </summary>
        protected static readonly object OutDecoder = new object();
        protected static readonly object OutStatistics = new object();
        protected static readonly object OutBestSolution = new object();
        protected static readonly object OutPopulation = new object();

        List<IOptSolutionGroup> mSolutionGroups;
        List<IGroupEvaluator> mEvaluators;
        List<ISolutionCreator> mInitializers;
        List<ISolutionCreator> mSolutionGenerators;
        List<IStatsCollector> mStatsCollectors;

        bool mDone;

        /// <summary>
        /// Behaviors to initialize the optimization.
        /// </summary>
        private InitializeBehavior mInitializeBehavior;

        /// <summary>
        /// Behavior executed to evaluate the solutions.
        /// </summary>
        private EvaluateBehavior mEvaluateBehavior;

        /// <summary>
        /// Behavior executed to create a new set of solutions.
        /// </summary>
        private MakeNewSolutionsBehavior mMakeNewBehavior;

        /// <summary>
        /// Run immediately before the Evaluate behavior.
        /// </summary>
        private PreEvaluateBehavior mPreEvaluateBehavior;

        /// <summary>
        /// Runs immediately after the Evaluate behavior.
        /// </summary>
        private PostEvaluateBehavior mPostEvaluateBehavior;

        /// <summary>
        /// Executed at the end of the time step.
        /// </summary>
        private CollectStatisticsBehavior mStatsCollectorBehavior;

        #endregion

        #region construction

        protected Solver()
          : base()
        {
            mSolutionGroups = new List<IOptSolutionGroup>();
            mEvaluators = new List<IGroupEvaluator>();
            mInitializers = new List<ISolutionCreator>();
            mSolutionGenerators = new List<ISolutionCreator>();
            mStatsCollectors = new List<IStatsCollector>();

            // Add in internal behaviors
            mInitializeBehavior = new InitializeBehavior();
            mPreEvaluateBehavior = new PreEvaluateBehavior(1);
            mEvaluateBehavior = new EvaluateBehavior(2);
            mPostEvaluateBehavior = new PostEvaluateBehavior(3);
            mStatsCollectorBehavior = new CollectStatisticsBehavior(4);
            // Derived solvers may insert steps by reusing these numbers; MultiPopulationSolver
            // puts migration at 5 and moves this step to 6.
            mMakeNewBehavior = new MakeNewSolutionsBehavior(5);

            AddBehavior(mInitializeBehavior);
            AddBehavior(mPreEvaluateBehavior);
            AddBehavior(mEvaluateBehavior);
            AddBehavior(mPostEvaluateBehavior);
            AddBehavior(mStatsCollectorBehavior);
            AddBehavior(mMakeNewBehavior);
        }

        #endregion

        #region public interfaces

        #region model behaviors

        /// <summary>
        /// Behavior for performing any necessary initialization actions
        /// for the optimizer
        /// </summary>
        public InitializeBehavior InitializeBehavior
        {
            get { return mInitializeBehavior; }
            set { mInitializeBehavior = value; }
        }

        /// <summary>
        /// Behavior that is called before the main Evaluate call
        /// </summary>
        public PreEvaluateBehavior PreEvaluateBehavior
        {
            get { return mPreEvaluateBehavior; }
            set { mPreEvaluateBehavior = value; }
        }

        /// <summary>
        /// Behavior to evaluate the objective of an optimizer's solutions
        /// </summary>
        public EvaluateBehavior EvaluateBehavior
        {
            get { return mEvaluateBehavior; }
            set { mEvaluateBehavior = value; }
        }

        /// <summary>
        /// Behavior that is called after the main Evaluate call
        /// </summary>
        public PostEvaluateBehavior PostEvaluateBehavior
        {
            get { return mPostEvaluateBehavior; }
            set { mPostEvaluateBehavior = value; }
        }

        /// <summary>
        /// Behavior to collect statistics on the optimization solutions
        /// </summary>
        public CollectStatisticsBehavior StatsCollectorBehavior
        {
            get { return mStatsCollectorBehavior; }
            set { mStatsCollectorBehavior = value; }
        }

        public MakeNewSolutionsBehavior MakeNewBehavior
        {
            get { return mMakeNewBehavior; }
            set { mMakeNewBehavior = value; }
        }

        #endregion

        #region Solution Groups

        /// <summary>
        /// Adds a well defined solution group that can be
        /// used in an optimization
        /// </summary>
        /// <param name="solutions"></param>
        public void AddSolutionGroup(IOptSolutionGroup solutions)
        {
            // Adding the same group twice is ignored, so Solver is set once per distinct group.
            if ( mSolutionGroups != null && !mSolutionGroups.Contains(solutions) )
            {
                mSolutionGroups.Add(solutions);
                // The group gets a back-reference so it can reach its owning solver.
                solutions.Solver = this;
            }
        }

        /// <summary>
        /// Retrieves the solution group at a given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IOptSolutionGroup GetSolutionGroup(int index)
        {
            // The lists are created in the constructor and never set to null here, so the null
            // checks only guard; an index out of range still throws.
            if (mSolutionGroups != null)
                return mSolutionGroups[index];
            return null;
        }

        /// <summary>
        /// Removes the solution group at the given index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveSolutionGroup(int index)
        {
            // Removing a group does not clear its Solver reference.
            if (mSolutionGroups != null)
                mSolutionGroups.RemoveAt(index);
        }

        /// <summary>
        /// Properly named accessor for the solution group, returns a "List"
        /// object
        /// </summary>
        public IList<IOptSolutionGroup> SolutionGroups
        {
            // This returns the live list, so changes made through it bypass the duplicate check in
            // AddSolutionGroup.
            get { return mSolutionGroups; }
        }

        #endregion

        #region Evaluators

        /// <summary>
        /// Adds an evaluation mechanism that is called by the optimization
        /// solution generator
        /// </summary>
        /// <param name="evaluator"></param>
        public void AddEvaluator(IGroupEvaluator evaluator)
        {
            // Duplicate evaluators are ignored; unlike groups, evaluators get no reference to the
            // solver.
            if ( mEvaluators != null && !mEvaluators.Contains(evaluator) )
            {
                mEvaluators.Add(evaluator);
            }
        }

        /// <summary>
        /// Retrieves the solution evaluator at a given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IGroupEvaluator GetEvaluator(int index)
        {
            if (mEvaluators != null)
                return mEvaluators[index];
            return null;
        }

        /// <summary>
        /// Removes the solution evaluator at the given index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveEvaluator(int index)
        {
            if (mEvaluators != null)
                mEvaluators.RemoveAt(index);
        }

        /// <summary>
        /// Retrieves a list of evaluators registered to the solver
        /// (these are then run after an evaluation step)
        /// </summary>
        public IList<IGroupEvaluator> Evaluators
        {
            get { return mEvaluators; }
        }

        #endregion

        #region Initializers

        /// <summary>
        /// Duplicate initializers are ignored.
        /// </summary>
        public void AddInitializer(ISolutionCreator initializer)
        {
            if (mInitializers != null && !mInitializers.Contains(initializer))
            {
                mInitializers.Add(initializer);
            }
        }

        public ISolutionCreator GetInitializer(int index)
        {
            if (mInitializers != null)
                return mInitializers[index];
            return null;
        }

        public void RemoveInitializer(int index)
        {
            if (mInitializers != null)
                mInitializers.RemoveAt(index);
        }

        /// <summary>
        /// Retrieves a list of initializers registered to the solver
        /// </summary>
        public IList<ISolutionCreator> Initializers
        {
            get { return mInitializers; }
        }

        #endregion

        #region StatsCollectors

        /// <summary>
        /// Each distinct collector is given this solver as its owner.
        /// </summary>
        public void AddStatsCollector(IStatsCollector stats)
        {
            if (mStatsCollectors != null && !mStatsCollectors.Contains(stats))
            {
                mStatsCollectors.Add(stats);
                // Removing a collector does not clear this reference.
                stats.Solver = this;
            }
        }

        public IStatsCollector GetStatsCollector(int index)
        {
            if (mStatsCollectors != null)
                return mStatsCollectors[index];
            return null;
        }

        public void RemoveStatsCollector(int index)
        {
            if (mStatsCollectors != null)
                mStatsCollectors.RemoveAt(index);
        }

        /// <summary>
        /// Retrieves a list of statistics collectors registered to the solver
        /// </summary>
        public IList<IStatsCollector> StatsCollectors
        {
            get { return mStatsCollectors; }
        }

        #endregion

        #region SolutionGenerators

        /// <summary>
        /// Duplicate generators are ignored.
        /// </summary>
        public void AddSolutionGenerator(ISolutionCreator generator)
        {
            if (mSolutionGenerators != null && !mSolutionGenerators.Contains(generator))
            {
                mSolutionGenerators.Add(generator);
            }
        }

        public ISolutionCreator GetSolutionGenerator(int index)
        {
            if (mSolutionGenerators != null)
                return mSolutionGenerators[index];
            return null;
        }

        public void RemoveSolutionGenerator(int index)
        {
            if (mSolutionGenerators != null)
                mSolutionGenerators.RemoveAt(index);
        }

        /// <summary>
        /// Retrieves the list of solution generators for the Solver
        /// </summary>
        public IList<ISolutionCreator> SolutionGenerators
        {
            get { return mSolutionGenerators; }
        }

        #endregion

        /// <summary>
        /// Properly named accessor for the simulation run status
        /// object, returns a "DONE" (true) or "NOT DONE" (false) status
        /// </summary>
        public bool Done
        {
            get { return mDone; }
            set { mDone = value; }
        }

        /// <summary>
        /// These values are matched against SubscriptionRequest.PropertyId, so their order is part
        /// of the subscription contract: Decoder is 0 and Population is 3.
        /// </summary>
        public enum Publications
        {
            Decoder,
            Statistics,
            BestSolution,
            Population
        }

        #region abstracts

        /// <summary>
        /// Each abstract step is the work done by the behaviour of the same name.
        /// </summary>
        public abstract void Initialize();
        public abstract void Evaluate();
        public abstract void MakeNewSolutions();
        public abstract void PreEvaluate();
        public abstract void PostEvaluate();
        public abstract void CollectStatistics();

        #endregion

        #endregion

        #region private interfaces

        /// <summary>
        /// Handlers are stored in ResultEvents under the matching key, not in a field of their own.
        /// </summary>
        protected event PublicationHandlerDelegate PublishDecoder
        {
            add { ResultEvents.AddHandler( OutDecoder, value ); }
            remove { ResultEvents.RemoveHandler( OutDecoder, value ); }
        }

        protected event PublicationHandlerDelegate PublishStatistics
        {
            add { ResultEvents.AddHandler(OutStatistics, value); }
            remove { ResultEvents.RemoveHandler(OutStatistics, value); }
        }

        protected event PublicationHandlerDelegate PublishBestSolution
        {
            add { ResultEvents.AddHandler(OutBestSolution, value); }
            remove { ResultEvents.RemoveHandler(OutBestSolution, value); }
        }

        protected event PublicationHandlerDelegate PublishPopulation
        {
            add { ResultEvents.AddHandler(OutPopulation, value); }
            remove { ResultEvents.RemoveHandler(OutPopulation, value); }
        }

        protected override void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails pub)
        {
            base.AttachSubscriber(subscription, pub);

            // Requests without a handler get only the base handling.
            if (subscription.PublicationHandler != null)
            {
                // Property ids outside the Publications values attach nothing here.
                switch (subscription.PropertyId)
                {
                    case (int)Publications.Decoder:
                        PublishDecoder += subscription.PublicationHandler; break;
                    case (int)Publications.Statistics:
                        PublishStatistics += subscription.PublicationHandler; break;
                    case (int)Publications.BestSolution:
                        PublishBestSolution += subscription.PublicationHandler; break;
                    case (int)Publications.Population:
                        PublishPopulation += subscription.PublicationHandler; break;
                }
            }
        }

        #endregion
    }
}
