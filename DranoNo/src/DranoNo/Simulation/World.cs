using System;
using System.Collections.Generic;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Simulation.Random;

namespace DranoNo.Simulation
{
    /// <summary>
    /// The world a simulation runs in: the renvodor and sim connections built from a document
    /// (by the factories its process names) or from given brix and connections, the document
    /// values, the random source and converter, and the wiring of the host process's
    /// subscribers to the publishers.
    /// </summary>
    public class World : IWorld
    {
        private IAnalysisProcess mHostProcess;
        private ISimUniverse mUniverse;
        private IRandGenerator mGenerator;
        private IValueConverter mConverter;
        private Guid mActiveSolution;
        private List<IRenvoDorFactoryInfo> mFactories = new List<IRenvoDorFactoryInfo>();
        private List<Guid> mDocumentIds = new List<Guid>();
        private Dictionary<string, object> mValues = new Dictionary<string, object>();
        private List<IRenvoDor> mRenvoDor = new List<IRenvoDor>();
        private List<ISimConnection> mSimConnections = new List<ISimConnection>();
        private Dictionary<Guid, ISimConnection> mSimConnectionMap = new Dictionary<Guid, ISimConnection>();

        /// <summary>
        /// Populates the world from the document through each factory, then configures and
        /// wires it.
        /// </summary>
        public virtual void Initialize(IAnalysisProcess process, IDocument document)
        {
            mHostProcess = process;
            List<IDataSrcDocument> sources = new List<IDataSrcDocument>();
            if (document != null && document.DependentDocuments != null)
            {
                foreach (IDocument dep in document.DependentDocuments)
                {
                    IDataSrcDocument src = dep as IDataSrcDocument;
                    if (src != null)
                        sources.Add(src);
                }
            }
            mConverter = new global::RenvoDor.Properties.Converter(Logger, sources);

            if (document != null)
            {
                IDocManager docMgr = (process != null && process.DocManager != null) ? process.DocManager : document.DocManager;
                foreach (IRenvoDorFactoryInfo info in mFactories)
                {
                    IRenvoDorFactory factory = PluginManager.CreateInstance(info) as IRenvoDorFactory;
                    if (factory == null)
                    {
                        if (Logger != null)
                            Logger.LogError("World", "The factory " + info.Class + " could not be created.", document);
                        continue;
                    }
                    if (info.RegisterRootDocument)
                        RegisterDocument(document.Id);
                    factory.PopulateWorldFromDoc(docMgr, this, document as IBrixDocument, info.RegisterDocProperties);
                }
            }

            mGenerator = null;
            IPropertyOwner owner = document as IPropertyOwner;
            if (owner != null && HasValue(ModelProperties.GeneratorKey))
            {
                try
                {
                    mGenerator = mConverter.GetGenerator(owner, ModelProperties.GeneratorKey, ModelProperties.GeneratorSeedKey);
                }
                catch (Exception ex)
                {
                    if (Logger != null)
                        Logger.LogWarning("World", "The random generator could not be read: " + ex.Message, document);
                }
            }
            Configure();
        }

        /// <summary>
        /// Builds a renvodor for each brix (and its children) and a sim connection for each
        /// connection, then configures and wires them.
        /// </summary>
        public virtual void Initialize(IAnalysisProcess process, ICollection<IBrix> brix, ICollection<IConnection> connections)
        {
            mHostProcess = process;
            mConverter = new global::RenvoDor.Properties.Converter(Logger);
            mGenerator = null;
            if (brix != null)
            {
                foreach (IBrix b in brix)
                    AddBrix(b, null);
            }
            if (connections != null)
            {
                foreach (IConnection connection in connections)
                    AddConnection(connection);
            }
            Configure();
        }

        /// <summary>
        /// Drops everything the world holds.
        /// </summary>
        public virtual void Cleanup()
        {
            mRenvoDor.Clear();
            mSimConnections.Clear();
            mSimConnectionMap.Clear();
            mValues.Clear();
            mDocumentIds.Clear();
            mUniverse = null;
        }

        /// <summary>
        /// Sets the factories that populate the world from a document. Their paths resolve as
        /// plug-in paths do, below the program folder (basePath).
        /// </summary>
        public void SetFactories(string basePath, ICollection<IRenvoDorFactoryInfo> factories)
        {
            mFactories = factories != null ? new List<IRenvoDorFactoryInfo>(factories) : new List<IRenvoDorFactoryInfo>();
        }

        /// <summary>
        /// Lets every renvodor and sim connection drop its model reference.
        /// </summary>
        public void ReleaseReferences()
        {
            foreach (IRenvoDor r in mRenvoDor)
                r.ReleaseReference();
            foreach (ISimConnection c in mSimConnections)
                c.ReleaseReference();
        }

        public ICollection<Guid> DocumentIds
        {
            get { return mDocumentIds.AsReadOnly(); }
        }

        public void RegisterDocument(Guid id)
        {
            if (!mDocumentIds.Contains(id))
                mDocumentIds.Add(id);
        }

        /// <summary>
        /// The host process's logger.
        /// </summary>
        public ILogger Logger
        {
            get { return mHostProcess != null ? mHostProcess.Logger : null; }
        }

        /// <summary>
        /// The generator the document's settings name, else a Mersenne Twister.
        /// </summary>
        public IRandGenerator Generator
        {
            get
            {
                if (mGenerator == null)
                    mGenerator = new MT19937Generator();
                return mGenerator;
            }
        }

        public IValueConverter Converter
        {
            get { return mConverter; }
            set { mConverter = value; }
        }

        /// <summary>
        /// Resets the sim connections and the renvodor that are not agents (the universe resets
        /// agents and their behaviors as it takes them in), in passes until all have finished.
        /// </summary>
        public virtual void Reset()
        {
            foreach (ISimConnection c in mSimConnections)
                c.Reset();

            List<IRenvoDor> queue = mRenvoDor.FindAll(r => !(r is IAgent));
            bool first = true;
            while (queue.Count != 0)
            {
                List<IRenvoDor> next = new List<IRenvoDor>();
                foreach (IRenvoDor r in queue)
                {
                    if (!r.Reset(first))
                        next.Add(r);
                }
                queue = next;
                first = false;
            }
        }

        public void AddWorldValue(string key, object value)
        {
            mValues[key] = value;
        }

        public void AddRenvoDor(IRenvoDor renvoDor)
        {
            if (renvoDor != null && !mRenvoDor.Contains(renvoDor))
                mRenvoDor.Add(renvoDor);
        }

        /// <summary>
        /// Creates the renvodor of a brix; null when its template has no simulation class.
        /// </summary>
        public IRenvoDor CreateDynamicBrix(IBrix brix)
        {
            if (brix == null || brix.BrixTemplate == null || !brix.BrixTemplate.SupportsRenvoDor)
                return null;
            return brix.BrixTemplate.CreateRenvoDor(this, brix);
        }

        /// <summary>
        /// Adds a renvodor during a run: it is configured, given the subscriptions and, when asked
        /// and it is an agent, handed to the universe.
        /// </summary>
        public void AddDynamicBrix(IRenvoDor renvoDor, bool addToUniverse)
        {
            if (renvoDor == null)
                return;
            AddRenvoDor(renvoDor);
            InitTime(renvoDor);
            renvoDor.Configure();
            IPublisher publisher = renvoDor as IPublisher;
            if (publisher != null)
            {
                foreach (ICollection<SubscriptionRequest> requests in GetSubscriptions())
                    publisher.RegisterSubscribers(requests);
            }
            IAgent agent = renvoDor as IAgent;
            if (addToUniverse && agent != null && mUniverse != null)
                mUniverse.AddAgent(agent);
        }

        public void AddSimConnection(Guid refConnection, ISimConnection simConnection)
        {
            if (simConnection == null)
                return;
            ISimConnection old;
            if (mSimConnectionMap.TryGetValue(refConnection, out old))
                mSimConnections.Remove(old);
            mSimConnectionMap[refConnection] = simConnection;
            mSimConnections.Add(simConnection);
        }

        public Guid ActiveSolution
        {
            get { return mActiveSolution; }
            set { mActiveSolution = value; }
        }

        public IList<IRenvoDor> RenvoDor
        {
            get { return mRenvoDor; }
        }

        public IList<ISimConnection> SimConnections
        {
            get { return mSimConnections; }
        }

        public ISimUniverse Universe
        {
            get { return mUniverse; }
            set { mUniverse = value; }
        }

        public IAnalysisProcess HostProcess
        {
            get { return mHostProcess; }
            set { mHostProcess = value; }
        }

        public IRenvoDor GetRenvoDorFromId(Guid id)
        {
            return mRenvoDor.Find(r => r.Id == id);
        }

        public IRenvoDor GetRenvoDorFromIdentity(Pair<Guid, int> identity)
        {
            return mRenvoDor.Find(r => r.Identity.Equals(identity));
        }

        /// <summary>
        /// Looks a sim connection up by its model connection's id (or its own id).
        /// </summary>
        public ISimConnection GetSimConnectionFromId(Guid id)
        {
            ISimConnection connection;
            if (mSimConnectionMap.TryGetValue(id, out connection))
                return connection;
            return mSimConnections.Find(c => c.Id == id);
        }

        /// <summary>
        /// The first renvodor of the template or of a template derived from it.
        /// </summary>
        public IRenvoDor GetRenvoDorFromTemplateId(Guid templateId)
        {
            return mRenvoDor.Find(r => OfTemplate(r, templateId));
        }

        public IList<IRenvoDor> GetRenvoDorListFromTemplateId(Guid templateId)
        {
            return mRenvoDor.FindAll(r => OfTemplate(r, templateId));
        }

        public bool HasValue(string key)
        {
            return mValues.ContainsKey(key);
        }

        /// <summary>
        /// The value under the key, or null.
        /// </summary>
        public object Value(string key)
        {
            object value;
            mValues.TryGetValue(key, out value);
            return value;
        }

        public void SetValue(string key, object value)
        {
            mValues[key] = value;
        }

        public TimeValue StartTime
        {
            get { return GetTime(ModelProperties.StartTimeKey); }
        }

        public TimeValue EndTime
        {
            get { return GetTime(ModelProperties.EndTimeKey); }
        }

        public TimeValue TimeStep
        {
            get { return GetTime(ModelProperties.StepKey); }
        }

        /// <summary>
        /// The scale of the universe's time (None: the times are taken as they are).
        /// </summary>
        public TimeScales RunScale
        {
            get { return ToScale(Value(ModelProperties.RunScale)); }
        }

        public Space Space
        {
            get { return Value(ModelProperties.SpaceDefinitionKey) as Space; }
        }

        /// <summary>
        /// Resolves the associations of every renvodor and sim connection, gives them the start
        /// date and time scale, and registers the subscriptions with them.
        /// </summary>
        protected virtual void Configure()
        {
            foreach (IRenvoDor r in mRenvoDor)
            {
                InitTime(r);
                r.Configure();
            }
            foreach (ISimConnection c in mSimConnections)
            {
                object start = Value(ModelProperties.StartDateKey);
                if (start is DateTime)
                    c.StartDate = (DateTime)start;
                c.Timescale = TimeScale;
                c.Configure();
            }

            foreach (ICollection<SubscriptionRequest> requests in GetSubscriptions())
            {
                foreach (IRenvoDor r in mRenvoDor)
                {
                    IPublisher publisher = r as IPublisher;
                    if (publisher != null)
                        publisher.RegisterSubscribers(requests);
                }
                foreach (ISimConnection c in mSimConnections)
                {
                    IPublisher publisher = c as IPublisher;
                    if (publisher != null)
                        publisher.RegisterSubscribers(requests);
                }
            }
        }

        /// <summary>
        /// The requests of each subscriber known to the host process itself (an evaluator's own
        /// run registers its scorer there) and to its subscription managers, once per subscriber.
        /// </summary>
        private List<ICollection<SubscriptionRequest>> GetSubscriptions()
        {
            List<ICollection<SubscriptionRequest>> list = new List<ICollection<SubscriptionRequest>>();
            if (mHostProcess == null || mHostProcess.SubscriptionManagers == null)
                return list;
            List<ISubscriber> seen = new List<ISubscriber>();
            List<ISubscriptionManager> managers = new List<ISubscriptionManager>(mHostProcess.SubscriptionManagers);
            if (mHostProcess is ISubscriptionManager)
                managers.Insert(0, (ISubscriptionManager)mHostProcess);
            foreach (ISubscriptionManager mgr in managers)
            {
                foreach (ISubscriber subscriber in mgr.Subscribers)
                {
                    if (seen.Contains(subscriber))
                        continue;
                    seen.Add(subscriber);
                    ICollection<SubscriptionRequest> requests = subscriber.Subscriptions;
                    if (requests != null && requests.Count > 0)
                        list.Add(requests);
                }
            }
            return list;
        }

        private void AddBrix(IBrix brix, IRenvoDor parent)
        {
            IRenvoDor sim = CreateDynamicBrix(brix);
            if (sim == null)
                return;
            AddRenvoDor(sim);
            if (parent != null)
                parent.AddChildBrix(sim);
            if (brix.ChildConnections != null)
            {
                foreach (IConnection connection in brix.ChildConnections)
                    AddConnection(connection);
            }
            if (brix.HasChildren)
            {
                foreach (IBrix child in brix.ChildBrix)
                    AddBrix(child, sim);
            }
        }

        private void AddConnection(IConnection connection)
        {
            if (connection.ConnectionTemplate != null)
                AddSimConnection(connection.Id, connection.ConnectionTemplate.CreateSimConnection(this, connection));
        }

        private void InitTime(IRenvoDor renvoDor)
        {
            object start = Value(ModelProperties.StartDateKey);
            if (start is DateTime)
                renvoDor.StartDate = (DateTime)start;
            renvoDor.Timescale = TimeScale;
        }

        /// <summary>
        /// The unit of the universe's time: the run scale, else the end time's scale.
        /// </summary>
        private TimeScales TimeScale
        {
            get
            {
                TimeScales scale = RunScale;
                if (scale == TimeScales.None)
                {
                    TimeValue end = EndTime;
                    if (end != null)
                        scale = end.Scale;
                }
                return scale;
            }
        }

        /// <summary>
        /// Reads a time value: a TimeValue, a number with time units, or a plain number in the
        /// run scale; null when the world has no value under the key.
        /// </summary>
        private TimeValue GetTime(string key)
        {
            object value = Value(key);
            if (value == null)
                return null;
            TimeValue time = value as TimeValue;
            if (time != null)
                return time;
            NumberUnit<double> dnum = value as NumberUnit<double>;
            if (dnum != null)
                return new TimeValue(dnum.Value, UnitsScale(dnum.Units));
            NumberUnit<int> inum = value as NumberUnit<int>;
            if (inum != null)
                return new TimeValue(inum.Value, UnitsScale(inum.Units));
            if (value is IConvertible)
                return new TimeValue(System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture), RunScale);
            return null;
        }

        private TimeScales UnitsScale(string units)
        {
            TimeScales scale = ToScale(units);
            return scale != TimeScales.None ? scale : RunScale;
        }

        private static TimeScales ToScale(object value)
        {
            if (value is TimeScales)
                return (TimeScales)value;
            string name = value as string;
            if (string.IsNullOrEmpty(name))
                return TimeScales.None;
            try
            {
                return (TimeScales)Enum.Parse(typeof(TimeScales), name.Trim(), true);
            }
            catch (ArgumentException)
            {
                return TimeScales.None;
            }
        }

        private static bool OfTemplate(IRenvoDor renvoDor, Guid templateId)
        {
            return renvoDor.TemplateId == templateId || (renvoDor.TemplateIds != null && renvoDor.TemplateIds.Contains(templateId));
        }
    }
}
