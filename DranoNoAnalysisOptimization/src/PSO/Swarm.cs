using System;
using System.Collections.Generic;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.PSO
{
    [Serializable]
    public class Swarm : OptSolutionGroup
    {
        #region Core vars
        /// <summary>
        /// Stores the particle topology of this swarm: a brix of the run, like the group's solver, so a
        /// saved swarm keeps its particles only.
        /// </summary>
        [NonSerialized]
        private INeighborhoodTopology mTopology;

        /// <summary>
        /// Provides a mapping from particle Guid to position in the particle collection.
        /// </summary>
        private Dictionary<Guid, Int32> mGuidIndexMap;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new Swarm.
        /// </summary>
        public Swarm()
        {
            // Ring topology is the default until Configure installs the configured one.
            mTopology = new RingTopology();
            mGuidIndexMap = new Dictionary<Guid, Int32>();
        }

        /// <summary>
        /// A copy with copies of the particles (the document keeps the swarm of a generation).
        /// </summary>
        public Swarm(Swarm src)
            : base(src)
        {
            mTopology = src.mTopology;
            mGuidIndexMap = new Dictionary<Guid, Int32>(src.mGuidIndexMap);
        }

        public override object Clone()
        {
            return new Swarm(this);
        }
        #endregion

        #region Brix overrides

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            MaxSize = world.Converter.GetIntVal(brix,
                                                OptSolutionGroupTemplate.MaxSizeKey);
        }


        public override ISolutionCreator Initializer
        {
            get
            {
                Guid initializerId = World.Converter.GetRefBrixId(ReferenceBrix, "Def.Init");

                return World.GetRenvoDorFromId(initializerId) as ISolutionCreator;
            }
        }

        public override ISolutionCreator Creator
        {
            get
            {
                Guid moverId = World.Converter.GetRefBrixId(ReferenceBrix, "Def.Mover");

                return World.GetRenvoDorFromId(moverId) as ISolutionCreator;
            }
        }

        public override void Configure()
        {
            base.Configure();

            // Locking on a string literal serializes Configure across every instance that locks on
            // the same interned string.
            lock ("ConfigSwarm")
            {
                // Create the configuration collection.  This object will be passed to the
                // solution space evaluators and space sampler so that the sampler can
                // collect enough variable brix to generate a space.
                ProcessConfigData pcd = World.HostProcess != null ? World.HostProcess.ConfigurationData : null;

                // Now, copy in the variable definition
                ReferenceBrixDataCollection refVarBrix = World.Converter.GetRefBrixDataCollection(ReferenceBrix,
                                                                                                  "Def.Var");

                foreach (IBrix brix in ReferenceBrix.Host.Brix)
                {
                    IVariableBrix variableBrix = brix as IVariableBrix;
                    if (variableBrix != null && refVarBrix.Contains(brix.Id))
                    {
                        // Uses the host process configuration; with no host process pcd is null,
                        // and this line throws once any referenced variable is found.
                        pcd.VariableBrix.Add(variableBrix);
                    }
                }

                // Generate a solution space
                SwarmSpaceGeneratorProcess generator = new SwarmSpaceGeneratorProcess(this);
                generator.Initialize(pcd);
                generator.Run();
                // Variables are cleared after the space is generated so the shared configuration
                // does not build up entries across swarms.
                pcd.VariableBrix.Clear();
                SolutionSpace = generator.SolutionSpace;

                // The evaluators decode the particles with this space's decoder.
                foreach (IRenvoDor bri in World.GetRenvoDorListFromTemplateId(EvaluatorTemplate.ReferenceTemplateId))
                {
                    GroupEvaluator groupEvaluator = bri as GroupEvaluator;
                    if (groupEvaluator != null)
                        groupEvaluator.Decoder = generator.Decoder;
                }

                // Create the prototype
                Prototype = new Particle(0, 1);
                Prototype.SolutionDecoderId = SolutionSpace.SolutionDecoderId;

                // Grab the topology
                Guid topologyId = World.Converter.GetRefBrixId(ReferenceBrix, "Def.Topology");
                INeighborhoodTopology topology = World.GetRenvoDorFromId(topologyId) as INeighborhoodTopology;

                if (topology != null)
                {
                    Topology = topology;
                }
                else
                {
                    // Without a configured topology, the current one, initially the ring, stays in
                    // use and only an error is logged.
                    World.Logger.LogError("No Topology", "No topology was found for the swarm " + ReferenceBrix.Name, ReferenceBrix);
                }
            }
        }
        #endregion

        #region Core methods

        /// <summary>
        /// Retrieves the index of a given particle based on its Guid.
        /// </summary>
        /// <param name="particleId">The Guid of the particle.</param>
        /// <returns>An index>= 0 if successful, otherwise -1.</returns>
        public Int32 GetParticleIndex(Guid particleId)
        {
            Int32 index = -1;

            // TryGetValue sets index to 0 when the id is missing, so index is reset to -1
            // for an unknown particle, as the summary promises.
            if (!mGuidIndexMap.TryGetValue(particleId, out index))
                index = -1;

            return index;
        }
        #endregion

        #region Brix Properties/Methods

        /// <summary>
        /// Adds a new solution.
        /// </summary>
        /// <param name="solution">The new solution.</param>
        public override void AddSolution(ISolution solution)
        {
            base.AddSolution(solution);
            // The map entry assumes the base class appends at the end; adding an id twice throws.
            mGuidIndexMap.Add(solution.Id, Solutions.Count - 1);
        }

        /// <summary>
        /// Removes a new solution at a given valid position.
        /// </summary>
        /// <param name="index">The location were the new solution should be 
        /// inserted.</param>
        public override void RemoveSolution(int index)
        {
            // Delete trailing indices
            for (int i = index; i < Solutions.Count; i++)
                mGuidIndexMap.Remove(GetSolution(i).Id);

            // Indices after the removed slot shift down by one, so their entries are dropped
            // before and re-added after the removal.
            base.RemoveSolution(index);

            // Update map
            for (int i = index; i < Solutions.Count; i++)
                mGuidIndexMap.Add(GetSolution(i).Id,i);
        }

        /// <summary>
        /// Removes all of the solutions in the collection, making it empty.
        /// </summary>
        public override void ClearSolutions()
        {
            base.ClearSolutions();
            mGuidIndexMap.Clear();
        }

        /// <summary>
        /// Stores the particle topology of this swarm.
        /// </summary>
        public INeighborhoodTopology Topology
        {
            get { return mTopology; }
            set 
            { 
                mTopology = value;
                // Setting null throws, since the topology is given a back-reference to this swarm.
                mTopology.Swarm = this;
            }
        }

        /// <summary>
        /// Retrieves the best state of a neighborhood topology.
        /// </summary>
        /// <param name="particleId">The particle Guid identifier.</param>
        /// <returns>The best state of the neighborhood, or null if it was not able to be retrieved.</returns>
        public IList<Double> GetNeighborhoodBestState(Guid particleId)
        {
            IList<Double> neighborBest = null;
            Double        minScore     = Double.MaxValue;

            Int32 index = -1;
            // An unknown id is reset to -1, so no neighbourhood is looked up for it.
            if (!mGuidIndexMap.TryGetValue(particleId, out index))
                index = -1;
           
            if (index >= 0)
            {
                // Get neighborhood
                List<Int64>ids = (List<Int64>)mTopology.GetNeighborIds(index);

                foreach (Int64 i in ids)
                {
                    Particle n = (Particle)Solutions[(Int32)i];
                    // The first objective is stored right after the constraints in Metrics; lower
                    // scores win, and null is returned if no neighbour scores below
                    // Double.MaxValue.
                    if (n.Metrics[n.NumConstraints] < minScore)
                    {
                        neighborBest = new List<Double>(n.Values.Count);

                        foreach (Object o in n.Values)
                        {
                            // Values may be plain doubles or NumberUnit wrappers, as in the mover.
                            neighborBest.Add(OptiLib.ToDouble(o));
                        }

                        minScore = n.Metrics[n.NumConstraints];
                    }
                }
            }

            return neighborBest;
        }
        #endregion
    }

}
