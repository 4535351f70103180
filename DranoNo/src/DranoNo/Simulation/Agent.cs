/*
 * Agent keeps behaviors apart from its other children. When a child that is an IBehavior arrives
 * through AddChildBrix, it goes into the agent's own behavior list instead of the base child list.
 * AddBehavior sets the behavior's Agent to this agent.
 */
using System;
using System.Collections.Generic;

using DranoNo.Analysis;

namespace DranoNo.Simulation
{
	/// <summary>
	/// Specialized kind of <see cref="RenvoDor"/> that supports <see cref="IBehavior"/>s.
	/// </summary>
	public class Agent : RenvoDor, IAgent, IRenvoDor
	{
		#region Public Methods
		/// <summary>
		/// Adds the brix.
		/// </summary>
		/// <param name="brix">The brix.</param>
		public override void AddChildBrix(IRenvoDor brix)
		{
			IBehavior behavior = brix as IBehavior;
			if (behavior != null)
				AddBehavior(behavior);
			else
				base.AddChildBrix(brix);
		}
		#endregion

		#region Public Properties
		public IList<IBehavior> Behaviors
		{
			get { return mBehaviors; }
		}
		#endregion
		#region Public Methods
		
		public virtual void AddBehavior(IBehavior behavior)
		{
			if (mBehaviors == null)
				mBehaviors = new List<IBehavior>();
			
			// A behavior that is already in the list is ignored. Behaviors stays null until the
			// first behavior is added.
			if (!mBehaviors.Contains(behavior))
			{
				behavior.Agent = this;
				mBehaviors.Add(behavior);
			}
		}
		
		public virtual void AddNewAgent() {}
		
		#endregion
		
		#region FIELDS
		private List<IBehavior> mBehaviors;
		#endregion

	}
}
