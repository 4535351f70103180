using System;
using System.Collections.Generic;
using System.Reflection;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using DranoNo.Platform;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization.PSO
{
    /// <summary>
    /// This is a Brix which moves a particle based on the constriction factor.
    /// </summary>
    /// <remarks>
    /// <p>
    /// This is a Brix which moves a particle based on the constriction factor.
    /// 
    /// <code>
    /// factor = 2.0 / abs(2.0 - C - sqrt(C^2 - 4 * C)
    /// v' = sum(factor * (v(t) + U(0, C1) * (p_i - x(t)) + U(0, C2) * (p_g - x(t)))
    /// x' = x(t) + v'(t)
    /// 
    /// where:
    ///   C = C1 + C2 and C > 4
    /// U represents the uniform distribution random number generator
    /// p_i is the particle's personal best
    /// p_g is the neighborhood global best
    /// </code>
    /// </p>
    /// </remarks>
    public class CFMover : DranoNo.Simulation.RenvoDor, ISolutionCreator
    {
        #region Core params
        /// <summary>
        /// Represents the DOM param key for the C1 property.
        /// </summary>
        private const string MoverParamC1 = "Mover.ParamC1";

        /// <summary>
        /// Represents the DOM param key for the C2 property.
        /// </summary>
        private const string MoverParamC2 = "Mover.ParamC2";

        /// <summary>
        /// Represents a static map of properties.
        /// </summary>
        private static Dictionary<string, PropertyInfo> mKeyPropertyMap;
        #endregion

        #region Local vars
        /// <summary>
        /// Represents the C1 constriction factor.
        /// </summary>
        private double mC1;

        /// <summary>
        /// Represents the C2 constriction factor.
        /// </summary>
        private double mC2;
        #endregion

        /// <summary>
        /// Creates a new CFMover.
        /// </summary>
        #region Constructors
        public CFMover()
        {
            // Defaults used until InitBrix reads the configured values; 2.05 each gives C = 4.1,
            // just above the C > 4 the damping formula needs for a real square root.
            mC1 = 2.05;
            mC2 = 2.05;
            // The property map is static and shared by all instances, so only the first
            // constructed mover builds it.
            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
        }
        #endregion

        #region Brix overrides
        public override void InitBrix(IWorld world,
            IBrix brix)
        {
            base.InitBrix(world, brix);
            // Configured values replace the constructor defaults, so the defaults only matter for
            // a mover that never goes through InitBrix.
            mC1 = World.Converter.GetDoubleVal(brix, MoverParamC1);
            mC2 = World.Converter.GetDoubleVal(brix, MoverParamC2);
        }
        #endregion

        #region Core methods
        /// <summary>
        /// Initializes the key property map needed to abstract the access of 
        /// properties through a common key.
        /// </summary>
        private void InitKeyPropertyMap()
        {
            if (mKeyPropertyMap == null)
            {
                mKeyPropertyMap = new Dictionary<string, PropertyInfo>();
                Type type = this.GetType();
                // Looked up by property name, so renaming C1 or C2 leaves a null PropertyInfo in
                // the map without any compile error.
                mKeyPropertyMap.Add(MoverParamC1, type.GetProperty("C1"));
                mKeyPropertyMap.Add(MoverParamC2, type.GetProperty("C2"));
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Retrieves or sets the C1 constant.
        /// </summary>
        public double C1
        {
            get { return mC1; }
            set { mC1 = value; }
        }

        /// <summary>
        /// Retrieves or sets the C2 constant.
        /// </summary>
        public double C2
        {
            get { return mC2; }
            set { mC2 = value; }
        }
        #endregion

        #region ISolutionCreator Members

        /// <summary>
        /// Moves every particle in place, one step; solutionsOut is only a local reassignment, so
        /// the caller's output group is not changed and the caller sees results through
        /// solutionsIn.
        /// </summary>
        public void CreateSolutions(IOptSolutionGroup solutionsIn,
                                    IOptSolutionGroup solutionsOut)
        {
            solutionsOut = solutionsIn;
            // Requires a Swarm, since neighbourhood bests and value limits come from it; any other
            // group type throws here.
            Swarm swarm = (Swarm) solutionsIn;

            double factor = mC1 + mC2;
            // Constriction factor. With C = 4.1: sqrt(16.81 - 16.4) = 0.6403, so |2 - 4.1 -
            // 0.6403| = 2.7403 and the factor is about 0.7298. For C <= 4 the square root is NaN
            // (C < 4) or the factor is 1 (C = 4).
            double damp = 2.0 / Math.Abs(2.0 - factor - Math.Sqrt((factor*factor) - (4 * factor)));

            Particle p;

            IList<double> pBest, nBest;
            IList<double> pState;
            IList<double> pVel;
            // Reused across particles and cleared per particle; its contents are copied into the
            // particle's own velocity list, never handed over.
            IList<double> nVel = new List<double>();
            IList<double> nState;

            foreach (IOptSolution v in solutionsOut.Solutions)
            {
                p = (Particle) v;

                // Get the neighbor best state and personal best for the particle.
                nBest = swarm.GetNeighborhoodBestState(p.Id);
                
                // Unwraps unit-carrying values into plain doubles; anything that is neither
                // NumberUnit<double> nor a boxed double throws on the cast.
                pBest = new List<double>();

                foreach (object bValue in p.PersonalBest.Values)
                {
                    NumberUnit<double> bUnit = bValue as NumberUnit<double>;

                    if(bUnit != null)
                        pBest.Add(bUnit.Value);
                    else
                        pBest.Add((double)bValue);
                }

                pState = new List<double>();

                // Get current state
                foreach (object pValue in p.Values)
                {
                    NumberUnit<double> vValue = pValue as NumberUnit<double>;
                    
                    if(vValue != null)
                        pState.Add(vValue.Value);
                    else
                        pState.Add((double)pValue);
                }

                // Get velocity
                pVel = p.Velocity;

                // Create new values first.
                nVel.Clear();
                // Built into a separate list so every dimension is computed from the old position
                // before the particle is overwritten.
                nState = new List<double>(pState.Count);


                for (int i = 0; i < pState.Count; i++)
                {
                    double pVal = pState[i];
                    double pVeli = pVel[i];

                    // Dimension i of the particle is assumed to line up with value set i of the
                    // solution space, and every set must be PSOValueLimits.
                    PSOValueLimits limits = swarm.SolutionSpace.ValueSets[i] as PSOValueLimits;

                    double range = limits.Last - limits.First;
                    // Velocity is clamped to plus or minus the dimension's width; for limits
                    // 0..10, a raw step of 25 becomes 10.
                    double velocity = Math.Max(-range, Math.Min(range,
                                               damp * (pVeli + mC1 * OptiLib.MT.NextDouble() * (pBest[i] - pVal) +
                                                                   mC2 * OptiLib.MT.NextDouble() * (nBest[i] - pVal))));

                    // Because the step is at most one width, a single reflection or wrap below is
                    // enough to return to the range, apart from a bounce or wrap that lands
                    // exactly on the far edge.
                    double nVal = pVal + velocity;

                    // Check boundary limits
                    if (nVal > limits.Last)
                    {
                        switch (limits.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                // Reflects the overshoot back inside: Last 10, nVal 12 gives 8.
                                nVal = 2.0 * limits.Last - nVal;
                                break;

                            case BoundaryType.STICK:
                                nVal = limits.Last;
                                break;

                            case BoundaryType.WRAP:
                            default:
                                // Unknown boundary types fall through to wrap: limits 0..10, nVal
                                // 12 gives 2.
                                nVal = -range + nVal;
                                break;
                        }
                    }
                    else if (nVal < limits.First)
                    {
                        switch (limits.Boundary)
                        {
                            case BoundaryType.BOUNCE:
                                nVal = 2.0 * limits.First - nVal;
                                break;

                            case BoundaryType.STICK:
                                nVal = limits.First;
                                break;

                            case BoundaryType.WRAP:
                            default:
                                // Limits 0..10, nVal -3 gives 7.
                                nVal = range + nVal;
                                break;
                        }
                    }

                    nState.Add(nVal);

                    nVel.Add(velocity);
                }

                // Position and velocity lists are refilled in place rather than replaced, so other
                // holders of these list references see the new values.
                p.Values.Clear();

                foreach (double xValue in nState)
                    p.Values.Add(xValue);

                p.Velocity.Clear();

                foreach(double vValue in nVel)
                    p.Velocity.Add(vValue);
            }
        }

        #endregion
    }
}
