/*
 * Keeps a document's brix and connections and the rules for adding, finding, checking and saving
 * them. Only top-level brix and connections live in this document's own two lists; items that have
 * a parent are handed to the parent, and the lookups walk the child trees. A non-saved index maps
 * each referenced template id to the property owners that refer to brix of that type, and AddBrix,
 * DeleteBrix and ReadFile use it to tell those owners about changes. WriteFile saves the brix list
 * and then the connection list, and ReadFile must read them back in that same order. After
 * reading, ReadFile attaches each item to the document, rebuilds the index and links connections
 * to their end brix.
 */
using DranoNo.Platform;
using DranoNo.Platform.Events;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace DranoNo.Documents
{
	[Serializable]
	public class DranoNoBrixDoc : DranoNoDoc, IBrixDocument
	{
		#region Constructors

		#region Constructors

		/// <summary>
		/// Starts with empty lists and an empty index, so the Has* properties, the lookups and the
		/// Add methods all work before any file is read.
		/// </summary>
		public DranoNoBrixDoc() : base()
		{
			mBrix = new List<IBrix>();
			mConnections = new List<IConnection>();
			mRefBrixOwners = new Dictionary<Guid, List<IPropertyOwner>>();
		}

		#endregion Constructors

		#endregion Constructors

		#region Members

		#region Private Members

		/// <summary>
		/// Holds top-level brix only; nested brix are held in their parent's ChildBrix.
		/// </summary>
		private List<IBrix> mBrix;
		private List<IConnection> mConnections;

		/// <summary>
		/// Not saved with the document. ReadFile and DeleteContents clear it, and
		/// UpdateReferenceDictionary fills it again as brix and connections arrive.
		/// </summary>
		[NonSerialized]
		private Dictionary<Guid, List<IPropertyOwner>> mRefBrixOwners;

		#endregion Private Members

		#endregion Members

		#region Methods

		#region Public Methods

		#region Initialization / IO

		/// <summary>
		/// The template's type is copied before AddAutoIncludes runs, so the automatically created
		/// brix belong to a document that is already set up.
		/// </summary>
		public override void Initialize(IDocManager mgr, IDocTemplate dt)
		{
			base.Initialize(mgr, dt);
			Type = dt.Type;
			AddAutoIncludes();
		}

		#endregion Initialization / IO

		/// <summary>
		/// Adds nothing here and returns null; subclasses can override it because it is virtual.
		/// </summary>
		public virtual object AddCopy(object brix, PointF location)
		{
			return null;
		}

		/// <summary>
		/// Walks up the template's parent chain until the document template defines limits for one
		/// of them, then compares the current count against that template's Max. A null template
		/// returns false. A chain that ends with no defined limits also returns false.
		/// </summary>
		public bool AllowBrix(IBrixTemplate template)
		{
			if (template == null)
				return false;
			else
			{
				// Check for user added, specialized Brix
				//   If it is derived from a base template we also have to check base type limits
				IBrixTemplate testTemplate = template;

				AllowedInfo info = this.DocTemplate.AllowedBrixLimits(template);
				while (!info.Defined)
				{
					// Use base template
					testTemplate = DocManager.ParentApp.BrixManager.GetBrixTemplate(testTemplate.ParentId);
					if (testTemplate == null)
						return false;   // Its not allowing base from previous derivation, so its also not allowed.

					// Get base info
					info = this.DocTemplate.AllowedBrixLimits(testTemplate);
				}

				// The count uses testTemplate, the ancestor that has limits, so every brix derived
				// from it counts toward one shared limit. For example, with Max 2 and two derived
				// brix already present, the method returns false.
				int cnt = GetBrixCount(testTemplate);
				return cnt < info.Max;
			}
		}

		/// <summary>
		/// Counts only top-level brix. A brix counts when its template's TemplateIds holds the id,
		/// so brix of derived templates are counted too.
		/// </summary>
		private int GetBrixCount(IBrixTemplate template)
		{
			int retval = 0;
			foreach (IBrix brix in Brix)
			{
				if (brix.Template.TemplateIds.Contains(template.Id))
					retval++;
			}

			return retval;
		}

		public bool HasBrix
		{
			get { return (mBrix != null && mBrix.Count > 0) ? true : false; }
		}

		public IList<IBrix> Brix
		{
			get { return mBrix; }
		}

		public bool HasConnections
		{
			get { return ((mConnections != null) && (mConnections.Count > 0)); }
		}

		public virtual IList<IConnection> Connections
		{
			get { return mConnections; }
		}

		/// <summary>
		/// With includeSubclasses false, only an exact template id matches. With true, a brix
		/// matches when its TemplateIds contain the id, and Guid.Empty matches every brix. Each
		/// parent is added before the matching brix found in its subtree.
		/// </summary>
		public virtual IList<IBrix> GetBrixFromTemplate(Guid templateId, bool includeSubclasses = true)
		{
			List<IBrix> retval = new List<IBrix>();
			foreach (IBrix brix in mBrix)
			{
				if (!includeSubclasses)
				{
					if (brix.BrixTemplate.Id == templateId)
						retval.Add(brix);
				}
				else
				{
					if (templateId == Guid.Empty || brix.BrixTemplate.TemplateIds.Contains(templateId))
						retval.Add(brix);
				}

				if (brix.HasChildren)
					brix.GetChildBrixFromTemplate(templateId, retval, includeSubclasses);
			}

			return retval;
		}

		/// <summary>
		/// Uses the same rule as GetBrixFromTemplate with subclasses included, but collects ids
		/// only.
		/// </summary>
		public virtual IList<Guid> GetBrixIdsFromTemplate(Guid templateId)
		{
			List<Guid> retval = new List<Guid>();
			foreach (IBrix brix in mBrix)
			{
				if (templateId == Guid.Empty || brix.BrixTemplate.TemplateIds.Contains(templateId))
					retval.Add(brix.Id);

				if (brix.HasChildren)
					brix.GetChildBrixIdsFromTemplate(templateId, retval);
			}

			return retval;
		}

		/// <summary>
		/// A brix is added at most once even if several ids match it. A Guid.Empty entry in
		/// templateIds matches every brix that has a template.
		/// </summary>
		public virtual IList<IBrix> GetBrixFromTemplates(IList<Guid> templateIds)
		{
			List<IBrix> retval = new List<IBrix>();
			foreach (IBrix brix in mBrix)
			{
				// The continue comes before the child search, so the children of a brix without
				// template ids are not searched either.
				if (brix.BrixTemplate == null || brix.BrixTemplate.TemplateIds == null) continue;
				foreach (Guid templateId in templateIds)
				{
					if (templateId == Guid.Empty || brix.BrixTemplate.TemplateIds.Contains(templateId))
					{
						retval.Add(brix);
						break; // So we don't add twice
					}
				}

				if (brix.HasChildren)
					brix.GetChildBrixFromTemplates(templateIds, retval);
			}

			return retval;
		}

		/// <summary>
		/// Only searches top-level connections and only matches the From end. Incoming connections
		/// and child connections are not returned.
		/// </summary>
		public IList<IConnection> GetConnectionsFromBrix(IBrix brix)
		{
			List<IConnection> retval = new List<IConnection>();
			foreach (IConnection conn in mConnections)
			{
				if (conn.FromId == brix.Id)
					retval.Add(conn);
			}

			return retval;
		}

		/// <summary>
		/// Checks the name against its siblings (top-level brix, or the parent's ChildBrix) plus
		/// the template's name exceptions. The brix itself is left out, so keeping its own name is
		/// allowed.
		/// </summary>
		public string MakeUniqueName(IBrix brix, string name)
		{
			List<string> checkNames = new List<string>();
			IList<IBrix> brixList = brix.Parent == null ? mBrix : brix.Parent.ChildBrix;

			IList<string> nameExceptions = brix.BrixTemplate.NameExceptions;
			if (nameExceptions.Count > 0)
				checkNames.AddRange(nameExceptions);

			if (brixList != null)
			{
				foreach (IBrix b in brixList)
				{
					if (b != brix)
						checkNames.Add(b.Name);
				}
			}

			// Now check
			if (!checkNames.Contains(name))
				return name;
			else
			{
				// Counts the checked names that contain the name, ignoring case. Example: for
				// "Pump" with siblings "Pump" and "Pump_1", cnt is 2. "Pump2" is not taken, so the
				// candidate is "Pump_2", and since that is free it is returned.
				int cnt = 0;
				string lcname = name.ToLower();
				foreach (string brixName in checkNames)
				{
					string lcBrixName = brixName.ToLower();
					if (lcBrixName.Contains(lcname))
						cnt++;
				}

				string candidate = checkNames.Contains(name + cnt.ToString()) ? name + cnt.ToString() + "_1" : name + "_" + cnt.ToString();
				// Every retry uses the name_N form with a larger N. The exact-match checks are
				// case-sensitive, unlike the count above.
				while (checkNames.Contains(candidate))
				{
					cnt++;
					candidate = name + "_" + cnt.ToString();
				}
				return candidate;
			}
		}

		public IBrixTemplate GetBrixTemplate(Guid id)
		{
			return DocManager.ParentApp.BrixManager.GetBrixTemplate(id);
		}

		public IConnectionTemplate GetConnectionTemplate(Guid id)
		{
			return DocManager.ParentApp.BrixManager.GetConnectionTemplate(id);
		}

		/// <summary>
		/// Searches depth-first, each top-level brix before its subtree, and returns the first
		/// match. Guid.Empty or an id with no match returns null.
		/// </summary>
		public IBrix GetBrixFromId(Guid id)
		{
			IBrix ret = null;
			if (id != Guid.Empty)
			{
				foreach (IBrix brix in mBrix)
				{
					// Stops the outer loop once GetChildBrix has found the brix inside the
					// previous subtree.
					if (ret != null)
						break;

					if (brix.Id == id)
					{
						ret = brix;
						break;
					}

					ret = GetChildBrix(brix, id);
				}
			}

			return ret;
		}

		/// <summary>
		/// Searches only top-level connections and returns null when none has the id.
		/// </summary>
		public IConnection GetConnection(Guid id)
		{
			return (mConnections.Find(conn => { return conn.Id == id; }));
		}

		/// <summary>
		/// Searches the subtree recursively in the same depth-first order, stopping at the first
		/// match.
		/// </summary>
		private IBrix GetChildBrix(IBrix parent, Guid brixId)
		{
			IBrix ret = null;
			if (parent != null && parent.HasChildren)
			{
				foreach (IBrix brix in parent.ChildBrix)
				{
					if (ret != null)
						break;

					if (brix.Id == brixId)
					{
						ret = brix;
						break;
					}

					ret = GetChildBrix(brix, brixId);
				}
			}

			return ret;
		}

		/// <summary>
		/// Results are combined with &amp;= rather than returned early, so the logger receives
		/// every problem in one pass. The minimum-count check sees top-level brix only, because it
		/// uses GetBrixCount.
		/// </summary>
		public override bool IsValid(ILogger logger)
		{
			bool ret = true;

			if (this.DocTemplate != null)
			{
				// Check the required and allowed brix
				foreach (IBrixTemplate template in this.DocTemplate.AllowedBrix)
				{
					AllowedInfo info = this.DocTemplate.AllowedBrixLimits(template);
					if (!info.Defined)
						continue;

					int min = info.Min;
					if (min > 0)
					{
						int numSpecified = GetBrixCount(template);
						if (numSpecified < min)
						{
							ret = false;
							if (logger != null)
							{
								// Picks a singular or plural message; a min of 0 never reaches
								// here because of the min > 0 check.
								if (min == 1)
									logger.LogError("Unfulfilled Requirement", "At least 1 instance of " + template.Name + " is required.", this);
								else if (min > 1)
									logger.LogError("Unfulfilled Requirement", "At least " + min.ToString() + " instances of " + template.Name + " are required.", this);
							}
						}
					}
				}
			}

			// Check meta properties
			foreach (KeyValuePair<string, IMetaProperty> kvp in this.DocTemplate.Properties)
			{
				object val;
				if (this.PropertySet.TryGetValue(kvp.Key, out val))
				{
					if (val != null)
					{
						// Data-bound values are not checked against the meta property, in the same
						// way Convert skips them.
						if (val is DataBindingValue)
						{
						}
						else
							ret &= (kvp.Value.IsValid(this, val, logger));
					}
				}
			}

			// Now check each brix/connection
			if (mBrix != null)
			{
				foreach (IBrix brix in mBrix)
				{
					ret &= brix.IsValid(logger);
				}

			}

			if (mConnections != null)
			{
				foreach (IConnection conn in mConnections)
				{
					ret &= conn.IsValid(logger);
				}
			}

			return ret;
		}

		/// <summary>
		/// Hands the new template to every brix, recursively, or to every top-level connection and
		/// every child connection. This method does no matching itself; each item receives the
		/// template whatever its type.
		/// </summary>
		public void OnTemplateModified(object sender, TemplateEventArgs e)
		{
			IBrixTemplate brixTemplate = e.NewTemplate as IBrixTemplate;
			IConnectionTemplate connTemplate = e.NewTemplate as IConnectionTemplate;
			if (brixTemplate != null)
			{
				if (HasBrix)
				{
					// Re-set the Template on the existing Brix
					foreach (IBrix brix in mBrix)
					{
						ResetBrixTemplate(brix, brixTemplate);
					}
				}
			}
			else if (connTemplate != null)
			{
				if (HasConnections)
				{
					foreach (IConnection conn in this.Connections)
					{
						conn.ResetTemplate(connTemplate);
					}
				}

				// We also have to go through Brix and reset child Connections if they have any.
				if (HasBrix)
				{
					foreach (IBrix brix in mBrix)
					{
						ResetConnectionTemplate(brix, connTemplate);
					}
				}
			}
		}

		/// <summary>
		/// Visits the brix first and then its children, depth-first.
		/// </summary>
		private void ResetBrixTemplate(IBrix brix, IBrixTemplate template)
		{
			brix.ResetTemplate(template);

			// Now for children
			if (brix.HasChildren)
			{
				foreach (IBrix child in brix.ChildBrix)
				{
					ResetBrixTemplate(child, template);
				}
			}
		}

		/// <summary>
		/// With deep set, the reset also goes to each top-level brix and connection, with the same
		/// flag passed on.
		/// </summary>
		public override void ResetExternalBindings(bool deep)
		{
			base.ResetExternalBindings(deep);

			if (deep)
			{
				foreach (IBrix brix in Brix)
					brix.ResetExternalBindings(deep);

				foreach (IConnection conn in Connections)
					conn.ResetExternalBindings(deep);
			}
		}

		/// <summary>
		/// Each brix's own child connections are reset before its child brix are visited.
		/// </summary>
		private void ResetConnectionTemplate(IBrix brix, IConnectionTemplate template)
		{
			// Child the child brix connections
			if (brix.HasConnections)
			{
				foreach (IConnection conn in brix.ChildConnections)
				{
					conn.ResetTemplate(template);
				}
			}

			// Now for children
			if (brix.HasChildren)
			{
				foreach (IBrix child in brix.ChildBrix)
				{
					ResetConnectionTemplate(child, template);
				}
			}
		}

		#region Public Events

		public event EventHandler<BrixEventArgs> BrixAdded;
		public event EventHandler<BrixEventArgs> BrixDeleted;
		public event EventHandler<BrixEventArgs> BrixModified;

		public event EventHandler<ConnectionEventArgs> ConnectionAdded;
		public event EventHandler<ConnectionEventArgs> ConnectionDeleted;
		public event EventHandler<ConnectionEventArgs> ConnectionModified;

		#endregion Public Events

		#region Public Event Triggers

		/// <summary>
		/// The index is updated first, so the new brix's own reference properties learn of the brix
		/// already present. Then owners that refer to any of its templates are told about it. Both
		/// steps happen before the add and even if the add later fails.
		/// </summary>
		public bool AddBrix(IBrix parent, IBrix brix)
		{
			bool added = false;
			UpdateReferenceDictionary(brix);
			foreach (Guid id in brix.Template.TemplateIds)
			{
				if (mRefBrixOwners.ContainsKey(id))
				{
					foreach (IPropertyOwner owner in mRefBrixOwners[id])
						owner.ReferenceBrixAdded(brix);
				}
			}

			// With a parent, the parent decides whether the brix is accepted, and IsDirty is not
			// set on this path. At the top level, a brix whose Id is already present is refused,
			// and no event is raised.
			if (parent != null)
			{
				added = parent.AddBrix(brix);
				brix.Reset(this, parent, false);
			}
			else
			{
				if (mBrix.Find(b => { return b.Id == brix.Id; }) == null)
				{
					added = true;
					mBrix.Add(brix);
					brix.Reset(this, parent, false);

					this.IsDirty = true;
				}
			}

			if (added && BrixAdded != null) BrixAdded(this, new BrixEventArgs(BrixEventArgs.BrixEventType.Added, this, brix));

			return added;
		}

		/// <summary>
		/// Owners that refer to the brix's templates are told first. Then the brix is removed from
		/// every owner list, so it stops receiving reference notices itself.
		/// </summary>
		public void DeleteBrix(IBrix brix)
		{
			bool deleted = false;
			foreach (Guid id in brix.Template.TemplateIds)
			{
				if (mRefBrixOwners.ContainsKey(id))
				{
					foreach (IPropertyOwner owner in mRefBrixOwners[id])
					{
						owner.ReferenceBrixDeleted(brix);
					}
				}
			}

			foreach (IList<IPropertyOwner> list in mRefBrixOwners.Values)
			{
				if (list.Contains(brix))
					list.Remove(brix);
			}

			if (brix.Parent == null)
				deleted = mBrix.Remove(brix);
			else
				deleted = brix.Parent.DeleteBrix(brix);

			// IsDirty and the event only follow a removal that the list or the parent reports as
			// done.
			if (deleted)
			{
				this.IsDirty = true;
				if (BrixDeleted != null) BrixDeleted(this, new BrixEventArgs(BrixEventArgs.BrixEventType.Deleted, this, brix));
			}
		}

		/// <summary>
		/// Clears top-level brix only and leaves the reference index alone; DeleteContents also
		/// clears the index. The DeletedAll event carries no brix.
		/// </summary>
		public void DeleteAllBrix(bool notify)
		{
			mBrix.Clear();
			this.IsDirty = true;

			if (notify && (BrixDeleted != null)) BrixDeleted(this, new BrixEventArgs(BrixEventArgs.BrixEventType.DeletedAll, this, null));
		}

		public void DeleteAllBrix()
		{
			DeleteAllBrix(true);
		}


		/// <summary>
		/// Does not store newValue. It only marks the document dirty and passes both values on to
		/// listeners.
		/// </summary>
		public void ModifyBrix(IBrix brix, IMetaProperty property, object newValue, object oldValue)
		{
			this.IsDirty = true;
			if (BrixModified != null) BrixModified(this, new BrixEventArgs(this, brix, property, newValue, oldValue));
		}

		/// <summary>
		/// Unlike AddBrix, this does not notify reference owners, but the connection's own
		/// reference properties are still filled. A top-level connection whose Id is already
		/// present is ignored.
		/// </summary>
		public virtual void AddConnection(IBrix parent, IConnection connection)
		{
			bool added = false;
			UpdateReferenceDictionary(connection);

			if (parent != null)
			{
				added = parent.AddConnection(connection);
				connection.Reset(this, parent, false);
			}
			else
			{
				if (mConnections.Find(conn => { return conn.Id == connection.Id; }) == null)
				{
					mConnections.Add(connection);
					added = true;
				}
			}

			if (added)
			{
				this.IsDirty = true;
				if (ConnectionAdded != null) ConnectionAdded(this, new ConnectionEventArgs(ConnectionEventArgs.ConnectionEventType.Added, connection));
			}
		}

		/// <summary>
		/// The top-level lookup is by Id, so a different instance with the same Id removes the
		/// stored one. The event still carries the argument that was passed in.
		/// </summary>
		public void DeleteConnection(IConnection connection)
		{
			bool deleted = false;

			if (connection.Parent != null)
			{
				deleted = connection.Parent.DeleteConnection(connection);
			}
			else
			{
				IConnection foundConn = mConnections.Find(c => { return c.Id == connection.Id; });
				if (foundConn != null)
				{
					deleted = mConnections.Remove(foundConn);
				}
			}

			if (deleted)
			{
				this.IsDirty = true;

				if (ConnectionDeleted != null) ConnectionDeleted(this, new ConnectionEventArgs(ConnectionEventArgs.ConnectionEventType.Deleted, connection));
			}
		}

		public void DeleteAllConnections()
		{
			DeleteAllConnections(true);
		}

		public void DeleteAllConnections(bool notify)
		{
			mConnections.Clear();
			this.IsDirty = true;

			if (notify && (ConnectionDeleted != null)) ConnectionDeleted(this, new ConnectionEventArgs(ConnectionEventArgs.ConnectionEventType.DeletedAll, null));
		}

		public void DeleteContents()
		{
			DeleteContents(true);
		}

		/// <summary>
		/// With notify false, the lists are emptied without raising any events. The reference index
		/// is cleared last.
		/// </summary>
		public void DeleteContents(bool notify)
		{
			DeleteAllBrix(notify);
			DeleteAllConnections(notify);

			mRefBrixOwners.Clear();
		}


		public void ModifyConnection(IConnection connection, IMetaProperty property, object newValue)
		{
			this.IsDirty = true;
			if (ConnectionModified != null) ConnectionModified(this, new ConnectionEventArgs(connection, property, newValue));
		}

		#endregion Public Event Triggers

		#endregion Public Methods

		#region Protected Methods

		#region File Reading / Writing

		/// <summary>
		/// Splits the first 80 percent of the progress bar by item count. Example: 3 brix and 1
		/// connection give brixPct 80*3/4 = 60 and connPct 60 + 80*1/4 = 80. With both lists empty
		/// the ratios are NaN, but each call that uses them is guarded by a nonzero count.
		/// </summary>
		protected override void WriteFile(IFormatter formatter, Stream stream)
		{
			base.WriteFile(formatter, stream);
			float startPct = 80;
			float totalCount = mBrix.Count + mConnections.Count;
			float brixPct = startPct * (float)mBrix.Count / totalCount;
			float connPct = brixPct + startPct * ((float)mConnections.Count / totalCount);
			float markFilePct = connPct + 5;

			if (mBrix.Count > 0) UpdateIOProgress("Saving Brix...");
			// Brix are written before connections; ReadFile depends on this order.
			formatter.Serialize(stream, mBrix);
			if (mBrix.Count > 0) UpdateIOProgressPct((int)brixPct);

			if (mConnections.Count > 0) UpdateIOProgress("Saving connections...");
			formatter.Serialize(stream, mConnections);
			if (mConnections.Count > 0) UpdateIOProgressPct((int)connPct);

			// Dirty flags are cleared only after both lists were serialized without an exception.
			UpdateIOProgress("Marking file as saved...");
			// Clear any dirty flags
			if (mBrix != null)
			{
				foreach (IBrix brix in mBrix)
				{
					MarkClean(brix);
				}
			}
			if (mConnections != null)
			{
				foreach (IConnection conn in mConnections)
				{
					MarkClean(conn);
				}
			}
			if (HasComponents)
			{
				foreach (IPropertyOwner owner in this.Components.Values)
				{
					MarkClean(owner);
				}
			}


			UpdateIOProgressPct(100);
		}

		/// <summary>
		/// Clears the flag on the owner, then recursively on its components and, for a brix, on its
		/// child brix.
		/// </summary>
		private void MarkClean(IPropertyOwner owner)
		{
			// Set Brix to clean
			owner.IsDirty = false;

			// Mark any components as saved
			if (owner.HasComponents)
			{
				foreach (IPropertyOwner component in owner.Components.Values)
				{
					MarkClean(component);
				}
			}

			IBrix brix = owner as IBrix;
			if (brix != null && brix.HasChildren)
			{
				foreach (IBrix child in brix.ChildBrix)
				{
					MarkClean(child);
				}
			}
		}

		/// <summary>
		/// The index is cleared because UpdateReferenceDictionary rebuilds it from the items that
		/// are read.
		/// </summary>
		protected override void ReadFile(IFormatter formatter, Stream stream)
		{
			base.ReadFile(formatter, stream);
			mRefBrixOwners.Clear();

			bool needsConvert = false;
			UpdateIOProgress("Reading Brix...");
			if (mBrix == null)
				mBrix = new List<IBrix>();
			else
				mBrix.Clear();

			// A failed brix read is logged and leaves mBrix as the cleared list, so the steps
			// below run on an empty list.
			try
			{
				mBrix = (List<IBrix>)formatter.Deserialize(stream);
				UpdateIOProgressPct(65);
			}
			catch (Exception ex)
			{
				DocVwMgr.LogError("Read File Error", ex.Message, this);
			}

			foreach (IBrix brix in mBrix)
			{
				// Attaches each brix to this document as top-level. needsConvert records whether
				// any brix reported that it was upgraded.
				brix.Reset(this, null, false);
				needsConvert |= brix.Convert();
			}

			// Make sure everything is resolved before connecting.
			foreach (IBrix brix in mBrix)
			{
				// Done as a separate pass, so each owner's GetBrixFromTemplates call sees the
				// complete top-level list rather than only the brix reset so far.
				UpdateReferenceDictionary(brix);
			}


			UpdateIOProgressPct(75);
			if (mConnections == null)
				mConnections = new List<IConnection>();
			else
				mConnections.Clear();

			// Unlike the brix read, this read is not wrapped in a try, so an exception here leaves
			// ReadFile.
			mConnections = (List<IConnection>)formatter.Deserialize(stream);
			// From and To are matched against top-level brix only; an id with no match leaves that
			// end null.
			foreach (IConnection conn in mConnections)
			{
				conn.Reset(this, null, false);
				needsConvert |= conn.Convert();
				UpdateReferenceDictionary(conn);

				// See if we can start to resolve the to/from links
				if (conn.FromId != Guid.Empty)
					conn.From = mBrix.Find(brix => { return brix.Id == conn.FromId; });

				if (conn.ToId != Guid.Empty)
					conn.To = mBrix.Find(brix => { return brix.Id == conn.ToId; });
			}


			UpdateIOProgressPct(95);
			// An upgraded file comes back dirty, so the upgraded form can be saved.
			IsDirty = needsConvert;
		}

		/// <summary>
		/// Brings the document's property values in line with its template. Keys that are missing
		/// are added. Values the meta property rejects are removed and added back empty. Example:
		/// template keys A and B with A invalid and B missing leads to A being removed and
		/// re-added, B being added, and IsDirty becoming true.
		/// </summary>
		protected override void Convert()
		{
			base.Convert();
			this.TemplateVersion = this.DocTemplate.TemplateVersion;

			// Make sure we are up to date
			List<IMetaProperty> propertiesToAdd = new List<IMetaProperty>();
			List<IMetaProperty> propertiesToRemove = new List<IMetaProperty>();
			foreach (var metaProp in this.DocTemplate.Properties.Values)
			{
				if (!mProperties.ContainsKey(metaProp.Key))
				{
					propertiesToAdd.Add(metaProp);
				}
				else
				{
					object currentValue;
					if (mProperties.TryGetValue(metaProp.Key, out currentValue))
					{
						if (currentValue is DataBindingValue)
						{
							// These can't be checked against template because they resolve to something later
							continue;
						}

						if (currentValue != null && !metaProp.IsValid(currentValue))
						{
							propertiesToAdd.Add(metaProp);
							propertiesToRemove.Add(metaProp);
						}

						// Special Case for RefBrixDoubleMatrix - so we can set the keys
						if (metaProp.Type == PropertyType.RefBrixDoubleMatrix)
						{
							// When the stored value is not a collection, a new one gets a zero
							// entry for each referenced brix. With no such brix, SetValue is never
							// called and the property stays as it was.
							RefBrixDoubleDataCollection coll = currentValue as RefBrixDoubleDataCollection;
							if (coll == null)
							{
								coll = new RefBrixDoubleDataCollection();
								IRefBrixDoubleMatrixProperty prop = metaProp as IRefBrixDoubleMatrixProperty;

								// This may do nothing if doc isn't bound.
								try
								{
									// Any exception thrown here is caught and ignored, so the
									// property keeps its current value.
									foreach (IBrix brix in GetBrixFromTemplates(prop.ReferenceBrixIds))
									{
										coll.Add(new GuidDoublePair(brix.Id, 0.0));
										SetValue(metaProp.Key, coll);
									}
								}
								catch (Exception ex)
								{
									string s = ex.Message;
								}
							}
						}
					}
				}
			}

			// Clean up those we can't convert
			foreach (var metaProp in propertiesToRemove)
			{
				// Dictionary.Remove returns false for a missing key and does not throw.
				mProperties.Remove(metaProp.Key);      // Could be not found
			}

			// Add remaining
			foreach (var metaProp in propertiesToAdd)
			{
				if (metaProp.Type == PropertyType.RefBrixDoubleMatrix)
				{
					// Matrix properties start as an empty collection in the template's default
					// units rather than as null.
					RefBrixDoubleDataCollection coll = new RefBrixDoubleDataCollection();
					coll.Units = ((IRefBrixDoubleMatrixProperty)metaProp).DefaultUnits;
					mProperties.Add(metaProp.Key, coll);
				}
				else
					mProperties.Add(metaProp.Key, null);
			}

			// This replaces any earlier IsDirty value with whether this conversion changed any
			// keys.
			this.IsDirty = (propertiesToAdd.Count > 0 || propertiesToRemove.Count > 0);
		}

		/// <summary>
		/// Only acts when the owner's template has reference-brix properties. It registers the
		/// owner once under each referenced template id, then reports every existing matching brix,
		/// nested ones included, to the owner.
		/// </summary>
		private void UpdateReferenceDictionary(IPropertyOwner owner)
		{
			if (owner.Template != null && owner.Template.HasRefBrixProperties)
			{
				ICollection<Guid> refTemplateIds = owner.Template.RefBrixTypeIds;
				foreach (Guid id in refTemplateIds)
				{
					if (!mRefBrixOwners.ContainsKey(id))
						mRefBrixOwners.Add(id, new List<IPropertyOwner>());

					if (!mRefBrixOwners[id].Contains(owner))
						mRefBrixOwners[id].Add(owner);
				}

				IList<IBrix> brixList = GetBrixFromTemplates((IList<Guid>)refTemplateIds);
				foreach (IBrix brix in brixList)
				{
					owner.ReferenceBrixAdded(brix);
				}
			}
		}

		/// <summary>
		/// Creates each include's Quantity of brix, numbered from 1 within that include and named
		/// after the include, or after the template when the include has no name. Includes whose
		/// template id is unknown are skipped. Each brix goes through AddBrix, so reference owners
		/// are notified and BrixAdded fires.
		/// </summary>
		private void AddAutoIncludes()
		{
			IDocTemplate template = DocTemplate;
			if (template != null)
			{
				if (template.HasAutoIncludes)
				{
					foreach (IAutoInclude include in template.AutoIncludes)
					{
						PointF loc = include.Location;
						IBrixTemplate brixTemplate = DocManager.ParentApp.BrixManager.GetBrixTemplate(include.BrixId);
						IBrix brix = null;
						int cnt = 1;
						if (brixTemplate != null)
						{
							for (int i = 0; i < include.Quantity; i++)
							{
								brix = brixTemplate.CreateBrix(this, null, loc);
								((IPropertyOwner)brix).SetValue(RenvoDor.Model.Brix.LocationProperty, loc);
								string name = string.IsNullOrEmpty(include.Name) ? brixTemplate.Name : include.Name;
								name += " " + cnt.ToString();
								((IPropertyOwner)brix).SetValue(RenvoDor.Model.Brix.NameProperty, name);

								AddBrix(null, brix);

								// X moves on by the image width plus 50. Once the running count
								// passes RowCount, X returns to the include's start and Y moves
								// down by the image height plus 50.
								loc.X += 50 + brixTemplate.Image.Width;
								cnt++;
								if (cnt > include.RowCount)
								{
									loc.X = include.Location.X;
									loc.Y += 50 + brixTemplate.Image.Height;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives the brix and connections the folder that holds the file. Nothing happens while the
		/// document has no file path. Only top-level items are called here.
		/// </summary>
		protected override void MakeAllPathsAbsolute()
		{
			base.MakeAllPathsAbsolute();

			if (!string.IsNullOrEmpty(FilePath))
			{
				FileInfo finfo = new FileInfo(FilePath);
				foreach (IBrix brix in Brix)
				{
					brix.MakePathsAbsolute(finfo.DirectoryName);
				}
				foreach (IConnection conn in Connections)
				{
					conn.MakePathsAbsolute(finfo.DirectoryName);
				}
			}
		}

		/// <summary>
		/// Unlike MakeAllPathsAbsolute, this passes the full file path rather than its folder.
		/// </summary>
		protected override void MakeAllPathsRelative()
		{
			base.MakeAllPathsRelative();

			if (!string.IsNullOrEmpty(FilePath))
			{
				foreach (IBrix brix in Brix)
				{
					brix.MakePathsRelative(FilePath);
				}
				foreach (IConnection conn in Connections)
				{
					conn.MakePathsRelative(FilePath);
				}
			}
		}

		#endregion File Reading/Writing

		#endregion Protected Methods

		#endregion Methods
	}
}
