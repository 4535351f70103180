/*
 * Builds an in-memory description of one document kind from a serialized template definition, then
 * answers queries about it. The constructor parses the definition's ids, names, views, help links,
 * processes, properties, publications, allowed-brix limits, auto includes and variable bindings
 * into private collections. Initialize must run afterwards with the registered documents, brix and
 * connections: it resolves the parent template from ParentId and turns the allowed ids into
 * template objects. The property and publication lookups and SupportsDocument then follow the
 * parent chain. The allowed-brix queries, RegisterTemplate and UpdateRegisteredBrixTemplate work
 * on the lists Initialize built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo.Analysis;
using DranoNo.Licensing;
using DranoNo.Platform;
using DranoNo.Views;

using Ser = RenvoDor.Platform.Serialization;

namespace DranoNo.Documents
{
    /// <summary>
    /// A kind of document, read from a document template file (or set up by a subclass): the
    /// document class, views, processes, properties, publications and the brix it may hold.
    /// </summary>
    public class DocTemplate : IDocTemplate
    {
        private Guid mId;
        /// <summary>
        /// Guid.Empty means the template has no parent; the parent object itself is only looked up
        /// later, by Initialize.
        /// </summary>
        private Guid mParentId;
        /// <summary>
        /// Stays null until Initialize finds a registered template whose Id equals mParentId, so
        /// inherited properties and publications are invisible before that call.
        /// </summary>
        private IDocTemplate mParent;
        private string mName;
        private DocType mType;
        private IAuthorInformation mPublisher;
        private Image mSmallImage;
        private Image mLargeImage;
        private bool mSingleton;
        private bool mMultiView;
        /// <summary>
        /// Guid.Empty means no explicit default view was given, which lets DefaultView fall back to
        /// a view flagged as default.
        /// </summary>
        private Guid mDefaultView;
        /// <summary>
        /// Starts true and is only changed through the public setter; nothing in this class reads
        /// it.
        /// </summary>
        private bool mAccessible = true;
        private IClassInfo mDocumentClass;
        private IFileExtensionInfo mFileExtension;
        private List<AnalysisProcessInfo> mProcesses = new List<AnalysisProcessInfo>();
        private List<ViewInfo> mViews = new List<ViewInfo>();
        private Dictionary<Guid, List<WebReference>> mHelpTopics = new Dictionary<Guid, List<WebReference>>();
        private Dictionary<string, IMetaProperty> mProperties = new Dictionary<string, IMetaProperty>();
        private List<IPublication> mPublications = new List<IPublication>();
        /// <summary>
        /// Min and max limits keyed by the allowed template id from the definition; these keys are
        /// also the ids that Initialize resolves into brix or connection templates.
        /// </summary>
        private Dictionary<Guid, AllowedInfo> mAllowedLimits = new Dictionary<Guid, AllowedInfo>();
        /// <summary>
        /// Rebuilt by Initialize from mAllowedLimits and extended by RegisterTemplate, so it is
        /// empty until Initialize has run.
        /// </summary>
        private List<IBrixTemplate> mAllowedBrix = new List<IBrixTemplate>();
        /// <summary>
        /// Connection templates whose id is allowed but which matched no brix template; filled only
        /// by Initialize.
        /// </summary>
        private List<ITemplate> mAllowedOther = new List<ITemplate>();
        /// <summary>
        /// The registered brix list from the last Initialize call, kept so that deep queries can
        /// find templates derived from allowed ones.
        /// </summary>
        private IList<IBrixTemplate> mRegisteredBrix;
        private List<Guid> mAllowedModelDocs = new List<Guid>();
        private List<Guid> mAllowedAnalysisDocs = new List<Guid>();
        /// <summary>
        /// One binding configuration per property type; its keys are the
        /// SupportedVariableProperties.
        /// </summary>
        private Dictionary<PropertyType, VariableBindingConfigInfo> mBindings = new Dictionary<PropertyType, VariableBindingConfigInfo>();
        private List<IAutoInclude> mAutoIncludes = new List<IAutoInclude>();
        private List<IAutoLink> mAutoLinks = new List<IAutoLink>();

        /// <summary>
        /// An empty template, filled in by a subclass.
        /// </summary>
        public DocTemplate()
        {
            // Every constructor chains here, so Publisher is non-null unless a definition or
            // subclass replaces it.
            mPublisher = new AuthorInformation();
        }

        /// <summary>
        /// An empty template for the given application, filled in by a subclass.
        /// </summary>
        public DocTemplate(IDranoNoApp parentApp)
            : this()
        {
        }

        /// <summary>
        /// A template read from its document template file.
        /// </summary>
        public DocTemplate(IDranoNoApp parentApp, Ser.DocTemplate definition)
            : this(parentApp)
        {
            // A null definition leaves the empty template that the chained constructors produced,
            // with a default publisher and all ids Guid.Empty.
            if (definition == null)
                return;

            mId = new Guid(definition.id);
            // An empty parent string becomes Guid.Empty, the value that Initialize treats as
            // having no parent.
            mParentId = string.IsNullOrEmpty(definition.parent) ? Guid.Empty : new Guid(definition.parent);
            mName = definition.name;
            mPublisher = BrixFactory.CreatePublisher(definition.publisher);
            // With no docType the field keeps default(DocType); Enum.Parse is told to ignore case,
            // and an unknown name throws ArgumentException.
            if (!string.IsNullOrEmpty(definition.docType))
                mType = (DocType)Enum.Parse(typeof(DocType), definition.docType, true);
            mSingleton = definition.singleton;
            mMultiView = definition.multiView;
            mSmallImage = BrixFactory.CreateImage(definition.smallImage);
            mLargeImage = BrixFactory.CreateImage(definition.largeImage);
            if (definition.doc != null)
                mDocumentClass = BrixFactory.CreateClassInfo(definition.doc);
            if (definition.fileExtension != null)
            {
                // The file format defaults to Binary when the definition names none; otherwise the
                // name is matched ignoring case.
                DocFormats format = string.IsNullOrEmpty(definition.fileExtension.format) ? DocFormats.Binary
                    : (DocFormats)Enum.Parse(typeof(DocFormats), definition.fileExtension.format, true);
                mFileExtension = new FileExtensionInfo(definition.fileExtension.extension, definition.fileExtension.description, format);
            }

            if (definition.views != null)
            {
                foreach (Ser.ViewInfo view in definition.views)
                    mViews.Add(new ViewInfo(view));
            }
            // An explicit default view id is stored even if no view in the list has that id.
            if (!string.IsNullOrEmpty(definition.defaultView))
                mDefaultView = new Guid(definition.defaultView);
            if (definition.viewlinks != null)
            {
                foreach (Ser.WebReference link in definition.viewlinks)
                {
                    // Links without a view id are grouped under Guid.Empty, so
                    // HelpTopics(Guid.Empty) returns them.
                    Guid viewId = string.IsNullOrEmpty(link.viewId) ? Guid.Empty : new Guid(link.viewId);
                    AddHelpTopic(viewId, new WebReference(link.name, link.uri, link.openBrowser));
                }
            }

            if (definition.processes != null)
            {
                foreach (Ser.ProcessInfo process in definition.processes)
                {
                    // The simulation subclass is tested first because every SimProcessInfo is also
                    // a ProcessInfo and would otherwise be built as a plain AnalysisProcessInfo.
                    Ser.SimProcessInfo sim = process as Ser.SimProcessInfo;
                    mProcesses.Add(sim != null ? new DranoNo.Simulation.SimProcessInfo(sim) : new AnalysisProcessInfo(process));
                }
            }

            if (definition.properties != null)
            {
                foreach (Ser.Property prop in definition.properties)
                {
                    IMetaProperty meta = BrixFactory.CreateMetaProperty(prop);
                    // The first definition of a key wins.
                    if (meta != null && !mProperties.ContainsKey(meta.Key))
                        mProperties.Add(meta.Key, meta);
                }
            }
            if (definition.publications != null && definition.publications.property != null)
            {
                foreach (Ser.Publication p in definition.publications.property)
                {
                    // The publication type string is parsed ignoring case; an unknown name throws
                    // and ends construction.
                    mPublications.Add(new Publication(p.id, p.name, p.description,
                        (PropertyType)Enum.Parse(typeof(PropertyType), p.type, true)));
                }
            }

            if (definition.allowedBrix != null && definition.allowedBrix.allowed != null)
            {
                // The indexer assigns rather than adds, so when an id is listed twice the later
                // min and max replace the earlier ones.
                foreach (Ser.AllowedBrix allowed in definition.allowedBrix.allowed)
                    mAllowedLimits[new Guid(allowed.id)] = new AllowedInfo(allowed.min, allowed.max, true);
            }
            // Model and analysis document ids are kept as raw Guids; SupportsDocument compares
            // them against a template and its ancestors.
            AddGuids(mAllowedModelDocs, definition.allowedModelDocs);
            AddGuids(mAllowedAnalysisDocs, definition.allowedAnalysisDocs);

            if (definition.autoInclude != null)
            {
                // The list mixes include and link entries; any other kind of item is skipped
                // silently.
                foreach (object item in definition.autoInclude)
                {
                    Ser.AutoInclude include = item as Ser.AutoInclude;
                    Ser.AutoLink link = item as Ser.AutoLink;
                    if (include != null)
                    {
                        // An empty connector becomes Guid.Empty, while brix, and the from, to and
                        // connector ids of links, must always be valid Guid strings.
                        mAutoIncludes.Add(new AutoInclude(new Guid(include.brix),
                            string.IsNullOrEmpty(include.connector) ? Guid.Empty : new Guid(include.connector),
                            include.quantity, include.xloc, include.yloc, include.rowCount, include.name));
                    }
                    else if (link != null)
                    {
                        mAutoLinks.Add(new AutoLink(new Guid(link.from), new Guid(link.to), new Guid(link.connector)));
                    }
                }
            }

            if (definition.variableBindings != null)
            {
                foreach (Ser.VariableBinding binding in definition.variableBindings)
                {
                    // Enum.Parse accepts a comma-separated list of names and combines their
                    // values, so one binding can enable several modes.
                    PropertyType type = (PropertyType)Enum.Parse(typeof(PropertyType), binding.propertyType, true);
                    VariableMode modes = (VariableMode)Enum.Parse(typeof(VariableMode), binding.modes, true);
                    // With neither distribution list given, the modes-only configuration is used;
                    // otherwise each missing list parses to DistributionTypes.None.
                    if (string.IsNullOrEmpty(binding.continuous) && string.IsNullOrEmpty(binding.discrete))
                        mBindings[type] = new VariableBindingConfigInfo(modes);
                    else
                        mBindings[type] = new VariableBindingConfigInfo(modes, ParseDistributions(binding.continuous), ParseDistributions(binding.discrete));
                }
            }
        }

        /// <summary>
        /// Returns the document class used for a document type whose template names none.
        /// </summary>
        public static IClassInfo GetDefaultDocInfo(DocType type)
        {
            string name = null;
            // Document types outside these five cases leave name null, so the method returns null
            // for them.
            switch (type)
            {
                case DocType.Model: name = Resources.defaultModelDoc; break;
                case DocType.Analysis: name = Resources.defaultAnalysisDoc; break;
                case DocType.Report: name = Resources.defaultReportDoc; break;
                case DocType.Web: name = Resources.defaultWebDoc; break;
                case DocType.Editor: name = Resources.defaultEditorDoc; break;
            }
            if (string.IsNullOrEmpty(name))
                return null;
            // The resource holds the full class name within this assembly.
            int dot = name.LastIndexOf('.');
            // The name is split at its last dot, so a value Ns.Sub.ModelDoc gives Ns.Sub and
            // ModelDoc, paired with this assembly's name.
            return new ClassInfo(typeof(DocTemplate).Assembly.GetName().Name, name.Substring(0, dot), name.Substring(dot + 1));
        }

        public string Name
        {
            get { return mName; }
            protected set { mName = value; }
        }

        /// <summary>
        /// The publisher's description.
        /// </summary>
        public string Description
        {
            get { return mPublisher != null ? mPublisher.Description : null; }
        }

        public DocType Type
        {
            get { return mType; }
            protected set { mType = value; }
        }

        /// <summary>
        /// The publisher's version, or empty.
        /// </summary>
        public string TemplateVersion
        {
            get { return (mPublisher != null && mPublisher.Version != null) ? mPublisher.Version.ToString() : string.Empty; }
        }

        public virtual IFileExtensionInfo FileExtension
        {
            get { return mFileExtension; }
        }

        public IAuthorInformation Publisher
        {
            get { return mPublisher; }
            protected set { mPublisher = value; }
        }

        public Image SmallImage
        {
            get { return mSmallImage; }
            protected set { mSmallImage = value; }
        }

        /// <summary>
        /// The large image, or the small one when there is no large image.
        /// </summary>
        public Image Image
        {
            get { return mLargeImage ?? mSmallImage; }
        }

        public Image LargeImage
        {
            get { return mLargeImage; }
            protected set { mLargeImage = value; }
        }

        public bool Singleton
        {
            get { return mSingleton; }
        }

        public Guid Id
        {
            get { return mId; }
            protected set { mId = value; }
        }

        public Guid ParentId
        {
            get { return mParentId; }
        }

        /// <summary>
        /// Resolved from ParentId by Initialize.
        /// </summary>
        public IDocTemplate Parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// True for this template, a specialisation of it, or a document template this one
        /// allows as model or analysis document.
        /// </summary>
        public bool SupportsDocument(IDocTemplate template)
        {
            // Walks from the given template up through its parents: if B is allowed as a model
            // document and C's parent is B, C is supported.
            for (IDocTemplate t = template; t != null; t = t.Parent)
            {
                if (t.Id == mId || mAllowedModelDocs.Contains(t.Id) || mAllowedAnalysisDocs.Contains(t.Id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Document templates are not tied to an edition here; subclasses may restrict them.
        /// </summary>
        public virtual bool ValidLicense(Edition edition)
        {
            return true;
        }

        public bool Accessible
        {
            get { return mAccessible; }
            set { mAccessible = value; }
        }

        public IClassInfo DocumentClass
        {
            get { return mDocumentClass; }
            protected set { mDocumentClass = value; }
        }

        public ICollection<AnalysisProcessInfo> Processes
        {
            get { return mProcesses; }
        }

        public bool MultiView
        {
            get { return mMultiView; }
        }

        /// <summary>An explicit default view wins over the view flagged as default (the one class-based templates add).</summary>
        public Guid DefaultView
        {
            get
            {
                ViewInfo flagged = mViews.Find(v => v.IsDefault);
                // Example: with mDefaultView empty and a view flagged default, that view's id is
                // returned; with neither, Guid.Empty.
                return mDefaultView != Guid.Empty || flagged == null ? mDefaultView : flagged.ViewId;
            }
        }

        public IList<ViewInfo> Views
        {
            get { return mViews; }
        }

        public ViewInfo GetViewInfo(Guid viewId)
        {
            return mViews.Find(v => v.ViewId == viewId);
        }

        public bool SupportsView(Guid viewId)
        {
            return GetViewInfo(viewId) != null;
        }

        /// <summary>
        /// The allowed brix and other templates; deep adds every registered brix template derived
        /// from an allowed one.
        /// </summary>
        public IList<ITemplate> GetAllTemplateTypesAllowed(bool deep)
        {
            List<ITemplate> list = new List<ITemplate>(GetAllBrixTypesAllowed(deep));
            list.AddRange(mAllowedOther);
            return list;
        }

        public IList<IBrixTemplate> GetAllBrixTypesAllowed(bool deep)
        {
            List<IBrixTemplate> list = new List<IBrixTemplate>(mAllowedBrix);
            // Deep lookups return nothing extra before Initialize has stored the registered brix
            // list.
            if (deep && mRegisteredBrix != null)
            {
                foreach (IBrixTemplate template in mRegisteredBrix)
                {
                    // A registered template is added once when its TemplateIds contain the id of
                    // any directly allowed template; directly allowed ones come first in the
                    // result.
                    if (!list.Contains(template) && mAllowedBrix.Exists(a => template.TemplateIds.Contains(a.Id)))
                        list.Add(template);
                }
            }
            return list;
        }

        public IList<IBrixTemplate> GetAllBrixTypesAllowed(BrixType types, bool deep)
        {
            // A template matches when its type shares at least one flag with the requested types,
            // not only when all flags match.
            return new List<IBrixTemplate>(GetAllBrixTypesAllowed(deep)).FindAll(t => (t.Type & types) != 0);
        }

        public ICollection<WebReference> HelpTopics(Guid viewId)
        {
            List<WebReference> topics;
            // An unknown view gives a fresh empty list, so adding to it does not register a topic;
            // a known view gives the stored list itself.
            return mHelpTopics.TryGetValue(viewId, out topics) ? topics : new List<WebReference>();
        }

        public void AddHelpTopic(Guid viewId, WebReference reference)
        {
            List<WebReference> topics;
            // The list for a view is created on its first topic; later topics are appended in the
            // order given.
            if (!mHelpTopics.TryGetValue(viewId, out topics))
            {
                topics = new List<WebReference>();
                mHelpTopics.Add(viewId, topics);
            }
            topics.Add(reference);
        }

        /// <summary>
        /// Own properties, then inherited ones whose keys this template does not define.
        /// </summary>
        public IDictionary<string, IMetaProperty> Properties
        {
            get
            {
                // Without a parent the template's own dictionary is returned; with one, a new
                // merged dictionary is built on every call.
                if (mParent == null)
                    return mProperties;
                Dictionary<string, IMetaProperty> all = new Dictionary<string, IMetaProperty>(mProperties);
                // The parent's Properties already merges its own ancestors, so one pass pulls in
                // the whole chain with the nearest definition of each key winning.
                foreach (KeyValuePair<string, IMetaProperty> pair in mParent.Properties)
                {
                    if (!all.ContainsKey(pair.Key))
                        all.Add(pair.Key, pair.Value);
                }
                return all;
            }
        }

        public IMetaProperty GetProperty(string key)
        {
            IMetaProperty meta;
            // TryGetValue leaves meta null when the key is missing, which is what the caller gets
            // back.
            Properties.TryGetValue(key, out meta);
            return meta;
        }

        public IList<IMetaProperty> GetPropertiesOfType(PropertyType type)
        {
            List<IMetaProperty> list = new List<IMetaProperty>();
            foreach (IMetaProperty meta in Properties.Values)
            {
                if (meta.Type == type)
                    list.Add(meta);
            }
            return list;
        }

        /// <summary>
        /// Own publications, then inherited ones.
        /// </summary>
        public ICollection<IPublication> Publications
        {
            get
            {
                // Own publications come first, then the parent's merged list; an id defined at
                // both levels appears twice.
                List<IPublication> list = new List<IPublication>(mPublications);
                if (mParent != null)
                    list.AddRange(mParent.Publications);
                return list.AsReadOnly();
            }
        }

        public IPublication GetPublication(int id)
        {
            IPublication result = mPublications.Find(p => p.Id == id);
            // Searches this template first and then recurses up the parent chain, so the nearest
            // publication with the id wins.
            if (result == null && mParent != null)
                result = mParent.GetPublication(id);
            return result;
        }

        /// <summary>
        /// The default value of a property, or null when no property has the key.
        /// </summary>
        public object Default(string key)
        {
            IMetaProperty meta = GetProperty(key);
            return meta != null ? meta.Default : null;
        }

        /// <summary>
        /// Resolves the parent template and the allowed brix and connection templates.
        /// </summary>
        public virtual void Initialize(IDocManager mgr, IList<IDocTemplate> registeredDocuments, IList<IViewTemplate> registeredViews, IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections)
        {
            // Resetting first makes a repeated call with a different document list forget an old
            // parent.
            mParent = null;
            if (mParentId != Guid.Empty && registeredDocuments != null)
            {
                foreach (IDocTemplate doc in registeredDocuments)
                {
                    // A template never becomes its own parent; if several registered templates
                    // share the id, the last one in the list is kept.
                    if (doc.Id == mParentId && doc != this)
                        mParent = doc;
                }
            }

            // Stored so that GetAllBrixTypesAllowed(deep) and the later brix lists use the same
            // registration set.
            mRegisteredBrix = registeredBrix;
            // Clearing both lists makes Initialize rebuild them from the limits instead of adding
            // duplicates on a second call.
            mAllowedBrix.Clear();
            mAllowedOther.Clear();
            foreach (Guid id in mAllowedLimits.Keys)
            {
                // The count before the search shows whether this id matched any brix template.
                int count = mAllowedBrix.Count;
                if (registeredBrix != null)
                {
                    foreach (IBrixTemplate brix in registeredBrix)
                    {
                        if (brix.Id == id)
                            mAllowedBrix.Add(brix);
                    }
                }
                // Connections are only consulted for an id that matched no brix, so one id never
                // lands in both lists.
                if (mAllowedBrix.Count == count && registeredConnections != null)
                {
                    foreach (IConnectionTemplate connection in registeredConnections)
                    {
                        if (connection.Id == id)
                            mAllowedOther.Add(connection);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a newly registered brix template derived from an allowed one to the allowed list
        /// (its limits are those of the template it derives from).
        /// </summary>
        public void RegisterTemplate(ITemplate template)
        {
            IBrixTemplate brix = template as IBrixTemplate;
            // Only brix templates are considered; a template already present, or not derived from
            // an allowed one, is ignored.
            if (brix != null && !mAllowedBrix.Contains(brix) && mAllowedBrix.Exists(a => brix.TemplateIds.Contains(a.Id)))
                mAllowedBrix.Add(brix);
        }

        /// <summary>
        /// Puts the new template in the place of the old one in the allowed lists and limits.
        /// </summary>
        public void UpdateRegisteredBrixTemplate(ITemplate oldTemplate, ITemplate newTemplate)
        {
            if (oldTemplate == null || newTemplate == null)
                return;
            // Matching is by reference, and a replacement that is not a brix template leaves the
            // allowed brix entry unchanged.
            int index = mAllowedBrix.FindIndex(t => t == oldTemplate);
            IBrixTemplate newBrix = newTemplate as IBrixTemplate;
            if (index >= 0 && newBrix != null)
                mAllowedBrix[index] = newBrix;
            index = mAllowedOther.IndexOf(oldTemplate);
            if (index >= 0)
                mAllowedOther[index] = newTemplate;
            AllowedInfo limits;
            // When the id changes, the limits move to the new id so AllowedBrixLimits keeps
            // returning them for the replacement.
            if (oldTemplate.Id != newTemplate.Id && mAllowedLimits.TryGetValue(oldTemplate.Id, out limits))
            {
                mAllowedLimits.Remove(oldTemplate.Id);
                mAllowedLimits[newTemplate.Id] = limits;
            }
        }

        /// <summary>
        /// The limits set for the template, or undefined limits when it is not listed.
        /// </summary>
        public AllowedInfo AllowedBrixLimits(IBrixTemplate template)
        {
            AllowedInfo info;
            if (template != null && mAllowedLimits.TryGetValue(template.Id, out info))
                return info;
            return new AllowedInfo();
        }

        public ReadOnlyCollection<IBrixTemplate> AllowedBrix
        {
            get { return mAllowedBrix.AsReadOnly(); }
        }

        public ICollection<Guid> AllowedModelDocTemplates
        {
            get { return mAllowedModelDocs.AsReadOnly(); }
        }

        public ICollection<Guid> AllowedAnalysisDocTemplates
        {
            get { return mAllowedAnalysisDocs.AsReadOnly(); }
        }

        public ICollection<PropertyType> SupportedVariableProperties
        {
            // The live key collection of the bindings dictionary, not a copy.
            get { return mBindings.Keys; }
        }

        /// <summary>
        /// The binding configuration for the type, or null when the type is not supported.
        /// </summary>
        public VariableBindingConfigInfo GetVariableBindingConfigInfo(PropertyType type)
        {
            VariableBindingConfigInfo info;
            mBindings.TryGetValue(type, out info);
            return info;
        }

        public bool HasAutoIncludes
        {
            get { return mAutoIncludes.Count > 0; }
        }

        public IList<IAutoInclude> AutoIncludes
        {
            get
            {
                // Callers must check HasAutoIncludes first; an empty list throws
                // InvalidOperationException instead of being returned.
                if (!HasAutoIncludes)
                    throw new InvalidOperationException();
                return mAutoIncludes;
            }
        }

        public bool HasAutoLinks
        {
            get { return mAutoLinks.Count > 0; }
        }

        public IList<IAutoLink> AutoLinks
        {
            get
            {
                if (!HasAutoLinks)
                    throw new InvalidOperationException();
                return mAutoLinks;
            }
        }

        private static void AddGuids(List<Guid> list, Ser.GuidList ids)
        {
            // A missing list or id array adds nothing; a malformed id string throws
            // FormatException from the Guid constructor.
            if (ids != null && ids.id != null)
            {
                foreach (string id in ids.id)
                    list.Add(new Guid(id));
            }
        }

        private static DistributionTypes ParseDistributions(string names)
        {
            // Empty or null gives DistributionTypes.None; otherwise comma-separated names are
            // parsed ignoring case and combined.
            return string.IsNullOrEmpty(names) ? DistributionTypes.None
                : (DistributionTypes)Enum.Parse(typeof(DistributionTypes), names, true);
        }
    }
}
