namespace DranoNo.Analysis.Optimization
{
    using System;
    using System.Text;
    using DranoNo.Analysis;
    using DranoNo.Analysis.Value;
    using DranoNo.Simulation;
    using DranoNo.Simulation.Random;
    using RenvoDor.Diagnostics;
    using RenvoDor.Model;

    /// <summary>
    /// Provides a group evaluator to evaluate groups of solutions by using simulation.
    /// </summary>
    public class SimEvaluator : GroupEvaluator
    {
        /// <summary>
        /// References the guid of the scorer object used by the evaluator.
        /// </summary>
        Guid mScorerId;

        /// <summary>
        /// References the scorer used to evaluate simulations.
        /// </summary>
        IScorer mScorer;

        /// <summary>
        /// References the guid of the MonteCarloConstraint (reliability analysis) for the evaluator.
        /// </summary>
        Guid mMCConstraintId;

        /// <summary>
        /// References the reliability analysis object used by the evaluator.
        /// </summary>
        MonteCarloConstraint mMCConstraint;

        /// <summary>
        /// References the monte carlo solutions used to probe design variables during reliability analysis.
        /// </summary>
        SolutionGroup mMCSolutions;

        /// <summary>
        /// Stores the simulation process that runs the evaluation simulations.
        /// </summary>
        ModelSimProcess mProcess;
        /// <summary>
        /// Random source for the Monte Carlo samples; a new generator is created on each InitBrix
        /// call.
        /// </summary>
        DranoNo.Simulation.Random.MT19937Generator mRng;


        /// <summary>
        /// Creates a new simulation-based evaluator.
        /// </summary>
        public SimEvaluator()
        {
        }

        /// <summary>
        /// Initializes a brix with the given world and brix representation.
        /// </summary>
        /// <param name="world">The world where the Brix starts execution.</param>
        /// <param name="brix">The brix representation of this brix</param>
        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);

            mRng = new DranoNo.Simulation.Random.MT19937Generator();

            // A missing scorer is only logged here; Configure then fails to find it and stops
            // setting up.
            mScorerId = world.Converter.GetRefBrixId(brix, EvaluatorTemplate.ScorerKey);
            if (mScorerId == Guid.Empty)
            {
                world.Logger.LogError("Missing Scorer", "No scorer has been assigned to the evaluator.", brix);
            }

            // An empty id means no reliability constraint, so each solution is scored with a
            // single run.
            mMCConstraintId = world.Converter.GetRefBrixId(brix, EvaluatorTemplate.MonteCarloConstraintKey);
        }

        public override void Configure()
        {
            base.Configure();

            // If the scorer cannot be found, Configure returns before mProcess is created, so a
            // later Evaluate fails and its exception is logged by the catch.
            mScorer = World.GetRenvoDorFromId(mScorerId) as IScorer;
            if (mScorer == null)
            {
                World.Logger.LogError("Invalid Scorer", "No scorer was created - evaluation cannot occur.", ReferenceBrix);
                return;
            }

            if (mMCConstraintId != Guid.Empty)
            {
                mMCConstraint = World.GetRenvoDorFromId(mMCConstraintId) as MonteCarloConstraint;
            }

            // The host document must be an IAnalysisDocument; otherwise the next lines throw a
            // null reference.
            IAnalysisDocument doc = World.HostProcess.Document as IAnalysisDocument;
            mProcess = new ModelSimProcess(World.HostProcess.Logger);
            ProcessConfigData procConfig;
            // A loaded reference document is used when there is one; otherwise it falls back to
            // the document's path.
            if (doc.ReferenceDocument != null)
            {
                procConfig = new ProcessConfigData(mProcess, World.HostProcess.DocManager, doc.ReferenceDocument);
            }
            else
            {
                procConfig = new ProcessConfigData(mProcess, World.HostProcess.DocManager, doc.ReferenceDocPath);
            }
            // Only the first SimProcessInfo is used; if there is none, ProcessInfo is left unset.
            foreach(AnalysisProcessInfo proc in doc.ReferenceDocTemplate.Processes)
            {
                SimProcessInfo simProc = proc as SimProcessInfo;

                if (simProc != null)
                {
                    procConfig.ProcessInfo = simProc;
                    break;
                }
            }

            // The process is its own parent, so it runs as an independent top-level simulation.
            mProcess.ParentProcess = mProcess;
            procConfig.RegisterSubscriptionManagers = false;

            // The scorer is registered before Initialize so it receives the events of the runs.
            mProcess.RegisterSubscriber(mScorer);
            mProcess.Initialize(procConfig);
        }

        /// <summary>
        /// Called after evaluation; this evaluator does no further work here.
        /// </summary>
        /// <param name="solutions">Collection of solutions that were evaluated</param>
        public override void PostEvaluate(IOptSolutionGroup solutions)
        {
        }

        /// <summary>
        /// Used to prepare for evaluation.
        /// </summary>
        /// <param name="solutions">Collection of solutions to be evaluated.</param>
        public override void PreEvaluate(IOptSolutionGroup solutions)
        {
            // prepare monte carlo design space
            if (mMCConstraint != null && mMCConstraint.Valid)
            {
                // The samples are drawn once per call and then shared by every solution in the
                // group, so all solutions are compared on the same random scenarios.
                mMCSolutions = new SolutionGroup();
                for (int iter = 0; iter < mMCConstraint.Iterations; ++iter)
                {
                    Solution sol = new Solution();
                    sol.SolutionDecoderId = mMCConstraint.Decoder.Id;
                    foreach (IValueSet valueSet in mMCConstraint.SolutionSpace.ValueSets)
                    {
                        // One random value per value set, in value-set order, so the values line
                        // up with what the constraint's decoder expects.
                        sol.Values.Add(ValueGenerator.GetRandomValue(valueSet, mRng));
                    }
                    mMCSolutions.AddSolution(sol);
                }
            }
        }

        /// <summary>
        /// Scores each solution by simulation. For every solution:
        /// <list type="number">
        /// <item>
        /// Reset the simulation and decode the solution into it.
        /// </item>
        /// <item>
        /// If a valid reliability constraint is assigned, run the simulation once for each monte carlo sample and use the average score; otherwise run it once and use its score.
        /// </item>
        /// <item>
        /// Store the score as the solution's metric.
        /// </item>
        /// <item>
        /// Revert the solution.
        /// </item>
        /// </list>
        /// Evaluation stops when the simulation has been cancelled.
        /// </summary>
        /// <param name="solutions">Collection of solutions to be evaluated</param>
        public override void Evaluate(IOptSolutionGroup solutions)
        {
            try
            {
                int numEval = 0;

                foreach (IOptSolution solution in solutions.Solutions)
                {
                    // Checks the outer universe for cancellation before each solution; a cancelled
                    // run leaves the remaining solutions with their old metrics.
                    if (World.Universe.Done)
                    {
                        // Abort! Abort! The simulation has been cancelled.
                        return;
                    }
                    // each model will have a universe from its own process.
                    mProcess.Universe.Reset();
                    Decoder.Decode(solution, mProcess.World);

                    if (mMCConstraint != null && mMCConstraint.Valid)
                    {
                        // check reliability of solution
                        double avgScore = 0.0;
                        // Each sample is decoded over the decoded solution, run, scored and then
                        // reverted, so samples do not leak into each other.
                        for (int iter = 0; iter < mMCConstraint.Iterations; ++iter)
                        {
                            // If cancelled partway, the loop stops, but the sum is still divided
                            // by the full iteration count, so the average comes out low. Example:
                            // scores 10 and 20 with 4 iterations give 7.5, not 15.
                            if (World.Universe.Done)
                            {
                                // Abort! Abort! The simulation has been cancelled.
                                break;
                            }
                            mMCConstraint.Decoder.Decode(mMCSolutions.GetSolution(iter), mProcess.World);
                            mProcess.Universe.Run();
                            avgScore += mScorer.Score;
                            mMCConstraint.Decoder.Revert(mProcess.World);

                            mScorer.Reset();
                            // The scorer and universe are reset after each run so the next sample
                            // starts with a clean score and state.
                            mProcess.Universe.Reset();
                        }
                        avgScore /= mMCConstraint.Iterations;
                        // The metric list is cleared so it holds exactly one value, the score.
                        solution.Metrics.Clear();
                        solution.Metrics.Add(avgScore);
                    }
                    else
                    {
                        // The scorer is reset before the single run so no score from an earlier
                        // solution carries over.
                        mScorer.Reset();
                        mProcess.Universe.Run();
                        solution.Metrics.Clear();
                        solution.Metrics.Add(mScorer.Score);
                    }
                    // Reverts the solution's values so the next solution is decoded onto an
                    // unmodified model.
                    Decoder.Revert(mProcess.World);
                    ++numEval;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends evaluation for the whole group; it is only logged, and
                // solutions not yet reached keep their old metrics.
                if (World.Logger != null)
                {
                    World.Logger.LogError("Evaluation Failed", "Evaluation Failed: " + ex.Message + "\r\n" + ex.StackTrace, null);
                }
            }
        }
    }
}
