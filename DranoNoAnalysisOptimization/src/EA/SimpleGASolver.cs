using System;
using System.Reflection;
using System.Collections.Generic;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;

using DranoNo.Common;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// Simple genetic algorithm solver with optional elitism.
    /// </summary>
    public class SimpleGASolver : Solver, ISolver, IEASolver
	{
        #region Enumerations

        /// <summary>
        /// This enumeration defines <see cref="SolverTemplate"/> output.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Note: The <see cref="Solver"/> class defines the actual <see cref="Values.Scalar"/> values
        /// returned but the identifier values must match the ones defined in the template.
        /// </para>
        /// </remarks>
        public enum Output
        {
            /// <summary>
            /// Raised every time a new statistics object is sent to the printer
            /// </summary>
            Statistics = 0
        }

        #endregion

        #region Constants

        /// <summary>
        /// Type safe statistic event Key.
        /// </summary>
        private static readonly object OutStatistics = new object();
		#endregion

		#region Fields

        /// <summary>
        /// Both elitism fields are overwritten by InitBrix, so the constructor values hold only
        /// until the brix is read.
        /// </summary>
        private bool mElitist;
        private int mMaxElites;

        /// <summary>
        /// Holds the Solution Group object.
        /// </summary>
        private List<IOptSolutionGroup> mSolutionGroups;

		#endregion

		#region Constructors

		/// <summary>
		/// Public constructor.
		/// </summary>
		public SimpleGASolver()
		{
            // initial state
            mElitist = false;
            mMaxElites = 1;
		}
		#endregion

		#region Methods

		#region sbrBase interface
		/// <summary>
		/// Reads the elitism settings from the brix definition.
		/// </summary>
		/// <param name="world">The simulation world.</param>
		/// <param name="brix">The brix definition.</param>
        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);

            //Cache elitism values
            if (brix != null)
            {
                mElitist = world.Converter.GetBoolean(brix, "Definition.Elitist");
                mMaxElites = world.Converter.GetIntVal(brix, "Definition.MaxElites");
            }
            else
            {
                mElitist = false;
                // With no brix definition, elitism is off but the cap is set to 100 elites, not
                // the constructor default of 1.
                mMaxElites = 100;
            }
        }
		#endregion

		#region ISolver interface
		public override void Configure()
		{
            base.Configure();

            // If the reference is missing or its target is not an IGroupEvaluator, only an error
            // is logged; Evaluate, PreEvaluate and PostEvaluate still call GetEvaluator(0).
            IGroupEvaluator pEval = World.GetRenvoDorFromId(World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Eval")) as IGroupEvaluator;
            if (pEval != null)
            {
                AddEvaluator(pEval);
            }
            else
            {
                World.Logger.LogError("Missing Evaluator", "No evaluator was found in the solver definition.", ReferenceBrix); 
            }

            IOptSolutionGroup pPop = World.GetRenvoDorFromId(World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Population")) as IOptSolutionGroup;
            if (pPop != null)
            {
                AddSolutionGroup(pPop);

                // The initializer comes from the population; without one, a RandomInitializer is
                // used and an information message is logged.
                ISolutionCreator pInit = pPop.Initializer;
				if (pInit != null)
				{
					AddInitializer(pInit);
				}
				else
				{
					AddInitializer(new RandomInitializer());
                    World.Logger.LogInformation("Initializer", "No initializer specified, using default random initializer.", ReferenceBrix);
				}

                ISolutionCreator pCreator = pPop.Creator;
                if (pCreator != null)
                {
                    AddSolutionGenerator(pCreator);
                }
                else
                {
                    World.Logger.LogError("Missing Breeder", "No breeder was found in the solver definition.", ReferenceBrix);  
                }
            }
            else
            {
                World.Logger.LogError("Missing Population", "No population was found in the solver definition.", ReferenceBrix);  
            }

            // The list always holds exactly one entry, which is null when no population was found.
            mSolutionGroups = new List<IOptSolutionGroup>();
            mSolutionGroups.Add(pPop);
        }

        public override bool Reset(bool bStart)
        {
            base.Reset(bStart);

            if (mSolutionGroups != null)
            {
                //Simple GA has only 1 metric collector type
                if (StatsCollectors.Count > 0)
                {
                    for (int idx = 0; idx < StatsCollectors.Count; ++idx)
                    {
                        // Always removes index 0, so the remaining collectors shift down after
                        // each removal.
                        RemoveStatsCollector(0);
                    }
                }

                //Iterate through the solution groups and create metric collectors
                foreach (IOptSolutionGroup group in mSolutionGroups)
                {
                    // Each group gets its own collector, but CollectStatistics reads only
                    // collector 0.
                    GroupMetricStatistics stats = new GroupMetricStatistics(group);
                    AddStatsCollector(stats);
                }
            }

            return true;
        }
		#endregion

        #region Events
        /// <summary>
        /// The statistics event.
        /// </summary>
        event PublicationHandlerDelegate PublishStatistics
        {
            // Handlers are stored in the shared ResultEvents list under the private OutStatistics
            // key object.
            add { base.ResultEvents.AddHandler(OutStatistics, value); }
            remove { base.ResultEvents.RemoveHandler(OutStatistics, value); }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The elitism flag.
        /// </summary>
        public bool Elitist
        {
            get { return mElitist; }
            set { mElitist = value; }
        }

        public int MaxElites
        {
            get { return mMaxElites; }
            set { mMaxElites = value; }
        }
        #endregion

        #region IEASolver interface

        public override void Initialize()
        {
            // Needs both a population and an initializer; otherwise no solutions are created and
            // no second group is added.
            if (this.SolutionGroups.Count > 0 && this.Initializers.Count > 0)
            {
                ISolutionCreator pInit = this.GetInitializer(0);
                pInit.CreateSolutions(null, this.GetSolutionGroup(0));
                // The clone becomes group 1, the buffer the breeder writes offspring into during
                // MakeNewSolutions.
                AddSolutionGroup((IOptSolutionGroup)this.GetSolutionGroup(0).Clone());
            }
        }

		public override void Evaluate()
		{
            if(!Done)
			    GetEvaluator(0).Evaluate(GetSolutionGroup(0));
		}

        public override void MakeNewSolutions() 
        {
            try
            {
                if (!Done)
                {
                    // The breeder reads parents from group 0 and writes offspring into group 1.
                    GetSolutionGenerator(0).CreateSolutions(GetSolutionGroup(0), GetSolutionGroup(1));
                    //Replace the old population with the new one

                    Population oldPop = (Population)GetSolutionGroup(1);
                    // Moving group 1 to the front makes the offspring the current population, and
                    // the previous parents become group 1, to be overwritten next generation.
                    RemoveSolutionGroup(1);
                    SolutionGroups.Insert(0, oldPop);

                    //Transfer the elites to the new population.
                    Population newPop = (Population)GetSolutionGroup(1);
                    // The elites sit on the previous population, now at index 1, so they are
                    // copied across so they carry into the next generation.
                    oldPop.Elites.Clear();
                    foreach (IOptSolution sol in newPop.Elites)
                    {
                        oldPop.Elites.Add(sol);
                    }
                }
            }
            catch (Exception e)
            {
                if (World.Logger != null)
                {
                    // Errors are logged and not rethrown, so the groups stay in whatever state
                    // they were in when the exception occurred.
                    World.Logger.LogError("SimpleGASolver", "Make New Solution failed: " + e.Message + "\r\n" + e.StackTrace, null);
                }
            }
        }

		public override void PreEvaluate()
		{
            if (!Done)
			    GetEvaluator(0).PreEvaluate(GetSolutionGroup(0));
		}

		public override void PostEvaluate()
		{
            if (!Done)
            {
                GetEvaluator(0).PostEvaluate(GetSolutionGroup(0));
                //Process the elites
                if (Elitist == true)
                    this.ProcessElites();
            }
        }

        public override void CollectStatistics()
        {
            if (!Done)
            {
                try
                {
                    IStatsCollector pStatsCollector = this.GetStatsCollector(0);

                    //Get the solution group to calculate statistics.
                    IOptSolutionGroup mSolutionGroup = this.GetSolutionGroup(0);

                    //Collect the stats for this group.
                    pStatsCollector.CollectStats(mSolutionGroup);

                    //Publish the statistics
                    this.PublishResult(Solver.OutStatistics, 1, pStatsCollector.Statistics);
                    // Results are published with ids 1 for statistics, 2 for best solutions and 3
                    // for the solution groups.
                    this.PublishResult(OutBestSolution, 2, pStatsCollector.BestSolutions);
                    this.PublishResult(OutPopulation, 3, SolutionGroups);
                }
                catch (Exception e)
                {
                    if (World.Logger != null)
                    {
                        World.Logger.LogError("Stats Collection", "Runtime Error: " + e.Message + "\r\n" + e.StackTrace, ReferenceBrix);
                    }
                }
            }



            // Check for "Done" criteria.
            if (GetSolutionGroup(0).Done == true)
            {
                // Done is set from group 0 even while Done is already true, and every other step
                // checks Done before acting.
                Done = true;
            }
        }

        public virtual void ProcessElites()
        {
            try
            {

                Population pop = (Population)this.GetSolutionGroup(0);

                // Records the population size before elites are merged; trimming brings the
                // population back to this size.
                int no_elites = pop.CurrentSize;

                //Move the current elites into the population
                foreach (IOptSolution sol in pop.Elites)
                {
                    pop.AddSolution(sol);
                }
                //sort
                SortFitness(pop);

                //clear the current elites
                pop.Elites.Clear();

                //Find the new top elites
                for (int idx = 0; idx < Math.Min(MaxElites, pop.CurrentSize); idx++)
                {
                    // Elites are clones, so later changes to the population's solutions do not
                    // change them. At most the whole population is kept: past it GetSolution
                    // failed, and the population grew by its elites.
                    IOptSolution sol = (IOptSolution)pop.GetSolution(idx).Clone();
                    pop.Elites.Add(sol);
                }

                //Remove present and future elites from population
                int toRemove = pop.CurrentSize - no_elites;
                // Removes from the end toward the front so indices still to be removed stay valid;
                // for example, a size of 10 plus 2 elites gives 12, and indices 11 and then 10 are
                // removed.
                for (int removeCt = toRemove - 1; removeCt >= 0; removeCt--)
                {
                    pop.RemoveSolution(no_elites + removeCt);
                }
            }
         
             catch (Exception e)
            {
                if (World.Logger != null)
                {
                    World.Logger.LogError("Simple GA Solver", "Process Elites failed. " + e.Message + "\r\n" + e.StackTrace, null);
                }
            }
        }

        public virtual void SortFitness ( IOptSolutionGroup pop )
        { 
            // The cast requires Solutions to be a List<ISolution>; the sort reorders the group's
            // own list in place.
            List<ISolution> newValues = (List<ISolution>)pop.Solutions;
            newValues.Sort(new FitnessComparator());
        
        }

        #endregion
        #endregion

	}
}
