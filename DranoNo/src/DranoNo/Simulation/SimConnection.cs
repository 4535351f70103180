/*
 * Models a simulated link between two objects in a world. InitConnection copies the link's ids
 * from a reference connection, and Configure later resolves the source and destination through the
 * world, so InitConnection must run first. Derived types can expose properties that are read and
 * written by string key through reflection. Result publication is opt-in: subscriptions are
 * accepted only while Publish is true, and each match stores publication details by property id.
 * PublishResult later hands those details, the universe time and the derived calendar time to a
 * handler looked up in ResultEvents.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using PropertyInfo = System.Reflection.PropertyInfo;
using DranoNo.Analysis;
using DranoNo.Documents;
using RenvoDor.Model;
using RenvoDor;
using RenvoDor.Properties;

namespace DranoNo.Simulation
{
    public class SimConnection : ISimConnection, IPublisher
    {
        private IWorld mWorld;
        /// <summary>
        /// Held only until ReleaseReference clears it. RegisterSubscription reads it, so
        /// subscriptions offered after release are ignored.
        /// </summary>
        private IConnection mRefConnection;
        private Guid mId;
        /// <summary>
        /// The ids are copied at init so that Configure can still resolve the endpoints after the
        /// reference connection is released.
        /// </summary>
        private Guid mSrcId;
        private Guid mDestId;
        private IRenvoDor mSource;
        private IRenvoDor mDestination;
        private DateTime mStartDate;
        private TimeScales mDateTimeScale;
        private EventHandlerList mResultEvents;
        /// <summary>
        /// Keyed by property id and created lazily when the first subscriber is attached. It holds
        /// at most one entry per id.
        /// </summary>
        private Dictionary<int, PublicationDetails> mPublicationDetails;
        private bool mPublish;

        public SimConnection()
        {
            
        }

        /// <summary>
        /// Only copies identifiers. The endpoint objects stay unresolved until Configure runs.
        /// </summary>
        public virtual void InitConnection(IWorld world, IConnection refConnection)
        {
            mWorld = world;
            mRefConnection = refConnection;
            mId = refConnection.Id;
            mSrcId = refConnection.FromId;
            mDestId = refConnection.ToId;
        }

        public virtual void ReleaseReference()
        {
            mRefConnection = null;
        }

        /// <summary>
        /// Re-stamps every stored publication with the world's current active solution. Does
        /// nothing if no subscriber was ever attached.
        /// </summary>
        public virtual void Reset()
        {
            if (mPublicationDetails != null)
            {
                foreach (PublicationDetails pd in mPublicationDetails.Values)
                {
                    pd.SolutionId = World.ActiveSolution;
                }
            }
        }

        /// <summary>
        /// Looks up the endpoints by the ids saved in InitConnection, so it needs that call first
        /// and a world that already holds those objects.
        /// </summary>
        public virtual void Configure()
        {
            mSource = mWorld.GetRenvoDorFromId(mSrcId);
            mDestination = mWorld.GetRenvoDorFromId(mDestId);
        }

        public IConnection ReferenceConnection
        {
            get { return mRefConnection; }
        }

        public Guid Id
        {
            get
            {
                return mId;
            }
            set
            {
                mId = value;
            }
        }

        public IWorld World
        {
            get
            {
                return mWorld;
            }
        }

        public IRenvoDor Source
        {
            get
            {
                return mSource;
            }
        }

        public IRenvoDor Destination
        {
            get
            {
                return mDestination;
            }
        }

        /// <summary>
        /// SetValue and GetValue call TryGetValue on this map, so a derived type that supports
        /// keyed access overrides it to return a real map.
        /// </summary>
        public virtual IDictionary<string, PropertyInfo> PropertyMap
        {
            get { return null; }
        }

        /// <summary>
        /// Writes only when the value's runtime type equals the property type exactly. For example,
        /// a boxed int offered for a long property is refused. An exception thrown by the setter is
        /// swallowed and reported as false.
        /// </summary>
        public bool SetValue(string key, Object value)
        {
            PropertyInfo pi;
            bool ret = false;
            if (PropertyMap.TryGetValue(key, out pi))
            {
                if (pi.PropertyType == value.GetType() && pi.CanWrite)
                {
                    try
                    {
                        pi.SetValue(this, value, null);
                        ret = true;
                    }
                    catch { };
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null for an unknown key, for a write-only property, or when the getter throws.
        /// </summary>
        public object GetValue(string key)
        {
            object obj = null;
            PropertyInfo pi;
            if (PropertyMap.TryGetValue(key, out pi))
            {
                try
                {
                    if (pi.CanRead)
                        obj = pi.GetValue(this, null);
                }
                catch { };
            }
            return obj;
        }

        public DateTime StartDate
        {
            get { return mStartDate; }
            set { mStartDate = value; }
        }

        public TimeScales Timescale
        {
            get { return mDateTimeScale; }
            set { mDateTimeScale = value; }
        }

        /// <summary>
        /// Adds universe time to StartDate in the chosen unit. Returns MinValue when the start is
        /// unset, there is no universe, or the scale is not listed. Weeks multiply by 7, so 3
        /// becomes 21 days. Months, years and decades truncate the time to int first, and decades
        /// scale it by 10, so 2 becomes 20 years.
        /// </summary>
        public virtual DateTime CurrentDateTime
        {
            get
            {
                DateTime ret = DateTime.MinValue;
                if (mStartDate != DateTime.MinValue && World.Universe != null)
                {
                    switch (mDateTimeScale)
                    {
                        case TimeScales.Milliseconds:
                            ret = mStartDate.AddMilliseconds(World.Universe.CurrentTime);
                            break;
                        case TimeScales.Seconds:
                            ret = mStartDate.AddSeconds(World.Universe.CurrentTime);
                            break;
                        case TimeScales.Minutes:
                            ret = mStartDate.AddMinutes(World.Universe.CurrentTime);
                            break;
                        case TimeScales.Hours:
                            ret = mStartDate.AddHours(World.Universe.CurrentTime);
                            break;
                        case TimeScales.Days:
                            ret = mStartDate.AddDays(World.Universe.CurrentTime);
                            break;
                        case TimeScales.Weeks:
                            ret = mStartDate.AddDays(World.Universe.CurrentTime * 7);
                            break;
                        case TimeScales.Months:
                            ret = mStartDate.AddMonths((int)World.Universe.CurrentTime);
                            break;
                        case TimeScales.Years:
                            ret = mStartDate.AddYears((int)World.Universe.CurrentTime);
                            break;
                        case TimeScales.Decades:
                            ret = mStartDate.AddYears(10 * (int)World.Universe.CurrentTime);
                            break;
                        default:
                            break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Ignored entirely unless Publish is already true, so set Publish before registering.
        /// </summary>
        public void RegisterSubscribers(ICollection<SubscriptionRequest> subscriptions)
        {
            if (mPublish)
            {
                foreach (SubscriptionRequest subReq in subscriptions)
                    RegisterSubscription(subReq);
            }
        }

        /// <summary>
        /// A request is accepted only after several filters pass. The reference connection's host
        /// must be a document with a non-empty id. Its template must list the requested template.
        /// The solution must be empty or active, and the instance must be empty or this Id; in both
        /// cases empty acts as a wildcard. A handler must be present.
        /// </summary>
        protected virtual void RegisterSubscription(SubscriptionRequest subscription)
        {
            IDocument resDoc = ReferenceConnection != null
                ? ReferenceConnection.Host as IDocument
                : null;
            Guid resDocId = resDoc != null
                ? resDoc.Id
                : Guid.Empty;
            if (resDocId == Guid.Empty)
                return;

            if (ReferenceConnection.Template.TemplateIds.Contains(subscription.TemplateId))
            {
                if (subscription.SolutionId == Guid.Empty ||
                    subscription.SolutionId == World.ActiveSolution)
                {
                    if (subscription.InstanceId.First == Guid.Empty ||
                        subscription.InstanceId.First == Id)
                    {
                        if (subscription.PublicationHandler != null)
                        {
                            // The stored details carry the host document id, the template id, this
                            // connection's Id and the requested property id.
                            PublicationDetails pd = new PublicationDetails(resDocId,
                                ReferenceConnection.TemplateId,
                                Guid.Empty, Id, 0, subscription.PropertyId,
                                ReferenceConnection.Name, string.Empty);
                            AttachSubscriber(subscription, pd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first request per property id. Later requests for the same id are dropped
        /// without notice.
        /// </summary>
        protected virtual void AttachSubscriber(SubscriptionRequest subscription, PublicationDetails pub)
        {
            if (mPublicationDetails == null)
                mPublicationDetails = new Dictionary<int, PublicationDetails>();
            if (!mPublicationDetails.ContainsKey(subscription.PropertyId))
                mPublicationDetails.Add(subscription.PropertyId, pub);
        }

        /// <summary>
        /// Created on first access. PublishResult reads the field directly, so nothing is published
        /// until a handler list has been obtained or assigned here.
        /// </summary>
        protected EventHandlerList ResultEvents
        {
            get
            {
                if (mResultEvents == null)
                    mResultEvents = new EventHandlerList();
                return mResultEvents;
            }
            set { mResultEvents = value; }
        }

        protected void PublishResult(object key, int propertyId, object value)
        {
            PublishResult(key, propertyId, value, string.Empty);
        }

        /// <summary>
        /// Publishes only if all of these hold: Publish is on, a handler list exists, details exist
        /// for propertyId, a universe exists, and a delegate is registered under key.
        /// </summary>
        protected void PublishResult(object key, int propertyId, object value, string units)
        {
            if (mPublish && mResultEvents != null && mPublicationDetails != null &&
                mPublicationDetails.ContainsKey(propertyId))
            {
                if (World.Universe != null)
                {
                    PublicationHandlerDelegate t = mResultEvents[key] as PublicationHandlerDelegate;
                    if (t != null)
                    {
                        // Units are overwritten on the shared details on every call, so the
                        // overload without units resets them to an empty string.
                        mPublicationDetails[propertyId].Units = units;
                        t(mPublicationDetails[propertyId], World.Universe.CurrentTime,
                            CurrentDateTime, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gates both subscription registration and result publishing.
        /// </summary>
        public bool Publish
        {
            get { return mPublish; }
            set { mPublish = value; }
        }
    }
}
