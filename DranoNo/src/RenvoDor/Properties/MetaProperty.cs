using System;
using RenvoDor.Model;
using System.Drawing.Design;
using RenvoDor.Platform;
using DranoNo.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties.Value;
using ClassInfo = RenvoDor.Platform.ClassInfo;

namespace RenvoDor.Properties
{
	/// <summary>
	/// Represents a property of a class. This class offers type safe 
	/// access to variables and direct access to get and set methods.
	/// </summary>
	public abstract class MetaProperty : IMetaProperty, ICloneable, IComparable<IMetaProperty>
	{
		#region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="category">Category name of the property</param>
        /// <param name="display">Display name of the property</param>
        /// <param name="description">Description of the property</param>
        /// <param name="editor">Name of the editor type for this property</param>
        /// <param name="readOnly">True if the property is read only</param>
        /// <param name="visibility">The property's visibility</param>
        protected MetaProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility)
        {
            mName = name;
            mCategory = category;
            mDisplayName = display;
            mDescription = description;

            if (editor != null)
            {
                // The editor info is copied into a new ClassInfo, so later changes to the caller's
                // object do not reach this property.
                mEditor = new ClassInfo(editor);
            }

            mReadOnly = readOnly;
            mVisibility = visibility;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        protected MetaProperty(MetaProperty rhs)
        {
            if (rhs != null)
            {
                // The copy shares the editor class info and the type with the source. The cached
                // editor instance, Order and Bindings are not copied.
                mType = rhs.mType;
                mName = rhs.mName;
                mCategory = rhs.mCategory;
                mDisplayName = rhs.mDisplayName;
                mDescription = rhs.mDescription;
                mEditor = rhs.mEditor;
                mReadOnly = rhs.mReadOnly;
                mVisibility = rhs.mVisibility;
            }
        }

		/// <summary>
		/// Construction based on a serialized property definition.
		/// </summary>
		/// <param name="definition">The serialized property definition</param>
		protected MetaProperty( Property definition )
		{
            // A null definition leaves every field at its default, so Name, Category and
            // Description stay null rather than empty.
            if (definition != null)
            {
                mName = (definition.name != null) ? definition.name : string.Empty;
                mCategory = (definition.category != null) ? definition.category : string.Empty;
                // A missing display name falls back to the name; the other text fields fall back
                // to the empty string.
                mDisplayName = (definition.display != null) ? definition.display : mName;
                mDescription = (definition.description != null) ? definition.description : string.Empty;

                this.Order = definition.order;

                if (definition.editor != null)
                {
                    mEditor = new ClassInfo(
                        definition.editor.path,
                        definition.editor.assembly,
                        definition.editor.@namespace,
                        definition.editor.@class
                        );
                }

                mReadOnly = definition.@readonly;

                // A visibility value with no case here leaves mVisibility at the enum's default
                // value.
                switch (definition.visibility)
                {
                    case VisibilityType.hidden:
                        mVisibility = Visibility.Hidden;
                        break;
                    case VisibilityType.visible:
                        mVisibility = Visibility.Visible;
                        break;
                    case VisibilityType.visibleIfEmbedded:
                        mVisibility = Visibility.VisibleIfEmbedded;
                        break;
                    case VisibilityType.visibleIfNotEmbedded:
                        mVisibility = Visibility.VisibleIfNotEmbedded;
                        break;
                }

                // Every property built from a definition is always Internal, and each listed
                // binding is added on top of that flag.
                mBindings = BindingTypes.Internal;
                if (definition.binding != null)
                {
                    foreach (BindingType b in definition.binding)
                    {
                        // Each binding is matched to a BindingTypes member by its name, ignoring
                        // case. Enum.Parse throws ArgumentException when no member has that name,
                        // and the exception is not caught here.
                        mBindings |= (BindingTypes)Enum.Parse(typeof(BindingTypes), b.ToString(), true);
                    }
                }
            }
		}

		#endregion Constructors

		#region Property Methods

		/// <summary>
		/// A unique key composed of Category and Name.
		/// </summary>
		public string Key { get { return (Category + "." + Name).Replace(" ", "-"); } }

		/// <summary>
		/// Name of this property (access key)
		/// </summary>
        public string Name { get { return mName; } }

        /// <summary>
        /// Name of the property displayed in dialogs
        /// </summary>
        public string DisplayName
        {
            get 
            { 
                return string.IsNullOrEmpty(mDisplayName)
                    ? mName
                    : mDisplayName;
            }
            protected set
            {
                mDisplayName = value;
            }
        }

        /// <summary>
        /// The category name of the property
        /// </summary>
        public string Category
        {
            get { return mCategory; }
        }

        /// <summary>
        /// Description of the property
        /// </summary>
        public string Description
        {
            get { return mDescription; }
        }

		/// <summary>
		/// Data type of this property (such as representing node, path or link indices)
		/// </summary>
		public PropertyType Type
		{
			get { return mType; }
			protected set { mType = value; }
		}

		/// <summary>
		/// Returns true if this property has an editor.
		/// </summary>
        public bool UsesCustomEditor
        {
            // This is true when either class info or an editor instance set directly is present.
            // It does not check that the plugin can actually be loaded.
            get { return (mEditor != null) || (mCustomEditor != null); }
        }

        /// <summary>
        /// Gets or sets the class information of the custom editor.
        /// </summary>
        public IClassInfo CustomEditorInfo
        {
            get { return mEditor; }
            set
            {
                mEditor = value;
                // The cached instance is dropped so the next read of CustomEditor creates the
                // editor from the new class info.
                mCustomEditor = null;
            }
        }

        /// <summary>
        /// Get the currently set custom editor type.
        /// </summary>
        public UITypeEditor CustomEditor
        {
            get
            {
                if (mCustomEditor != null) return mCustomEditor;

                mCustomEditor = null;

                // A missing file, bad image, missing constructor or bad argument makes the getter
                // return null instead of throwing. Any other exception still propagates.
                try
                {
                    if (mEditor != null)
                        mCustomEditor = PluginManager.CreateInstance(mEditor) as UITypeEditor;
                }
                catch (ArgumentException) { /*ignore exception*/ mCustomEditor = null; }
                catch (System.MissingMethodException) { /*ignore exception*/ mCustomEditor = null; }
                catch (System.BadImageFormatException) { /*ignore exception*/ mCustomEditor = null; }
                catch (System.IO.FileNotFoundException) { /*ignore exception*/ mCustomEditor = null; }

                return mCustomEditor;
            }
            set
            {
                mCustomEditor = value;
            }
        }

		/// <summary>
		/// Gets and sets a value indicating whether the property is read only
		/// </summary>
        public bool ReadOnly
        {
            get { return mReadOnly; }
            set { mReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets the visibility of the property.
        /// </summary>
        public Visibility Visibility
        {
            get { return mVisibility; }
            set { mVisibility = value; }
        }

        /// <summary>
        /// How this (potentially) Data Bindable property is linked with an external property.
        /// </summary>
        public BindingTypes Bindings
        {
            get { return mBindings; }
        }

        /// <summary>
        /// Default value of the property.
        /// </summary>
        public abstract object Default { get; }

		/// <summary>
		/// Checks if the value is valid for the property.
		/// </summary>
		/// <param name="val">Value to test for validity</param>
		/// <returns>true if the value is valid, false if not</returns>
		public virtual bool IsValid(object val)
		{
			return true;
		}

        /// <summary>
        /// The display order of the property.
        /// </summary>
        public int Order { get; set; }
		
		/// <summary>
		/// This always returns false, whatever value is passed.
		/// </summary>
		protected bool IsExternalValue(object val)
		{
			return false;
		}

        /// <summary>
        /// Checks if the specified value is valid for this property.
        /// </summary>
        /// <param name="owner">The owner of the property</param>
        /// <param name="val">The value to check validity for</param>
        /// <returns>True if the value is valid</returns>
        public virtual bool IsValid(IPropertyOwner owner, object val, ILogger logger)
        {
            return true;
        }
		
		/// <summary>
		/// Converts a value to a XML serializable value.
		/// </summary>
		/// <param name="value">Value to convert</param>
		/// <returns>Serializable value based on the argument value.</returns>
		public virtual object ValueToXml( object value )
		{
			// A data binding value is stored as its string form. Every other value is returned
			// unchanged for the serializer.
			if (value is DataBindingValue)
			{
				return ((DataBindingValue)value).ValueToString();
			}
			
			return value;
		}
		
		/// <summary>
		/// Converts a XML serialized valued to a value that the property(!) can interpret
		/// </summary>
		/// <param name="xml">XML value to convert</param>
		/// <returns>Value that can be interpreted by the MetaProperty.</returns>
		public virtual object XmlToValue( object xml)
		{
			return xml;
		}
		
		#endregion Property Methods
		
		#region methods

		/// <summary>
		/// Checks for equality
		/// </summary>
		/// <remarks>It is quite safe to check for equality of a (supposed to be) unique Key.</remarks>
		public override bool Equals(object obj)
		{
			// Two properties count as equal when their type, key, read-only flag and visibility
			// all match. Display name, description, editor and order are ignored.
			if( obj is IMetaProperty )
			{
				IMetaProperty mp = (IMetaProperty)obj;
				bool b = (Type == mp.Type);
				b &= this.Key.Equals(mp.Key);
				b &= (ReadOnly == mp.ReadOnly);
				b &= (this.Visibility == mp.Visibility);
				return b;
			}
			return base.Equals(obj);
		}
        /// <summary>Formats the DisplayName as string.</summary>
        public override string ToString() { return DisplayName; }
				
		/// <summary>
		/// Returns a hash code for the MetaProperty.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// The hash uses DisplayName, which Equals does not compare. Equal properties with
			// different display names can therefore hash differently, and this matters when they
			// are used as dictionary keys.
			return this.DisplayName.GetHashCode();
		}
		
		/// <summary>
		/// Clones the meta property object.
		/// </summary>
        /// <returns>A clone of this MetaProperty object.</returns>
        public virtual object Clone()
        {
            // The base class always returns null, so cloning works only where a derived class
            // overrides this.
            return null;
        }
		
		/// <summary>
		/// Compares two properties relative to their Order, Category and Display
		/// </summary>
        public int CompareTo(IMetaProperty other)
        {
            // Sorting goes by ascending Order, then by category, then by display name. The
            // comparison throws if other is null or if mCategory is null while the categories
            // differ.
            if (this.Order == other.Order)
            {
                if (mCategory == other.Category)
                    return this.DisplayName.CompareTo(other.DisplayName);
                else
                    return mCategory.CompareTo(other.Category);
            }

            // When the orders differ, only the sign is returned. Subtraction is not used, so it
            // cannot overflow.
            return (this.Order < other.Order) ? -1 : 1;
        }

		#endregion
		#region attributes

		private string mName, mDisplayName, mCategory, mDescription;
		private PropertyType mType;
		private IClassInfo mEditor;
		private bool mReadOnly;
		private Visibility mVisibility;
        private BindingTypes mBindings;

		private UITypeEditor mCustomEditor;

		#endregion attributes
	}
}
