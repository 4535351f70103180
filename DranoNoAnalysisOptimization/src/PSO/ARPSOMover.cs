/*
 * Advances every particle of a swarm by one step, in place. First it measures swarm diversity, the
 * mean distance of the particles from their centroid divided by the diagonal of the search box.
 * When diversity crosses the low or high threshold, it flips mDirection between attraction and
 * repulsion. Each dimension of each particle then gets a new velocity from an inertia weight that
 * moves linearly from the starting to the ending weight over simulation time, plus personal-best
 * and neighborhood-best pulls scaled by mDirection. The velocity is clamped to the dimension's
 * range, the new position is folded back into bounds, and mDirection is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenvoDor.Model;
using RenvoDor.Properties.Value;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Simulation.Services;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class ARPSOMover :  DranoNo.Simulation.RenvoDor, ISolutionCreator
    {
        //Following PSO guidelines suggested by: Shi, Y. Eberhart, R. "A modified Particle Swarm Optimizer".
        #region private const string MoverStartWeight = "Mover.StartingWeight";
        private const string MoverStartWeight = "Mover.StartingWeight";
        #endregion
        #region private const string MoverEndWeight = "Mover.EndingWeight";
        private const string MoverEndWeight = "Mover.EndingWeight";
        #endregion
        #region private const string MoverParamC1 = "Mover.ParamC1";
        private const string MoverParamC1 = "Mover.ParamC1";
        #endregion
        #region private const string MoverParamC2 = "Mover.ParamC2";
        private const string MoverParamC2 = "Mover.ParamC2";
        #endregion

        #region private const string MoverLowDiversity = "Mover.LowDiversity";
        private const string MoverLowDiversity = "Mover.LowDiversity";
        #endregion
        #region private const string MoverHighDiversity = "Mover.HighDiversity";
        private const string MoverHighDiversity = "Mover.HighDiversity";
        #endregion
        #region private static Dictionary<String, System.Reflection.PropertyInfo> mKeyPropertyMap;
        /// <summary>
        /// Shared by all instances; maps each configuration key to its property through reflection
        /// on the type of the first constructed instance.
        /// </summary>
        private static Dictionary<String, System.Reflection.PropertyInfo> mKeyPropertyMap;
        #endregion
        #region private double mWStart;
        private double mWStart;
        #endregion
        #region private double mWEnd;
        private double mWEnd;
        #endregion
        #region private double mC1;
        private double mC1;
        #endregion
        #region private double mC2;
        private double mC2;
        #endregion
        #region private double mLowDiversity;
        private double mLowDiversity;
        #endregion
        #region private double mHighDiversity;
        private double mHighDiversity;
        #endregion
        #region private int mDirection;
        /// <summary>
        /// +1 pulls particles toward their bests and -1 pushes them away; only CreateSolutions
        /// changes it, and InitBrix does not reset it.
        /// </summary>
        private int mDirection;
        #endregion

        #region public ARPSOMover()
        public ARPSOMover() : base()
        {
            mWStart = 0.9;
            mWEnd = 0.4;
            mC1 = 2.0;
            mC2 = 2.0;
            mLowDiversity = 0.01;
            mHighDiversity = 0.5;

            mDirection = 1;

            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
        }
        #endregion

        #region public override void InitBrix(IWorld world, IBrix brix)
        /// <summary>
        /// Overwrites all six constructor defaults with brix values; mDirection keeps its current
        /// setting.
        /// </summary>
        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            mWStart = World.Converter.GetDoubleVal(brix, MoverStartWeight);
            mWEnd = World.Converter.GetDoubleVal(brix, MoverEndWeight);
            mC1 = World.Converter.GetDoubleVal(brix, MoverParamC1);
            mC2 = World.Converter.GetDoubleVal(brix, MoverParamC2);

            mLowDiversity = World.Converter.GetDoubleVal(brix, MoverLowDiversity);
            mHighDiversity = World.Converter.GetDoubleVal(brix, MoverHighDiversity);
        }

        #endregion

        #region private void InitKeyPropertyMap()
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

                mKeyPropertyMap.Add(MoverLowDiversity, type.GetProperty("LowDiversity"));
                mKeyPropertyMap.Add(MoverHighDiversity, type.GetProperty("HighDiversity"));
            }

        }

        #endregion

        #region public double StartingWeight
        public double StartingWeight
        {
            get
            {

                return mWStart;
            }
            set
            {

                mWStart = value;
            }
        }

        #endregion

        #region public double EndingWeight
        public double EndingWeight
        {
            get
            {

                return mWEnd;
            }
            set
            {

                mWEnd = value;
            }
        }

        #endregion

        #region public double C1
        public double C1
        {
            get
            {

                return mC1;
            }
            set
            {

                mC1 = value;
            }
        }

        #endregion


        #region public double C2
        public double C2
        {
            get
            {

                return mC2;
            }
            set
            {

                mC2 = value;
            }
        }

        #endregion

        #region public double LowDiversity
        public double LowDiversity
        {
            get
            {

                return mLowDiversity;
            }
            set
            {

                mLowDiversity = value;
            }
        }

        #endregion

        #region public double HighDiversity
        public double HighDiversity
        {
            get
            {

                return mHighDiversity;
            }
            set
            {

                mHighDiversity = value;
            }
        }

        #endregion

        #region public void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut)
        public void CreateSolutions(IOptSolutionGroup solutionsIn, IOptSolutionGroup solutionsOut)
        {
            // The loop below walks solutionsIn's own particles through this parameter and modifies
            // them in place; the caller's solutionsOut reference is unaffected.
            solutionsOut = solutionsIn;

            // The cast throws if the group is not a Swarm.
            Swarm swarm = (Swarm)solutionsIn;

            #region compute diversity of the swarms

            // The dimension count comes from the first particle, so the swarm must hold at least
            // one. Every particle's values, velocity, best states and the value sets are indexed
            // in this same dimension order.
            int nPosDim = ((Particle)swarm.Solutions[0]).Values.Count;
            // Accumulates the mean position of all particles in each dimension.
            List<double> bestState = new List<double>(nPosDim);

            for (int dim = 0; dim < nPosDim; dim++)
            {
                bestState.Add(0);

                for (int par = 0; par < swarm.Solutions.Count; par++)
                {
                    Particle p = swarm.Solutions[par] as Particle;
                    bestState[dim] += OptiLib.ToDouble(p.Values[dim]);
                }
                bestState[dim] /= solutionsIn.Solutions.Count;
            }

            // dmax is the length of the search box diagonal: ranges 0..3 and 0..4 give sqrt(9 +
            // 16) = 5.
            double dmax = 0;
            for (int i = 0; i < swarm.SolutionSpace.ValueSets.Count; i++)
            {
                PSOValueLimits vlim = swarm.SolutionSpace.ValueSets[i] as PSOValueLimits;
                double di = vlim.Last - vlim.First;
                dmax += di * di;
            }
            dmax = Math.Sqrt(dmax);
            double diversity = 0;
            for (int par = 0; par < swarm.Solutions.Count; par++)
            {
                Particle p = (Particle)swarm.Solutions[par];
                double diversityi = 0;
                for (int dim = 0; dim < nPosDim; dim++)
                {
                    diversityi += Math.Pow(OptiLib.ToDouble(p.Values[dim]) - bestState[dim], 2);
                }
                diversity += Math.Sqrt(diversityi);
            }
            // Diversity is the mean distance to the centroid as a fraction of dmax. Example in
            // that box: particles at (0, 0) and (3, 4) have centroid (1.5, 2), each lies 2.5 away,
            // so diversity = 5 / (2 * 5) = 0.5.
            diversity /= solutionsIn.Solutions.Count * dmax;

            // Hysteresis: switch to repulsion only when diversity falls below the low threshold
            // while attracting, and back to attraction only when it rises above the high one while
            // repelling. Between the thresholds the current mode is kept; defaults are 0.01 and
            // 0.5.
            if (diversity < mLowDiversity && mDirection > 0)
            {
                mDirection = -1;
            }
            else if (diversity > mHighDiversity && mDirection < 0)
            {
                mDirection = 1;
            }

            #endregion

            foreach (IOptSolution sol in solutionsOut.Solutions)
            {
                #region Update the swarm

                Particle currParticle = (Particle)sol;

                #region Local Guide
                // The neighborhood guide for this particle, looked up by its Id and indexed by
                // dimension like the particle's values.
                IList<double> neighborhoodBestState = swarm.GetNeighborhoodBestState(currParticle.Id);
                #endregion

                #region Initial Values

                IList<object> valListObjs = currParticle.Values;
                List<double> valList = new List<double>();

                // Values wrapped in NumberUnit<double> are unwrapped; anything else is unboxed as
                // double, which throws for a boxed int or any other type.
                foreach (object obj in valListObjs)
                {
                    NumberUnit<double> numUnit = obj as NumberUnit<double>;

                    if (numUnit != null)
                    {
                        valList.Add(numUnit.Value);
                    }
                    else
                    {
                        valList.Add((double)obj);
                    }
                }
                #endregion

                #region Velocity
                IList<double> velList = currParticle.Velocity;
                #endregion

                #region Personal Bests
                IList<object> personalBestState = currParticle.PersonalBest.Values;
                List<double> personalBest = new List<double>();

                // Personal-best values are converted the same way.
                foreach (object obj in personalBestState)
                {
                    NumberUnit<double> numUnit = obj as NumberUnit<double>;

                    if (numUnit != null)
                    {
                        personalBest.Add(numUnit.Value);
                    }
                    else
                    {
                        personalBest.Add((double)obj);
                    }
                }
                #endregion

                List<double> newValList = new List<double>(valList.Count);
                List<double> newVelList = new List<double>(velList.Count);

                for (int k = 0; k < valList.Count; k++)
                {
                    double currVal = valList[k];
                    double currVel = velList[k];

                    PSOValueLimits vlim = swarm.SolutionSpace.ValueSets[k] as PSOValueLimits;
                    // The dimension's width serves both as the velocity limit and as the shift
                    // used for wrapping.
                    double change = vlim.Last - vlim.First;

                    //Change Weights Based On Time
                    double currW = mWStart + (((IRenvoDor)solutionsIn.Solver).World.Universe.CurrentTime + 1) / ((IRenvoDor)solutionsIn.Solver).World.Universe.EndTime * (mWEnd - mWStart);

                    #region update velocity

                    // The weight above moves from mWStart toward mWEnd as CurrentTime advances and
                    // equals mWEnd when CurrentTime + 1 equals EndTime; with the defaults that is
                    // 0.9 down to 0.4. Each pull uses its own fresh random factor, and a negative
                    // mDirection reverses both pulls while leaving inertia untouched.
                    double nextVel = currW * currVel + mDirection * (mC1 * OptiLib.MT.NextDouble() * (personalBest[k] - currVal) + mC2 * OptiLib.MT.NextDouble() * (neighborhoodBestState[k] - currVal));
                    // Limits speed to the dimension width: a range of 0..10 turns a velocity of 14
                    // into 10.
                    nextVel = Math.Max(-change, Math.Min(change, nextVel));

                    #endregion

                    #region update value

                    double nextVal = currVal + nextVel;

                    // Because the velocity is at most one width, a point that started inside the
                    // range lands at most one width outside, so one reflection or one shift brings
                    // it back within First..Last. Example with range 0..10 and a value of 12:
                    // BOUNCE gives 8, STICK gives 10, WRAP gives 2.
                    if (nextVal > vlim.Last)
                    {
                        switch (vlim.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                nextVal = 2.0 * vlim.Last - nextVal;
                                break;
                            case BoundaryType.STICK:
                                nextVal = vlim.Last;
                                break;
                            case BoundaryType.WRAP:
                            // Any boundary type other than BOUNCE or STICK wraps.
                            default:
                                nextVal = -change + nextVal;
                                break;
                        }

                    }
                    else if (nextVal < vlim.First)
                    {
                        switch (vlim.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                nextVal = 2.0 * vlim.First - nextVal;
                                break;
                            case BoundaryType.STICK:
                                nextVal = vlim.First;
                                break;
                            case BoundaryType.WRAP:
                            default:
                                nextVal = change + nextVal;
                                break;
                        }
                    }

                    #endregion

                    #region add values to new 

                    newValList.Add(nextVal);
                    newVelList.Add(nextVel);
                    #endregion
                }

                #region configure new particle

                // Positions are written back as plain doubles, so any NumberUnit wrapper read
                // earlier is not kept.
                currParticle.Values.Clear();
                foreach (double val in newValList)
                {
                    currParticle.Values.Add(val);
                }

                // The velocity is replaced as well, so the next call continues from these speeds.
                currParticle.Velocity.Clear();
                foreach (double val in newVelList)
                {
                    currParticle.Velocity.Add(val);
                }
                #endregion

                #endregion
            }
        }

        #endregion

    }
}
