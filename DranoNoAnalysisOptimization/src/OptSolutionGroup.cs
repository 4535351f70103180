using System;
using System.Reflection;
using RenvoDor.Model;
using RenvoDor.Platform;
using System.Collections.Generic;
using RenvoDor.Properties.Value;
using DranoNo.Simulation;
using DranoNo.Framework;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// The solver field is not serialized, so a deserialized group has no solver until one is
    /// assigned.
    /// </summary>
    [Serializable]
    public abstract class OptSolutionGroup : SolutionGroup, IOptSolutionGroup
    {
        #region Core vars
        /// <summary>
        /// The max size of the solution group.
        /// </summary>
        private const string UndefinedmaxSize = "Properties.MaxSize";

        /// <summary>
        /// Represents a static map of properties.
        /// </summary>
        private static Dictionary<string, PropertyInfo> mKeyPropertyMap;

        /// <summary>
        /// The solver object that manages this solution group.
        /// </summary>
        [NonSerialized]
        private ISolver mSolver;

        /// <summary>
        /// if set to true, indicates that this solution
        /// group is still being created/edited
        /// </summary>
        private bool mDone;

        /// <summary>
        /// The maximum size of the solution set.
        /// </summary>
        private int mMaxSize;

        /// <summary>
        /// The solution space space which encompasses this solution space.
        /// </summary>
        private ISolutionSpace mSolutionSpace;

        /// <summary>
        /// The prototype solution for this solution group
        /// </summary>
        private IOptSolution mPrototype;
        #endregion

        public OptSolutionGroup(): base()
        {
            // The map is static, so only the first group built with this constructor fills it, and
            // only with the first concrete type's MaxSize property.
            if (mKeyPropertyMap == null)
            {
                InitKeyPropertyMap();
            }
        }

        /// <summary>
        /// The copy constructor does not touch the static map or instance fields; DeepCopy copies
        /// them.
        /// </summary>
        public OptSolutionGroup(OptSolutionGroup rhs): base(rhs)
        {
        }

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

                mKeyPropertyMap.Add(UndefinedmaxSize, type.GetProperty("MaxSize"));
            }

        }


        #region Brix overrides
        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);
            // Overwrites any MaxSize set earlier; the Swarm override reads it again under its own
            // key.
            mMaxSize = World.Converter.GetIntVal(brix, OptSolutionGroup.UndefinedmaxSize);
        }
        #endregion

        #region ISolution Members

        public override void DeepCopy(object src)
        {
            base.DeepCopy(src);

            if (src != null)
            {
                OptSolutionGroup srcArray = src as OptSolutionGroup;

                if (srcArray != null)
                {
                    // Solver, space and prototype are shared references, so the copy and source
                    // use the same objects.
                    mSolver              = srcArray.mSolver;
                    mDone                = srcArray.mDone;
                    mMaxSize             = srcArray.mMaxSize;
                    mSolutionSpace       = srcArray.mSolutionSpace;
                    mPrototype           = srcArray.mPrototype;
                }
            }
        }

        #endregion

        #region Properties
        public abstract ISolutionCreator Initializer { get; }

        public abstract ISolutionCreator Creator { get; }

        /// <summary>
        /// Stores the maximum size of the solution set.
        /// </summary>
        /// <remarks>
        /// This values is only relevant it the solution set is Constrained = false.
        /// </remarks>
        public int MaxSize
        {
            get { return mMaxSize; }
            set { mMaxSize = value; }
        }
        #endregion

        #region IOptSolutionGroup Members
        #region Publishable overrides... used to publish solution group information
        /// <summary>
        /// Serves only as the handler-list key for the current-size event.
        /// </summary>
        private static readonly object OutCurrentSize = new object();

        /// <summary>
        /// The possible output variables from this solution set brix.
        /// </summary>
        private enum OutputVar
        {
            /// <summary>
            /// The value 1 is also passed as the property id in PublishResult and compared with
            /// subscription.PropertyId.
            /// </summary>
            CurrentSize = 1
        }

        private event PublicationHandlerDelegate PublishCurrentSize
        {
            add { ResultEvents.AddHandler(OutCurrentSize, value); }
            remove { ResultEvents.RemoveHandler(OutCurrentSize, value); }
        }

        /// <summary>
        /// Adds a new solution.
        /// </summary>
        /// <param name="s">The new solution.</param>
        public override void AddSolution(ISolution s)
        {
            base.AddSolution(s);

            IOptSolution v = s as IOptSolution;
            if (v != null)
            {
                // Ownership follows insertion: a solution added here reports this group even if it
                // was in another group before.
                v.SolutionGroup = this;
            }

            // Size is published after every add, remove and clear, so subscribers always get the
            // count after the change.
            this.PublishResult(OutCurrentSize, 1,Solutions.Count);
        }

        /// <summary>
        /// Removes a new solution at a given valid position.
        /// </summary>
        /// <param name="index">The location were the new solution should
        /// be inserted.</param>
        public override void RemoveSolution(int index)
        {
            base.RemoveSolution(index);
            this.PublishResult(OutCurrentSize, 1, Solutions.Count);
        }

        /// <summary>
        /// Removes all of the solutions in the collection, making it empty.
        /// </summary>
        public override void ClearSolutions()
        {
            base.ClearSolutions();
            this.PublishResult(OutCurrentSize, 1, Solutions.Count);
        }

        protected override void AttachSubscriber(SubscriptionRequest
            subscription, PublicationDetails pub)
        {
            // When publishing is off, no subscriber is attached at all, not even through the base
            // class.
            if (!Publish)
            {
                return;
            }
            base.AttachSubscriber(subscription, pub);
            if (subscription.PublicationHandler != null)
            {
                switch ((OutputVar)subscription.PropertyId)
                {
                    case OutputVar.CurrentSize:
                        PublishCurrentSize += subscription.PublicationHandler;
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Retrieves the number of solutions currently in the solution set.
        /// </summary>
        public int CurrentSize
        {
            get { return Solutions.Count; }
        }

        /// <summary>
        /// The solver object that manages this solution group.
        /// </summary>
        public ISolver Solver
        {
            get { return mSolver; }
            set { mSolver = value; }
        }

        /// <summary>
        /// The solution space space which encompasses this solution space.
        /// </summary>
        public ISolutionSpace SolutionSpace
        {
            get { return mSolutionSpace; }
            set { mSolutionSpace = value; }
        }

        public IOptSolution Prototype
        {
            get { return mPrototype; }
            set { mPrototype = value; }
        }

        /// <summary>
        /// Returns if the optimization process is done.
        /// </summary>
        public bool Done
        {
            get { return mDone; }
            set { mDone = value; }
        }
        #endregion

    }

}
