using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Xml.Serialization;

using DranoNo.Platform;
using DranoNo.Simulation;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace RenvoDor.Model
{
    #region Enums

    /// <summary>
    /// How a connection is routed between its points.
    /// </summary>
    public enum LineStyle
    {
        Line,
        RoundedLine,
        RoundedWithCrossover,
        Bezier,
    }
    #endregion

    #region Interfaces

    /// <summary>
    /// A connection that also shows styled text at Location.
    /// </summary>
    public interface ICommentConnection : IConnection
    {
        //  Location
        PointF   Location { get; set; }

        //  Font
        String   DisplayFont { get; set; }
        Single     FontSize { get; set; }
        Boolean  Italic { get; set; }
        Boolean  Bold { get; set; }
        Boolean  Shadow { get; set; }
        Boolean  Bordered { get; set; }

        //  Color
        Color    TextColor { get; set; }
        Color    BackgroundColor { get; set; }
    }

    /// <summary>
    /// A link from one port of a brix (From with FromAssociation) to a port of another (To with
    /// ToAssociation).
    /// </summary>
    public interface IConnection : ICloneable, IPropertyOwner
    {
        #region Template

        IConnectionTemplate ConnectionTemplate { get; }
        
        //  Exposed only so that we can use dummy ConnectionTemplate.
        void Initialize(IConnectionTemplate template);

        Guid TemplateId { get; }

        #endregion

        #region Hierarchy

        IBrixOwner Host { get; }
        
        IBrix Parent { get; set; }

        #endregion

        #region Endpoints

        IBrix From { get; set; }
        Guid FromId { get; }
        String FromAssociation { get; set; }

        IBrix To { get; set; }
        Guid ToId { get; }
        String ToAssociation { get; set; }

        #endregion

        #region Points

        /// <summary>
        /// Intermediate bend points along the route, in the order they were added.
        /// </summary>
        IList<PointF> Points { get; }
        void AddPoint(PointF pt);

        #endregion

        //  Lifecycle.
        void Reset(IBrixOwner host, IBrix parent, Boolean resetId);
        /// <summary>
        /// Replaces the endpoint ids through the old-to-new map, used after brix are copied with
        /// fresh ids.
        /// </summary>
        void Remap(IDictionary<Guid, Guid> brixIds);

        #region Validation and Conversion

        Boolean IsValid(ILogger logger);

        void ResetTemplate(IConnectionTemplate template);
        void ResetTemplate(IBrixManager mgr);

        Boolean Convert();

        void MakePathsAbsolute(String basePath);
        void MakePathsRelative(String basePath);
        #endregion
    }

    /// <summary>
    /// Drawing style for connections; the two arrow styles apply to the two ends.
    /// </summary>
    public interface IConnectionStyle
    {
        LineStyle LineStyle { get; }
        System.Drawing.Drawing2D.DashStyle DashStyle { get; }
        Color Color { get; }
        Int32 Width { get; }
        Boolean Orthogonal { get; }

        IArrowStyle Arrow1Style { get; set; }
        IArrowStyle Arrow2Style { get; set; }
    }
    
    /// <summary>
    /// Describes one kind of connection: its model and simulation classes and its drawing style.
    /// </summary>
    public interface IConnectionTemplate : ITemplate
    {
        IClassInfo ConnectionInstance { get; }
        IClassInfo SimConnectionInstance { get; }
        
        IConnectionStyle ConnectionStyle { get; }
        IConnection CreateConnection(IBrixOwner host, IBrix parent);
        IConnection CopyConnection(IConnection refConnection, IBrixOwner host, IBrix parent);

        #region Simulation

        /// <summary>
        /// Builds the simulation counterpart of refConnection for the given world.
        /// </summary>
        ISimConnection CreateSimConnection(IWorld world, IConnection refConnection);

        #endregion

        /// <summary>
        /// The pen and brush used to draw connections of this template.
        /// </summary>
        Pen Pen { get; }
        Brush Brush { get; }
    }
    #endregion

    /// <summary>
    /// A link between two brix of one parent (or of the host), with its own property values. The
    /// host, parent, template and end brix are not serialized; Reset and the owner restore them
    /// from the stored ids after loading or copying.
    /// </summary>
    [Serializable]
    public class Connection : MarshalByRefObject, IConnection
    {
        [NonSerialized] private IBrixOwner mHost;
        [NonSerialized] private IBrix mParent;
        [NonSerialized] private IConnectionTemplate mConnectionTemplate;
        [NonSerialized] private IBrix mFrom;
        [NonSerialized] private IBrix mTo;
        [NonSerialized] private bool mIsDirty;

        private Guid mId;
        private Guid mTemplateId;
        private Guid mFromId;
        private Guid mToId;
        private string mFromAssociation;
        private string mToAssociation;
        private List<PointF> mPoints = new List<PointF>();
        private Dictionary<string, object> mProperties = new Dictionary<string, object>();

        /// <summary>
        /// Creates an uninitialized connection; Initialize gives it a template.
        /// </summary>
        public Connection()
        {
        }

        /// <summary>
        /// Makes this a new connection of the template with a new id. The name starts as the
        /// template's name; every other property starts empty, so reads fall back to the template
        /// defaults.
        /// </summary>
        public virtual void Initialize(IConnectionTemplate template)
        {
            mConnectionTemplate = template;
            mTemplateId = template.Id;
            mId = Guid.NewGuid();
            mProperties = new Dictionary<string, object>();
            foreach (IMetaProperty prop in template.Properties)
            {
                if (!mProperties.ContainsKey(prop.Key))
                    mProperties.Add(prop.Key, (prop.Key == Brix.NameProperty) ? template.Name : null);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        #region Template and hierarchy

        public IConnectionTemplate ConnectionTemplate
        {
            get { return mConnectionTemplate; }
        }

        public Guid TemplateId
        {
            get { return mTemplateId; }
        }

        public ITemplate Template
        {
            get { return mConnectionTemplate; }
        }

        public IBrixOwner Host
        {
            get { return mHost; }
        }

        public IBrix Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        #endregion

        #region Endpoints

        /// <summary>
        /// Gets or sets the brix at the start; setting it also sets FromId (Guid.Empty for null).
        /// </summary>
        public IBrix From
        {
            get { return mFrom; }
            set
            {
                mFrom = value;
                mFromId = (value != null) ? value.Id : Guid.Empty;
                mIsDirty = true;
            }
        }

        public Guid FromId
        {
            get { return mFromId; }
        }

        public string FromAssociation
        {
            get { return mFromAssociation; }
            set { mFromAssociation = value; mIsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the brix at the end; setting it also sets ToId (Guid.Empty for null).
        /// </summary>
        public IBrix To
        {
            get { return mTo; }
            set
            {
                mTo = value;
                mToId = (value != null) ? value.Id : Guid.Empty;
                mIsDirty = true;
            }
        }

        public Guid ToId
        {
            get { return mToId; }
        }

        public string ToAssociation
        {
            get { return mToAssociation; }
            set { mToAssociation = value; mIsDirty = true; }
        }

        public IList<PointF> Points
        {
            get { return mPoints; }
        }

        public void AddPoint(PointF pt)
        {
            mPoints.Add(pt);
            mIsDirty = true;
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Attaches the connection to a host and parent. The template is looked up again in the
        /// host; when the host does not know it, the current template is kept.
        /// </summary>
        public void Reset(IBrixOwner host, IBrix parent, bool resetId)
        {
            mHost = host;
            if (mHost != null)
            {
                IConnectionTemplate template = mHost.GetConnectionTemplate(mTemplateId);
                if (template != null)
                    mConnectionTemplate = template;
            }
            if (resetId)
                mId = Guid.NewGuid();
            mParent = parent;
        }

        public void Remap(IDictionary<Guid, Guid> brixIds)
        {
            Guid newId;
            if (brixIds.TryGetValue(mFromId, out newId))
                mFromId = newId;
            if (brixIds.TryGetValue(mToId, out newId))
                mToId = newId;
        }

        /// <summary>
        /// Finishes a clone made together with its parent brix: a new id, the cloned parent, and
        /// end ids mapped to the new ids of the cloned children, which are then looked up again.
        /// </summary>
        public void UpdateClone(IBrix parent, IDictionary<Guid, Guid> idMap)
        {
            mId = Guid.NewGuid();
            mParent = parent;
            Remap(idMap);
            if (parent != null)
            {
                mFrom = parent.GetChildBrixFromId(mFromId);
                mTo = parent.GetChildBrixFromId(mToId);
            }
        }

        /// <summary>
        /// Deep copy through serialization, keeping the id; the copy shares this host, parent and
        /// template but has no end brix until they are resolved from its ids.
        /// </summary>
        public object Clone()
        {
            Connection conn = null;
            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new DranoNo.Documents.DranoNoSerializationBinder();
                bf.Serialize(memStream, this);
                memStream.Position = 0;
                conn = (Connection)bf.Deserialize(memStream);
            }
            conn.mHost = mHost;
            conn.mParent = mParent;
            conn.mConnectionTemplate = mConnectionTemplate;
            return conn;
        }

        #endregion

        #region Validation and conversion

        /// <summary>
        /// Checks every stored value against its property; empty and bound values are not checked.
        /// </summary>
        public bool IsValid(ILogger logger)
        {
            bool valid = true;
            if (mConnectionTemplate != null)
            {
                object value;
                foreach (IMetaProperty prop in mConnectionTemplate.Properties)
                {
                    if (mProperties.TryGetValue(prop.Key, out value) && value != null && !(value is DataBindingValue))
                        valid &= prop.IsValid(this, value, logger);
                }
            }
            return valid;
        }

        public void ResetTemplate(IConnectionTemplate template)
        {
            if (template.Id == mTemplateId)
            {
                mConnectionTemplate = template;
                Convert();
            }
        }

        public void ResetTemplate(IBrixManager mgr)
        {
            if (mConnectionTemplate == null)
                mConnectionTemplate = mgr.GetConnectionTemplate(mTemplateId);
        }

        /// <summary>
        /// Brings the stored values in step with a changed template, as Brix.Convert does: missing
        /// properties are added empty and invalid values are dropped to the template default.
        /// Returns true when anything changed.
        /// </summary>
        public bool Convert()
        {
            if (mConnectionTemplate == null)
                return false;
            if (mProperties.ContainsKey(Brix.TemplateVersionProperty) &&
                object.Equals(GetValue(Brix.TemplateVersionProperty), mConnectionTemplate.TemplateVersion))
                return false;
            bool changed = false;
            object value;
            foreach (IMetaProperty prop in mConnectionTemplate.Properties)
            {
                if (!mProperties.TryGetValue(prop.Key, out value))
                {
                    mProperties.Add(prop.Key, null);
                    changed = true;
                }
                else if (value != null && !(value is DataBindingValue) && !prop.IsValid(value))
                {
                    mProperties[prop.Key] = null;
                    changed = true;
                }
            }
            SetValue(Brix.TemplateVersionProperty, mConnectionTemplate.TemplateVersion, false);
            return changed;
        }

        public void MakePathsAbsolute(string basePath)
        {
            if (mConnectionTemplate == null)
                return;
            foreach (IMetaProperty mp in mConnectionTemplate.GetPropertiesOfType(PropertyType.File))
            {
                object file = GetValue(mp.Key);
                if (file != null && file.ToString().Length > 0)
                    mProperties[mp.Key] = PluginManager.GetAbsolutePath(file.ToString(), basePath);
            }
            foreach (IMetaProperty mp in mConnectionTemplate.GetPropertiesOfType(PropertyType.FileList))
            {
                StringDataCollection sdc = GetValue(mp.Key) as StringDataCollection;
                if (sdc != null)
                {
                    for (int i = 0; i < sdc.Count; ++i)
                        sdc[i] = PluginManager.GetAbsolutePath(sdc[i], basePath);
                }
            }
        }

        /// <summary>
        /// Conversion errors leave a path as it was, so one bad path does not stop the rest.
        /// </summary>
        public void MakePathsRelative(string basePath)
        {
            if (mConnectionTemplate == null)
                return;
            foreach (IMetaProperty mp in mConnectionTemplate.GetPropertiesOfType(PropertyType.File))
            {
                object file = GetValue(mp.Key);
                if (file == null || file.ToString().Length == 0)
                    continue;
                try
                {
                    mProperties[mp.Key] = PluginManager.GetRelativePath(file.ToString(), basePath);
                }
                catch { }
            }
            foreach (IMetaProperty mp in mConnectionTemplate.GetPropertiesOfType(PropertyType.FileList))
            {
                StringDataCollection sdc = GetValue(mp.Key) as StringDataCollection;
                if (sdc == null)
                    continue;
                for (int i = 0; i < sdc.Count; ++i)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(sdc[i]))
                            sdc[i] = PluginManager.GetRelativePath(sdc[i], basePath);
                    }
                    catch { }
                }
            }
        }

        #endregion

        #region IPropertyOwner Members

        public string Name
        {
            get { object n = GetValue(Brix.NameProperty); return (n != null) ? n.ToString() : string.Empty; }
        }

        public Guid Id
        {
            get { return mId; }
        }

        public bool IsDirty
        {
            get { return mIsDirty; }
            set { mIsDirty = value; }
        }

        public ReadOnlyCollection<IPropertyInfo> Properties
        {
            get
            {
                List<IPropertyInfo> props = new List<IPropertyInfo>();
                if (mConnectionTemplate != null)
                {
                    foreach (string key in mProperties.Keys)
                    {
                        IMetaProperty meta = mConnectionTemplate.GetProperty(key);
                        if (meta != null)
                            props.Add(new PropertyInfo(meta, GetValue(key)));
                    }
                }
                props.Sort();
                return props.AsReadOnly();
            }
        }

        public ICollection<IPublication> Publications
        {
            get { return (mConnectionTemplate != null) ? mConnectionTemplate.Publications : new List<IPublication>().AsReadOnly(); }
        }

        public IPublication GetPublication(int id)
        {
            return (mConnectionTemplate != null) ? mConnectionTemplate.GetPublication(id) : null;
        }

        public IMetaProperty GetProperty(string key)
        {
            return (mConnectionTemplate != null) ? mConnectionTemplate.GetProperty(key) : null;
        }

        /// <summary>
        /// Properties holding a value of their own; the name is always held and does not count.
        /// </summary>
        public IList<IMetaProperty> OverriddenProperties
        {
            get
            {
                List<IMetaProperty> list = new List<IMetaProperty>();
                foreach (KeyValuePair<string, object> pair in mProperties)
                {
                    IMetaProperty meta = GetProperty(pair.Key);
                    if (pair.Value != null && pair.Key != Brix.NameProperty && meta != null)
                        list.Add(meta);
                }
                return list;
            }
        }

        public string[] GetEnumPropertyValues(string key)
        {
            IEnumProperty iep = GetProperty(key) as IEnumProperty;
            return (iep != null) ? iep.GetValues() : null;
        }

        /// <summary>
        /// A stored null means not overridden, so the template default is returned.
        /// </summary>
        public object GetValue(string key)
        {
            object value = null;
            mProperties.TryGetValue(key, out value);
            if (value == null && mConnectionTemplate != null)
                value = mConnectionTemplate.Default(key);
            return value;
        }

        public void SetValue(string key, object value)
        {
            SetValue(key, value, true);
        }

        /// <summary>
        /// Keys the connection does not hold are ignored. With notify the host is told of the
        /// change; its errors are swallowed so the new value stays stored.
        /// </summary>
        public void SetValue(string key, object value, bool notify)
        {
            if (!mProperties.ContainsKey(key))
                return;
            mProperties[key] = value;
            mIsDirty = true;
            if (notify && mHost != null && mConnectionTemplate != null)
            {
                try
                {
                    mHost.ModifyConnection(this, mConnectionTemplate.GetProperty(key), value);
                }
                catch (Exception)
                {
                }
            }
        }

        public void ResetExternalBindings(bool deep)
        {
            foreach (object value in mProperties.Values)
            {
                DataBindingValue binding = value as DataBindingValue;
                if (binding != null)
                    binding.DataSource = null;
            }
        }

        public bool HasComponents
        {
            get { return false; }
        }

        public IDictionary<string, IPropertyOwner> Components
        {
            get { return new Dictionary<string, IPropertyOwner>(); }
        }

        public void ReferenceBrixAdded(IBrix brix)
        {
            UpdateReferenceMatrices(brix, true);
        }

        public void ReferenceBrixDeleted(IBrix brix)
        {
            UpdateReferenceMatrices(brix, false);
        }

        /// <summary>
        /// Adds (with the property's default value) or removes the entry of brix in every
        /// reference matrix property whose template ids include one of brix's.
        /// </summary>
        private void UpdateReferenceMatrices(IBrix brix, bool added)
        {
            if (mConnectionTemplate == null)
                return;
            foreach (IMetaProperty mp in mConnectionTemplate.GetPropertiesOfType(PropertyType.RefBrixDoubleMatrix))
            {
                IRefBrixDoubleMatrixProperty refMP = mp as IRefBrixDoubleMatrixProperty;
                if (refMP == null)
                    continue;
                foreach (Guid templId in refMP.ReferenceBrixIds)
                {
                    if (brix.Template.TemplateIds.Contains(templId))
                    {
                        object value;
                        mProperties.TryGetValue(mp.Key, out value);
                        RefBrixDoubleDataCollection matrix = value as RefBrixDoubleDataCollection;
                        if (matrix == null && added)
                        {
                            matrix = new RefBrixDoubleDataCollection();
                            matrix.Units = refMP.DefaultUnits;
                            mProperties[mp.Key] = matrix;
                        }
                        if (matrix != null)
                        {
                            if (!added)
                                matrix.RemoveEntry(brix);
                            else if (!matrix.EntryExists(brix))
                                matrix.AddEntry(brix, refMP.DefaultValue);
                        }
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
