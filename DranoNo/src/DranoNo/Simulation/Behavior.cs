using System.Collections.Generic;

using RenvoDor.Model;
using DranoNo.Platform;

namespace DranoNo.Simulation
{
	/// <summary>
	/// Base class for <see cref="IBehavior"/> implementations.
	/// </summary>
	/// <remarks>Provides partial implementations of the <see cref="IBehavior"/> interface.
	/// </remarks>
	public abstract class Behavior : RenvoDor, IBehavior
	{
		#region CONST
		public static string PerformMsgTitle = "Perform Behavior";
		#endregion
		#region STATIC FIELDS
		/// <summary>
		/// Counter shared by all behaviors. Each NewThreadingConstraint call takes the next value,
		/// so the first id handed out is 1.
		/// </summary>
		private static int mNextConstraint = 0;
		#endregion
		#region FIELDS
		private int mInitialOrder;
		private bool mIsOrdered;
		private IBehaviorProxy mProxy;
		private List<int> mThreadingConstraints = new List<int>();
		#endregion


		#region Constructors

		/// <summary>
		/// Creates an ordered behavior with the given initial order.
		/// </summary>
		/// <param name="initialOrder">The initial order.</param>
		protected Behavior(int initialOrder)
		{
			mIsOrdered = true;
			mInitialOrder = initialOrder;
		}

		protected Behavior()
		{
			mIsOrdered = false;
		}

		#endregion

		#region IBehavior Members


		public ILogger Logger { get; set; }

		public IAgent Agent
		{
			// Agent is just Parent seen as an IAgent; it is null when the parent is some other
			// kind of brix.
			get { return Parent as IAgent; }
			set { Parent = value; }
		}

		public virtual IBehaviorProxy Proxy
		{
			get { return mProxy; }
			set { mProxy = value; }
		}

		public BehaviorStatus Status
		{
			// Without a proxy, status always reads Enabled and Enable/Disable do nothing. Once a
			// proxy is set, status, ordering and order all come from it.
			get { return mProxy != null ? mProxy.Status : BehaviorStatus.Enabled; }
		}

		public bool IsOrdered
		{
			get { return mProxy != null ? mProxy.IsOrdered : mIsOrdered; }
		}

		public virtual int Order
		{
			get { return mProxy != null ? mProxy.Order : mInitialOrder; }
			set
			{
				// With a proxy attached, only the proxy's order changes; mInitialOrder keeps its
				// earlier value.
				if (mProxy != null)
					mProxy.Order = value;
				else
					mInitialOrder = value;
			}
		}

		public virtual void Disable()
		{
			if (mProxy != null)
				mProxy.Disable();
		}

		public virtual void Enable()
		{
			if (mProxy != null)
				mProxy.Enable();
		}

		/// <summary>
		/// Perform the behavior.
		/// </summary>
		/// <param name="currentTime">The time during universe execution at which this method is invoked.</param>
		/// <remarks>This method is called by a <see cref="IBehaviorScheduler"/> at the appropriate time when the
		/// simulation universe is performing.
		/// </remarks>
		public virtual void Perform(double currentTime)
		{
			if (Logger != null)
			{
				IAgent agent = Agent;
				Logger.LogInformation(PerformMsgTitle, "Time: " + currentTime.ToString() + " - " + ToString(), agent != null ? agent.ReferenceBrix : null);
			}
		}

		/// <summary>
		/// Adds the threading constraint.
		/// </summary>
		/// <param name="constraint">The constraint.</param>
		public void AddThreadingConstraint(int constraint)
		{
			mThreadingConstraints.Add(constraint);
		}

		/// <summary>
		/// News the threading constraint.
		/// </summary>
		/// <param name="other">The other.</param>
		public void NewThreadingConstraint(IBehavior other)
		{
			// Both behaviors get the same new id, which is what ties them into one constraint
			// group. For example, the first call puts 1 on both.
			int newConstraint = ++mNextConstraint;

			this.AddThreadingConstraint(newConstraint);
			other.AddThreadingConstraint(newConstraint);
		}

		/// <summary>
		/// News the threading constraint.
		/// </summary>
		/// <param name="others">The others.</param>
		public void NewThreadingConstraint(ICollection<IBehavior> others)
		{
			int newConstraint = ++mNextConstraint;

			this.AddThreadingConstraint(newConstraint);
			foreach (IBehavior other in others)
				other.AddThreadingConstraint(newConstraint);
		}

		/// <summary>
		/// Gets the threading constraints.
		/// </summary>
		/// <value>The threading constraints.</value>
		public ICollection<int> ThreadingConstraints
		{
			// Read-only view; new ids can only be added through AddThreadingConstraint.
			get { return mThreadingConstraints.AsReadOnly(); }
		}

		/// <summary>
		/// Gets the next time at which the behavior is scheduled.
		/// </summary>
		/// <returns>The next scheduled time.</returns>
		public abstract double NextScheduledTime(double currentTime);

		/// <summary>
		/// Resets this instance.
		/// </summary>
		/// <returns></returns>
		public override bool Reset(bool bStart)
		{
			// Enabling before the base reset means a behavior disabled during one run starts the
			// next run enabled, when a proxy exists.
			Enable();
			return base.Reset(bStart);
		}
		#endregion
	}
}
