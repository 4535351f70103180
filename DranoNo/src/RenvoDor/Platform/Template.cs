using System;
using System.Collections.Generic;
using System.Drawing;
using RenvoDor.Model;
using DranoNo;
using DranoNo.Platform;
using RenvoDor.Properties;
using RenvoDor.Platform.Serialization;

using StringProperty = RenvoDor.Properties.StringProperty;

namespace RenvoDor.Platform
{
	/// <summary>
	/// Implements static information about a RenvoDor, or Template.
	/// </summary>
    abstract public class Template : ITemplate
    {
		private IBrixManager mManager;
        private AuthorInformation mPublisher;
		private string mName;
        private Guid mId;                           // unique identifier for this RenvoDor type
        private Guid mParentId;                     // this RenvoDor type's parent type
        private TemplateType mTemplateType;         // the type of RenvoDor this is
        private RenvoDor.Model.ResourceInfo mImageResource;        // image information if retrieved from a resource in an assembly
        private string mImageFile;                  // image file if information is not embedded
        private Image mImage;                       // image (if stored)
        private DranoNo.Platform.Version mVersion;                   // version information provided by the user
		private ITemplate mParent;					// parent of this instance
		private List<Guid> mRefBrixTypeIds;			// Ids of types of BRIX referenced by properties
        private Dictionary<string, IMetaProperty> mProperties;        // this type's defined properties
        private Override[] mOverridesRef;			// overrides to the parent's properties
        private List<IPublication> mPublications = new List<IPublication>();		// what properties publish variables into the model
        private Dictionary<string, object> mDefaults;    // default property values

        protected Template()
        {
            mPublisher = new AuthorInformation();
            mProperties = new Dictionary<string, IMetaProperty>();
            mDefaults = new Dictionary<string, object>();
        }

		protected Template(Serialization.Template definition)
		{
			// A null definition leaves every field unset, including the property and default
			// dictionaries, which stay null.
			if (definition == null)
				return;

			// Throws if the id is missing or not in GUID format.
			mId = new Guid(definition.id);
			// A missing or empty parent yields Guid.Empty, which Initialize treats as a root type
			// and skips the parent lookup.
			if (definition.parent != null && definition.parent.Length > 0)
				mParentId = new Guid(definition.parent);
			else
				mParentId = Guid.Empty;
			// Matches the enum member by name, ignoring case, and throws if no TemplateType member
			// has that name.
			mTemplateType = (TemplateType) Enum.Parse(typeof(TemplateType), definition.type.ToString(), true);
            mPublisher = (AuthorInformation)BrixFactory.CreatePublisher(definition.publisher);

			// Must run before TemplateVersion and Name are set. It replaces the property and
			// default dictionaries, and those setters add their entries into them.
			InitProperties(definition.properties);
			if (definition.publications != null)
			{
				PublicationsArePublic = definition.publications.@public;
				InitPublications(definition.publications.property);
			}
			// The setter records the version as a property default, but the getter always reads it
			// back from Publisher.Version.
			if (mPublisher != null && mPublisher.Version != null)
				TemplateVersion = mPublisher.Version.ToString();
			else
				TemplateVersion = string.Empty;

			// Kept raw until Initialize, since an override key may name an inherited property that
			// can only be found once the parent is known.
			mOverridesRef = definition.overrides;
			Name = definition.name;
		}

		#region ITemplate Members (und kolleguen)

		/// <summary>
		/// Gets the manager responsible for this type.
		/// </summary>
		public IBrixManager BrixManager
		{
			get { return mManager; }
		}

        /// <summary>
        /// Gets the publisher information.
        /// </summary>
        /// <value>The publisher.</value>
        public IAuthorInformation Publisher
        {
            get { return mPublisher; }
            protected set 
            {mPublisher = (AuthorInformation)value; }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public IVersion Version
        {
            get { return mVersion; }
            protected set 
            { 
                mVersion = (DranoNo.Platform.Version) value;
                // The value must be a non-null DranoNo.Platform.Version; anything else fails in
                // the cast or in ToString.
                TemplateVersion = ((DranoNo.Platform.Version)value).ToString();
            }
        }

		/// <summary>The name, as lists of templates show it.</summary>
		public override string ToString()
		{
			return mName;
		}

		/// <summary>
		/// Gets the name, or label, of this type.
		/// </summary>
		public string Name
		{
			get { return mName; }
			protected set 
			{ 
				mName = value;
				// The resource key is expected as "namespace.key"; any other number of parts means
				// no name property is created.
				string[] names = Resources.propertyName.Split('.');

				// The property is added only on the first assignment; later assignments update the
				// stored default instead.
				if (!mProperties.ContainsKey(Resources.propertyName))
				{
					if (names.Length == 2)
					{
						StringProperty np = new StringProperty(names[1], names[0], names[1], Resources.txtBrixNameHelp, null, false, Visibility.VisibleIfNotEmbedded, mName, 255);
						mProperties.Add(np.Key, np);
					}
				}
				else
				{
					mDefaults[names[0] + "." + names[1]] = mName;	// force one that's been overridden
				}
			}
		}

        /// <summary>
        /// Gets or sets the template version (assigned by the template author).
        /// </summary>
        /// <value>The template version (assigned by the template author).</value>
        public string TemplateVersion
        {
            get
            {
                if (Publisher != null && Publisher.Version != null)
                    return Publisher.Version.ToString();
                else
                    return string.Empty;
            }
            set
            {
                string[] names = Resources.propertyCurrentVersion.Split('.');

				// Unlike Name, the default below is written on every assignment, whether or not
				// the property was just created.
				if (!mProperties.ContainsKey(Resources.propertyCurrentVersion))
				{
					if (names.Length == 2)
					{
                        StringProperty vp = new StringProperty(names[1], names[0], names[1], Resources.txtTemplateHelp, null, true, Visibility.Visible, value, 255);
						mProperties.Add(vp.Key, vp);
					}
				}

                mDefaults[Resources.propertyCurrentVersion] = value;
            }
        }

        /// <summary>
		/// Gets the unique ID associated with this type.
		/// </summary>
        public Guid Id
        {
            get { return mId; }
            protected set { mId = value; }
        }

		/// <summary>
		/// Gets the unique ID of the parent type from which this type inherits.
		/// </summary>
        public Guid ParentId
        {
            get { return mParentId; }
            protected set { mParentId = value; }
        }

        /// <summary>
        /// Gets the specific type of RenvoDor (data, simulation, situated).
        /// </summary>
        public TemplateType TemplateType
        {
            get { return mTemplateType; }
            protected set { mTemplateType = value; }
        }

        /// <summary>
        /// Does this type or any of its ancestors reference a RefBrix property?
        /// </summary>
        public bool HasRefBrixProperties
        {
            get 
            {
                // Checks this type first and only asks the ancestors when it has no ids of its
                // own.
                bool result = mRefBrixTypeIds != null && mRefBrixTypeIds.Count > 0;
                if (!result && mParent != null)
                    result |= mParent.HasRefBrixProperties;
                return result;
            }
        }

        /// <summary>
        /// Get a list of reference brix type Ids referenced in the properties of this type 
        /// or its ancestor types.
        /// </summary>
        public ICollection<Guid> RefBrixTypeIds
        {
            get
            {
                // Own ids come first, then the ancestors'. Ids are unique within one type only, so
                // the same id can appear more than once across levels.
                List<Guid> ids = new List<Guid>();
				if (mRefBrixTypeIds != null)
					ids.AddRange(mRefBrixTypeIds);
                if (mParent != null && mParent.HasRefBrixProperties)
                    ids.AddRange(mParent.RefBrixTypeIds);
                return ids;
            }
        }


		/// <summary>
		///  Gets a help string (description) of this brix type.
		/// </summary>
		public string Description
		{
			get { return mPublisher != null ? mPublisher.Description : string.Empty; }
			protected set
			{
				if (mPublisher != null)
					mPublisher.Description = value;
			}
		}

		/// <summary>
		/// Gets the type image.
		/// </summary>
		public virtual Image Image
		{
            get
            {
                // Falls back to the nearest ancestor with an image; null when no type in the chain
                // has one.
                if (mImage == null && mParent != null)
                    return mParent.Image;

                return mImage;
            }
            protected set { mImage = value; }
		}

		/// <summary>
		/// Gets the information necessary to retrieve the image resource from an assembly.
		/// </summary>
		public RenvoDor.Model.ResourceInfo ImageResource
		{
		    get { return mImageResource; }
            protected set { mImageResource = value; }
		}

		/// <summary>
		/// Gets the file path of where the image is stored.
		/// </summary>
		public string ImageFile
		{
			get { return mImageFile; }
            protected set { mImageFile = value; }
		}

        /// <summary>
        /// Gets or sets the source file.
        /// </summary>
        /// <value>The source file.</value>
        public string SourceFile { get; set; }

		/// <summary>
		/// Initializes the type after construction using the minimum necessary information.
		/// </summary>
		public virtual void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
		{
			mManager = mgr;
			// The parent must already be in registeredTemplates. If no entry matches, mParent
			// stays null and the type behaves as a root.
			if (mParentId != Guid.Empty)
			{
				// seek parent
				foreach (ITemplate type in registeredTemplates)
				{
					if (type.Id == mParentId)
					{
						mParent = type;
						break;
					}
				}
			}

			// Runs after the parent lookup because InitOverrides resolves keys through
			// GetProperty, which spans the ancestors.
			if (mOverridesRef != null)
			{
				object[] overrides = mOverridesRef;
				InitOverrides(overrides);
				// force the refref list to release the references
				mOverridesRef = null;
			}

			// Only done when a parent exists. Keys are collected first and removed afterwards
			// because removing from a Dictionary during enumeration throws.
			if (mDefaults != null && mParent != null)
			{
				// remove any defaults that do not belong to a known
				// property or are not valid for that property
				List<string> invalids = new List<string>();

				foreach (KeyValuePair<string, object> kvp in mDefaults)
				{
					IMetaProperty meta = GetProperty(kvp.Key);
					if (meta == null || !meta.IsValid(kvp.Value))
						invalids.Add(kvp.Key);
				}

				foreach (string key in invalids)
				{
					mDefaults.Remove(key);
				}
				invalids.Clear();
				invalids = null;
			}
		}

        /// <summary>
        /// Gets a list of all type identifiers from which we inherit properties and timers.
        /// </summary>
        public IList<Guid> TemplateIds
        {
            get
            {
                List<Guid> ids = new List<Guid>();
                // Own id first, then ancestors nearest first. For example, child C of B of A gives
                // [C, B, A].
                ids.Add(mId);
                AddParentId(ref ids);
                return ids;
            }
        }

		/// <summary>
		/// Gets a dictionary of all properties affecting a brix instance of this type.
		/// </summary>
		/// <remarks>This property resolves our positional hierarchy for inheritance (basically
		/// to support property overriding.</remarks>
		public ICollection<IMetaProperty> Properties
		{
			get
			{
                List<IMetaProperty> list = new List<IMetaProperty>();
				// Own properties come first, and FillProperties then adds only ancestor keys not
				// yet present, so the nearest definition of a key wins.
				if (mProperties != null && mProperties.Count > 0)
				{
					foreach (KeyValuePair<string, IMetaProperty> kvp in mProperties)
					{
						list.Add(kvp.Value);
					}
				}
				if (Parent != null)
				{
					Parent.FillProperties(ref list);
				}

                return list.AsReadOnly();
			}
		}

		protected IDictionary<string, IMetaProperty> AllProperties
		{
			get
			{
				// Built afresh on every call, so each GetProperty walks the whole hierarchy. Own
				// entries go in before the parent's, so a key redefined here hides the inherited
				// one.
				Dictionary<string, IMetaProperty> list = new Dictionary<string, IMetaProperty>();
				if (mProperties != null && mProperties.Count > 0)
				{
					foreach (KeyValuePair<string, IMetaProperty> kvp in mProperties)
					{
						list.Add(kvp.Key, kvp.Value);
					}
				}
				// Parent is null when the parent is not a Template, so such a parent contributes
				// no properties here even though mParent is set.
				if (Parent != null)
				{
					foreach (KeyValuePair<string, IMetaProperty> kvp in Parent.AllProperties)
					{
						if (!list.ContainsKey(kvp.Key))
							list.Add(kvp.Key, kvp.Value);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Gets a dictionary of properties defined in this type's scope only.
		/// </summary>
		public ICollection<IMetaProperty> MyProperties
		{
			get
			{
				List<IMetaProperty> list = new List<IMetaProperty>();
				if (mProperties != null && mProperties.Count > 0)
				{
					foreach (KeyValuePair<string, IMetaProperty> kvp in mProperties)
					{
						list.Add(kvp.Value);
					}
				}
				return list.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets an array of properties being published.
		/// </summary>
        public ICollection<IPublication> Publications
		{
			get
			{
                // Own publications first, then the ancestors'. Duplicates across levels are kept,
                // while GetPublication returns the nearest match.
                List<IPublication> list = new List<IPublication>(mPublications);
				if (mParent != null)
					list.AddRange(mParent.Publications);
                return list.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets whether the properties publish (observed), subscribe (shared) or both to (public) the system.
		/// </summary>
		public bool PublicationsArePublic
		{
			get;
			protected set;
		}

		/// <summary>
		/// Searches the type's hierarchy for the publication information of the property with a specified identifier.
		/// </summary>
		/// <param name="id">identifier.</param>
		/// <returns>The IPublication instance.</returns>
		public IPublication GetPublication(int id)
		{
			IPublication result = mPublications.Find(t => t.Id == id);
			if (result == null && mParent != null)
				result = mParent.GetPublication(id);
			return result;
		}
		
		/// <summary>
		/// Looks up a property from among all defined for this instance.
		/// </summary>
		/// <param name="key">The property's key.</param>
		/// <returns>The IMetaProperty instance by the specified key. 
		/// Returns null if no IMetaProperty is registered for the key.</returns>
		public IMetaProperty GetProperty(string key)
		{
			IMetaProperty value = null;
            AllProperties.TryGetValue(key, out value);
			return value;
		}
		
		/// <summary>
		/// Gets the default value for a named property.
		/// </summary>
		/// <param name="key">A property key in the form "{nameSpace}.{propertyKey}".</param>
		/// <returns>The default value of the property</returns>
		public object Default(string key)
		{
			object value = null;
			if (mDefaults != null)
			{
				mDefaults.TryGetValue(key, out value);
			}
			// A stored null counts as absent, so a type cannot hide an inherited default by
			// storing null.
			if (value == null && mParent != null)
				value = mParent.Default(key);

			return value;
		}
		
		/// <summary>
		/// Determines whether this instance supports a specified property type.
		/// </summary>
		/// <param name="key">name of the property.</param>
		/// <param name="type">Property type.</param>
		/// <returns><c>True</c> if this instance supports the specified property type; otherwise, <c>false</c>.</returns>
		public bool SupportsProperty(string key, PropertyType type)
		{
			IMetaProperty meta = GetProperty(key);
			return meta != null && meta.Type == type;
		}

        /// <summary>
        /// Determines whether this instance has properties of a specified property type.
        /// </summary>
        /// <param name="type">The PropertyType.</param>
        /// <returns><c>True</c> if this instance supports the specified property type; otherwise, <c>false</c>.</returns>
        public bool HasPropertiesOfType(PropertyType type)
        {
            // Looks at this type's own properties only, while GetPropertiesOfType also includes
            // the ancestors.
            foreach (IMetaProperty p in mProperties.Values)
            {
                if (p.Type == type)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the list of properties of a given type.
        /// </summary>
        /// <param name="type">The property type.</param>
        /// <returns>A list of properties matching the type provided.</returns>
        public IList<IMetaProperty> GetPropertiesOfType(PropertyType type)
        {
            List<IMetaProperty> list = new List<IMetaProperty>();
            // Ancestor properties are appended even when this type redefines the same key, so one
            // key can appear more than once.
            foreach (IMetaProperty p in mProperties.Values)
            {
                if (p.Type == type)
                    list.Add(p);
            }

            if (mParent != null)
                list.AddRange(mParent.GetPropertiesOfType(type));
            return list;
        }
		
		#endregion
		
        /// <summary>
        /// A convenience function which checks to see if dictionaries of properties are the same.
        /// </summary>
        /// <param name="lhsProperties">Left hand side properties.</param>
        /// <param name="rhsProperties">Right hand side properties.</param>
        /// <returns></returns>
		protected static bool PropertiesMatch(IDictionary<string, IMetaProperty> lhsProperties, IDictionary<string, IMetaProperty> rhsProperties)
		{
		    // Entry order does not matter. Each key must exist on both sides, and its properties
		    // must compare equal with Equals.
		    bool result = lhsProperties.Count == rhsProperties.Count;
		    if (result)
		    {
		        foreach (KeyValuePair<string, IMetaProperty> pair in lhsProperties)
		        {
		            if (!result)
		                break;

		            if (!rhsProperties.ContainsKey(pair.Key))
		                result = false;
		            else
		            {
		                IMetaProperty meta;
		                if (rhsProperties.TryGetValue(pair.Key, out meta))
		                    result = pair.Value.Equals(meta);
		            }
		        }
		    }
		    return result;
		}
		
        /// <summary>
        /// Gets the direct, casted parent.
        /// </summary>
        /// <value>The parent.</value>
		protected Template Parent
		{
			// Null when the parent exists but is not a Template; recursion through Parent stops
			// there.
			get { return mParent as Template; }
			set { mParent = value; }
		}

        /// <summary>
        /// Gets the dictionary of properties owned by this type.
        /// </summary>
        /// <value>The property set.</value>
		protected Dictionary<string, IMetaProperty> PropertySet
        {
			get { return mProperties; }
		}

        /// <summary>
        /// Gets the defaults dictionary.
        /// </summary>
        /// <value>The defaults.</value>
        protected Dictionary<string, object> Defaults
        {
            get { return mDefaults; }
        }
		
        /// <summary>
        /// Loads the image.
        /// </summary>
        /// <param name="imageInfo">The image info.</param>
		protected void LoadImage(Serialization.ResourceInfo imageInfo)
		{
			RenvoDor.Model.ResourceInfo info = null;
		    if (imageInfo != null)
			{
		        info = new RenvoDor.Model.ResourceInfo(imageInfo.path, imageInfo.assembly, imageInfo.manager, imageInfo.resource);
        	}
			// The image is reassigned on every call, including when imageInfo is null.
			Image = PluginManager.GetImage(info);
		}

        #region Protected Methods

		/// <summary>
		/// Adds a property.
		/// </summary>
		/// <param name="key">Key, or name, of the property.</param>
		/// <param name="property">Instance of the Property type.</param>
		protected void AddProperty(string key, IMetaProperty property)
		{
		    // The first registration of a key wins; a later one with the same key is ignored.
		    if (!mProperties.ContainsKey(key))
            {
		        mProperties.Add(key, property);
		        UpdateRefTypesList(property);
	        }
        }

		/// <summary>
		/// Adds a new property.
		/// </summary>
		/// <param name="key">Key, or name, of the property.</param>
		/// <param name="property">Instance of the Property type.</param>
		/// <param name="defaultValue">Default value for the property.</param>
		protected void AddPropertyAndDefault(string key, IMetaProperty property, object defaultValue)
		{
		    AddProperty(key, property);
		    // The default is written even when AddProperty ignored the property as a duplicate.
		    mDefaults[key] = defaultValue;
		    UpdateRefTypesList(property);
		}

		private void UpdateRefTypesList(IMetaProperty property)
		{
            switch (property.Type)
            {
            case PropertyType.ReferenceBrix:
            case PropertyType.BrixVector:
            case PropertyType.ConnectorVector:
                IReferenceBrixProperty refBrix = property as IReferenceBrixProperty;
                if (refBrix != null)
                {
                    if (mRefBrixTypeIds == null)
                        mRefBrixTypeIds = new List<Guid>();
                    // mManager is assigned only in Initialize, so properties registered during
                    // construction get null here.
                    refBrix.BrixManager = mManager;
                    // Only the first id in ReferenceBrixIds is recorded, and only once per type.
                    if (refBrix.ReferenceBrixIds != null && refBrix.ReferenceBrixIds.Count > 0 &&
                        !mRefBrixTypeIds.Contains(refBrix.ReferenceBrixIds[0]))
                        mRefBrixTypeIds.Add(refBrix.ReferenceBrixIds[0]);
                }
                break;
			}
		}

		/// <summary>
		/// Adds a publication to the list of those the Brix will add.
		/// </summary>
		/// <param name="property">Description of the property being published.</param>
		protected void AddObservedProperty(IPublication property)
		{
		    // Publications are unique by Id; a second one with the same Id is ignored.
		    if (mPublications.Find(p => p.Id == property.Id) == null)
				mPublications.Add(property);
		}
		
		#endregion
		
        #region Internal Methods
		/// <summary>
		/// Adds the identifiers of all ancestor types to the list.
		/// </summary>
		/// <param name="ids">List of all related type identifiers to this point.</param>
		private void AddParentId(ref List<Guid> ids)
        {
            // Stops when an id is already listed, so a cycle in the parent chain cannot recurse
            // forever.
            if (mParent != null && !ids.Contains(mParent.Id))
            {
                ids.Add(mParent.Id);
                if (Parent != null)
                    Parent.AddParentId(ref ids);
            }
		}
		
		/// <summary>
		/// Walks up the type hierarchy adding each property whose key is not
        /// already present in the list.
		/// </summary>
        /// <param name="properties">List of unique properties.</param>
        private void FillProperties(ref List<IMetaProperty> properties)
		{
		    if (mProperties != null && mProperties.Count > 0)
		    {
		        foreach (KeyValuePair<string, IMetaProperty> pr in mProperties)
		        {
		            if (properties.Find(meta => meta.Key == pr.Key) == null)
		                properties.Add(pr.Value);
		        }
		    }

		    if (Parent != null)
				Parent.FillProperties(ref properties);
		}
		
		#endregion
		

		#region private

		/// <summary>
		/// Instantiates the configurable properties for this instance.
		/// </summary>
        virtual protected void InitProperties()
		{
		}
		
		/// <summary>
		/// Instantiates the configurable properties for this instance from the configuration file definition.
		/// </summary>
		/// <param name="properties">Array of the properties from the configuration file.</param>
		/// <remarks>The default implementation simply instantiates the property list. Subclasses may
		/// implement more complicated behavior.</remarks>
        virtual protected void InitProperties(Serialization.Property[] properties)
		{
			// Replaces both dictionaries, discarding anything added before this call.
			mProperties = new Dictionary<string, IMetaProperty>();
			mDefaults = new Dictionary<string, object>();
			if (properties != null)
			{
				IMetaProperty meta = null;
				foreach (Serialization.Property prop in properties)
				{
					meta = BrixFactory.CreateMetaProperty(prop);
					if (meta != null)
					{
						// The first property with a given key wins, together with its default;
						// later duplicates are skipped.
						if (!mProperties.ContainsKey(meta.Key))
						{
							mProperties.Add(meta.Key, meta);
							mDefaults.Add(meta.Key, meta.Default);
						}
						UpdateRefTypesList(meta);
					}
				}
			}
		}
		
		/// <summary>
		/// Instantiates the publication mappings.
		/// </summary>
		/// <param name="publications">Array of the publications from the configuration file.</param>
		private void InitPublications(Serialization.Publication[] publications)
		{
			// Replaces any publications already registered.
			mPublications = new List<IPublication>();
			if (publications != null)
			{
				foreach (Serialization.Publication p in publications)
				{
					// The id must convert to an int and the type must name a PropertyType member,
					// ignoring case; otherwise this throws.
					mPublications.Add(new RenvoDor.Properties.Publication(Convert.ToInt32(p.id), p.name, p.description, 
                        (PropertyType)Enum.Parse(typeof(PropertyType), p.type.ToString(), true)));
				}
			}
		}
		
        /// <summary>
        /// Initializes any overrides this type specifies.
        /// </summary>
        /// <param name="overrides">array of overrides declared in the template file.</param>
		public void InitOverrides(object[] overrides)
		{
            object curVal = null;
            Override ov = null;

            if (overrides != null)
			{
				foreach ( object o in overrides)
				{
                    ov = o as Override;
                    // Keys are resolved across the whole hierarchy, so an override may target an
                    // inherited property. Unknown keys are ignored.
                    IMetaProperty meta = GetProperty(ov.key);
                    IBrixVectorProperty vector = meta as IBrixVectorProperty;
                    IReferenceBrixProperty reference = meta as IReferenceBrixProperty;
                    if (vector != null)
                        vector.BrixManager = mManager;
                    else if (reference != null)
                        reference.BrixManager = mManager;

                    if (ov != null && meta != null)
                    {
                        // The converted value goes into this type's own defaults, shadowing the
                        // parent's. A null result leaves the current default unchanged.
                        curVal = meta.XmlToValue(ov.Item);
                        if (curVal != null)
                            mDefaults[ov.key] = curVal;
                    }
				}
			}
		}
		
		#endregion

        protected void SetOverride(string key, object overrideVal)
        {
            // Only keys already in this type's own defaults are replaced; a key inherited from an
            // ancestor is ignored.
            if (mDefaults.ContainsKey(key))
                mDefaults[key] = overrideVal;
        }
		
		protected void AddProperty(IMetaProperty meta)
        {
            // A duplicate key is ignored entirely, leaving the existing property and default in
            // place.
            if (!mProperties.ContainsKey(meta.Key))
            {
                mProperties.Add(meta.Key, meta);
                mDefaults.Add(meta.Key, meta.Default);
                UpdateRefTypesList(meta);
            }
        }
	}
}
