/*
 * Holds one view definition: its identity, publisher, image, view class, palettes, the contexts it
 * accepts, its view filters and its property filters. The template is either built empty and
 * filled through the protected setters and Add methods, or built from a serialized definition
 * whose sections are converted one by one by the Init helpers. The filter type chosen at
 * construction drives GetFilteredProperties, which rewrites or drops a property list's entries.
 * Those entries are matched against the stored property filters. SupportsContext and
 * DefaultViewFilter are read-only queries over the lists the constructor fills.
 */
namespace DranoNo.Views
{
	using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;
    using SerializedViewTemplate = RenvoDor.Platform.Serialization.viewTemplate;

	/// <summary>
	/// Defines a view and its visual presentation within the DranoNo application.
	/// </summary>
	public class ViewTemplate : IViewTemplate
	{	
        private DranoNo.Platform.AuthorInformation mPublisher;
		private string mName;
        private Guid mId;
        private string mDescription;
        private Image mImage;
        private IClassInfo mViewClass;
        private bool mSupportsFilters;
        private List<IViewFilter> mViewFilters;
        private PropertyFilterType mPropertyFilterType;
        private List<IPropertyFilter> mPropertyFilters;
        private List<Guid> mPaletteIds;
        private List<string> mContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewTemplate"/> class.
        /// </summary>
        public ViewTemplate()
        {
            // Starting at None means GetFilteredProperties passes property lists through unchanged
            // until a filter type is set.
            mPropertyFilterType = PropertyFilterType.None;
            mPublisher = new DranoNo.Platform.AuthorInformation();
            mPaletteIds = new List<Guid>();
            mContext = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewTemplate"/> class from a serialized view template definition.
        /// </summary>
        /// <param name="parentApp">The parent app.</param>
        /// <param name="definition">The definition.</param>
        public ViewTemplate( DranoNo.Platform.IDranoNoApp parentApp, SerializedViewTemplate definition )
        {
            // With a null definition every field keeps its default value and no list is created.
            if ( definition != null )
            {
                mName = definition.name;
                // The Guid constructor throws if the serialized id is not a valid Guid string.
                mId = new Guid( definition.id ); 

                mPublisher = ( DranoNo.Platform.AuthorInformation )BrixFactory.CreatePublisher( definition.publisher );
                mImage = BrixFactory.CreateImage( definition.image );
                mViewClass = BrixFactory.CreateClassInfo( definition.@class );

                mSupportsFilters = definition.supportsViewFilters;
                // The serialized action is matched to PropertyFilterType by name, ignoring case,
                // so both enums must keep matching member names; Enum.Parse throws on a name with
                // no match.
                mPropertyFilterType = (PropertyFilterType)Enum.Parse( typeof( PropertyFilterType ), definition.propertyFilterAction.ToString(), true );

                // The Init calls come after the id and filter type are set: InitViewFilters stamps
                // each filter with mId, and InitPropertyFilters only reads entries when the filter
                // type is DefaultOverride or Override.
                this.AllowDrilldown = definition.allowDrilldown;
                InitPalettes( definition.palettes );
                // Each filter added here goes through AddViewFilter, which sets mSupportsFilters
                // to true, so any deserialized filter overrides a false supportsViewFilters value.
                InitViewFilters( definition.viewFilters );       
                InitPropertyFilters( definition.propertyFilters );
                InitContext( definition.context ); 
            }
        }
        public virtual void Initialize( DranoNo.Platform.IDocManager mgr, IList<Documents.IDocTemplate> registeredDocuments, IList<IViewTemplate> registeredViews, IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections )
        {
            if ( mViewFilters != null )
            {
                foreach ( IViewFilter filter in mViewFilters )
                {
                    
                }
            }
        }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return mName; }
			protected set { mName = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether [allow drill down].
        /// </summary>
        /// <value><c>true</c> if [allow drill down]; otherwise, <c>false</c>.</value>
        public bool AllowDrilldown { get; protected set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            get { return mId; }
            protected set { mId = value; }
        }

        /// <summary>
        /// Gets or sets the publisher.
        /// </summary>
        /// <value>The publisher.</value>
        public DranoNo.Platform.AuthorInformation Publisher
        {
            get { return mPublisher; }
            protected set { mPublisher = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return mDescription; }
            protected set { mDescription = value; }
        }

        /// <summary>
        /// Returns the first filter in list order whose IsDefault is set, or null when there are no
        /// filters or none is marked default.
        /// </summary>
        public IViewFilter DefaultViewFilter
        {
            get 
            {
                if ( mViewFilters != null )
                {
                    foreach ( IViewFilter filter in mViewFilters )
                    {
                        if ( filter.IsDefault )
                            return filter;
                    }
                }

                return null;
            }
        }

        public Image Image
        {
            // When no image was supplied, the shared ViewTemplate resource image is returned, so
            // callers never see null from here.
            get { return mImage != null ? mImage : Resources.ViewTemplate; }
            protected set { mImage = value; }
        }

        /// <summary>
        /// The base template always reports a valid license; derived templates can override this to
        /// restrict use.
        /// </summary>
        public virtual bool ValidLicense
        {
            get { return true; }
        }


        public IClassInfo ViewClass
        {
            get { return mViewClass; }
            set { mViewClass = value; }
        }

        public bool SupportsViewFilters
        {
            get { return mSupportsFilters; }
            protected set { mSupportsFilters = value; }
        }

        /// <summary>
        /// An empty context list means the view accepts every context; otherwise the match is an
        /// exact, case-sensitive string comparison.
        /// </summary>
        public bool SupportsContext( string context )
        {
            return mContext.Count == 0 || mContext.Contains( context );
        }
        public ReadOnlyCollection<IViewFilter> ViewFilters
        {
            // The wrapper is a read-only view over the live list, so filters added later show
            // through an instance already returned; an empty collection stands in when no list
            // exists.
            get { return mViewFilters != null ? new ReadOnlyCollection<IViewFilter>( mViewFilters ) : new ReadOnlyCollection<IViewFilter>( new List<IViewFilter>() ); }
        }

        public PropertyFilterType PropertyFilterType
        {
            get { return mPropertyFilterType; }
            protected set { mPropertyFilterType = value; }
        }

        public ReadOnlyCollection<IPropertyFilter> PropertyFilters
        {
            get { return mPropertyFilters != null ? new ReadOnlyCollection<IPropertyFilter>( mPropertyFilters ) : new ReadOnlyCollection<IPropertyFilter>( new List<IPropertyFilter>() ); }
        }
        
        /// <summary>
        /// Gets the filtered properties as defined by the view definition.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns></returns>
        public ReadOnlyCollection<IPropertyInfo> GetFilteredProperties( ReadOnlyCollection<IPropertyInfo> properties )
        {
            ReadOnlyCollection<IPropertyInfo> filtered = null;
            List<IPropertyInfo> props = null;
            IPropertyFilter filter = null;
            IMetaProperty meta = null;
            switch ( mPropertyFilterType )
            {
                case PropertyFilterType.None:
                    filtered = properties;
                    break;
                case PropertyFilterType.All:
                    filtered = new ReadOnlyCollection<IPropertyInfo>( new List<IPropertyInfo>() );
                    break;
                case PropertyFilterType.ReadOnly:
                    props = new List<IPropertyInfo>();
                    foreach ( IPropertyInfo prop in properties )
                    {
                        // Metadata is cloned before ReadOnly is changed so the caller's shared
                        // property metadata is not modified.
                        meta = (IMetaProperty)prop.MetaProperty.Clone();
                        meta.ReadOnly = true;

                        props.Add( new PropertyInfo( meta, prop.Value ) );
                    }
                    filtered = new ReadOnlyCollection<IPropertyInfo>( props );
                    break;
                case PropertyFilterType.DefaultOverride:
                    props = new List<IPropertyInfo>();
                    foreach ( IPropertyInfo pi in properties )
                    {
                        // List.Find returns the first filter whose Match accepts the key, so when
                        // several filters match, their order in the list decides which ReadOnly
                        // flag applies.
                        filter = mPropertyFilters != null ? mPropertyFilters.Find( pf => pf.Match( pi.MetaProperty.Key, false ) ) : null;
                        if ( filter != null )
                        {
                            meta = (IMetaProperty)pi.MetaProperty.Clone();
                            meta.ReadOnly = filter.ReadOnly;

                            props.Add( new PropertyInfo( meta, pi.Value ) );
                        }
                        else
                        {
                            // Unmatched properties are passed through as the original instances,
                            // not copies.
                            props.Add( pi );
                        }
                    }
                    filtered = new ReadOnlyCollection<IPropertyInfo>( props );
                    break;
                case PropertyFilterType.Override:
                    props = new List<IPropertyInfo>();
                    foreach ( IPropertyInfo pi in properties )
                    {
                        // Unlike DefaultOverride, properties that no filter matches are left out,
                        // so an empty or missing filter list yields an empty result.
                        filter = mPropertyFilters != null ? mPropertyFilters.Find( pf => pf.Match( pi.MetaProperty.Key, false ) ) : null;
                        if ( filter != null )
                        {
                            meta = (IMetaProperty)pi.MetaProperty.Clone();
                            meta.ReadOnly = filter.ReadOnly;
                            props.Add( new PropertyInfo( meta, pi.Value ) );
                        }
                    }
                    filtered = new ReadOnlyCollection<IPropertyInfo>( props );
                    break;
            }
            return filtered;
        }

        public IList<Guid> PaletteIds
        {
            // Returns a read-only wrapper, so palettes can only be added through AddPalette.
            get { return mPaletteIds.AsReadOnly(); }
        }

        /// <summary>
        /// Ignores an id already present, so each palette appears once.
        /// </summary>
        public void AddPalette( Guid id )
        {
            if ( mPaletteIds == null )
                mPaletteIds = new List<Guid>();
            if ( !( mPaletteIds.Contains( id ) ) )
                mPaletteIds.Add( id );
        }

        /// <summary>
        /// Convenience overload that filters the owner's current property list; owner must not be
        /// null.
        /// </summary>
        public ReadOnlyCollection<IPropertyInfo> GetFilteredProperties( IPropertyOwner owner )
        {
            return GetFilteredProperties(owner.Properties);
        }

        /// <summary>
        /// Replaces any existing palette list; ids read here are not de-duplicated, and a malformed
        /// id string makes the Guid constructor throw.
        /// </summary>
        private void InitPalettes( RenvoDor.Platform.Serialization.GuidList paletteIds )
        {
            mPaletteIds = new List<Guid>();

            if ( paletteIds != null && paletteIds.id != null )
            {
                foreach ( string id in paletteIds.id )
                    mPaletteIds.Add( new Guid( id ) );
            }
        }

        private void InitViewFilters( RenvoDor.Platform.Serialization.ViewFilter[] filters )
        {
            ViewFilter viewFilter = null;
            if ( filters != null )
            {
                foreach ( RenvoDor.Platform.Serialization.ViewFilter vf in filters )
                {
                    // Each filter is tied to this template's id, so mId must already be set; every
                    // deserialized filter also gets Guid.Empty and false for its third and fourth
                    // arguments.
                    viewFilter = new ViewFilter( vf.name, mId, Guid.Empty, false, vf.@default );

                    if ( vf.brix != null )
                    foreach ( RenvoDor.Platform.Serialization.BrixFilter spec in vf.brix )
                    {
                        BrixFilter filter = new BrixFilter( new Guid( spec.id ) );

                        // A brix entry without ports still adds a BrixFilter, with no ports
                        // recorded.
                        if ( spec.port != null )
                        {
                            foreach ( string n in spec.port )
                            {
                                filter.AddPort( n );
                            }
                        }

                        viewFilter.AddBrixFilter( filter );
                    }

                    AddViewFilter( viewFilter );
                }
            }
        }

        private void InitPropertyFilters( RenvoDor.Platform.Serialization.PropertyFilterEntry[] properties )
        {
            // Entries are read only for the two filter types that consult mPropertyFilters; for
            // None, All or ReadOnly they are discarded and the list stays null.
            if ( properties != null && ( mPropertyFilterType == PropertyFilterType.DefaultOverride || mPropertyFilterType == PropertyFilterType.Override ) )
            {
                mPropertyFilters = new List<IPropertyFilter>();

                foreach ( RenvoDor.Platform.Serialization.PropertyFilterEntry prop in properties )
                {
                    // A missing or empty name builds the filter from the category alone; otherwise
                    // category and name are both used.
                    if ( prop.name == null || prop.name.Length == 0 )
                        mPropertyFilters.Add( new PropertyFilter( prop.category, prop.@readonly ) );
                    else
                        mPropertyFilters.Add( new PropertyFilter( prop.category, prop.name, prop.@readonly ) );
                }
            }
        }

        private void InitContext( string[] context )
        {
            // Always leaves a fresh list, so an absent or empty context array makes the template
            // accept every context.
            mContext = new List<string>();
            if ( context != null && context.Length > 0 )
                mContext.AddRange( context );
        }

        /// <summary>
        /// Duplicates are detected with the filter's Equals; adding any new filter also marks the
        /// template as supporting view filters.
        /// </summary>
        protected void AddViewFilter( IViewFilter filter )
        {
            if ( mViewFilters == null )
                mViewFilters = new List<IViewFilter>();
            if ( !( mViewFilters.Contains( filter ) ) )
            {
                mViewFilters.Add( filter );
                mSupportsFilters = true;
            }
        }

        public void AddContext( string context )
        {
            if ( !( mContext.Contains( context ) ) )
                mContext.Add( context );
        }
        /// <summary>
        /// Unlike AddViewFilter, duplicates are detected by comparing Key, so a second filter with
        /// an existing key is silently ignored.
        /// </summary>
        protected void AddPropertyFilter( IPropertyFilter filter )
        {
            if ( mPropertyFilters == null )
                mPropertyFilters = new List<IPropertyFilter>();
            if ( mPropertyFilters.Find( pf => pf.Key == filter.Key ) == null )
            {
                mPropertyFilters.Add( filter );
            }
        }
        public override string ToString()
        {
            // Returns the name, which is null for a template built with the default constructor
            // until Name is set.
            return mName;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
