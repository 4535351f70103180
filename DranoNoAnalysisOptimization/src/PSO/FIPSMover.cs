/*
 * Moves every particle of a swarm one step with a fully informed update. Each dimension's velocity
 * is pulled toward the personal bests of all of the particle's neighbors and scaled by a
 * constriction factor derived from Phi. Phi defaults to 4.1 in the constructor and is replaced by
 * the brix setting in InitBrix; Configure then checks that a global topology exists.
 * CreateSolutions rewrites each particle's values and velocities in place, taking per-dimension
 * limits and boundary handling from the swarm's solution space.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;

using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class FIPSMover : DranoNo.Simulation.RenvoDor, ISolutionCreator
    {
        private const string MoverPhi = "Mover.Phi";
        /// <summary>
        /// Shared by all instances and filled once, on first construction, with the setting key
        /// mapped to the reflected Phi property.
        /// </summary>
        private static Dictionary<string, System.Reflection.PropertyInfo> mKeyPropertyMap;

        private double mPhi;

        public FIPSMover()
        {
            // hardcoded in
            mPhi = 4.1;
            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
        }

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            // Replaces the constructor's default, so from here on Phi comes from the brix setting.
            mPhi = World.Converter.GetDoubleVal(brix, MoverPhi);
        }

        public override void Configure()
        {
            base.Configure();
            // The lookup uses the global topology template id, so a world without that topology
            // leaves topo null.
            GlobalTopology topo = World.GetRenvoDorFromTemplateId(GlobalTopologyTemplate.ReferenceTemplateId) as GlobalTopology;
            if (topo == null)
            {
                // This only logs the error; nothing here stops configuration.
                World.Logger.LogError("Incorrect Topology", "The FIPS Mover requires the use of a global topology.", ReferenceBrix);
            }
        }

        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, System.Reflection.PropertyInfo>();
                Type t = this.GetType();
                // GetProperty returns null when no public Phi property is found, and the key then
                // maps to null.
                mKeyPropertyMap.Add(MoverPhi, t.GetProperty("Phi"));
            }
        }

        #region [ Public Properties ]

        public double Phi
        {
            get { return mPhi; }
            set { mPhi = value; }
        }
        #endregion
    
        #region interface ISolutionCreator
       
        public void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut)
        {
            // its in-place
            solutionsOut = solutionsIn; 
            Swarm swarm = (Swarm)solutionsIn;
            // Constriction factor. With Phi 4.1: 4.1² − 4·4.1 = 0.41, √0.41 ≈ 0.6403, |2 − 4.1 −
            // 0.6403| ≈ 2.7403, so a ≈ 0.7298. Phi below 4 makes the square root NaN.
            double a = 2.0/Math.Abs(2.0-mPhi-Math.Sqrt(mPhi*mPhi-4.0* mPhi));
            //move each particle to a new solution
            foreach( IOptSolution sol in solutionsOut.Solutions)
            {
                Particle prt = (Particle)sol;
                // values
                // Intrinsic units are not fun
                IList<double> prevValues = new List<double>();
                // Values may hold NumberUnit<double> wrappers or plain boxed doubles. Wrappers are
                // unwrapped, and anything else is cast to double, which throws
                // InvalidCastException for any other type.
                foreach( object i in prt.Values)
                {
                    RenvoDor.Properties.Value.NumberUnit<double> nu = i as RenvoDor.Properties.Value.NumberUnit<double>;
                    if (nu != null)
                    {
                        prevValues.Add(nu.Value);
                    }
                    else
                    {
                        prevValues.Add((double)i);
                    }
                }
                
                // Velocity is read by the same index as the values, so it needs at least one entry
                // per dimension.
                IList<double> prevVelocity = prt.Velocity;
                
                List<double> values = new List<double>(prevValues.Count);
                List<double> vels = new List<double>(prevVelocity.Count);
                for( int i = 0; i < prevValues.Count; i++)
                {
                    double val = prevValues[i];
                    double vel = prevVelocity[i];
                    // Relies on particle dimension i being value set i of the space. The generator
                    // adds value sets in the same order as its decoder entries.
                    PSOValueLimits limits = swarm.SolutionSpace.ValueSets[i] as PSOValueLimits;
                    // particle velocity adjustment
                    double sum = 0.0;
                    // loop through my neighbors in the neighborhood
                    IList<long> neighborhoodIndexes = swarm.Topology.GetNeighborIds(swarm.GetParticleIndex(prt.Id));
                    foreach (long index in neighborhoodIndexes)
                    {
                        Particle neighborhood = (Particle)swarm.Solutions[(int)index];
                        // Each neighbor contributes a fresh random draw times the gap between its
                        // personal best and the current value in this dimension.
                        sum += (OptiLib.MT.NextDouble() * (OptiLib.ToDouble(neighborhood.PersonalBest.Values[i]) - val));
                    }
                    // Scaling by Phi over the neighbor count averages the pulls. For example, Phi
                    // 4.1 with 4 neighbors multiplies the sum by 1.025.
                    sum *= (mPhi/(double)(neighborhoodIndexes.Count));

                    // apply constriction factor
                    double limit = (limits.Last-limits.First);
                    // The constricted velocity is clamped to plus or minus the range width. With
                    // First 0 and Last 10, a raw 13.5 becomes 10 and −13.5 becomes −10.
                    double newVel = Math.Max(-limit, Math.Min(limit, (a * (vel + sum))));
                    // computed based on vel & limits
                    double newVal = val + newVel;
                    // boundary conditions
                    if(newVal > limits.Last)
                    {
                        BoundaryType t = limits.Boundary;
                        switch (t)
                        {
                            case BoundaryType.BOUNCE:
                                // Reflects the overshoot back inside: with Last 10, a newVal of 12
                                // becomes 8.
                                newVal = 2.0 * limits.Last - newVal;
                                break;
                            case BoundaryType.STICK:
                                // Pins the value to the upper limit; 12 becomes 10.
                                newVal = limits.Last;
                                break;
                            case BoundaryType.WRAP:
                            default:
                                // Subtracts the range width, so 12 in 0..10 becomes 2. Any
                                // boundary value not listed also lands here.
                                newVal = -limit + newVal;
                                break;
                        }
                    }
                    else if (newVal < limits.First)
                    {
                        switch (limits.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                // With First 0, a newVal of −3 reflects to 3.
                                newVal = 2.0 * limits.First - newVal;
                                break;
                            case BoundaryType.STICK:
                                newVal = limits.First;
                                break;
                            case BoundaryType.WRAP:
                            default:
                                // Adds the range width, so −3 in 0..10 becomes 7.
                                newVal = limit + newVal;
                                break;
                        }                    
                    }
                    // set the val & vel
                    values.Add(newVal);
                    // The stored velocity is the clamped one, taken before any boundary
                    // adjustment, so a bounced or stuck particle keeps its outward-pointing
                    // velocity.
                    vels.Add(newVel);

                } // done dimensions
                // clear values & velocity
                prt.Values.Clear();

                // Values are written back as plain doubles, so any NumberUnit wrappers read
                // earlier are replaced.
                foreach( double v in values)    // assign new values
                {
                    prt.Values.Add(v);
                }
                // Clearing and refilling keeps the particle's own list objects while replacing
                // their contents.
                prt.Velocity.Clear();
                foreach( double vel  in vels)
                {
                    prt.Velocity.Add(vel);
                }
            } // done solutions
        }
        #endregion

    }
}
