/*
 * Applies a candidate solution's values to a simulated world and later puts back the values they
 * replaced. AddEntry grows two parallel lists, instance keys and property keys, so value i of a
 * solution maps to entry i. Decode writes each value through SetProperty, which first saves the
 * current value in a list kept for that world. Revert plays that list back by the same index and
 * then forgets the world, so Decode and Revert pair up per world. The logger and the saved values
 * are not serialized.
 */
using System;
using System.Collections.Generic;

using DranoNo.Simulation;
using DranoNo.Platform;

namespace DranoNo.Analysis
{
	[Serializable]
	public class SolutionDecoder : ISolutionDecoder
	{
		#region Construction
		public SolutionDecoder()
		{
			mId = Guid.NewGuid();
			mBrixKeys = new List<BrixDecoderKey>();
			mPropertyKeys = new List<string>();
			mRevertibles = new Dictionary<IWorld, List<Object>>();
		}
		public SolutionDecoder(ILogger logger)
		{
			mLogger = logger;
			mId = Guid.NewGuid();
			mBrixKeys = new List<BrixDecoderKey>();
			mPropertyKeys = new List<string>();
			mRevertibles = new Dictionary<IWorld, List<Object>>();
		}
		/// <summary>
		/// Copies the id and clones every key, so the copy can gain entries without touching rhs.
		/// The logger and saved values are copied only when asked, and the saved lists are new
		/// lists holding the same objects. With a null rhs every field stays unset.
		/// </summary>
		public SolutionDecoder(SolutionDecoder rhs, bool copyNonserializable = false)
		{
			if (rhs != null)
			{
				mId = rhs.mId;
				mBrixKeys = new List<BrixDecoderKey>();
				foreach (BrixDecoderKey k in rhs.mBrixKeys)
					mBrixKeys.Add(new BrixDecoderKey(k));
				mPropertyKeys = new List<string>(rhs.mPropertyKeys);
				mRevertibles = new Dictionary<IWorld, List<object>>();
				if (copyNonserializable)
				{
					mLogger = rhs.mLogger;
					foreach (KeyValuePair<IWorld, List<object>> kvr in rhs.mRevertibles)
					{
						mRevertibles.Add(kvr.Key, new List<object>(kvr.Value));
					}
				}
			}
		}
		#endregion

		#region Methods

		#region ISolutionDecoder Implementation
		public Guid Id
		{
			get => mId;
		}
		public virtual void Decode(ISolution s, IWorld w)
		{
			w.ActiveSolution = s.Id;
			IList<object> values = s.Values;
			if (values != null)
			{
				for (int i = 0; i < values.Count; i++)
				{
					// A failure on one value is logged when a logger exists, and the loop moves
					// on, so the remaining values are still applied.
					try
					{
						SetProperty(w, BrixKeys[i].BrixId, PropertyKeys[i], values[i], false);
					}
					catch
					{
						if (mLogger != null)
							mLogger.LogError("Decode Error", $"Could not decode value for property: {PropertyKeys[i]}", null);
					}
				}
			}
		}
		public virtual void Revert(IWorld w)
		{
			List<object> revertibles = null;
			Revertibles.TryGetValue(w, out revertibles);
			if (revertibles != null)
			{
				for (int i = 0; i < revertibles.Count; i++)
				{
					// Reverting by index assumes every entry saved one value in order; a null
					// saved value keeps its slot but cannot be set back, so it is passed over.
					if (revertibles[i] != null)
						SetProperty(w, BrixKeys[i].BrixId, PropertyKeys[i], revertibles[i], true);
				}
			}
			// Removing the world's list means the next Decode on it starts a fresh record, and
			// clearing ActiveSolution marks the world as carrying no solution.
			Revertibles.Remove(w);
			w.ActiveSolution = Guid.Empty;
		}
		/// <summary>
		/// Appends to both lists together, which keeps key i and property key i describing the same
		/// slot.
		/// </summary>
		public void AddEntry(Guid templateId, Guid id, string name, string key)
		{
			mBrixKeys.Add(new BrixDecoderKey(templateId, id, name));
			mPropertyKeys.Add(key);
		}
		public IList<BrixDecoderKey> BrixKeys
		{
			get => mBrixKeys.AsReadOnly();
		}
		public IList<string> PropertyKeys
		{
			get => mPropertyKeys.AsReadOnly();
		}
		#endregion

		#region Helpers

		protected IDictionary<IWorld, List<Object>> Revertibles
		{
			// Created on demand because the dictionary is not serialized, and the copy constructor
			// leaves it unset when rhs is null.
			get => mRevertibles ?? (mRevertibles = new Dictionary<IWorld, List<Object>>());
		}
		/// <summary>
		/// Sets a property in a renvodor
		/// </summary>
		/// <param name="w"></param>
		/// <param name="instanceId"></param>
		/// <param name="propertyKey"></param>
		/// <param name="value"></param>
		/// <param name="revert"></param>
		protected virtual void SetProperty(
			IWorld w, Guid instanceId, string propertyKey, object value, bool revert)
		{
			// Both lookups use the same id. A matching renvodor wins over a connection, and when
			// neither matches, nothing is set or saved.
			IRenvoDor brix = w.GetRenvoDorFromId(instanceId);
			ISimConnection conn = w.GetSimConnectionFromId(instanceId);
			if (brix != null)
			{
				bool b = brix.Publish;
				// Publishing is switched off while the value changes, then restored to its earlier
				// state.
				brix.Publish = false;
				if (!revert)
				{
					List<object> entries = null;
					Revertibles.TryGetValue(w, out entries);
					if (entries == null)
					{
						entries = new List<object>();
						Revertibles.Add(w, entries);
					}
					// Before performing the operation make sure it can be reverted.
					object tmp = brix.GetValue(propertyKey);
					entries.Add(tmp);
				}
				// A number with empty units is written as its bare value. For example, a
				// NumberUnit<double> of 2.5 with no units stores 2.5, while one carrying units is
				// stored as the whole object.
				RenvoDor.Properties.Value.NumberUnit<int> nui = value as RenvoDor.Properties.Value.NumberUnit<int>;
				RenvoDor.Properties.Value.NumberUnit<double> nue = value as RenvoDor.Properties.Value.NumberUnit<double>;
				if (nui != null && string.IsNullOrEmpty(nui.Units))
					brix.SetValue(propertyKey, nui.Value);
				else if (nue != null && string.IsNullOrEmpty(nue.Units))
					brix.SetValue(propertyKey, nue.Value);
				else
					brix.SetValue(propertyKey, value);
				brix.Publish = b;
			}
			else if (conn != null)
			{
				bool b = conn.Publish;
				conn.Publish = false;
				// Before performing the operation make sure it can be reverted.
				if (!revert)
				{
					List<object> entries = null;
					Revertibles.TryGetValue(w, out entries);
					if (entries == null)
					{
						entries = new List<object>();
						Revertibles.Add(w, entries);
					}
					object tmp = conn.GetValue(propertyKey);
					entries.Add(tmp);
				}
				RenvoDor.Properties.Value.NumberUnit<int> nui = value as RenvoDor.Properties.Value.NumberUnit<int>;
				RenvoDor.Properties.Value.NumberUnit<double> nue = value as RenvoDor.Properties.Value.NumberUnit<double>;
				if (nui != null && string.IsNullOrEmpty(nui.Units))
					conn.SetValue(propertyKey, nui.Value);
				else if (nue != null && string.IsNullOrEmpty(nue.Units))
					conn.SetValue(propertyKey, nue.Value);
				else
					conn.SetValue(propertyKey, value);
				conn.Publish = b;
			}
		}

		#endregion

		#endregion

		#region Data
		[NonSerialized] ILogger mLogger;
		List<BrixDecoderKey> mBrixKeys;
		List<string> mPropertyKeys;
		[NonSerialized] Dictionary<IWorld, List<Object>> mRevertibles;
		Guid mId;
		#endregion

	}

	[Serializable]
	public class BrixDecoderKey
	{
		public Guid BrixId { get; set; }
		public Guid TemplateId { get; set; }
		public string Name { get; set; }
		public BrixDecoderKey(Guid templateId, Guid brixId, string name)
		{
			TemplateId = templateId;
			BrixId = brixId;
			Name = name;
		}
		public BrixDecoderKey(BrixDecoderKey rhs)
		{
			if (rhs != null)
			{
				TemplateId = rhs.TemplateId;
				BrixId = rhs.BrixId;
				Name = rhs.Name;
			}
		}
		public override int GetHashCode()
		{
			// Built from the two ids only, so Name has no effect on the hash.
			return TemplateId.GetHashCode() ^ BrixId.GetHashCode();
		}
	}
}
