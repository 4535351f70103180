using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using DranoNo.Simulation;
using DranoNo.Platform;
using DranoNo.Views;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using ClassInfo = RenvoDor.Platform.ClassInfo;
using ViewInfo = DranoNo.Views.ViewInfo;
using WebReference = RenvoDor.Platform.WebReference;
using Point = RenvoDor.Properties.Value.Point;

namespace RenvoDor.Model
{
    #region Brix

    #region Enums

    /// <summary>
    /// Flags: each value is a distinct bit, so types can be combined, for example Data |
    /// DataBinding = 0x5. Zero has no name.
    /// </summary>
    [Flags]
    public enum BrixType
    {
        Data          = 0x1,
        DataSource    = 0x2,
        DataBinding   = 0x4,
        Comment       = 0x8,
        Variable      = 0x10,
    }
    #endregion

    #region Interfaces

    /// <summary>
    /// Describes one kind of brix: how it is created, shown, nested and connected, and whether it
    /// can take part in simulation.
    /// </summary>
    public interface IBrixTemplate : ITemplate
    {
        #region Visual

        BrixType Type { get; }

        /// <summary>
        /// When set, a model is meant to hold at most one brix of this template.
        /// </summary>
        Boolean Singleton { get; }

        Boolean ShowProperties { get; }

        /// <summary>
        /// Names that are handled differently by this template when brix are named.
        /// </summary>
        IList<String> NameExceptions { get; }

        ClassInfo BrixInstance { get; }

        IBrix CreateBrix(IBrixOwner owner, IBrix parent, PointF location);
        IBrix CreateBrix(IBrixOwner owner, IBrix parent);
        IBrix CreatePropertyBrix(IBrixOwner owner, IBrix parent);
        /// <summary>
        /// Copies refBrix into a new owner and parent at a new location.
        /// </summary>
        IBrix CopyBrix(IBrix refBrix, IBrixOwner owner, IBrix parent, PointF location);

        #region Simulation

        /// <summary>
        /// Builds the simulation object for refBrix. Check SupportsRenvoDor before calling.
        /// </summary>
        IRenvoDor CreateRenvoDor(IWorld world, IBrix refBrix);

        Boolean SupportsRenvoDor { get; }

        Boolean SupportsClass(String assemblyname, String typename);

        #endregion

        Boolean SupportsDocument(Guid docId);

        /// <summary>
        /// Replaces references to oldTemplate with newTemplate after templates are re-registered.
        /// </summary>
        void UpdateRegisteredTemplate(IBrixTemplate oldTemplate, IBrixTemplate newTemplate);

        Guid DefaultView { get; }
        IList<ViewInfo> Views { get; }

        ViewInfo GetViewInfo(Guid viewId);
        Boolean SupportsViews { get; }
        /// <summary>
        /// Matches Views against the registered view ids.
        /// </summary>
        void InitializeViews(IList<Guid> registeredViews);

        ICollection<WebReference> HelpTopics(Guid viewId);
        void AddHelpTopic(Guid viewId, WebReference reference);

        #endregion

        #region Children

        Boolean ChildrenViewable { get; }

        Boolean HasComponents { get; }
        ICollection<Pair<String, IBrixTemplate>> Components();

        //  Children
        void InitAllowedChildren(IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections);
        
        /// <summary>
        /// Returns the limits on how many child brix of the given template this template allows.
        /// </summary>
        AllowedInfo AllowedBrixLimits(IBrixTemplate template);
        ReadOnlyCollection<IBrixTemplate> AllowedChildBrix { get; }

        Boolean AllowsChildren { get; }

        #endregion

        #region Connectivity
        
        //  Connectivity.
        ICollection<IAssociation> Associations { get; }

        IAssociation GetAssociationByName(String name);
        /// <summary>
        /// Unlike GetAssociationByName, this lookup also matches on the association type.
        /// </summary>
        IAssociation GetAssociation(String name, AssociationType type);

        #endregion

        #region Auto Functions

        Boolean      HasAutoIncludes { get; }
        IList<IAutoInclude>  AutoIncludes { get; }

        Boolean      HasAutoLinks   { get; }
        IList<IAutoLink>     AutoLinks { get; }

        #endregion
    }
    #endregion

    /// <summary>
    /// Describes one kind of brix, built in code by a subclass or from a brix definition of a brix
    /// template file. Settings this template leaves empty (classes, views, ports, allowed children)
    /// are taken from its parent template, so templates exported by users behave like the
    /// template they were made from.
    /// </summary>
    public class BrixTemplate : Platform.Template, IBrixTemplate
    {
        private ClassInfo mBrixInstance;
        private ClassInfo mRenvoDorInstance;
        private List<string> mNameExceptions = new List<string>();
        private List<ViewInfo> mViews = new List<ViewInfo>();
        private Dictionary<Guid, List<WebReference>> mHelpTopics = new Dictionary<Guid, List<WebReference>>();
        private List<Guid> mComponentIds = new List<Guid>();
        private List<Pair<string, IBrixTemplate>> mComponents = new List<Pair<string, IBrixTemplate>>();
        private List<IAssociation> mAssociations = new List<IAssociation>();
        private Dictionary<Guid, AllowedInfo> mAllowedLimits = new Dictionary<Guid, AllowedInfo>();
        private List<IBrixTemplate> mAllowedChildBrix = new List<IBrixTemplate>();
        private List<IAutoInclude> mAutoIncludes;
        private List<IAutoLink> mAutoLinks;
        private List<Guid> mAssociatedDocs = new List<Guid>();
        private static Image mDefaultImage;

        /// <summary>
        /// Creates an empty data template; subclasses set the identity and call InitProperties.
        /// </summary>
        public BrixTemplate()
            : base()
        {
            Type = BrixType.Data;
        }

        /// <summary>
        /// Creates a template from its definition in a brix template file.
        /// </summary>
        public BrixTemplate(Platform.Serialization.Brix definition)
            : base(definition)
        {
            if (definition == null)
                return;
            AddCoreProperties();
            Singleton = definition.singleton;
            // The file's Adapter brix are the variable brix of the runtime.
            Type = (definition.brixType == Platform.Serialization.BrixType.Comment) ? BrixType.Comment :
                (definition.brixType == Platform.Serialization.BrixType.Adapter) ? BrixType.Variable : BrixType.Data;
            if (definition.image != null)
            {
                Image = BrixFactory.CreateImage(definition.image);
                ImageFile = definition.image.path;
                if (!string.IsNullOrEmpty(definition.image.assembly))
                    ImageResource = new ResourceInfo(definition.image.path, definition.image.assembly, definition.image.manager, definition.image.resource);
            }
            BrixInstance = BrixFactory.CreateClassInfo(definition.dataBrix) as ClassInfo;
            RenvoDorInstance = BrixFactory.CreateClassInfo(definition.renvoDor) as ClassInfo;
            if (definition.views != null)
            {
                foreach (Platform.Serialization.ViewInfo view in definition.views)
                    mViews.Add(new ViewInfo(view));
            }
            // Links without a view id are offered with every view.
            if (definition.viewlinks != null)
            {
                foreach (Platform.Serialization.WebReference link in definition.viewlinks)
                    AddHelpTopic(ToGuid(link.viewId), new WebReference(link.name, link.uri, link.openBrowser));
            }
            if (definition.components != null)
            {
                foreach (Platform.Serialization.Component component in definition.components)
                    mComponentIds.Add(new Guid(component.id));
            }
            if (definition.associations != null)
            {
                foreach (Platform.Serialization.Association association in definition.associations)
                    mAssociations.Add(new Association(association));
            }
            if (definition.allowedChildren != null && definition.allowedChildren.allowed != null)
            {
                foreach (Platform.Serialization.AllowedBrix allowed in definition.allowedChildren.allowed)
                    mAllowedLimits[new Guid(allowed.id)] = new AllowedInfo(allowed.min, allowed.max, true);
            }
            if (definition.autoInclude != null)
            {
                foreach (object item in definition.autoInclude)
                {
                    Platform.Serialization.AutoInclude include = item as Platform.Serialization.AutoInclude;
                    Platform.Serialization.AutoLink link = item as Platform.Serialization.AutoLink;
                    if (include != null)
                    {
                        if (mAutoIncludes == null)
                            mAutoIncludes = new List<IAutoInclude>();
                        mAutoIncludes.Add(new AutoInclude(ToGuid(include.brix), ToGuid(include.connector), include.quantity,
                            include.xloc, include.yloc, include.rowCount, include.name));
                    }
                    else if (link != null)
                    {
                        if (mAutoLinks == null)
                            mAutoLinks = new List<IAutoLink>();
                        mAutoLinks.Add(new AutoLink(ToGuid(link.from), ToGuid(link.to), ToGuid(link.connector)));
                    }
                }
            }
            if (definition.associatedDocs != null && definition.associatedDocs.id != null)
            {
                foreach (string id in definition.associatedDocs.id)
                    AddAssociatedDocument(new Guid(id));
            }
            if (definition.nameExceptions != null)
                mNameExceptions.AddRange(definition.nameExceptions);
        }

        private static Guid ToGuid(string id)
        {
            return string.IsNullOrEmpty(id) ? Guid.Empty : new Guid(id);
        }

        /// <summary>
        /// Adds the location and image properties every placed brix holds.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddCoreProperties();
        }

        /// <summary>
        /// Keys come from the resources as "Category.Name"; a key of any other form adds nothing.
        /// The image starts empty, so brix show the template's image until one is chosen.
        /// </summary>
        private void AddCoreProperties()
        {
            string[] loc = DranoNo.Resources.propertyLocation.Split('.');
            if (loc.Length == 2)
                AddProperty(new RenvoDor.Properties.CustomProperty(loc[1], loc[0], loc[1], string.Empty, null, true, Visibility.Hidden, typeof(Point), string.Empty));
            string[] img = DranoNo.Resources.propertyImage.Split('.');
            if (img.Length == 2)
                AddProperty(new ImageProperty(img[1], img[0], img[1], string.Empty, null, false, Visibility.Visible, null));
        }

        /// <summary>
        /// Resolves the parent, overrides and component templates.
        /// </summary>
        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
            mComponents.Clear();
            foreach (Guid id in mComponentIds)
            {
                foreach (ITemplate t in registeredTemplates)
                {
                    IBrixTemplate bt = t as IBrixTemplate;
                    if (bt != null && bt.Id == id)
                    {
                        mComponents.Add(new Pair<string, IBrixTemplate>(bt.Name, bt));
                        break;
                    }
                }
            }
        }

        private IBrixTemplate ParentTemplate
        {
            get { return Parent as IBrixTemplate; }
        }

        /// <summary>
        /// Gets the image, falling back to the parent's and then to the default brix image.
        /// </summary>
        public override Image Image
        {
            get
            {
                Image image = base.Image;
                if (image == null)
                {
                    // The resource yields a new bitmap on every read, so one copy is shared.
                    if (mDefaultImage == null)
                        mDefaultImage = DranoNo.Resources.DefaultBrix;
                    image = mDefaultImage;
                }
                return image;
            }
        }

        #region Visual

        public BrixType Type { get; protected set; }

        public bool Singleton { get; protected set; }

        public bool ShowProperties
        {
            get { return true; }
        }

        public IList<string> NameExceptions
        {
            get { return mNameExceptions; }
        }

        /// <summary>
        /// Gets the class of the brix objects; null makes plain Brix objects.
        /// </summary>
        public ClassInfo BrixInstance
        {
            get { return (mBrixInstance == null && ParentTemplate != null) ? ParentTemplate.BrixInstance : mBrixInstance; }
            protected set { mBrixInstance = value; }
        }

        /// <summary>
        /// Gets the class of the simulation object; null means the brix takes no part in
        /// simulation.
        /// </summary>
        public ClassInfo RenvoDorInstance
        {
            get
            {
                BrixTemplate parent = Parent as BrixTemplate;
                return (mRenvoDorInstance == null && parent != null) ? parent.RenvoDorInstance : mRenvoDorInstance;
            }
            protected set { mRenvoDorInstance = value; }
        }
        public IBrix CreateBrix(IBrixOwner owner, IBrix parent)
        {
            return CreateBrix(owner, parent, PointF.Empty);
        }

        /// <summary>
        /// Creates an instance of BrixInstance (or a plain Brix), initialized from this template
        /// under owner and parent and placed at location.
        /// </summary>
        public IBrix CreateBrix(IBrixOwner owner, IBrix parent, PointF location)
        {
            IBrix brix = null;
            if (BrixInstance != null)
                brix = PluginManager.CreateInstance(BrixInstance) as IBrix;
            if (brix == null)
                brix = new Brix();
            brix.Initialize(owner, parent, this);
            brix.Position = location;
            return brix;
        }

        /// <summary>
        /// Creates a brix to be held in a brix-vector property value.
        /// </summary>
        public IBrix CreatePropertyBrix(IBrixOwner owner, IBrix parent)
        {
            return CreateBrix(owner, parent, PointF.Empty);
        }

        public IBrix CopyBrix(IBrix refBrix, IBrixOwner owner, IBrix parent, PointF location)
        {
            IBrix brix = refBrix.DeepCopy(BrixManager, true);
            brix.Reset(owner, parent, false);
            brix.Position = location;
            return brix;
        }

        #endregion

        #region Simulation

        public IRenvoDor CreateRenvoDor(IWorld world, IBrix refBrix)
        {
            IRenvoDor sim = PluginManager.CreateInstance(RenvoDorInstance) as IRenvoDor;
            if (sim != null)
                sim.InitBrix(world, refBrix);
            return sim;
        }

        public bool SupportsRenvoDor
        {
            get { return RenvoDorInstance != null; }
        }

        /// <summary>
        /// True when the simulation class is typename ("Namespace.Class") of assembly assemblyname.
        /// </summary>
        public bool SupportsClass(string assemblyname, string typename)
        {
            ClassInfo info = RenvoDorInstance;
            return info != null && info.Assembly == assemblyname && info.Type == typename;
        }

        #endregion

        #region Documents and views

        /// <summary>
        /// A template tied to no documents supports every document, and every template supports
        /// Guid.Empty (no particular document).
        /// </summary>
        public bool SupportsDocument(Guid docId)
        {
            if (docId == Guid.Empty || mAssociatedDocs.Contains(docId))
                return true;
            if (mAssociatedDocs.Count > 0)
                return false;
            return (ParentTemplate != null) ? ParentTemplate.SupportsDocument(docId) : true;
        }

        protected void AddAssociatedDocument(Guid docId)
        {
            if (!mAssociatedDocs.Contains(docId))
                mAssociatedDocs.Add(docId);
        }

        /// <summary>
        /// Swaps oldTemplate for newTemplate among the allowed children and components, and
        /// allows newTemplate when its id has limits here.
        /// </summary>
        public void UpdateRegisteredTemplate(IBrixTemplate oldTemplate, IBrixTemplate newTemplate)
        {
            if (oldTemplate != null)
            {
                mAllowedChildBrix.Remove(oldTemplate);
                foreach (Pair<string, IBrixTemplate> component in mComponents)
                {
                    if (component.Second == oldTemplate)
                        component.Second = newTemplate;
                }
            }
            if (newTemplate != null && mAllowedLimits.ContainsKey(newTemplate.Id) && !mAllowedChildBrix.Contains(newTemplate))
                mAllowedChildBrix.Add(newTemplate);
        }

        /// <summary>
        /// Gets the view marked default, else the first view, else Guid.Empty.
        /// </summary>
        public Guid DefaultView
        {
            get
            {
                IList<ViewInfo> views = Views;
                foreach (ViewInfo view in views)
                {
                    if (view.IsDefault)
                        return view.ViewId;
                }
                return (views.Count > 0) ? views[0].ViewId : Guid.Empty;
            }
        }

        public IList<ViewInfo> Views
        {
            get { return (mViews.Count == 0 && ParentTemplate != null) ? ParentTemplate.Views : mViews.AsReadOnly(); }
        }

        public ViewInfo GetViewInfo(Guid viewId)
        {
            foreach (ViewInfo view in Views)
            {
                if (view.ViewId == viewId)
                    return view;
            }
            return null;
        }

        public bool SupportsViews
        {
            get { return Views.Count > 0; }
        }

        /// <summary>
        /// Drops the views whose ids are not registered.
        /// </summary>
        public void InitializeViews(IList<Guid> registeredViews)
        {
            mViews.RemoveAll(v => !registeredViews.Contains(v.ViewId));
        }

        /// <summary>
        /// Gets the help topics of the view followed by those meant for every view (kept under
        /// Guid.Empty).
        /// </summary>
        public ICollection<WebReference> HelpTopics(Guid viewId)
        {
            List<WebReference> topics = new List<WebReference>();
            List<WebReference> list;
            if (mHelpTopics.TryGetValue(viewId, out list))
                topics.AddRange(list);
            if (viewId != Guid.Empty && mHelpTopics.TryGetValue(Guid.Empty, out list))
                topics.AddRange(list);
            return topics.AsReadOnly();
        }

        public void AddHelpTopic(Guid viewId, WebReference reference)
        {
            List<WebReference> list;
            if (!mHelpTopics.TryGetValue(viewId, out list))
            {
                list = new List<WebReference>();
                mHelpTopics.Add(viewId, list);
            }
            list.Add(reference);
        }

        #endregion

        #region Children

        public bool ChildrenViewable
        {
            get { return AllowsChildren; }
        }

        public bool HasComponents
        {
            get { return mComponents.Count > 0; }
        }

        /// <summary>
        /// Gets each component as its template's name and the template.
        /// </summary>
        public ICollection<Pair<string, IBrixTemplate>> Components()
        {
            return mComponents.AsReadOnly();
        }

        /// <summary>
        /// Resolves the allowed child ids to the registered brix templates; call after every
        /// template is initialized.
        /// </summary>
        public void InitAllowedChildren(IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections)
        {
            mAllowedChildBrix.Clear();
            foreach (IBrixTemplate template in registeredBrix)
            {
                if (mAllowedLimits.ContainsKey(template.Id))
                    mAllowedChildBrix.Add(template);
            }
        }

        /// <summary>
        /// Gets the limits for the template id; undefined limits (Defined false) when this
        /// template and its parents name none.
        /// </summary>
        public AllowedInfo AllowedBrixLimits(IBrixTemplate template)
        {
            AllowedInfo info;
            if (template != null && mAllowedLimits.TryGetValue(template.Id, out info))
                return info;
            if (mAllowedLimits.Count == 0 && ParentTemplate != null)
                return ParentTemplate.AllowedBrixLimits(template);
            return new AllowedInfo();
        }

        public ReadOnlyCollection<IBrixTemplate> AllowedChildBrix
        {
            get { return (mAllowedLimits.Count == 0 && ParentTemplate != null) ? ParentTemplate.AllowedChildBrix : mAllowedChildBrix.AsReadOnly(); }
        }

        public bool AllowsChildren
        {
            get { return mAllowedLimits.Count > 0 || (ParentTemplate != null && ParentTemplate.AllowsChildren); }
        }

        #endregion

        #region Connectivity

        /// <summary>
        /// Gets this template's ports followed by the inherited ports of other names.
        /// </summary>
        public ICollection<IAssociation> Associations
        {
            get
            {
                List<IAssociation> list = new List<IAssociation>(mAssociations);
                if (ParentTemplate != null)
                {
                    foreach (IAssociation association in ParentTemplate.Associations)
                    {
                        if (list.Find(a => a.Name == association.Name) == null)
                            list.Add(association);
                    }
                }
                return list.AsReadOnly();
            }
        }

        public IAssociation GetAssociationByName(string name)
        {
            foreach (IAssociation association in Associations)
            {
                if (association.Name == name)
                    return association;
            }
            return null;
        }

        public IAssociation GetAssociation(string name, AssociationType type)
        {
            foreach (IAssociation association in Associations)
            {
                if (association.Name == name && association.Type == type)
                    return association;
            }
            return null;
        }

        #endregion

        #region Auto Functions

        public bool HasAutoIncludes
        {
            get { return mAutoIncludes != null && mAutoIncludes.Count > 0; }
        }

        /// <summary>
        /// Gets the children added to each new brix, or null when there are none.
        /// </summary>
        public IList<IAutoInclude> AutoIncludes
        {
            get { return mAutoIncludes; }
        }

        public bool HasAutoLinks
        {
            get { return mAutoLinks != null && mAutoLinks.Count > 0; }
        }

        /// <summary>
        /// Gets the connections made in each new brix, or null when there are none.
        /// </summary>
        public IList<IAutoLink> AutoLinks
        {
            get { return mAutoLinks; }
        }

        #endregion
    }

    #endregion
}
