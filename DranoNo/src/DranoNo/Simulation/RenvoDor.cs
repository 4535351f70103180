using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using PropertyInfo = System.Reflection.PropertyInfo;

using DranoNo.Analysis;
using DranoNo.Documents;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Simulation
{
	/// <summary>
	/// Base class for bricks utilized in DranoNo simulations.
	/// </summary>
	/// <remarks>Creates an instance of <see cref="IRenvoDor"/> that can be used to implement applicable
	/// behaviors.
	/// </remarks>
	[Serializable]
	public abstract class RenvoDor : IRenvoDor, IPublisher
	{
		#region ATTRIBUTES
		/// <summary>
		/// Fields marked NonSerialized come back with default values after binary deserialization.
		/// Field initializers do not run then, so mPublish reads false until set again.
		/// </summary>
		[NonSerialized]
		private IBrix mRefBrix;
		[NonSerialized]
		private bool mPublish = true;
		[NonSerialized]
		private EventHandlerList mResultEvents;
		[NonSerialized]
		private Dictionary<int,PublicationDetails> mPublicationDetails;
		
		private string mName;
		private Guid mId;
		private int mCopyId;
		private Guid mTemplateId;
		private List<Guid> mTemplateIds;
		
		[NonSerialized]
		private IWorld mWorld;
		private IRenvoDor mParent;

		private Dictionary<string, List<IRenvoDor>> mConnectionsFrom;
		private Dictionary<string, List<IRenvoDor>> mConnectionsTo;
		private List<IRenvoDor> mChildBrix;
		private Dictionary<string, IRenvoDor> mComponents;
		private DateTime mStartDate;
		private TimeScales mDateTimeScale;
		#endregion
		
		protected RenvoDor()
		{
			mStartDate = DateTime.MinValue;
			mDateTimeScale = TimeScales.None;
			// Every instance starts with a fresh id; InitBrix replaces it with the source brix's
			// id.
			mId = Guid.NewGuid();
		}
		
        public Boolean Publish
        {
            get { return mPublish; }
            set { mPublish = value; }
        }
        
        protected virtual void RegisterSubscription(SubscriptionRequest subscription)
        {
	        if (!mPublish)
	        	return;
	        
			// The document id is Guid.Empty when there is no reference brix or its host is not an
			// IDocument. Then only subscriptions with an empty DocumentId pass the check below.
			IDocument doc = (ReferenceBrix != null) ? ReferenceBrix.Host as IDocument : null;
			Guid docId = (doc != null) ? doc.Id : Guid.Empty;
			
			// See if this is a valid subscription

		    // The subscription must be the right kind of document
			if (subscription.DocumentId != docId)
				return;
			
			// The subscription must be the right type of template
			if ((ReferenceBrix != null) && !ReferenceBrix.Template.TemplateIds.Contains(subscription.TemplateId))
				return;
				
			// The subscription must be for the active solution
			if ((subscription.SolutionId != Guid.Empty) && (subscription.SolutionId != World.ActiveSolution))
				return;
				
			// The subscription must be for specific brix
			if ((subscription.InstanceId.First != Guid.Empty) && (subscription.InstanceId.First != Id))
				return;

			// The subscription must be for a specific instance
			if ((subscription.InstanceId.Second != -1) && (subscription.InstanceId.Second != CopyId))
				return;

			// The request is rebuilt with this brix's own id, template and active solution, with
			// copy index 0. Only PropertyId and the handler are taken from the incoming
			// subscription.
			SubscriptionRequest request = new SubscriptionRequest(docId, TemplateId, World.ActiveSolution, Id, 0, subscription.PropertyId);
			request.Name = Name;
			request.PublicationHandler = subscription.PublicationHandler;
			
			if (request.PublicationHandler != null)
			{
				Guid templateId = (ReferenceBrix != null) ? ReferenceBrix.TemplateId : Guid.Empty;
				Guid instanceId = (ReferenceBrix != null) ? ReferenceBrix.Id : Guid.Empty;

				// The details carry the reference brix's template and instance ids and this brix's
				// CopyId. The solution id starts empty and is filled in by Reset.
				PublicationDetails details = new PublicationDetails(docId, templateId, Guid.Empty, instanceId, CopyId, request.PropertyId, Name, String.Empty);
				AttachSubscriber(request, details);
			}
        }
        
        protected virtual void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails pub)
        {
	        if (!mPublish)
	        	return;
	        
            if (mPublicationDetails == null)
                mPublicationDetails = new Dictionary<int,PublicationDetails>();
            
            // The first registration for a property wins; later ones for the same property keep
            // the earlier details.
            if (!mPublicationDetails.ContainsKey(subscription.PropertyId))
            {
                mPublicationDetails.Add(subscription.PropertyId, pub);
            }
        }
        
        protected virtual void PublishResult(Object key, int propertyId, Object value)
        {
           	PublishResult(key, propertyId, value, String.Empty);
        }

        protected virtual void PublishResult(Object key, int propertyId, Object value, String units)
        {
           	// Nothing is published unless all of these hold: publishing is on, an event list
           	// exists, details exist for the property, and the world has a universe. The handler
           	// must be stored in ResultEvents under the same key.
           	if (mPublish && (mResultEvents != null) && (mPublicationDetails != null) && mPublicationDetails.ContainsKey(propertyId) && (World.Universe != null))
            {
                PublicationHandlerDelegate handler = mResultEvents[key] as PublicationHandlerDelegate;
                if (handler != null)
                {
                    // Units are written into the shared details object, so the value carries over
                    // to later publications of the same property.
                    mPublicationDetails[propertyId].Units = units;
                    handler(mPublicationDetails[propertyId], World.Universe.CurrentTime, CurrentDateTime, value);
                }
            }
         }
         
        protected EventHandlerList ResultEvents
        {
	        get 
	        { 
	        	// Created lazily, so PublishResult sees no events until something touches
	        	// ResultEvents.
	        	if (mResultEvents == null)
	        		mResultEvents = new EventHandlerList();
	        		
	        	return mResultEvents; 
	        }
	        
	        set { mResultEvents = value; }
        }
        
		
		#region Public Methods

		/// <summary>
		/// Gets the identity.
		/// </summary>
		/// <value>The identity.</value>
		public Pair<Guid, int> Identity
		{
			get { return new Pair<Guid, int>(mId, mCopyId); }
		}
		
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public String Name
		{
			// Copy 0 uses the plain name; otherwise the copy index is appended, e.g. "Pump" copy 2
			// gives "Pump:2".
			get { return (mCopyId == 0) ? mName : mName + ":" + mCopyId; }
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		public Guid Id
		{
			get { return mId; }
			set { mId = value; }
		}
		
		/// <summary>
		/// Gets the copy id.
		/// </summary>
		/// <value>The copy id.</value>
		public int CopyId 
		{ 
			get { return mCopyId; }
			set { mCopyId = value; }
		}
		
		/// <summary>
		/// Gets the template id.
		/// </summary>
		/// <value>The template id.</value>
		public Guid TemplateId 
		{ 
			get { return mTemplateId; }
		}
		
		public IList<Guid> TemplateIds
		{ 
			// Null until InitBrix is called with a non-null brix.
			get { return mTemplateIds; }
		}
		
		/// <summary>
		/// Gets the reference brix.
		/// </summary>
		/// <value>The reference brix.</value>
		public IBrix ReferenceBrix
		{
			get { return mRefBrix; }
		}

		public virtual IRenvoDor Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
		
		public IWorld World 
		{
			get { return mWorld; }
		}
		
		public virtual IRandGenerator Generator
		{
			get { return (mWorld != null) ? mWorld.Generator : null; }
		}
		
		/// <summary>
		/// Initializes the reference.
		/// </summary>
		/// <param name="brix">The brix.</param>
		public virtual void InitBrix(IWorld world, IBrix brix)
		{
			// World and reference are replaced even when null; identity fields are updated only
			// from a non-null brix.
			mWorld = world;
			mRefBrix = brix;
			
			// If the initialization includes a brix, do some initializations from the brix
			if (brix != null)
			{
				mId = brix.Id;
				mTemplateId = brix.TemplateId;
				// A copy is taken so later changes to the template's list do not reach this brix.
				mTemplateIds = new List<Guid>(brix.BrixTemplate.TemplateIds);

				// This name is used for results publication, and should be the same as the Result name for the Metric used to create
				// the original brix template.
				mName = brix.Name;
			}
		}

		/// <summary>
		/// Ensures that the brix instance is valid - run in the analysis process
		/// </summary>
		/// <remarks>This method should be implemented by subclass to ensure that any initializations utilizing
		/// references can be validated prior to simulation.</remarks>
		public virtual bool IsValid()
		{
			return true;
		}
		
		/// <summary>
		/// Reset the brix between instances.
		/// </summary>
		public virtual Boolean Reset(Boolean bStart)
		{
			// This might need to happen more often
			if (mPublicationDetails != null)
			{
				foreach(PublicationDetails pub in mPublicationDetails.Values)
				{
					// Each reset stamps the current active solution on all publication details;
					// World must be set whenever details exist.
					pub.SolutionId = World.ActiveSolution;
				}
			}
			return true;
			
		}
		
		public virtual Boolean Terminate(Boolean bStart)
		{
			return true;
		}
		
		/// <summary>
		/// Releases ther reference to the original <see cref="IBrix"/>.
		/// </summary>
		/// <remarks>This may be used to free additional memory and make processing more efficient during
		/// simulation execution.
		/// </remarks>
		public virtual void ReleaseReference()
		{
			// After release, RegisterSubscription skips the template check and Configure resolves
			// no connections.
			mRefBrix = null;
		}
		
		/// <summary>
		/// Configures the brix (used to resolve associations).
		/// </summary>
		public virtual void Configure()
		{
			if ((mRefBrix != null) && (mRefBrix.BrixTemplate != null))
			{
				foreach(IAssociation association in mRefBrix.BrixTemplate.Associations)
				{
					// Only publish-subscribe associations produce connections.
					if (association.Type != AssociationType.PublishSubscribe)
					{
						continue;
					}
					
					IList<IConnection> connections = mRefBrix.GetConnectionsFromMyAssociation(association);
					
					foreach(IConnection connection in connections)
					{
						if (connection.FromId == Id)
						{
							// Ids that World cannot resolve to a renvodor are skipped silently.
							IRenvoDor brix = World.GetRenvoDorFromId(connection.ToId);
							if (brix != null)
								AddConnectionFrom(association.Name, brix);
						}
					}
					
					connections = mRefBrix.GetConnectionsToMyAssociation(association);
					
					foreach(IConnection connection in connections)
					{
						if (connection.ToId == Id)
						{
							IRenvoDor brix = World.GetRenvoDorFromId(connection.FromId);
							if (brix != null)
								AddConnectionTo(association.Name, brix);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Adds the a child brix (component, child, behavior, cytoline, or other brix not in a collection).
		/// </summary>
		/// <param name="brix">The brix.</param>
		public virtual void AddChildBrix(IRenvoDor brix)
		{
			if (mChildBrix == null)
				mChildBrix = new List<IRenvoDor>();
			
			// Duplicates are ignored, and the child's Parent is pointed at this brix.
			if (!mChildBrix.Contains(brix)) 
			{
				brix.Parent = this;
				mChildBrix.Add(brix);
			}	
		}

		public virtual void AddComponent(String key, IRenvoDor brix)
		{
			if (mComponents == null)
				mComponents = new Dictionary<string, IRenvoDor>();
			
			brix.Parent = this;
			// Replacing an existing key drops the old component from the map, but its Parent still
			// points here.
			mComponents[key] = brix;
		}

		public IList<IRenvoDor> Children
		{
			// Returns a new empty list when there are no children, so adding to it has no effect;
			// use AddChildBrix.
			get { return (mChildBrix != null) ? mChildBrix : new List<IRenvoDor>(); }			
		}

		public IDictionary<string,IRenvoDor> Components
		{
			get { return (mComponents != null) ? mComponents : new Dictionary<string, IRenvoDor>(); }			
		}

		
		/// <summary>
		/// Adds the connection from us.
		/// </summary>
		/// <param name="associationName">Name of the association.</param>
		/// <param name="brix">The brix.</param>
		public virtual void AddConnectionFrom(string associationName, IRenvoDor brix)
		{
			if (mConnectionsFrom == null)
				mConnectionsFrom = new Dictionary<string, List<IRenvoDor>>();
	
			if (mConnectionsFrom.ContainsKey(associationName))
			{
				// Duplicates are not filtered, so the same brix can appear twice under one
				// association.
				mConnectionsFrom[associationName].Add(brix);
			}
			else
			{
				List<IRenvoDor> brixList = new List<IRenvoDor>();
				brixList.Add(brix);
				mConnectionsFrom.Add(associationName, brixList);
			}
		}

		/// <summary>
		/// Adds the connection to us.
		/// </summary>
		/// <param name="associationName">Name of the association.</param>
		/// <param name="brix">The brix.</param>
		public virtual void AddConnectionTo(string associationName, IRenvoDor brix)
		{
			if (mConnectionsTo == null)
				mConnectionsTo = new Dictionary<string, List<IRenvoDor>>();
	
			if (mConnectionsTo.ContainsKey(associationName))
			{
				mConnectionsTo[associationName].Add(brix);
			}
			else
			{
				List<IRenvoDor> brixList = new List<IRenvoDor>();
				brixList.Add(brix);
				mConnectionsTo.Add(associationName, brixList);
			}
		}
		
        public void RegisterSubscribers(ICollection<SubscriptionRequest> subscriptions)
        {
	        if (!mPublish)
	        	return;
	        	
			if (subscriptions != null)
			{
				foreach(SubscriptionRequest subscription in subscriptions)
					RegisterSubscription(subscription);
			}
		}
		
		/// <summary>
		/// Gets a map of properties readable and/or writeable via SetValue and GetValue
		/// </summary>
		/// <value>The property map.</value>
		/// <remarks>The key is a case-sensitive name and must be unique.  Boolean parameters 
		/// indicate whether calling <c>SetValue</c> or <c>GetValue</c> is possible for the value.
		/// The value is the <see cref="PropertyInfo"/> object used to get or set the actual value.</remarks>
		public virtual IDictionary<string, PropertyInfo> PropertyMap {  get { return null; } }
		
		/// <summary>
		/// Sets the value of a property
		/// </summary>
		/// <param name="key">The property key.</param>
		/// <param name="value">The new value to set.</param>
		/// <returns>true if the value was set successfully; false if the key could not be found or the value was of the wrong type.</returns>
		public bool SetValue(string key, object value)
		{
			PropertyInfo info;

			// The base PropertyMap returns null, so SetValue and GetValue need a subclass that
			// overrides it.
			if (PropertyMap.TryGetValue(key, out info))
			{
				// Types must match exactly, so a subtype or an int for a long property is refused,
				// and value must not be null. Exceptions thrown by the setter are swallowed and
				// reported as false.
				if ((info.PropertyType == value.GetType()) && info.CanWrite)
				try
				{
					info.SetValue(this, value, null);
					return true;
				}
				catch
				{}
			}
			
			return false;
		}
		
		/// <summary>
		/// Gets a value of a property.
		/// </summary>
		/// <param name="key">The property key.</param>
		/// <returns>the value of the property if the get operation was successful, otherwise null.</returns>
		/// <remarks>This may return null if the property is indeed null or if the get failed in some way.</remarks>
		public object GetValue(string key)
		{
			object result = null;
			PropertyInfo info;

			if (PropertyMap.TryGetValue(key, out info))
			{
				try
				{
					// Getter exceptions are swallowed, so a failed read and a real null look the
					// same.
					if (info.CanRead)
						result = info.GetValue(this, null);
				}
				catch {}
			}
			
			return result;
		}
		
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the start date.
		/// </summary>
		/// <value>The start date.</value>
		public DateTime StartDate 
		{ 
			get { return mStartDate; }
			set { mStartDate = value; }
		}
		
		/// <summary>
		/// Gets or sets the timescale.
		/// </summary>
		/// <value>The timescale.</value>
		public TimeScales Timescale 
		{
			get { return mDateTimeScale; }
			set { mDateTimeScale = value; }
		}
		
		public virtual DateTime CurrentDateTime
		{
			get
			{
				DateTime result = DateTime.MinValue;
				
				// A MinValue start date or a missing universe gives DateTime.MinValue, as does the
				// None timescale.
				if ((mStartDate != DateTime.MinValue) && (World.Universe != null))
				{
					switch(mDateTimeScale)
					{
						case TimeScales.Milliseconds:		result = mStartDate.AddMilliseconds(World.Universe.CurrentTime);	break;
						case TimeScales.Seconds:			result = mStartDate.AddSeconds(World.Universe.CurrentTime);	break;
						case TimeScales.Minutes:			result = mStartDate.AddMinutes(World.Universe.CurrentTime);	break;
						case TimeScales.Hours:				result = mStartDate.AddHours(World.Universe.CurrentTime);	break;
						case TimeScales.Days:				result = mStartDate.AddDays(World.Universe.CurrentTime);	break;
						// Fractions are kept for weeks and smaller units, e.g. 1.5 weeks adds 10.5
						// days.
						case TimeScales.Weeks:				result = mStartDate.AddDays(7.0 * World.Universe.CurrentTime);	break;
						// Months, years and decades drop the fraction: 2.7 months adds 2 months,
						// and 1.5 decades adds 10 years.
						case TimeScales.Months:				result = mStartDate.AddMonths((int)World.Universe.CurrentTime);	break;
						case TimeScales.Years:				result = mStartDate.AddYears((int)World.Universe.CurrentTime);	break;
						case TimeScales.Decades:			result = mStartDate.AddYears(10 * (int)World.Universe.CurrentTime);	break;
					}
				}
				
				return result;
			}
		}
		#endregion
	}
}
