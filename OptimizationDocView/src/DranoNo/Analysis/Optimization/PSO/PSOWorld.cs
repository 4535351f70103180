/*
 * Builds a particle swarm simulation world: SetupPSO creates a swarm and hands it the solution
 * space and the neighborhood topology.
 */
using DranoNo.Simulation;
using DranoNo.Analysis.Optimization.PSO;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class PSOWorld : World
    {
        private Swarm mSwarm;

        public PSOWorld()
        {
        }

        public void SetupPSO(int numParticles, INeighborhoodTopology topology, int numNeighbors, PSOSolutionSpace solutionSpace, BoundaryType boundaryType, ISolutionCreator mover)
        {
            // Each call replaces any earlier swarm rather than reconfiguring it.
            mSwarm = new Swarm();
            mSwarm.SolutionSpace = solutionSpace;
            mSwarm.Topology = topology;
        }

        public void AddProducerAgent(PSOSolutionSpace solutionSpace, int numCases)
        {
        }
    }
}
