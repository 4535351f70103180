/*
 * Moves every particle of a particle swarm one step. For each dimension it computes a new velocity
 * from the inertia-weighted old velocity, a random pull toward the particle's personal best and a
 * random pull toward its neighborhood best, then clamps it to the dimension's range width. It adds
 * that velocity to the position and applies the dimension's boundary rule. The inertia weight
 * moves linearly from StartingWeight to EndingWeight as the solver's universe time approaches its
 * end time. Positions and velocities are written back into the particles of the input swarm, which
 * must be a Swarm of Particle objects.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;


namespace DranoNo.Analysis.Optimization.PSO
{
    public class BasicMover : DranoNo.Simulation.RenvoDor, ISolutionCreator
    {
        private const string MoverStartWeight = "Mover.StartingWeight";
        private const string MoverEndWeight = "Mover.EndingWeight";
        private const string MoverParamC1 = "Mover.ParamC1";
        private const string MoverParamC2 = "Mover.ParamC2";

        /// <summary>
        /// Shared by all instances and built once, by the first constructor call, from that
        /// instance's runtime type. It maps each brix key to the matching weight or coefficient
        /// property.
        /// </summary>
        static Dictionary<string, System.Reflection.PropertyInfo> mKeyPropertyMap;

        private double mWStart;
        private double mWEnd;
        private double mC1;
        private double mC2;

        public BasicMover()
            : base()
        {
            // Defaults that InitBrix replaces with the brix values.
            mWStart = 0.9;
            mWEnd = 0.4;
            mC1 = 2.0;
            mC2 = 2.0;

            if (mKeyPropertyMap == null)
                InitKeyPropertyMap();
        }

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);

            mWStart = World.Converter.GetDoubleVal(brix, MoverStartWeight);
            mWEnd = World.Converter.GetDoubleVal(brix, MoverEndWeight);
            mC1 = World.Converter.GetDoubleVal(brix, MoverParamC1);
            mC2 = World.Converter.GetDoubleVal(brix, MoverParamC2);
        }

        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, System.Reflection.PropertyInfo>();

                Type type = this.GetType();

                mKeyPropertyMap.Add(MoverStartWeight, type.GetProperty("StartingWeight"));
                mKeyPropertyMap.Add(MoverEndWeight, type.GetProperty("EndingWeight"));
                mKeyPropertyMap.Add(MoverParamC1, type.GetProperty("C1"));
                mKeyPropertyMap.Add(MoverParamC2, type.GetProperty("C2"));
            }
        }

        public double StartingWeight
        {
            get { return mWStart; }
            set { mWStart = value; }
        }

        public double EndingWeight
        {
            get { return mWEnd; }
            set { mWEnd = value; }
        }

        public double C1
        {
            get { return mC1; }
            set { mC1 = value; }
        }

        public double C2
        {
            get { return mC2; }
            set { mC2 = value; }
        }

        #region ISolutionCreator Members

        public void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut)
        {
            // Reassigning the parameter only changes the local reference, so the loop below walks
            // and updates the particles of solutionsIn in place.
            solutionsOut = solutionsIn;

            Swarm swarmIn = (Swarm)solutionsIn;

            foreach (IOptSolution solution in solutionsOut.Solutions)
            {
                Particle particle = (Particle)solution;
                // The neighborhood best is looked up by particle id and indexed by dimension, like
                // the particle's values.
                IList<double> nebrhBest = swarmIn.GetNeighborhoodBestState(particle.Id);

                // BUILD REQUIRED LISTS.
                //
                List<double> values = new List<double>();
                // Values may hold unit-bearing numbers or plain boxed doubles; anything else fails
                // the unboxing cast.
                foreach (object obj in particle.Values)
                {
                    NumberUnit<double> nuValue = obj as NumberUnit<double>;
                    if (nuValue != null)
                        values.Add(nuValue.Value);
                    else
                        values.Add((double)obj);
                }

                IList<double> velocities = particle.Velocity;

                List<double> personalBestValues = new List<double>();
                foreach (object obj in particle.PersonalBest.Values)
                {
                    NumberUnit<double> nuValue = obj as NumberUnit<double>;
                    if (nuValue != null)
                        personalBestValues.Add(nuValue.Value);
                    else
                        personalBestValues.Add((double)obj);
                }
                // END BUILD LISTS


                // PREPARE COLLECTIONS FOR RESULTS.
                //
                List<double> newPositions = new List<double>(values.Count);
                List<double> newVelocities = new List<double>(velocities.Count);


                for (int i = 0; i < values.Count; i++)
                {
                    double pos = values[i];
                    double vel = velocities[i];
                    // Dimension i of the particle lines up with value set i of the swarm's
                    // solution space, whose First and Last bound the position.
                    PSOValueLimits limits = swarmIn.SolutionSpace.ValueSets[i] as PSOValueLimits;
                    double distance = (limits.Last - limits.First);

                    // W ratio
                    IWorld solverWorld = ((IRenvoDor)solutionsIn.Solver).World;
                    double currTime = solverWorld.Universe.CurrentTime + 1.0;
                    double endTime = (double)solverWorld.Universe.EndTime;
                    double timeDiff = mWEnd - mWStart;
                    // Example: StartingWeight 0.9, EndingWeight 0.4, CurrentTime 49 and EndTime
                    // 100 give 0.9 + (50/100)(-0.5) = 0.65. Because of the +1, the weight reaches
                    // EndingWeight at the time step before EndTime.
                    double wRatio = mWStart + ((currTime) / endTime) * timeDiff;
                    
                    // new velocity 
                    double newVel = Math.Max(-1.0 * distance, Math.Min(distance, (wRatio * vel + mC1 * OptiLib.MT.NextDouble() * (personalBestValues[i] - pos) + mC2 * OptiLib.MT.NextDouble() * (nebrhBest[i] - pos))));

                    // new position (based on old position)
                    double newPos = (pos + newVel);
                    // Velocity was clamped to plus or minus the range width, so when the old
                    // position lies inside the limits, one shift or reflection brings the new one
                    // back inside. With First 0 and Last 10, a raw position of 12 becomes 8 under
                    // BOUNCE and 10 under STICK. It becomes 2 under WRAP, which is also the
                    // fallback for any other boundary type.
                    if (newPos > limits.Last)
                    {
                        switch (limits.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                newPos = 2.0 * limits.Last - newPos;
                                break;
                            case BoundaryType.STICK:
                                newPos = limits.Last;
                                break;
                            case BoundaryType.WRAP:
                            default:
                                newPos = -1.0 * distance + newPos;
                                break;
                        }
                    }
                    else if (newPos < limits.First)
                    {
                        // Same rules at the lower limit: with First 0 and Last 10, a raw position
                        // of -3 becomes 3, 0 or 7.
                        switch (limits.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                newPos = 2.0 * limits.First - newPos;
                                break;
                            case BoundaryType.STICK:
                                newPos = limits.First;
                                break;
                            case BoundaryType.WRAP:
                            default:
                                newPos = distance + newPos;
                                break;
                        }
                    }

                    newPositions.Add(newPos);

                    newVelocities.Add(newVel);
                }

                // MOVE PPOPULATION OVER TO PARTICLE
                //
                particle.Values.Clear();
                // Positions are stored after boundary handling.
                foreach (double value in newPositions)
                {
                    particle.Values.Add(value);
                }

                // Positions and velocities are replaced only after every dimension is computed, so
                // the whole step uses the old values throughout.
                particle.Velocity.Clear();
                foreach (double value in newVelocities)
                {
                    particle.Velocity.Add(value);
                }
            }
        }

        #endregion
    }
}
