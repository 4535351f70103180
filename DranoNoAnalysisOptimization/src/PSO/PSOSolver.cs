/*
 * Runs particle swarm optimization on top of the Solver base class. Configure looks up the swarm
 * and the evaluator from the definition. It registers the swarm's own initializer, or a random one
 * if the swarm has none, and the swarm's creator as the solution generator. Reset rebuilds one
 * statistics collector per stored group. The per-step overrides then act only on group 0 and on
 * the first registered initializer, evaluator, generator and collector.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using RenvoDor.Model;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class PSOSolver : Solver
    {
        /// <summary>
        /// Lists the groups that Reset builds statistics collectors for. It stays null until
        /// Configure has run, so Reset does no collector work before that.
        /// </summary>
        private List<IOptSolutionGroup> mSolutionGroups;

        public PSOSolver()
        {
        }

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
        }   

        public override void Configure()
        {
            base.Configure();

            // The definition keys read here are "Def.Swarm" and "Def.Eval". A missing or wrongly
            // typed reference gives null because of the `as` casts.
            Guid id = World.Converter.GetRefBrixId(ReferenceBrix, "Def.Swarm");
            IOptSolutionGroup swarm = World.GetRenvoDorFromId(id) as IOptSolutionGroup;
            if (swarm != null)
            {
                AddSolutionGroup(swarm);
                ISolutionCreator initializer = swarm.Initializer;
                if (initializer != null)
                    AddInitializer(initializer);
                else
                {
                    // When the swarm has no initializer, a RandomInitializer is used and the event
                    // is logged as information, not as an error.
                    AddInitializer(new RandomInitializer());
                    World.Logger.LogInformation("Initializer", "No initializer specified, using default random initializer.", ReferenceBrix);
                }

                ISolutionCreator sc = swarm.Creator;
                if (sc != null)
                    AddSolutionGenerator(sc);
                else
                    World.Logger.LogError("Missing Mover", "No mover was found in the solver definition.", ReferenceBrix);
            }
            else
                World.Logger.LogError("Missing Swarm", "No swarm was found in the solver definition.", ReferenceBrix);

            // Create the solution evaluator
            id = World.Converter.GetRefBrixId(ReferenceBrix, "Def.Eval");
            // The evaluator must implement IGroupEvaluator, because Evaluate, PreEvaluate and
            // PostEvaluate all call group-level methods on it.
            IGroupEvaluator eval = World.GetRenvoDorFromId(id) as IGroupEvaluator;
            if (eval != null)
                AddEvaluator(eval);
            else
                World.Logger.LogError("Missing Evaluator", "No evaluator was found in the solver definition.", ReferenceBrix);

            // The list holds the swarm reference resolved above, whatever the lookup returned.
            mSolutionGroups = new List<IOptSolutionGroup>();
            mSolutionGroups.Add(swarm);
        }

        public override bool Reset(bool bStart)
        {
            base.Reset(bStart);

            if (mSolutionGroups != null)
            {
                // first remove any existing stats collectors
                if (StatsCollectors.Count > 0)
                {
                    for (int i = 0; i < StatsCollectors.Count; i++)
                        RemoveStatsCollector(0);
                }

                //then create new stats collectors to for specified solution groups
                foreach (IOptSolutionGroup group in mSolutionGroups)
                {
                    // One GroupMetricStatistics is made for each stored group, so
                    // CollectStatistics' collector 0 matches group 0.
                    GroupMetricStatistics stats = new GroupMetricStatistics(group);
                    AddStatsCollector(stats);
                }
            }

            // Returns true whatever base.Reset returned.
            return true;
        }

        public override void Initialize()
        {
            // Does nothing unless both a group and an initializer were registered. The initializer
            // gets null as its input group and fills group 0.
            if (SolutionGroups.Count > 0 && Initializers.Count > 0)
            {
                GetInitializer(0).CreateSolutions(null, GetSolutionGroup(0));
            }
        }

        public override void Evaluate()
        {
            // Group 0 must be a Swarm; any other type throws InvalidCastException here.
            Swarm swarm = (Swarm)GetSolutionGroup(0);
            GetEvaluator(0).Evaluate(swarm);
            foreach (Particle particle in swarm.Solutions)
            {
                if (particle.PersonalBest != null)
                {
                    // The metric at index NumConstraints is compared, and a strictly lower value
                    // replaces the personal best with a clone of the particle. Particles whose
                    // PersonalBest is still null are skipped.
                    if (particle.Metrics[particle.NumConstraints] < particle.PersonalBest.Metrics[particle.NumConstraints])
                        particle.PersonalBest = (Solution)particle.Clone();
                }
            }
        }

        public override void MakeNewSolutions() 
        {
            // The same group is passed as both input and output, so the mover writes its new
            // positions back into the swarm it reads.
            GetSolutionGenerator(0).CreateSolutions(GetSolutionGroup(0), GetSolutionGroup(0));
        }
        public override void PreEvaluate()
        {
            GetEvaluator(0).PreEvaluate(GetSolutionGroup(0));
        }
        public override void PostEvaluate()
        {
            GetEvaluator(0).PostEvaluate(GetSolutionGroup(0));
        }

        public override void CollectStatistics()
        {
            // Results are published under the output numbers 1, 2 and 3 only while the solver is
            // not Done.
            if (!Done)
            {
                IStatsCollector stats = GetStatsCollector(0);
                stats.CollectStats(GetSolutionGroup(0));
                object results = stats.Statistics;
                PublishResult(OutStatistics, 1, results);
                PublishResult(OutBestSolution, 2, stats.BestSolutions);
                PublishResult(OutPopulation, 3, SolutionGroups);
            }
        }
    }
}
