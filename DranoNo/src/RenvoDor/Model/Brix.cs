/*
 * Represents one modelling building block whose state is a dictionary of property values keyed by
 * name. The slots are seeded from a template, along with named components and, when the template
 * allows children, child blocks and connections. Reads go through GetValue, which falls back to
 * template defaults and fits position values to the host's space. Writes go through SetValue,
 * which marks the block dirty, makes names unique, stores file paths relative to the document,
 * notifies the host and keeps back-references on referenced blocks current. Host, parent and
 * template are not serialized, so Reset, ResetTemplates or Clone must reattach them after a stream
 * round trip. Clone and DeepCopy copy a whole subtree with fresh ids, and an old-to-new id map is
 * used to remap references or restore the original ids.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Image = System.Drawing.Image;
using InvalidCastException = System.InvalidCastException;




using DranoNo.Platform;
using DranoNo.Documents;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace RenvoDor.Model
{
    /// <summary>
    /// Brix is the "base" class implementing a SIMmer's Building BRlock. It 
    /// can be used as a non-instantiated (abstract) class to hold object-
    /// oriented type properties, or directly to create objects from templates
    /// to use in a model.
    /// </summary>
    [Serializable]
    public class Brix : MarshalByRefObject, IBrix, ICloneable, IPropertyOwner
    {
        /// <summary>
        /// Create a new, uninitialized Brix.
        /// </summary>
        public Brix()
        {
        }

        /// <summary>
        /// Create a new Brix instance from an existing template.
        /// </summary>
        /// <param name="template"></param>
        internal Brix(IBrixOwner host, IBrix parent, IBrixTemplate template)
        {
            // All setup is delegated to Initialize, so a subclass override of Initialize also runs
            // for this constructor.
            Initialize(host, parent, template);
        }

        /// <summary>
        /// Initialize a Brix as a new instance of an existing template.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="parent"></param>
        /// <param name="template"></param>
        public virtual void Initialize(IBrixOwner host, IBrix parent, IBrixTemplate template)
        {
            // The host and template are stored first because the child and connection steps below
            // read mHost and mBrixTemplate.
            mHost = host;
            mParent = parent;
            if (parent != null) mParentId = parent.Id;
            mBrixTemplate = template;
            mBrixTemplateId = template.Id;
            // A fresh id is drawn on every call, so initializing an existing Brix again gives it a
            // new identity.
            mId = Guid.NewGuid();
            // Each template property gets one slot, and only the first of any duplicated key is
            // kept. The name slot takes the template's name. A double-matrix slot gets an empty
            // collection carrying the property's default units. Every other slot starts as null,
            // which GetValue treats as "use the template default".
            mProperties = new Dictionary<string, object>();
            ICollection<IMetaProperty> properties = template.Properties;
            if (properties != null)
            {
                foreach (IMetaProperty prop in properties)
                {
                    if (!mProperties.ContainsKey(prop.Key))
                    {
                        if (prop.Key != NameProperty)
                        {
                            if (prop.Type == PropertyType.RefBrixDoubleMatrix)
                            {
                                RefBrixDoubleDataCollection matrix = new RefBrixDoubleDataCollection();
                                matrix.Units = ((IRefBrixDoubleMatrixProperty)prop).DefaultUnits;
                                mProperties.Add(prop.Key, matrix);
                            }
                            else
                            {
                                // A null slot is not the same as a missing key: SetValue only
                                // writes to keys that exist, and OverriddenProperties counts only
                                // non-null slots.
                                mProperties.Add(prop.Key, null);
                            }
                        }
                        else
                        {
                            mProperties.Add(prop.Key, template.Name);
                        }
                    }
                }
            }
            // Components are created with no host and no parent, and a duplicated component name
            // keeps only the first template. Reset later gives them a host and sets this brix as
            // their parent.
            if (template.HasComponents)
            {
                mComponents = new Dictionary<string, IBrix>();
                foreach (Pair<string, IBrixTemplate> component in mBrixTemplate.Components())
                {
                    if (!mComponents.ContainsKey(component.First))
                    {
                        mComponents.Add(component.First, component.Second.CreateBrix(null, null));
                    }
                }
            }
            // The child and connection lists exist only when the template allows children and a
            // host is present. Without them AddBrix still creates the child list on demand, but
            // AddConnection returns false.
            if (mBrixTemplate.AllowsChildren && mHost != null)
            {
                mChildren = new List<IBrix>();
                mConnections = new List<IConnection>();
                // Auto-included children are laid out in columns that start at (50,50). Each
                // instance moves 75 down, and each include moves 75 right. For example, includes
                // with quantities 2 and 1 give (50,50), (50,125) and then (125,50).
                PointF pos = new PointF(50f, 50f);
                if ((template.AutoIncludes != null) && (mHost != null))
                {
                    foreach (AutoInclude ai in mBrixTemplate.AutoIncludes)
                    {
                        // Only auto-includes without a connection id create children here; the
                        // others are skipped.
                        if (ai.ConnectionId == Guid.Empty)
                        {
                            IBrixTemplate templ = mHost.GetBrixTemplate(ai.BrixId);
                            pos.Y = 50f;
                            for (int i = 1; i <= ai.Quantity; ++i)
                            {
                                IBrix child = templ.CreateBrix(mHost, this, pos);
                                // Instances get a 1-based suffix after the template name, such as
                                // "Pump 1" and "Pump 2". Because this goes through SetValue, the
                                // host document may still change the name to keep it unique.
                                child.SetValue(NameProperty, child.Name + " " + i.ToString(System.Globalization.CultureInfo.CurrentCulture));
                                AddBrix(child);
                                pos.Y += 75f;
                            }
                            pos.X += 75f;
                        }
                    }
                }
                // Each auto-link becomes a connection whose ends are the first child whose
                // TemplateId matches exactly. When a template was included more than once, only
                // the first instance is linked. When no child matches, the end is left null.
                if (template.AutoLinks != null)
                {
                    IConnectionTemplate connTempl = null;
                    foreach (IAutoLink al in mBrixTemplate.AutoLinks)
                    {
                        // The cast requires the concrete AutoLink type; any other IAutoLink
                        // implementation throws InvalidCastException here.
                        AutoLink link = (AutoLink)al;
                        if (mHost != null) connTempl = mHost.GetConnectionTemplate(link.ConnectorId);
                        if (connTempl != null)
                        {
                            IConnection conn = connTempl.CreateConnection(mHost, this);
                            if (link.FromId != Guid.Empty)
                            {
                                conn.From = mChildren.Find((IBrix b) => { return b.TemplateId == link.FromId; });
                            }
                            if (link.ToId != Guid.Empty)
                            {
                                conn.To = mChildren.Find((IBrix b) => { return b.TemplateId == link.ToId; });
                            }
                            AddConnection(conn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get a human-readable string describing this object. 
        /// Currently, just returns <see cref="Name"/>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the Name property, which is an empty string when neither an instance value
            // nor a template default exists.
            return Name;
        }

        /// <summary>
        /// Hash a Brix for use in hashing structures.
        /// 
        /// This just calls <code>Object.GetHashCode()</code>.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is identity-based, so two Brix with the same Id hash differently.
            return base.GetHashCode();
        }

        /// <summary>
        /// When the template's id matches this brix's template id, the template is adopted and
        /// Convert brings the stored slots up to it. Otherwise the template is passed down to the
        /// components only. Children are not visited here, and components are not visited when this
        /// brix matched.
        /// </summary>
        public void ResetTemplate(IBrixTemplate template)
        {
            if (template.Id == mBrixTemplateId)
            {
                mBrixTemplate = template;
                Convert();
            }
            else if (mComponents != null)
            {
                foreach (KeyValuePair<string, IBrix> item in mComponents)
                {
                    item.Value.ResetTemplate(template);
                }
            }
        }

        /// <summary>
        /// After deserialization mBrixTemplate is null, so it is fetched from the manager by the
        /// stored id. An already attached template is kept. The method then recurses into children,
        /// connections, components and the brix held inside brix-vector properties.
        /// </summary>
        public void ResetTemplates(IBrixManager mgr)
        {
            if (mBrixTemplate == null) mBrixTemplate = mgr.GetBrixTemplate(mBrixTemplateId);
            foreach (IBrix brix in ChildBrix)
                brix.ResetTemplates(mgr);
            foreach (IConnection conn in ChildConnections)
                conn.ResetTemplate(mgr);
            if (mComponents != null)
            {
                foreach (KeyValuePair<string, IBrix> kvp in mComponents)
                {
                    kvp.Value.ResetTemplates(mgr);
                }
            }
            // Brix stored as values of brix-vector properties are neither children nor components,
            // so they need their own pass.
            foreach (IBrixVectorProperty prop in mBrixTemplate.GetPropertiesOfType(PropertyType.BrixVector))
            {
                BrixDataCollection brixData = GetValue(prop.Key) as BrixDataCollection;
                if (brixData != null)
                {
                    foreach (IBrix data in brixData) data.ResetTemplates(mgr);
                }
            }
        }

        /// <summary>
        /// Upgrades the stored slots to the template's current version and reports whether anything
        /// was added or reset, here or in any child. When the stored version already equals the
        /// template's version it returns false at once, without visiting the children. Otherwise it
        /// fills in missing keys, resets invalid values, builds missing double-matrix data,
        /// recurses into the children and stamps the new version.
        /// </summary>
        public bool Convert()
        {
            bool results = false;
            List<IMetaProperty> addedProperties = new List<IMetaProperty>();
            List<IMetaProperty> removedProperties = new List<IMetaProperty>();
            if (mBrixTemplate == null) return results;
            else
            {
                // The early return happens only when a version slot exists and its value equals
                // the template's version. A missing version key goes on to the full check.
                if (!mProperties.ContainsKey(TemplateVersionProperty))
                    results = true;
                else if (GetValue(TemplateVersionProperty).Equals(mBrixTemplate.TemplateVersion))
                    return results; // Hopefully this means the Brix is up-to-date!
                results = true;
                foreach (IMetaProperty prop in mBrixTemplate.Properties)
                {
                    if (!mProperties.ContainsKey(prop.Key))
                    {
                        addedProperties.Add(prop);
                    }
                    else
                    {
                        object propVal;
                        if (mProperties.TryGetValue(prop.Key, out propVal))
                        {
                            // Values bound to another brix are skipped entirely, because they can
                            // only be checked once the binding resolves.
                            if (propVal is DataBindingValue) continue; // Value will be set by binding to other Brix -- cannot verify.
                            // An invalid value is put on both lists, so after the loop its slot is
                            // removed and then added again empty. For example, a value that fails
                            // the property's validity check ends up as null, or as a fresh matrix
                            // carrying the default units.
                            if (propVal != null && !prop.IsValid(propVal))
                            {
                                addedProperties.Add(prop);
                                removedProperties.Add(prop);
                            }
                            // A double-matrix slot holding no collection is rebuilt with one zero
                            // entry per brix in the host document created from the referenced
                            // templates. This happens only when the host is a DranoNoBrixDoc.
                            if (prop.Type == PropertyType.RefBrixDoubleMatrix)
                            {
                                RefBrixDoubleDataCollection refbrixMatrix = propVal as RefBrixDoubleDataCollection;
                                if (refbrixMatrix == null)
                                {
                                    refbrixMatrix = new RefBrixDoubleDataCollection();
                                    IRefBrixDoubleMatrixProperty rbdmp = prop as IRefBrixDoubleMatrixProperty;
                                    DranoNoBrixDoc doc = Host as DranoNoBrixDoc;
                                    if (doc != null)
                                    {
                                        try
                                        {
                                            foreach (IBrix brix in doc.GetBrixFromTemplates(rbdmp.ReferenceBrixIds))
                                            {
                                                refbrixMatrix.Add(new GuidDoublePair(brix.Id, 0.0));
                                                SetValue(prop.Key, refbrixMatrix);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            string tmp = ex.Message;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Removal runs before the additions so that Dictionary.Add does not throw for the
                // keys being reset.
                foreach (IMetaProperty prop in removedProperties) mProperties.Remove(prop.Key);
                foreach (IMetaProperty prop in addedProperties)
                {
                    if (prop.Type == PropertyType.RefBrixDoubleMatrix)
                    {
                        RefBrixDoubleDataCollection refbrixMatrix = new RefBrixDoubleDataCollection();
                        refbrixMatrix.Units = ((IRefBrixDoubleMatrixProperty)prop).DefaultUnits;
                        mProperties.Add(prop.Key, refbrixMatrix);
                    }
                    else
                    {
                        mProperties.Add(prop.Key, null);
                    }
                }
                // The return value reflects only the slots added or reset in this call, ORed below
                // with each child's own result.
                results = (addedProperties.Count > 0 || removedProperties.Count > 0);
                if (mChildren != null)
                {
                    foreach (IBrix child in mChildren)
                    {
                        results |= child.Convert();
                    }
                }
                // The stamp goes through SetValue. It is therefore written only when the template
                // defines the version key, and it notifies the host like any other edit.
                SetValue(TemplateVersionProperty, mBrixTemplate.TemplateVersion);
                return results;
            }
        }

        /// <summary>
        /// Setting the host here does not reach children or components; Reset is the method that
        /// propagates a host down the tree.
        /// </summary>
        public IBrixOwner Host
        {
            get { return mHost; }
            set { mHost = value; }
        }

        /// <summary>
        /// Reattaches this brix to a host and parent, optionally with a new id. The template is
        /// reloaded from the host, and brix held in brix-vector properties are reset with no parent
        /// and their ids kept. Components and children are reset recursively, and connection ends
        /// are translated to the children's new ids.
        /// </summary>
        public void Reset(IBrixOwner host, IBrix parent, bool resetId)
        {
            mHost = host;
            if (mHost != null)
            {
                // The template is looked up by the stored id because the reference itself is not
                // serialized.
                mBrixTemplate = mHost.GetBrixTemplate(mBrixTemplateId);
                foreach (IMetaProperty mp in mBrixTemplate.Properties)
                {
                    if (mp.Type == PropertyType.BrixVector)
                    {
                        IBrixVectorProperty bvp = mp as IBrixVectorProperty;
                        IBrixTemplate mBrixTemplate = (bvp != null) ? mHost.GetBrixTemplate(bvp.ReferenceBrixId) : null;
                        BrixDataCollection brixes = GetValue(mp.Key) as BrixDataCollection;
                        if (brixes != null)
                        {
                            foreach (IBrix brix in brixes)
                            {
                                brix.Reset(host, null, false);
                            }
                        }
                    }
                }
            }
            // The id changes before the components and children are reset, so their parent id,
            // taken from this brix, is already the new one.
            if (resetId) mId = Guid.NewGuid();
            mParent = parent;
            if (mParent == null) mParentId = Guid.Empty;
            else mParentId = parent.Id;
            if (mComponents != null)
            {
                foreach (IBrix component in mComponents.Values)
                {
                    component.Reset(host, this, resetId);
                }
            }
            if (mChildren != null)   // The Reset() for a template will have created the children.
            {
                // The map records each child's id before and after its reset, and maps each id to
                // itself when resetId is false. Two children with the same id would make Add
                // throw.
                Dictionary<Guid, Guid> guidMap = new Dictionary<Guid, Guid>();
                Guid oldId = Guid.Empty;
                Guid newId = Guid.Empty;
                foreach (IBrix child in mChildren)
                {
                    oldId = child.Id;
                    child.Reset(host, this, resetId);
                    newId = child.Id;
                    guidMap.Add(oldId, newId);
                }
                if (mConnections != null)
                {
                    foreach (IConnection conn in mConnections)
                    {
                        // Connections keep their own ids (false). Remap translates the stored end
                        // ids, and the From and To objects are then looked up again among the
                        // children; a missing match gives null.
                        conn.Reset(host, this, false);
                        conn.Remap(guidMap);
                        if (conn.FromId != Guid.Empty)
                            conn.From = mChildren.Find((IBrix brix) => { return brix.Id == conn.FromId; });
                        if (conn.ToId != Guid.Empty)
                            conn.To = mChildren.Find((IBrix brix) => { return brix.Id == conn.ToId; });
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns an empty string when neither an instance value nor a default exists.
        /// The setter goes through SetValue, so renaming triggers the unique-name check and the
        /// host notification.
        /// </summary>
        public string Name
        {
            get { object n = GetValue(NameProperty); return (n != null) ? n.ToString() : String.Empty; }
            set { SetValue(NameProperty, value); }
        }

        public Guid Id { get { return mId; } set { mId = value; } }

        public Guid TemplateId
        {
            get { return mBrixTemplateId; }
        }

        public RenvoDor.Platform.ITemplate Template
        {
            get { return mBrixTemplate; }
        }

        public IBrixTemplate BrixTemplate
        {
            get { return mBrixTemplate; }
        }

        public BrixType Type
        {
            // A brix without a template reports BrixType.Data.
            get { if (mBrixTemplate != null) return mBrixTemplate.Type; else return BrixType.Data; }
        }

        public IBrix Parent
        {
            get { return mParent; }
            // The protected setter keeps mParentId in step with the object, whereas the public
            // ParentId setter changes only the id.
            protected set
            {
                mParent = value;
                if (value == null) mParentId = Guid.Empty;
                else mParentId = mParent.Id;
            }
        }

        public Guid ParentId
        {
            get { return mParentId; }
            set { mParentId = value; }
        }


        /// <summary>
        /// A stored value counts only if it is an Image. Otherwise, or when the slot is missing,
        /// the template's image is used, which requires a template.
        /// </summary>
        public Image Image
        {
            get
            {
                Image i = null;
                object o;
                if (!mProperties.TryGetValue(ImageProperty, out o))
                {
                    i = mBrixTemplate.Image;
                }
                else
                {
                    i = o as Image;
                    if (i == null) i = mBrixTemplate.Image;
                }
                return i;
            }

        }

        /// <summary>
        /// A missing location key reads as the origin (0,0). The value is read raw, without the
        /// template default, so a present slot must hold a PointF for the unboxing to succeed.
        /// </summary>
        public PointF Position
        {
            get
            {
                object position;
                if (mProperties.TryGetValue(LocationProperty, out position))
                    return (PointF)position;
                else
                    return new PointF();
            }

            // Writes only when the template has a location slot. It bypasses SetValue, so there is
            // no notification and no dirty flag.
            set
            {
                if (mProperties.ContainsKey(LocationProperty))
                {
                    mProperties[LocationProperty] = (object)value;
                }
            }

        }

        /// <summary>
        /// A missing version slot reads as an empty string. Like Position, the setter writes only
        /// to an existing key and bypasses SetValue.
        /// </summary>
        public string TemplateVersion
        {
            get
            {
                object version;
                if (mProperties.TryGetValue(TemplateVersionProperty, out version))
                    return version.ToString();
                else
                    return String.Empty;
            }

            set
            {
                if (mProperties.ContainsKey(TemplateVersionProperty))
                    mProperties[TemplateVersionProperty] = value;
            }

        }

        /// <summary>
        /// Enumerate properties 
        /// </summary>
        public virtual ReadOnlyCollection<IPropertyInfo> Properties
        {
            // Only keys that are present in this instance and known to the template are listed,
            // with values read through GetValue so that defaults apply. The list is sorted by
            // PropertyInfo's own ordering and is empty when there is no template.
            get
            {
                List<IPropertyInfo> props = new List<IPropertyInfo>();
                IMetaProperty mprop = null;
                if (mBrixTemplate != null)
                {
                    foreach (string propKey in mProperties.Keys)
                    {
                        mprop = mBrixTemplate.GetProperty(propKey);
                        if (mprop != null)
                        {
                            props.Add(new PropertyInfo(mprop, GetValue(propKey)));
                        }
                    }
                }
                props.Sort();
                return new ReadOnlyCollection<IPropertyInfo>(props);
            }
        }

        /// <summary>
        /// Publications come from the template; without a template an empty read-only list is
        /// returned.
        /// </summary>
        public virtual ICollection<IPublication> Publications
        {
            get
            {
                if (mBrixTemplate != null)
                    return mBrixTemplate.Publications;
                else
                    return new List<IPublication>().AsReadOnly();
            }
        }

        public IPublication GetPublication(int id)
        {
            return (this.Template != null) ? this.Template.GetPublication(id) : null;
        }

        /// <summary>
        /// A non-null slot marks a value set on this instance, since unset slots start as null.
        /// Location and name are excluded. Slots seeded with a matrix collection and the version
        /// stamp do count.
        /// </summary>
        public IList<IMetaProperty> OverriddenProperties
        {
            get
            {
                List<IMetaProperty> mps = new List<IMetaProperty>();
                foreach (KeyValuePair<string, object> pair in mProperties)
                {
                    if (pair.Value != null && pair.Key != Brix.LocationProperty && pair.Key != Brix.NameProperty)
                    {
                        mps.Add(GetProperty(pair.Key));
                    }
                }
                return mps;
            }
        }

        public IMetaProperty GetProperty(string key)
        {
            if (mBrixTemplate != null) return mBrixTemplate.GetProperty(key);
            else return null;
        }

        /// <summary>
        /// Returns the raw slot with no template default and no position fitting; an unknown key
        /// gives null.
        /// </summary>
        public object GetInstanceValue(string key)
        {
            object value = null;
            mProperties.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// The template default is used both for a null slot and for a key this instance lacks.
        /// Position values are then fitted to the host's space and may come back replaced or null.
        /// </summary>
        public virtual object GetValue(string key)
        {
            object value = null;
            mProperties.TryGetValue(key, out value);
            if (value == null && mBrixTemplate != null)
            {
                value = mBrixTemplate.Default(key);
            }
            Position pos = value as Position;
            PositionDataCollection posDC = value as PositionDataCollection;
            if (pos != null)
            {
                value = UpdatePosition(pos, key);
            }
            else if (posDC != null)
            {
                value = UpdatePositionDataCollection(posDC, key);
            }
            return value;
        }

        /// <summary>
        /// Plain writes always notify the host and update references.
        /// </summary>
        public virtual void SetValue(string key, object value)
        {
            SetValue(key, value, true);
        }

        /// <summary>
        /// Writes only to keys this brix already has; unknown keys are ignored silently. The old
        /// value is captured before the write so the host and the reference bookkeeping can compare
        /// the two. The dirty flag is set even when the value did not change.
        /// </summary>
        public virtual void SetValue(string key, object value, bool notify)
        {
            if (mProperties.ContainsKey(key))
            {
                object oldValue = mProperties[key];
                mProperties[key] = value;
                IsDirty = true;
                if (mBrixTemplate != null && mHost != null)
                {
                    // The document may return a different name. In that case both the stored slot
                    // and the value later passed to ModifyBrix are replaced with it.
                    if (String.Compare(key, Brix.NameProperty) == 0)
                    {
                        IBrixDocument doc = mHost as IBrixDocument;
                        if (doc != null)
                        {
                            string newValue = ((IBrixDocument)mHost).MakeUniqueName(this, value.ToString());
                            if (String.Compare(newValue, value.ToString()) != 0)
                            {
                                value = newValue;
                                mProperties[key] = value;
                            }
                        }
                    }
                    // A file path is stored relative to the document, but the host notification
                    // still receives the value as it was passed in. For file lists, each entry of
                    // the passed collection is rewritten in place, so the caller's collection
                    // changes too.
                    IMetaProperty mProp = mBrixTemplate.GetProperty(key);
                    IDocument doc2 = mHost as IDocument;
                    if (mProp.Type == PropertyType.File && doc2 != null)
                    {
                        mProperties[key] = doc2.GetRelativePath(value.ToString());
                    }
                    else if (mProp.Type == PropertyType.FileList && doc2 != null)
                    {
                        StringDataCollection sdc = value as StringDataCollection;
                        if (sdc != null)
                        {
                            for (int i = 0; i < sdc.Count; ++i)
                            {
                                sdc[i] = doc2.GetRelativePath(sdc[i]);
                            }
                            mProperties[key] = sdc;
                        }
                    }
                    // Passing notify as false skips the host notification and the reference
                    // bookkeeping; UpdateReferences relies on this to rewrite ids quietly.
                    if ((mHost != null) & notify)
                    {
                        // Any exception from the host is swallowed so that the reference
                        // bookkeeping below still runs.
                        try
                        {
                            mHost.ModifyBrix(this, mProp, value, oldValue);
                        }
                        catch (Exception)
                        {
                        }
                        // A reference property holds the Guid of the referenced brix. The old
                        // target drops this brix's id from its references and the new target gains
                        // it. A value that is not a Guid makes the cast throw, and the exception
                        // is absorbed by the catch clauses.
                        if (mProp.Type == PropertyType.ReferenceBrix)
                        {
                            try
                            {
                                IBrix aBrix = null;
                                if (oldValue != null)
                                {
                                    aBrix = mHost.GetBrixFromId((Guid)oldValue);
                                    if (aBrix != null) aBrix.DeleteReference(mId);
                                }
                                if (value != null)
                                {
                                    aBrix = mHost.GetBrixFromId((Guid)value);
                                    if (aBrix != null) aBrix.AddReference(mId);
                                }
                            }
                            catch (InvalidCastException)
                            {
                            } // Property not saved yet -- null reference.
                            catch (NullReferenceException)
                            {
                            } // Property not saved yet -- reference to new protoype.
                        }
                        else if (mProp.Type == PropertyType.ReferenceBrixVector)
                        {
                            // Every old id is dereferenced before any new id is added. An id
                            // present in both collections therefore ends up referenced again.
                            try
                            {
                                ReferenceBrixDataCollection oldReferenceBrixMatrix = oldValue as ReferenceBrixDataCollection;
                                if (oldReferenceBrixMatrix != null)
                                {
                                    foreach (Guid oldReference in oldReferenceBrixMatrix)
                                    {
                                        IBrix aBrix = mHost.GetBrixFromId(oldReference);
                                        if (aBrix != null) aBrix.DeleteReference(mId);
                                    }
                                }
                                ReferenceBrixDataCollection newReferenceBrixMatrix = value as ReferenceBrixDataCollection;
                                if (newReferenceBrixMatrix != null)
                                {
                                    foreach (Guid newReference in newReferenceBrixMatrix)
                                    {
                                        IBrix aBrix = mHost.GetBrixFromId(newReference);
                                        if (aBrix != null) aBrix.AddReference(mId);
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                }
            }
        }

        public bool HasComponents
        {
            get { if (mComponents != null && mComponents.Count > 0) return true; else return false; }
        }

        /// <summary>
        /// A new dictionary is built on every call, so adding to it does not change this brix;
        /// components that are null are left out.
        /// </summary>
        public IDictionary<string, IPropertyOwner> Components
        {
            get
            {
                Dictionary<string, IPropertyOwner> components = new Dictionary<string, IPropertyOwner>();
                if (mComponents != null)
                {
                    foreach (KeyValuePair<string, IBrix> kvp in mComponents)
                    {
                        IPropertyOwner po = kvp.Value;
                        if (po != null) components.Add(kvp.Key, po);
                    }
                }
                return components;
            }
        }

        /// <summary>
        /// For each double-matrix property whose reference templates include one of the added
        /// brix's template ids, an entry with the property's default value is added if it is not
        /// already there. The break stops after the first matching template id that has a
        /// collection.
        /// </summary>
        public void ReferenceBrixAdded(IBrix brix)
        {
            foreach (IMetaProperty mp in Template.GetPropertiesOfType(PropertyType.RefBrixDoubleMatrix))
            {
                IRefBrixDoubleMatrixProperty refMP = mp as IRefBrixDoubleMatrixProperty;
                if (refMP != null)
                {
                    foreach (Guid templId in refMP.ReferenceBrixIds)
                    {
                        if (brix.Template.TemplateIds.Contains(templId))
                        {
                            RefBrixDoubleDataCollection refBrix = GetValue(refMP.Key) as RefBrixDoubleDataCollection;
                            if (refBrix != null)
                            {
                                if (!refBrix.EntryExists(brix)) refBrix.AddEntry(brix, refMP.DefaultValue);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ReferenceBrixAdded: the entry for the deleted brix is removed from each
        /// double-matrix property that refers to one of its template ids.
        /// </summary>
        public void ReferenceBrixDeleted(IBrix brix)
        {
            foreach (IMetaProperty mp in Template.GetPropertiesOfType(PropertyType.RefBrixDoubleMatrix))
            {
                IRefBrixDoubleMatrixProperty refMP = mp as IRefBrixDoubleMatrixProperty;
                if (refMP != null)
                {
                    foreach (Guid templId in refMP.ReferenceBrixIds)
                    {
                        if (brix.Template.TemplateIds.Contains(templId))
                        {
                            RefBrixDoubleDataCollection refBrix = GetValue(refMP.Key) as RefBrixDoubleDataCollection;
                            if (refBrix != null)
                            {
                                refBrix.RemoveEntry(brix);
                                break;
                            }
                        }
                    }
                }
            }
        }

        public bool HasConnections
        {
            get { return mConnections != null && mConnections.Count > 0; }
        }

        /// <summary>
        /// Requires the connection list to exist, which is the case only for brix created with a
        /// host from a template that allows children. Returns null when no connection has the id.
        /// </summary>
        public IConnection GetConnection(Guid connectionId)
        {
            return mConnections.Find((IConnection conn) => { return conn.Id == connectionId; });
        }

        /// <summary>
        /// Searches only this brix's own connections and matches the source id, so it returns the
        /// outgoing connections of one child.
        /// </summary>
        public IList<IConnection> GetConnectionsFromBrix(IBrix brix)
        {
            List<IConnection> connSet = new List<IConnection>();
            foreach (IConnection conn in mConnections)
            {
                if (conn.FromId == brix.Id) connSet.Add(conn);
            }
            return connSet;
        }

        /// <summary>
        /// Searches the connections at the level this brix lives on: the parent's child
        /// connections, or the host's top-level list when there is no parent. A connection is kept
        /// when its source is this brix through the named association.
        /// </summary>
        public IList<IConnection> GetConnectionsFromMyAssociation(IAssociation association)
        {
            List<IConnection> connSet = new List<IConnection>();
            IList<IConnection> allConns = (Parent != null) ? Parent.ChildConnections : Host.Connections;
            if (allConns != null)
            {
                foreach (IConnection conn in allConns)
                {
                    if (conn.FromAssociation == association.Name && conn.FromId == this.Id) connSet.Add(conn);
                }
            }
            return connSet.AsReadOnly();
        }

        /// <summary>
        /// Mirror of GetConnectionsFromMyAssociation for the target end of each connection.
        /// </summary>
        public IList<IConnection> GetConnectionsToMyAssociation(IAssociation association)
        {
            List<IConnection> connSet = new List<IConnection>();
            IList<IConnection> allConns = (Parent != null) ? Parent.ChildConnections : Host.Connections;
            if (allConns != null)
            {
                foreach (IConnection conn in allConns)
                {
                    if (conn.ToAssociation == association.Name && conn.ToId == this.Id) connSet.Add(conn);
                }
            }
            return connSet.AsReadOnly();
        }

        /// <summary>
        /// Does not stop at the first failure, so every problem can be logged. It checks the
        /// minimum child counts for allowed templates with defined limits, then each stored
        /// non-null, unbound value, then components, children and connections. For example, a
        /// minimum of 2 with one matching child logs "At least 2 instances of X are required." A
        /// null logger only suppresses the messages.
        /// </summary>
        public virtual bool IsValid(ILogger logger)
        {
            bool valid = true;
            object propertyValue;
            if (this.BrixTemplate != null)
            {
                foreach (IBrixTemplate brixTempl in mBrixTemplate.AllowedChildBrix)
                {
                    AllowedInfo ai = mBrixTemplate.AllowedBrixLimits(brixTempl);
                    if (!ai.Defined) continue;
                    int count = GetBrixCount(brixTempl);
                    int min = mBrixTemplate.AllowedBrixLimits(brixTempl).Min;
                    if (count < min)
                    {
                        valid = false;
                        if (logger != null)
                        {
                            if (min == 1) logger.LogError("Unfulfilled Requirement", "At least 1 instance of " + brixTempl.Name + " is required.", this);
                            else if (min > 1) logger.LogError("Unfulfilled Requirement", "At least " + min.ToString() + " instances of " + brixTempl.Name + " are required.", this);
                        }
                    }
                }
            }
            propertyValue = null;
            foreach (IMetaProperty prop in this.BrixTemplate.Properties)
            {
                if (mProperties.TryGetValue(prop.Key, out propertyValue))
                {
                    // Null slots mean "use the template default" and are not checked.
                    if (propertyValue == null) continue;
                    if (propertyValue is DataBindingValue) // binding to other property -- cannot check on this level.
                        valid = valid;
                    else
                        valid &= prop.IsValid(this, propertyValue, logger);
                }
            }
            if (mComponents != null)
            {
                foreach (IBrix component in mComponents.Values)
                {
                    valid &= component.IsValid(logger);
                }
            }
            if (mChildren != null)
            {
                foreach (IBrix child in mChildren)
                {
                    valid &= child.IsValid(logger);
                }
            }
            if (mConnections != null)
            {
                foreach (IConnection conn in mConnections)
                {
                    valid &= conn.IsValid(logger);
                }
            }
            return valid;
        }

        /// <summary>
        /// Returns null when the key is not an enum property.
        /// </summary>
        public virtual string[] GetEnumPropertyValues(string key)
        {
            IEnumProperty iep = GetProperty(key) as IEnumProperty;
            if (iep != null) return iep.GetValues();
            else return null;
        }

        /// <summary>
        /// Nothing in this class resets the flag to false; callers clear it through the setter.
        /// </summary>
        public bool IsDirty { get { return mIsDirty; } set { mIsDirty = value; } }

        public bool AllowsChildren
        {
            get
            {
                if (mBrixTemplate != null) return mBrixTemplate.AllowsChildren;
                else return false;
            }
        }
        public bool ChildrenViewable
        {
            get { return mBrixTemplate != null ? mBrixTemplate.ChildrenViewable : false; }
        }

        /// <summary>
        /// When the template has no defined limit, the template's ancestry is followed through
        /// ParentId until one does, and the method returns false if the chain ends first. Children
        /// matching that template are then counted against its maximum. For example, a maximum of 3
        /// with 3 matching children returns false.
        /// </summary>
        public bool AllowBrix(IBrixTemplate template)
        {
            if (template == null) return false;

            IBrixTemplate parentTemplate = template;
            AllowedInfo ai = this.BrixTemplate.AllowedBrixLimits(template);
            while (!ai.Defined)
            {
                parentTemplate = this.BrixTemplate.BrixManager.GetBrixTemplate(parentTemplate.ParentId);
                if (parentTemplate == null) return false;
                ai = this.BrixTemplate.AllowedBrixLimits(parentTemplate);
            }
            int brixCount = GetBrixCount(parentTemplate);
            return brixCount < ai.Max;
        }

        /// <summary>
        /// A child is counted once if it shares any template id with the given template, so
        /// instances of derived templates are included. The break stops a child from being counted
        /// twice.
        /// </summary>
        private int GetBrixCount(IBrixTemplate template)
        {
            int cnt = 0;
            foreach (IBrix brix in ChildBrix)
            {
                foreach (Guid templId in template.TemplateIds)
                {
                    if (brix.Template.TemplateIds.Contains(templId))
                    {
                        ++cnt;
                        break;
                    }
                }
            }
            return cnt;
        }

        public bool HasChildren
        {
            get { return (mChildren != null) ? mChildren.Count > 0 : false; }
        }


        /// <summary>
        /// Compares by reference. With deepCompare set, the whole subtree is searched depth first.
        /// </summary>
        public bool IsChild(IBrix brix, bool deepCompare)
        {
            if (mChildren != null)
                foreach (IBrix child in mChildren)
                {
                    if (child == brix) return true;
                    if (deepCompare)
                    {
                        bool f = child.IsChild(brix, deepCompare);
                        if (f) return true;
                    }
                }
            return false;
        }

        /// <summary>
        /// Wraps the live list read-only, so later additions show through; a brix without children
        /// gets an empty list.
        /// </summary>
        public IList<IBrix> ChildBrix => (mChildren != null) ? mChildren.AsReadOnly() : new List<IBrix>().AsReadOnly();

        /// <summary>
        /// Searches direct children only.
        /// </summary>
        public IBrix GetChildBrixFromId(Guid id)
        {
            return mChildren.Find((IBrix b) => { return b.Id == id; });
        }


        /// <summary>
        /// The recursion always passes true, so includeSubclasses affects only the direct children.
        /// Descendants are searched even when their parent did not match, and results are appended
        /// to the caller's list without duplicate checks.
        /// </summary>
        public void GetChildBrixFromTemplate(Guid templateId, IList<IBrix> set, bool includeSubclasses = true)
        {
            if (mChildren != null)
                foreach (IBrix child in mChildren)
                {
                    if (!includeSubclasses)
                    {
                        if (child.TemplateId == templateId) set.Add(child);
                    }
                    else
                    {
                        if (child.Template.TemplateIds.Contains(templateId)) set.Add(child);
                    }
                    if (child.AllowsChildren) child.GetChildBrixFromTemplate(templateId, set, true);
                }
        }

        /// <summary>
        /// Always matches derived templates and recurses through every child that allows children.
        /// </summary>
        public void GetChildBrixIdsFromTemplate(Guid templateId, IList<Guid> set)
        {
            if (mChildren != null)
                foreach (IBrix child in mChildren)
                {
                    if (child.Template.TemplateIds.Contains(templateId)) set.Add(child.Id);

                    if (child.AllowsChildren) child.GetChildBrixIdsFromTemplate(templateId, set);
                }
        }

        /// <summary>
        /// A child without template information is skipped together with its descendants, because
        /// the continue comes before the recursion. A child matching several ids is added only
        /// once.
        /// </summary>
        public void GetChildBrixFromTemplates(IList<Guid> templateIds, IList<IBrix> set)
        {
            if (mChildren != null)
                foreach (IBrix child in mChildren)
                {
                    if (child.Template == null || child.Template.TemplateIds == null) continue;
                    foreach (Guid templateId in templateIds)
                    {
                        if (child.Template.TemplateIds.Contains(templateId))
                        {
                            set.Add(child);
                            break;
                        }
                    }
                    if (child.AllowsChildren) child.GetChildBrixFromTemplates(templateIds, set);
                }
        }



        /// <summary>
        /// Returns the live list when it exists, so callers can change it. Otherwise a fresh empty
        /// list is returned, and any changes to it are lost.
        /// </summary>
        public IList<IConnection> ChildConnections => (mConnections != null) ? mConnections : new List<IConnection>();


        /// <summary>
        /// The list is created on demand, and a child whose id is already present is rejected. The
        /// child's parent is not set here.
        /// </summary>
        public bool AddBrix(IBrix brix)
        {
            bool success = false;
            if (mChildren == null) mChildren = new List<IBrix>();
            IBrix exists = mChildren.Find((IBrix b) => { return b.Id == brix.Id; });
            if (exists == null)
            {
                mChildren.Add(brix);
                IsDirty = true;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Removal uses List.Remove, so it matches by Equals, not by Id as AddBrix does.
        /// Connections attached to the removed child stay in place.
        /// </summary>
        public bool DeleteBrix(IBrix brix)
        {
            bool success = false;
            if (mChildren != null) success = mChildren.Remove(brix);
            if (success)
            {
                IsDirty = true;
            }
            return success;
        }

        /// <summary>
        /// Unlike AddBrix, this does not create the list, so it returns false on a brix without
        /// one. A connection whose id is already present is rejected.
        /// </summary>
        public bool AddConnection(IConnection connection)
        {
            bool success = false;
            if (mConnections != null)
            {
                if (mConnections.Find((IConnection c) => { return c.Id == connection.Id; }) == null)
                {
                    mConnections.Add(connection);
                    IsDirty = true;
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Matches by connection id. The dirty flag is set only when a match was found.
        /// </summary>
        public bool DeleteConnection(IConnection connection)
        {
            bool success = false;
            IConnection doomed = mConnections.Find((IConnection c) => { return c.Id == connection.Id; });
            if (doomed != null)
            {
                success = mConnections.Remove(doomed);
                IsDirty = true;
            }
            return success;
        }

        /// <summary>
        /// The references are the ids of brix whose reference properties point at this one;
        /// SetValue on those brix maintains the list.
        /// </summary>
        public bool HasReferences
        {
            get
            {
                return (mReferences != null && mReferences.Count > 0);
            }
        }

        /// <summary>
        /// Duplicates are ignored, and the dirty flag is set only when an id is actually added.
        /// </summary>
        public void AddReference(Guid referee)
        {
            if (mReferences == null) mReferences = new List<Guid>();
            if (!mReferences.Contains(referee))
            {
                mReferences.Add(referee);
                mIsDirty = true;
            }
        }

        public void DeleteReference(Guid referee)
        {
            if (mReferences != null)
            {
                // ORing keeps an already dirty brix dirty, and the flag is raised only when an id
                // was really removed.
                mIsDirty |= mReferences.Remove(referee);
            }
        }

        /// <summary>
        /// Returns null when the host is not a property owner or its "Model.Space" value is not a
        /// Space.
        /// </summary>
        private Space GetHostSpace()
        {
            IPropertyOwner po = mHost as IPropertyOwner;
            Space space = null;
            if (po != null)
            {
                space = po.GetValue("Model.Space") as Space;
            }
            return space;
        }

        /// <summary>
        /// Only space-format positions change. The host's space is attached to the given object
        /// itself, a missing space turns the result into null, and a position the space rejects is
        /// replaced by the space's default position.
        /// </summary>
        private Position UpdatePosition(Position pos, string key)
        {
            Position posCorrected = pos;
            if (pos != null && pos.Format == PositionFormat.Space)
            {
                pos.Space = GetHostSpace();
                if (pos.Space == null) posCorrected = null;
                else
                {
                    if (!pos.Space.IsValidPosition(pos))
                        posCorrected = pos.Space.GetDefaultPosition();
                }
            }
            return posCorrected;
        }

        /// <summary>
        /// When no entry is space-format, the original collection is returned, though its Space is
        /// still set. Otherwise a new collection holds each fitted entry, and those entries may be
        /// null when the host has no space.
        /// </summary>
        private PositionDataCollection UpdatePositionDataCollection(PositionDataCollection pdc, string key)
        {
            bool needsUpdate = false;
            foreach (Position pos in pdc)
            {
                if (pos.Format == PositionFormat.Space)
                {
                    needsUpdate = true;
                    break;
                }
            }
            PositionDataCollection mypdc = pdc;
            if (needsUpdate)
            {
                mypdc = new PositionDataCollection();
                foreach (Position pos in pdc)
                {
                    mypdc.Add(UpdatePosition(pos, key));
                }
            }
            mypdc.Space = GetHostSpace();
            return mypdc;
        }

        /// <summary>
        /// Paths are read through GetValue, so a template's default path is also written into the
        /// instance slot in absolute form. File lists are rewritten in place. The method then
        /// recurses into children and connections, but not into components or brix-vector values.
        /// </summary>
        public void MakePathsAbsolute(string basePath)
        {
            foreach (IMetaProperty mp in this.BrixTemplate.GetPropertiesOfType(PropertyType.File))
            {
                // A file property with neither a value nor a default is skipped, much like
                // MakePathsRelative, which skips empty values.
                string file = GetValue(mp.Key)?.ToString();
                if (file == null) continue;
                mProperties[mp.Key] = RenvoDor.Platform.PluginManager.GetAbsolutePath(file, basePath);
            }
            foreach (IMetaProperty mp in this.BrixTemplate.GetPropertiesOfType(PropertyType.FileList))
            {
                StringDataCollection sdc = GetValue(mp.Key) as StringDataCollection;
                if (sdc != null)
                {
                    for (int i = 0; i < sdc.Count; ++i) sdc[i] = RenvoDor.Platform.PluginManager.GetAbsolutePath(sdc[i], basePath);
                }
            }
            foreach (IBrix child in ChildBrix) child.MakePathsAbsolute(basePath);
            foreach (IConnection conn in ChildConnections) conn.MakePathsAbsolute(basePath);
        }

        /// <summary>
        /// Empty values are skipped, and a path that GetRelativePath cannot convert is left
        /// unchanged.
        /// </summary>
        public void MakePathsRelative(string basePath)
        {
            foreach (IMetaProperty mp in this.BrixTemplate.GetPropertiesOfType(PropertyType.File))
            {
                string file = GetValue(mp.Key)?.ToString();
                if (String.IsNullOrEmpty(file)) continue;
                try
                {
                    mProperties[mp.Key] = RenvoDor.Platform.PluginManager.GetRelativePath(file, basePath);
                }
                catch { }
            }
            foreach (IMetaProperty mp in this.BrixTemplate.GetPropertiesOfType(PropertyType.FileList))
            {
                StringDataCollection sdc = GetValue(mp.Key) as StringDataCollection;
                if (sdc != null)
                {
                    for (int i = 0; i < sdc.Count; ++i)
                    {
                        if (String.IsNullOrEmpty(sdc[i])) continue;
                        try
                        {
                            sdc[i] = RenvoDor.Platform.PluginManager.GetRelativePath(sdc[i], basePath);
                        }
                        catch { }
                    }
                }
            }
            foreach (IBrix child in ChildBrix) child.MakePathsRelative(basePath);
            foreach (IConnection conn in ChildConnections) conn.MakePathsRelative(basePath);
        }

        /// <summary>
        /// Only properties listed by Properties are visited, which means keys known to the
        /// template. Each binding loses its data source. With deep set, children and connections
        /// are cleared too.
        /// </summary>
        public void ResetExternalBindings(bool deep)
        {
            foreach (IPropertyInfo info in Properties)
            {
                DataBindingValue binding = GetValue(info.MetaProperty.Key) as DataBindingValue;
                if (binding != null) binding.DataSource = null;
            }
            if (deep)
            {
                foreach (IBrix brix in ChildBrix) brix.ResetExternalBindings(deep);
                foreach (IConnection conn in ChildConnections) conn.ResetExternalBindings(deep);
            }
        }

        /// <summary>
        /// Clone fills mIdMap on this source instance, and ResetTemplates reattaches templates to
        /// the copy. With resetIds, the brix in vector properties and the components also get new
        /// ids, and references inside the copy are remapped to the new ids. Otherwise every id
        /// Clone changed is mapped back.
        /// </summary>
        public IBrix DeepCopy(IBrixManager mgr, bool resetIds)
        {
            Brix copy = this.Clone() as Brix;
            copy.ResetTemplates(mgr);
            if (resetIds)
            {
                // This runs before UpdateReferences so that the map also holds the new vector and
                // component ids. For example, when child A goes from a1 to a2, a sibling's
                // reference holding a1 is rewritten to a2.
                UpdateBrixPropertyIds(mgr, copy, mIdMap);
                UpdateReferences(copy, mIdMap);
                mIdMap = null;
            }
            else
            {
                // Clone always assigns new ids to the copy and its children, so keeping identity
                // means mapping each back here, with the children's parent ids and the connection
                // ends that Clone remapped.
                Dictionary<Guid, Guid> oldIds = new Dictionary<Guid, Guid>();
                // Inverts the map, new to old. Each new id is a fresh Guid, so the keys do not
                // collide.
                foreach (KeyValuePair<Guid, Guid> pair in mIdMap) oldIds.Add(pair.Value, pair.Key);
                copy.RestoreIds(oldIds);
                mIdMap = null;
            }
            return copy;
        }

        /// <summary>
        /// Each node looks up its original id in the inverted map. Children are then attached
        /// through the Parent setter, so their parent ids become this restored id. Components and
        /// vector brix are left alone because Clone did not change their ids.
        /// </summary>
        private void RestoreIds(IDictionary<Guid, Guid> oldIds)
        {
            mId = oldIds[mId];
            foreach (IBrix child in ChildBrix)
            {
                ((Brix)child).RestoreIds(oldIds);
                ((Brix)child).Parent = this;
            }
            foreach (IConnection conn in ChildConnections) conn.Remap(oldIds);
        }

        // Gives new Ids to the brix held in brix-vector properties and to the components
        // of this brix and its children, recording the old-to-new mapping in idMap.
        private void UpdateBrixPropertyIds(IBrixManager mgr, IBrix brix, IDictionary<Guid, Guid> idMap)
        {
            // The template is looked up through the manager by id, not taken from the brix's own
            // reference.
            IBrixTemplate templ = mgr.GetBrixTemplate(brix.TemplateId);
            if (templ != null)
            {
                foreach (IMetaProperty prop in templ.GetPropertiesOfType(PropertyType.BrixVector))
                {
                    BrixDataCollection brixCollection = brix.GetValue(prop.Key) as BrixDataCollection;
                    if (brixCollection != null)
                    {
                        foreach (IBrix bx in brixCollection)
                        {
                            Guid guid = bx.Id;
                            ((Brix)bx).Id = Guid.NewGuid();
                            idMap.Add(guid, bx.Id);
                            UpdateBrixPropertyIds(mgr, bx, idMap);
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, IPropertyOwner> comp in brix.Components)
            {
                Brix bComp = comp.Value as Brix;
                if (bComp != null)
                {
                    Guid guid = bComp.Id;
                    bComp.Id = Guid.NewGuid();
                    idMap.Add(guid, bComp.Id);
                    UpdateBrixPropertyIds(mgr, bComp, idMap);
                }
            }
            // The recursion passes bx as the target, so each child's vector values and components
            // are renumbered too.
            foreach (IBrix bx in brix.ChildBrix)
            {
                ((Brix)bx).UpdateBrixPropertyIds(mgr, bx, idMap);
            }
        }


        /// <summary>
        /// This implements ICloneable.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies the subtree through a BinaryFormatter round trip with a custom binder.
            // Non-serialized fields such as host, parent, template and the dirty flag come back at
            // their defaults. The root and each child get new ids with the old-to-new pairs
            // recorded, children are reattached to their new parents, and connections are
            // remapped.
            Brix brix = null;
            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.IFormatter fmtBf = new BinaryFormatter();
                BinaryFormatter bf = fmtBf as BinaryFormatter;
                bf.Binder = new DranoNo.Documents.DranoNoSerializationBinder();
                fmtBf.Serialize(memStream, this);
                // The id map is created on the source instance, not the copy, so DeepCopy can read
                // it after Clone returns; it is only filled by this call and is cleared by
                // DeepCopy.
                mIdMap = new Dictionary<Guid, Guid>();
                brix = new Brix();
                memStream.Position = 0;
                brix = (Brix)fmtBf.Deserialize(memStream);
                // The copy's id is replaced here, and UpdateClone then renumbers each child
                // recursively.
                Guid oldId = brix.Id;
                Guid newId = Guid.NewGuid();
                mIdMap.Add(oldId, newId);
                brix.mId = newId;
                foreach (IBrix child in brix.ChildBrix)
                {
                    ((Brix)child).UpdateClone(brix, mIdMap);
                }
                foreach (IConnection connection in brix.ChildConnections)
                {
                    ((Connection)connection).UpdateClone(brix, mIdMap);
                }
            }
            // The deserialized copy has no template reference, so it shares the source's template;
            // the host is copied as well.
            if (brix.mBrixTemplate == null && brix.mBrixTemplateId != Guid.Empty)
                brix.mBrixTemplate = mBrixTemplate;
            brix.Host = this.mHost;
            return brix;
        }

        /// <summary>
        /// Reference values found in the map are rewritten, while ids outside the map, which point
        /// outside the copy, stay as they are. Single references are written with notify false.
        /// Vector entries are replaced in place, connections are remapped, and the method recurses
        /// through the children but not the components.
        /// </summary>
        protected virtual void UpdateReferences(IBrix brix, IDictionary<Guid, Guid> idMap)
        {
            foreach (IMetaProperty prop in brix.BrixTemplate.GetPropertiesOfType(PropertyType.ReferenceBrix))
            {
                object brixObj = brix.GetValue(prop.Key);
                if (brixObj != null)
                {
                    Guid brixValue = (Guid)brixObj;
                    Guid newGuid = Guid.Empty;
                    if (idMap.TryGetValue(brixValue, out newGuid))
                        ((IPropertyOwner)brix).SetValue(prop.Key, newGuid, false);
                }
            }
            foreach (IMetaProperty prop in brix.BrixTemplate.GetPropertiesOfType(PropertyType.ReferenceBrixVector))
            {
                ReferenceBrixDataCollection brixCollection = brix.GetValue(prop.Key) as ReferenceBrixDataCollection;
                if (brixCollection != null)
                {
                    Guid key = Guid.Empty;
                    for (int i = 0; i < brixCollection.Count; ++i)
                    {
                        if (idMap.TryGetValue(brixCollection[i], out key)) brixCollection[i] = key;
                    }
                }
            }
            foreach (IConnection conn in brix.ChildConnections)
            {
                conn.Remap(idMap);
            }
            foreach (IBrix bx in brix.ChildBrix) UpdateReferences(bx, idMap);
        }

        /// <summary>
        /// The parent has already been renumbered, so the Parent setter gives this child's
        /// mParentId the parent's new id. The recursion then does the same one level down.
        /// </summary>
        private void UpdateClone(IBrix parent, IDictionary<Guid, Guid> idMap)
        {
            Guid oldId = mId;
            mId = Guid.NewGuid();
            idMap.Add(oldId, mId);
            this.Parent = parent;
            foreach (IBrix child in this.ChildBrix) ((Brix)child).UpdateClone(this, idMap);
        }



        /// <summary>
        /// These fields are not serialized; Reset, ResetTemplates and Clone restore them after a
        /// round trip.
        /// </summary>
        [NonSerialized] private IBrixOwner mHost = null;
        [NonSerialized] private IBrix mParent = null;
        [NonSerialized] private IBrixTemplate mBrixTemplate = null;
        [NonSerialized] private bool mIsDirty = false;

        /// <summary>
        /// The ids are serialized, so Reset and ResetTemplates can find the template and parent
        /// again after a round trip.
        /// </summary>
        private Guid mId;
        private Guid mParentId;
        private Guid mBrixTemplateId;
        /// <summary>
        /// One slot per template property key, where null means "use the template default".
        /// </summary>
        private Dictionary<string, object> mProperties;
        /// <summary>
        /// Named sub-brix created from the template's component list.
        /// </summary>
        private Dictionary<string, IBrix> mComponents;
        /// <summary>
        /// Stays null unless the template allows children and a host was present at initialization,
        /// or AddBrix created it.
        /// </summary>
        private List<IBrix> mChildren;
        private List<IConnection> mConnections;
        /// <summary>
        /// Created when the first reference is added.
        /// </summary>
        private List<Guid> mReferences;

        /// <summary>
        /// For use in cloning -- a mapping from old IDs to new ones.
        /// </summary>
        [NonSerialized]
        private Dictionary<Guid, Guid> mIdMap;

        #region Constant property keys/names
        /// <summary>
        /// The keys come from resources, and every stored dictionary is keyed by these strings, so
        /// changing a resource value changes the key under which data is found.
        /// </summary>
        public static string LocationProperty { get { return DranoNo.Resources.propertyLocation; } }
        public static string TemplateVersionProperty { get { return DranoNo.Resources.propertyCurrentVersion; } }
        public static string NameProperty { get { return DranoNo.Resources.propertyName; } }
        public static string ImageProperty { get { return DranoNo.Resources.propertyImage; } }
        #endregion
    }
}
