using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using VisualHint.SmartPropertyGrid;

using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Extensions
{
    /// <summary>
	/// This is the dranoNo editor class.  It subclasses <see cref="UITypeEditor"/> approriately to
	/// provide support for editing dranoNo objects (BRIX and Models).
    /// </summary>
	public abstract class DranoNoEditor : UITypeEditor
	{
		//-- construction ------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public DranoNoEditor()
		{
		}

		//-- static services ---------------------
        /// <summary>
        /// Gets the property associated with this editor.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The property.</returns>
        public static IMetaProperty GetProperty(ITypeDescriptorContext context)
		{
            // Returns null when the context carries no OwnerInfo, so callers must check before
            // using the property.
            OwnerInfo info = GetOwnerInfo(context);
            if (info != null)
                return info.Property;
			return null;
		}

        /// <summary>
        /// Gets the owner associated with this editor.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The owner.</returns>
        public static IPropertyOwner GetOwner(ITypeDescriptorContext context)
        {
            OwnerInfo info = GetOwnerInfo(context);
            if (info != null)
                return info.Owner;
            return null;
        }

        /// <summary>
        /// Gets the application associated with this editor.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The application.</returns>
        public static IDranoNoApp GetApplication(ITypeDescriptorContext context)
        {
            // The application comes from the same OwnerInfo as the property, so it is null
            // whenever GetProperty is null.
            OwnerInfo info = GetOwnerInfo(context);
            if (info != null)
                return info.Application;
            return null;
        }

        /// <summary>
        /// Gets the host associated with this editor.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The host.</returns>
        public static IBrixOwner GetHost(ITypeDescriptorContext context)
        {
            // The host is the owner of the edited item, taken from the same OwnerInfo; null when
            // no OwnerInfo is attached.
            OwnerInfo info = GetOwnerInfo(context);
            if (info != null)
                return info.Host;
            return null;
        }

        /// <summary>
        /// Gets the forms editor associated with this editor.
        /// </summary>
        /// <param name="provider">The service provider.</param>
        /// <returns>The editor.</returns>
		public static IWindowsFormsEditorService GetFormsEditorService(IServiceProvider provider)
		{
			// Returns null when the provider offers no forms editor service, for example outside a
			// drop-down or modal edit.
			return provider.GetService (typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
		}

		//-- base support ------------------------
        static OwnerInfo GetOwnerInfo(ITypeDescriptorContext context)
        {
            // The grid passes a PropertyValueManaged as the instance; any other instance, or a
            // missing enumerator or property, yields null rather than an exception.
            PropertyValueManaged managed = context.Instance as PropertyValueManaged;
            OwnerInfo info = null;
            if (managed != null &&
                managed.OwnerEnumerator != null &&
                managed.OwnerEnumerator.Property != null)
                info = managed.OwnerEnumerator.Property.Tag as OwnerInfo;
            return info;
        }

	}
}
