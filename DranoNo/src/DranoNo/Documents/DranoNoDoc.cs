/*
 * Defines the base document that keeps property overrides on top of a document template and reads
 * and writes them as a binary stream. Initialize or Load must run first, since mProperties is
 * created only there. GetValue resolves each key from the stored override, then the template
 * defaults, and then adjusts positions and data bindings. Save writes the template id, the
 * document id, the template version, the property dictionary and then whatever WriteFile adds.
 * Load reads them back in the same order, running Convert when the stored version differs from the
 * template's. SaveAs, MakeAllPathsAbsolute and MakeAllPathsRelative keep file-type properties
 * relative to the document's location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Collections.ObjectModel;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using DranoNo.Analysis;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Views;

namespace DranoNo.Documents
{
    public abstract class DranoNoDoc : IDocument, IPropertyOwner
    {
        /// <summary>
        /// Property key whose value, a StringDataCollection of paths, lists the external data
        /// source documents used by HasExternalBindings and LoadDependentDocuments.
        /// </summary>
        public static string ExternalDataSources { get { return Resources.propertyExternalDataSrcs; } }

        // Template for the document.
        private IDocTemplate mDocTemplate;
        /// <summary>
        /// Kept apart from mDocTemplate because Properties, Publications and GetProperty look the
        /// template up again by this id through DocVwMgr.
        /// </summary>
        private Guid mDocTemplateId;
        // The ID for this DblmDocument
        private Guid mId;

        // The document type-based DocType enumeration value.
        private DocType mType;
        /// <summary>
        /// Holds only overrides: every key the template defines is present, and a null value means
        /// GetValue falls back to the template default.
        /// </summary>
        protected Dictionary<String, Object> mProperties;

        // Information about the supported formats.
        private List<IFileExtensionInfo> mFormats;

        // The list of view filters.
        private List<IViewFilter> mViewFilters;
        
        // The filename associated with this DblmDocument.
        private string mFileLocation;

        // The name of this DblmDocument.
        private string mDocName;

        // A list of associated documents required to run simmulations.
        private List<IDocument> mDependentDocuments;

        // Whether this DblmDocument has been modified since the last save occurred.
        private bool mIsDirty;

        /// <summary>
        /// Construct a simple DblmDocument with default values used.
        /// </summary>
        protected DranoNoDoc() 
        {
            // A fresh id for a new document; Load replaces it with the id stored in the file.
            mId             = Guid.NewGuid();
            mType           = DocType.None;
            mFormats        = new List<IFileExtensionInfo>();
            mViewFilters    = new List<IViewFilter>();
            mDependentDocuments = new List<IDocument>();
        }
        
        public string Name
        {
            get { return mDocName; }
        }

        public virtual bool HasComponents
        {
            get { return false; }
        }

        public ITemplate Template
        {
            get { return null; }
        }

        public IDocTemplate DocTemplate
        {
            get { return mDocTemplate; }
        }

        public virtual IDictionary<string, IPropertyOwner> Components
        {
            get { return new Dictionary<string, IPropertyOwner>(); }
        }

        public void ReferenceBrixAdded(IBrix brix)
        {
        }

        public void ReferenceBrixDeleted(IBrix brix)
        {
        }

        public virtual bool IsValid(ILogger logger)
        {
            return true;
        }

        public virtual string[] GetEnumPropertyValues(string key)
        {
            IEnumProperty prop = this.GetProperty(key) as IEnumProperty;
            if (prop != null)
                return prop.GetValues();
            return null;
        }

        /// <summary>
        /// Does nothing unless both arguments are non-null, which leaves mProperties null.
        /// Otherwise it seeds one null entry per template property, so SetValue will later accept
        /// exactly those keys.
        /// </summary>
        public virtual void Initialize(IDocManager mgr, IDocTemplate dt)
        {
            if (mgr != null && dt != null)
            {
                this.DocVwMgr = mgr;
                mDocTemplate = dt;
                mDocTemplateId = dt.Id;
                mDocName = mgr.NewDocumentName(dt);
                mProperties = new Dictionary<String, Object>();

                if (dt.Properties != null)
                {
                    foreach (KeyValuePair<string, IMetaProperty> kvp in dt.Properties)
                    {
                        mProperties.Add(kvp.Key, null);
                    }
                }
            }
        }

        public virtual bool Configure()
        {
            return false;
        }

        public virtual IDocument ReferenceDoc
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Checks the data sources for data source of the given type.
        /// </summary>
        public bool HasExternalBindings(PropertyType type)
        {
            // Relative entries are resolved against the document's directory. Only documents the
            // DocManager already returns from GetDocument are checked, and the first one with
            // bindings for the type ends the search with true.
            StringDataCollection dataSrcs = this.GetValue(DranoNoDoc.ExternalDataSources) as StringDataCollection;
            if (dataSrcs != null)
            {
                foreach (String src in dataSrcs)
                {
                    String source = String.IsNullOrEmpty(this.Directory) ? src : PluginManager.GetAbsolutePath(src, this.Directory);
                    IDataSrcDocument doc = this.DocManager.GetDocument(source) as IDataSrcDocument;
                    if (doc != null)
                    {
                        if (doc.HasBindingsForType(type))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A template with a different Id is ignored. Setting IsDirty to the result of
        /// ResetProperties also raises DocModified, even when nothing changed.
        /// </summary>
        public virtual void ResetTemplate(IDocTemplate template)
        {
            if (template != null && template.Id == mDocTemplateId)
            {
                this.mDocTemplate = template;
                this.IsDirty = ResetProperties();
            }
        }

        /// <summary>
        /// Clears the resolved DataSource on every DataBindingValue; any exception thrown while
        /// walking the properties ends the loop early and is discarded.
        /// </summary>
        public virtual void ResetExternalBindings(bool deep)
        {
            try
            {
                foreach (IPropertyInfo info in this.Properties)
                {
                    DataBindingValue dbVal = this.GetValue(info.MetaProperty.Key) as DataBindingValue;
                    if (dbVal != null)
                        dbVal.DataSource = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Brings mProperties in line with the current template and returns true if any entry was
        /// added or replaced. Example: if the template gains key "A", then "A" is added with null.
        /// If key "B" holds an int but the template default for "B" is now a string, "B" is removed
        /// and re-added as null, dropping that override. Keys that the template no longer defines
        /// are left in place.
        /// </summary>
        protected bool ResetProperties()
        {
            bool bResetProps = false;

            List<IMetaProperty> addProps = null;
            List<IMetaProperty> redef = null;
            if (this.mDocTemplate == null)
                return bResetProps;

            foreach (KeyValuePair<string, IMetaProperty> kp in mDocTemplate.Properties)
            {
                if (!mProperties.ContainsKey(kp.Key))
                {
                    if (addProps == null)
                        addProps = new List<IMetaProperty>();
                    addProps.Add(kp.Value);
                }
                else
                {
                    object val;
                    if (mProperties.TryGetValue(kp.Key, out val))
                    {
                        if (val != null && !val.GetType().Equals(kp.Value.Default.GetType()))
                        {
                            if (addProps == null)
                                addProps = new List<IMetaProperty>();
                            addProps.Add(kp.Value);
                            if (redef == null)
                                redef = new List<IMetaProperty>();
                            redef.Add(kp.Value);
                        }
                    }
                }

            }

            // Removal has to come before the re-add, because Dictionary.Add throws on a key that
            // is already present.
            if (redef != null)
            {
                foreach (IMetaProperty prop in redef)
                {
                    mProperties.Remove(prop.Key);
                }
            }

            if (addProps != null)
            {
                foreach (IMetaProperty prop in addProps)
                {
                    mProperties.Add(prop.Key, null);
                }
            }

            bResetProps = (addProps != null || redef != null);
            return bResetProps;
        }

        public virtual void BindEvents(DranoNo.Platform.IDocManager manager)
        {
            // Registration happens only when the concrete document also implements ISubscriber and
            // the manager has a ParentApp with a ProcessManager.
            ISubscriber subscriber = this as ISubscriber;
            if (subscriber != null && manager.ParentApp != null && manager.ParentApp.ProcessManager != null)
                manager.ParentApp.ProcessManager.RegisterSubscriber(subscriber);
        }

        public virtual void ReleaseEvents(DranoNo.Platform.IDocManager manager)
        {
            ISubscriber subscriber = this as ISubscriber;
            if (subscriber != null && this.DocVwMgr.ParentApp != null && this.DocVwMgr.ParentApp.ProcessManager != null)
                this.DocVwMgr.ParentApp.ProcessManager.CancelSubscriber(subscriber);
        }

        public override string ToString()
        {
            return mDocName;
        }

        /// <summary>
        /// Reads the save counter stored under the doc-info increment key, parsing its text form.
        /// It is 0 when no value or default exists.
        /// </summary>
        public int Iteration
        {
            get
            {
                object obj = this.GetValue(Resources.categoryDocInfo + "." + Resources.propertyIncrement);
                return obj != null ? int.Parse(obj.ToString()) : 0;
            }
        }
     
        public int RefCount { get; set; }
        
        /// <summary>
        /// Performs the save operation with the current file location setting.
        /// </summary>
        public virtual void Save()
        {
            FileStream stream = null;
            IFormatter formatter = null;
            try
            {
                // The display name is refreshed from the target path before writing, so a saved
                // document is named after its file without extension.
                this.SetDocName(this.mFileLocation);

                // Set the doc 'version'                
                string incrementKey = Resources.categoryDocInfo + "." + Resources.propertyIncrement;
                // Each save bumps the counter: a stored 3 is written back as 4 before
                // serialization.
                this.SetValue(incrementKey, this.Iteration + 1);
                this.TemplateVersion = this.DocTemplate.TemplateVersion;

                formatter = new BinaryFormatter();
                stream = File.Open(mFileLocation, FileMode.Create);
                if (formatter != null)
                {
                    UpdateIOProgress("Saving document properties...");

                    // Save properties.
                    formatter.Serialize(stream, this.mDocTemplateId);
                    formatter.Serialize(stream, this.mId);
                    formatter.Serialize(stream, this.TemplateVersion);
                    formatter.Serialize(stream, this.mProperties);
                    UpdateIOProgressPct(5);
                    this.WriteFile(formatter, stream);
                    stream.Flush();
                    // The dirty flag is cleared directly, without raising DocModified. Any of the
                    // caught exceptions skips this line, so the document stays dirty.
                    this.mIsDirty = false;
                }
            }
            catch (ArgumentException) {}
            catch (IOException) {}
            catch (NotSupportedException) {}
            catch (UnauthorizedAccessException) {}
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Performs the save operation with a specified location as the new target.
        /// </summary>
        public void SaveAs(string location)
        {
            // oldId stays Guid.Empty unless an existing file is being saved under a new name, in
            // which case the document becomes a copy with a new id.
            Guid oldId = Guid.Empty;
            if (location != this.mFileLocation)
            {
                // Paths are first made absolute against the old location and then relative to the
                // new one, so relative file references keep pointing at the same files after the
                // move.
                this.MakeAllPathsAbsolute();
                if (this.mFileLocation != null)
                {
                    // We're treating this as a copy operation now.
                    oldId = this.mId;
                    this.mId = Guid.NewGuid();
                }
                this.mFileLocation = location;
                this.MakeAllPathsRelative();
            }

            this.Save();

            if (DocModified != null)
            {
                // Listeners get both ids so they can tell a copy, where oldId is non-empty, from a
                // plain save.
                DocModified(this, new DocEventArgs(this, this.mId, oldId));
            }
        }

        /// <summary>
        /// Rewrites every File property and each entry of every FileList property as an absolute
        /// path, using the directory of the current FilePath. It does nothing when there is no file
        /// path yet.
        /// </summary>
        protected virtual void MakeAllPathsAbsolute()
        {
            if (!String.IsNullOrEmpty(this.FilePath))
            {
                FileInfo info = new FileInfo(this.FilePath);

                foreach (IMetaProperty prop in this.DocTemplate.GetPropertiesOfType(PropertyType.File))
                {
                    string path = this.GetValue(prop.Key).ToString();
                    if (!String.IsNullOrEmpty(path))
                        this.mProperties[prop.Key] = PluginManager.GetAbsolutePath(path, info.DirectoryName);
                }

                foreach (IMetaProperty prop in this.DocTemplate.GetPropertiesOfType(PropertyType.FileList))
                {
                    StringDataCollection dataSources = this.GetValue(prop.Key) as StringDataCollection;
                    if (dataSources != null)
                    {
                        for (int i = 0; i < dataSources.Count; i++)
                            dataSources[i] = PluginManager.GetAbsolutePath(dataSources[i], info.DirectoryName);
                    }
                }
            }
        }

        /// <summary>
        /// The reverse of MakeAllPathsAbsolute, passing the document's file path as the base to
        /// PluginManager.GetRelativePath. SaveAs calls it after FilePath has been set to the new
        /// location.
        /// </summary>
        protected virtual void MakeAllPathsRelative()
        {
            if (!String.IsNullOrEmpty(this.FilePath))
            {
                foreach (IMetaProperty prop in this.DocTemplate.GetPropertiesOfType(PropertyType.File))
                {
                    string path = this.GetValue(prop.Key).ToString();
                    if (!String.IsNullOrEmpty(path))
                        this.mProperties[prop.Key] = PluginManager.GetRelativePath(path, this.FilePath);
                }

                foreach (IMetaProperty prop in this.DocTemplate.GetPropertiesOfType(PropertyType.FileList))
                {
                    StringDataCollection dataSources = this.GetValue(prop.Key) as StringDataCollection;
                    if (dataSources != null)
                    {
                        for (int i = 0; i < dataSources.Count; i++)
                            dataSources[i] = PluginManager.GetRelativePath(dataSources[i], this.FilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Performs the load operation using the specified location to load from.
        /// This function assumes the DblmDocument derivative is already setup to receive a load operation.
        /// I.e., that it has been constructed with the proper constraints/configuration.
        /// </summary>
        public virtual void Load(string location)
        {
            // Setup the AssemblyResolve handler so we can load the assembly and cast to the correct
            // interface for the model doc.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            this.mFileLocation = location;
            FileInfo fileInfo  = new FileInfo(mFileLocation);
            if (!fileInfo.Exists)
                throw new FileLoadException();

            // Files written without a template version string make GetFileInfo fail on its third
            // read. The version then stays empty and bDoVersion is false, so the header is read
            // without that field.
            bool bDoVersion = false;
            try
            {
                Guid templ, docId;
                string version;
                this.GetFileInfo(location, out templ, out docId, out version);
                bDoVersion = !String.IsNullOrEmpty(version);
            }
            catch
            {
            }
            
            using (FileStream stream = new FileStream(location, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    bformatter.Binder = new DranoNoSerializationBinder();
                    IFormatter formatter = bformatter;
                    if (formatter != null)
                    {
                        this.SetDocName(this.mFileLocation);
                        // Recomputes the same name that SetDocName just set: the file name without
                        // its extension.
                        this.mDocName = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);

                        this.mDocTemplateId = (Guid)formatter.Deserialize(stream);
                        this.mId = (Guid)formatter.Deserialize(stream);
                        // This read order must mirror Save exactly: template id, document id,
                        // optional version, property dictionary, then the subclass body in
                        // ReadFile.
                        if (bDoVersion)
                            this.TemplateVersion = (String)formatter.Deserialize(stream);
                        else
                            this.TemplateVersion = String.Empty;
                        this.mProperties = (Dictionary<string, object>)formatter.Deserialize(stream);
                        this.ReadFile(formatter, stream);

                        // An empty version from an older file never matches a non-empty template
                        // version, so such files always pass through Convert, which does nothing
                        // here.
                        if (this.TemplateVersion != this.DocTemplate.TemplateVersion)
                            this.Convert();

                        this.LoadDependentDocuments();
                    }
                }
                finally
                {
                    stream.Close();
                    AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                }
            }
        }

        protected virtual void Convert()
        {
        }

        /// <summary>
        /// Loads every external data source through the DocManager, resolving relative entries
        /// against this document's directory. The results are kept in mDependentDocuments so that
        /// Release can release them too.
        /// </summary>
        protected virtual void LoadDependentDocuments()
        {
            StringDataCollection dataSrcs = this.GetValue(DranoNoDoc.ExternalDataSources) as StringDataCollection;
            if (dataSrcs != null)
            {
                foreach (String src in dataSrcs)
                {
                    String source = String.IsNullOrEmpty(this.Directory) ? src : PluginManager.GetAbsolutePath(src, this.Directory);
                    IDocument doc = this.DocManager.LoadDocument(source);

                    if (doc != null)
                        mDependentDocuments.Add(doc);
                }
            }
        }

        /// <summary>
        /// Releases dependents before handing this document back to the DocManager. RefCount is
        /// only decremented here and is not checked against zero.
        /// </summary>
        public virtual void Release()
        {
            this.RefCount--;

            if (mDependentDocuments != null)
            {
                foreach (IDocument doc in mDependentDocuments)
                    doc.Release();
            }

            DocManager.ReleaseDocument(this);
        }

        /// <summary>
        /// Reads only the three header values without touching the document. A missing file throws
        /// FileNotFoundException. A failed read leaves that value and the ones after it at
        /// Guid.Empty or String.Empty.
        /// </summary>
        public virtual void GetFileInfo(String file, out Guid templateId, out Guid docId, out String version)
        {
            FileInfo fileInfo = null;
            IFormatter formatter = null;

            fileInfo = new FileInfo(file);
            if (!fileInfo.Exists)
                throw new FileNotFoundException();

            BinaryFormatter bformatter = new BinaryFormatter();
            bformatter.Binder = new DranoNoSerializationBinder();
            formatter = bformatter;
            templateId = Guid.Empty;
            docId = Guid.Empty;
            version = String.Empty;
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    templateId = (Guid)formatter.Deserialize(stream);
                    docId = (Guid)formatter.Deserialize(stream);
                    version = (String)formatter.Deserialize(stream);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the path unchanged when the document has no file path yet or when the path does
        /// not name an existing file.
        /// </summary>
        public string GetRelativePath(string path)
        {
            if (!String.IsNullOrEmpty(this.FilePath))
            {
                if (File.Exists(path))
                {
                    return PluginManager.GetRelativePath(path, this.FilePath);
                }
            }
            return path;
        }

        public IList<IDocument> DependentDocuments
        {
            get { return mDependentDocuments; }
        }

        /// <summary>
        /// Returns a copy of the internal collection of IFileExtensionInfo instances that this
        /// DblmDocument instance supports.
        /// </summary>
        /// <returns>ReadOnly collection of IFileExtensionInfo instances.</returns>
        public ReadOnlyCollection<IFileExtensionInfo> SupportedFormats()
        {
            // The wrapper is a read-only view over mFormats, not a snapshot, so later changes to
            // the list show through it.
            return new ReadOnlyCollection<IFileExtensionInfo>(mFormats);
        }

        /// <summary>
        /// Gets / sets the document type for this DblmDocument instance.
        /// </summary>
        public DocType Type
        {
            get { return mType; }
            protected set { mType = value; }
        }

        /// <summary>
        /// Gets / sets the unique ID for this DblmDocument instance.
        /// </summary>
        public Guid Id
        {
            get { return mId; }
            protected set { mId = value; }
        }

        /// <summary>
        /// Gets the Id for the template.
        /// </summary>
        public Guid TemplateId { get { return this.mDocTemplateId; } protected set { this.mDocTemplateId = value; } }
        public virtual Guid ActiveTemplateId { get { return this.mDocTemplateId; } }

        /// <summary>
        /// Collection of available internal IDataSource substrate components.
        /// </summary>
        public virtual ICollection<IDataSource> DataSources
        { 
            // Always empty in this base class, so GetDataSource returns null unless a subclass
            // overrides DataSources.
            get { List<IDataSource> iList = new List<IDataSource>(); return iList.AsReadOnly(); }
        }

        /// <summary>
        /// Returns the IDataSource instance according to the given ID, or null if not found.
        /// </summary>
        public IDataSource GetDataSource(Guid sourceId)
        {
            foreach (IBrix brix in DataSources)
            {
                IDataSource src = brix as IDataSource;
                if (src != null && brix.Id == sourceId)
                    return src;
            }
            return null;
        }

        /// <summary>
        /// Gets / sets the name for this DblmDocument instance.
        /// </summary>
        public string DocName
        {
            get { return mDocName; }
            protected set { mDocName = value; }
        }

        /// <summary>
        /// Gets / sets the absolute filepath for this DblmDocument instance.
        /// </summary>
        public String FilePath
        {
            get { return mFileLocation; }
            protected set { mFileLocation = value; }
        }

        /// <summary>
        /// Gets the directory of this model.
        /// </summary>
        public String Directory
        {
            // Empty for a document that has never been saved or loaded; otherwise the directory
            // holding its file.
            get
            {
                if (String.IsNullOrEmpty(this.mFileLocation))
                    return String.Empty;
                FileInfo info = new FileInfo(this.mFileLocation);
                return info.DirectoryName;
            }
        }

        public string ActiveContext
        {
            // Text form of the "Model.Context" value, or empty when neither an override nor a
            // default exists.
            get { object context = this.GetValue("Model.Context"); return context != null ? context.ToString() : String.Empty; }
        }

        /// <summary>
        /// Always sets the flag to true, whatever notify says; notify controls only whether
        /// DocModified is raised with the changed key.
        /// </summary>
        public void SetIsDirty(bool notify, string key = "")
        {
            this.mIsDirty = true;
            if (notify && this.DocModified != null)
                this.DocModified(this, new DocEventArgs(this, key));
        }

        /// <summary>
        /// Gets / sets whether this DblmDocument has been modified since last save operation.
        /// </summary>
        public bool IsDirty
        {
            get { return mIsDirty; }
            set
            {
                // Any exception thrown by a DocModified handler is discarded, so the flag change
                // always stands.
                mIsDirty = value;
                try
                {
                    if (this.DocModified != null)
                        this.DocModified(this, new DocEventArgs(this));
                }
                catch { }
            }
        }

        /// <summary>
        /// Get an instance of the last item selected via an event in the document.
        /// </summary>
        public object SelectedItem
        {
            get { return null; }
        }

        /// <summary>
        /// Gets all meta-property information associated with overridable properties.
        /// </summary>
        public ReadOnlyCollection<IPropertyInfo> Properties
        {
            get
            {
                // Lists only stored keys that the template still defines, each paired with its
                // resolved value from GetValue, and sorts them using PropertyInfo's own ordering.
                IDocTemplate docTemplate = this.DocVwMgr.GetDocTemplate(this.mDocTemplateId);
                List<IPropertyInfo> props = new List<IPropertyInfo>();
                IMetaProperty meta = null;
                foreach (String key in mProperties.Keys)
                {
                    meta = docTemplate.GetProperty(key);
                    if (meta != null)
                    {
                        props.Add(new RenvoDor.Properties.PropertyInfo(meta, this.GetValue(key)));
                    }
                }

                props.Sort();
                return new ReadOnlyCollection<IPropertyInfo>(props);
            }
        }

        /// <summary>
        /// Gets all meta-publication information associated with publishable properties.
        /// </summary>
        public ICollection<IPublication> Publications
        {
            get
            {
                IDocTemplate docTemplate = this.DocVwMgr.GetDocTemplate(this.mDocTemplateId);
                if (docTemplate != null)
                    return docTemplate.Publications;

                // Falls back to an empty read-only list when the template id no longer resolves.
                return new List<IPublication>().AsReadOnly();
            }
        }

        public IPublication GetPublication(int id)
        {
            return (this.DocTemplate != null) ? this.DocTemplate.GetPublication(id) : null;
        }
        
        /// <summary>
        /// A list of overridden meta-properties.
        /// </summary>
        public IList<IMetaProperty> OverriddenProperties
        {
            // A property counts as overridden when its stored value is non-null, because null
            // entries mean the template default is used.
            get
            {
                List<IMetaProperty> overriddenProps = new List<IMetaProperty>();
                foreach (KeyValuePair<String, Object> kp in mProperties)
                {
                    if (kp.Value != null)
                    {
                        overriddenProps.Add(this.GetProperty(kp.Key));
                    }
                }
                return overriddenProps;
            }
        }

        public IMetaProperty GetProperty(string key)
        {
            IDocTemplate dt = this.DocVwMgr.GetDocTemplate(this.mDocTemplateId);
            if (dt != null)
                return dt.GetProperty(key);
            return null;
        }
        
        /// <summary>
        /// Lookup order: the stored override, then the template's per-key default, then the
        /// meta-property's own default. The defaults are used only for keys the template defines.
        /// Position values and data bindings are then adjusted to the current host space and data
        /// sources.
        /// </summary>
        public virtual Object GetValue(string key)
        {
            Object propValue = null;
            mProperties.TryGetValue(key, out propValue);

            if (propValue == null)
            {
                IMetaProperty meta = this.GetProperty(key);
                if (meta != null)
                {
                    propValue = this.mDocTemplate.Default(key);
                    if (propValue == null)
                        propValue = meta.Default;
                }
            }

            Position pos                 = propValue as Position;
            PositionDataCollection pdata = propValue as PositionDataCollection;
            if (pos != null)
            {
                // Space-format positions are tied to the current "Model.Space" value. They become
                // null when there is no space and the space's default when the position is not
                // valid in it.
                propValue = this.UpdatePosition(pos, key);
            }
            else if (pdata != null)
            {
                propValue = this.UpdatePositionDataCollection(pdata, key);
            }

            DataBindingValue dbVal = propValue as DataBindingValue;
            if (dbVal != null)
                dbVal.DataSource = (DataSource)this.GetDataSource(dbVal.DataSourceId);

            return propValue;
        }

        public virtual void SetValue(String key, object value)
        {
            this.SetValue(key, value, true);
        }

        /// <summary>
        /// Keys not already in mProperties are ignored silently, so only template-defined
        /// properties can be set.
        /// </summary>
        public virtual void SetValue(String key, object value, bool notify)
        {
            if (mProperties.ContainsKey(key))
            {
                IMetaProperty meta;
                if (key == DranoNoDoc.ExternalDataSources)
                {
                    StringDataCollection oldCollection = this.GetValue(key) as StringDataCollection;
                    StringDataCollection newCollection = value as StringDataCollection;

                    List<String> removeList = new List<string>();
                    List<String> updateList = new List<string>();

                    foreach (String item in newCollection)
                    {
                        if (!oldCollection.Contains(item))
                            updateList.Add(item);
                    }

                    foreach (String item in oldCollection)
                    {
                        if (!newCollection.Contains(item))
                            removeList.Add(item);
                    }
                }

                meta = this.GetProperty(key);
                // A File value marked MakeRelative is stored relative to the document, but only
                // when the file exists. FileList entries are rewritten in place inside the
                // caller's collection.
                if (meta.Type == PropertyType.File)
                {
                    IFileProperty fileMeta = meta as IFileProperty;
                    if (fileMeta.MakeRelative)
                        value = this.GetRelativePath(value.ToString());
                }
                else if (meta.Type == PropertyType.FileList)
                {
                    StringDataCollection collection = value as StringDataCollection;
                    if (collection != null)
                    {
                        IFileListProperty fileListMeta = meta as IFileListProperty;
                        if (fileListMeta.MakeRelative)
                        {
                            for (int i = 0; i < collection.Count; i++)
                                collection[i] = GetRelativePath(collection[i]);
                        }
                    }
                }

                mProperties[key] = value;
                // Marks the document dirty and, when notify is true, raises DocModified carrying
                // the key.
                this.SetIsDirty(notify, key); 
            }
        }

        /// <summary>
        /// Get the DocManager instance assoicated with this DblmDocument instance.
        /// </summary>
        public IDocManager DocManager
        { 
            get { return DocVwMgr;  }
        }

        /// <summary>
        /// Gets the document IO processing message.
        /// </summary>
        public void UpdateIOProgress(string msg)
        {
            if (DocIOProgressed != null)
                DocIOProgressed(this, new DocIOEventArgs(this.Name, msg));
        }

        protected void UpdateIOProgressPct(int pct)
        {
            if (DocIOProgressed != null)
                DocIOProgressed(this, new DocIOEventArgs(this.Name, pct));
        }

        /// <summary>
        /// Event fired when contents are altered.
        /// </summary>
        public event EventHandler<DocEventArgs> DocModified;
        /// <summary>
        /// Event fired when IO has some status to report.
        /// </summary>
        public event EventHandler<DocIOEventArgs> DocIOProgressed;

        public void AddViewFilter(IViewFilter filter)
        {
            this.mViewFilters.Add(filter);
            this.IsDirty = true;
        }

        public void RemoveViewFilter(IViewFilter filter)
        {
            if (this.mViewFilters != null)
            {
                if (this.mViewFilters.Remove(filter))
                    this.IsDirty = true;
            }
        }

        public bool HasViewFilters
        {
            get { return this.mViewFilters != null && this.mViewFilters.Count > 0; }
        }

        public ReadOnlyCollection<IViewFilter> ViewFilters
        {
            get
            {
                if (this.mViewFilters != null)
                    return new ReadOnlyCollection<IViewFilter>(this.mViewFilters);
                return new ReadOnlyCollection<IViewFilter>(new List<IViewFilter>());
            }
        }

        /// <summary>
        /// Writes a separate filter file holding the template id followed by the filter list; IO
        /// and argument errors are discarded.
        /// </summary>
        public void SaveFilters(string filename)
        {
            FileStream stream = null;
            IFormatter formatter = null;

            try
            {
                formatter = new BinaryFormatter();
                using (stream = new FileStream(filename, FileMode.Create))
                {
                    formatter.Serialize(stream, this.TemplateId);
                    formatter.Serialize(stream, this.mViewFilters);
                }
            }
            catch (ArgumentException) {}
            catch (IOException) {}
        }

        public void LoadFilters(string filename)
        {
            FileStream stream    = null;
            IFormatter formatter = null;
            try
            {
                formatter = new BinaryFormatter();
                formatter.Binder = new DranoNoSerializationBinder();
                using (stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // Verify these filters are supported by this template.
                    Guid templateId = (Guid)formatter.Deserialize(stream); 
                    // Existing filters are cleared before the id check, so a file saved for
                    // another template leaves the document with no filters.
                    if (mViewFilters == null)
                        this.mViewFilters = new List<IViewFilter>();
                    else
                        this.mViewFilters.Clear();

                    if (templateId == this.TemplateId)
                    {
                        this.mViewFilters = (List<IViewFilter>)formatter.Deserialize(stream);
                    }
                }
            }
            catch (IOException) { }
            catch (ArgumentException) { }
        }

        public string TemplateVersion { get; protected set; }

        /// <summary>
        /// Example: "C:\models\plant.dno" gives the name "plant".
        /// </summary>
        protected void SetDocName(string filename)
        {
            FileInfo info        = new FileInfo(filename);
            this.mDocName = info.Name.Substring(0, info.Name.Length - info.Extension.Length);
        }

        #region Property Updating

        private Space GetHostSpace()
        {
            return this.GetValue("Model.Space") as Space;
        }

        /// <summary>
        /// Only Space-format positions change; others are returned as given. The host space is
        /// assigned onto the passed object itself before the validity check.
        /// </summary>
        private Position UpdatePosition(Position pos, String key)
        {
            Position newPos = pos;
            if (pos != null)
            {
                if (pos.Format == PositionFormat.Space)
                {
                    pos.Space = this.GetHostSpace();
                    if (pos.Space == null)
                        newPos = null;
                    else
                    {
                        // The host space DOES NOT contain position object, so switch to default position if available.
                        if (!pos.Space.IsValidPosition(pos))
                        {
                            newPos = pos.Space.GetDefaultPosition();
                        }
                    }
                }
            }
            return newPos;
        }

        /// <summary>
        /// The collection is copied only if some item is Space-format; either way the returned
        /// collection gets the current host space assigned.
        /// </summary>
        private PositionDataCollection UpdatePositionDataCollection(PositionDataCollection pdc, String key)
        {
            // Do any of the items contain a space formatter?
            bool bUpdate = false;
            foreach(Position pos in pdc)
            {
                if (pos.Format == PositionFormat.Space)
                {
                    bUpdate = true;
                    break;
                }
            }

            PositionDataCollection newDataCol = pdc;
            if (bUpdate)
            {
                // Fix 'em all
                newDataCol = new PositionDataCollection();
                foreach (Position pos in pdc)
                {
                    newDataCol.Add(this.UpdatePosition(pos, key));
                }
            }
            newDataCol.Space = this.GetHostSpace();

            return newDataCol;
        }

        #endregion

        #region File IO

        /// <summary>
        /// Subclasses that write more data should call this base or keep the same layout, since
        /// ReadFile reads the filter list from this point in the stream.
        /// </summary>
        protected virtual void WriteFile(IFormatter formatter, System.IO.Stream stream)
        {
            formatter.Serialize(stream, this.mViewFilters);
        }

        protected virtual void ReadFile(IFormatter formatter, System.IO.Stream stream)
        {
            this.UpdateIOProgress("Loading view filters...");

            // The list is replaced by the deserialized one. A FileLoadException is logged through
            // DocVwMgr, leaving the filters empty, and any other exception reaches Load's caller.
            if (this.mViewFilters == null)
                this.mViewFilters = new List<IViewFilter>();
            else
                this.mViewFilters.Clear();
            try
            {
                this.mViewFilters = (List<IViewFilter>)formatter.Deserialize(stream);
                this.UpdateIOProgressPct(5);
            }
            catch (FileLoadException e)
            {
                if (this.DocVwMgr != null)
                {
                    string msg = e.FileName + " could not be found. Your version of DranoNo Studio may not be valid with this file.";
                    this.DocVwMgr.LogError("File Not Found", msg, this);
                }
            }
        }

        /// <summary>
        /// Maps a requested assembly to one the application can supply. The simple name is the text
        /// before the first comma, and "RenvoDor" is redirected to "DranoNo". An already loaded
        /// assembly with that simple name is returned first; otherwise the name plus ".dll" is
        /// loaded from the parent application's base path. Any failure returns null.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            String lib = args.Name.Substring(0, args.Name.IndexOf(','));

            if (lib == "RenvoDor")
                lib = "DranoNo";

            try
            {
                // Search the loaded assemblies by name.
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    String name = assembly.FullName.Substring(0, assembly.FullName.IndexOf(','));
                    if (name == lib)
                        return assembly;
                }

                String file = lib + ".dll";
                String path = System.IO.Path.Combine(this.DocVwMgr.ParentApp.BasePath, file);
                return Assembly.LoadFrom(path);
            }
            catch (Exception)
            {
            }
            return null;
        }
        
        #endregion

        protected Dictionary<string, object> PropertySet {  get { return mProperties; } }
        /// <summary>
        /// Set only by Initialize; members that use it, such as Properties, GetProperty and
        /// DocManager, need Initialize to have run.
        /// </summary>
        protected IDocManager DocVwMgr { get; set; }
    }
}
