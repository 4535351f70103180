using System;
using System.Collections.Generic;

using DranoNo.Platform;
using RenvoDor.Platform;

namespace DranoNo.Platform
{
	/// <summary>
	/// Add-In template information.
	/// </summary>
	public sealed class AddinInfo : IAddinInfo
	{
		/// <summary>
		/// Directory of plugin.
		/// </summary>
		private string mDirectory = null;

		/// <summary>
		/// Document templates - collection of IdocTemplateInfo.
		/// </summary>
		private List<ITemplateInfo> mDocTemplates = null;

		/// <summary>
		/// View templates - collection of ViewPairs.
		/// </summary>
		private List<ITemplateInfo> mViewTemplates = null;

		/// <summary>
		/// Brix templates - collection of strings.
		/// </summary>
		private List<ITemplateInfo> mBrixTemplates = null;

		/// <summary>
		/// Connection templates - collection of strings.
		/// </summary>
		private List<ITemplateInfo> mConnectionTemplates = null;

		/// <summary>
		/// Palette templates - collection of strings.
		/// </summary>
		private List<ITemplateInfo> mPaletteTemplates = null;

		/// <summary>
		/// Extension templates - collection of strings.
		/// </summary>
		private List<ITemplateInfo> mExtensions = null;

		/// <summary>
		/// Configuration Entries - collection of strings.
		/// </summary>
		private List<RenvoDor.Platform.IClassInfo> mConfigEntries = null;

        #region Constructors

		/// <summary>
		/// Construct an instance of an AddinInfo for an application.
		/// </summary>
		/// <param name="directory">Directory of library.</param>
		public AddinInfo(string directory)
		{
			// The directory is stored as given; nothing here checks or normalises it.
			mDirectory = directory;

			// All lists are created eagerly, so every collection property is non-null from
			// construction onward.
			mDocTemplates = new List<ITemplateInfo>();
			// Created up front so the Add methods need no null checks.
			mViewTemplates = new List<ITemplateInfo>();

			// User templates added by AddUserTemplate share this list with the Brix templates.
			mBrixTemplates = new List<ITemplateInfo>();
			// Empty until connection templates are added.
			mConnectionTemplates = new List<ITemplateInfo>();
			// Empty until palette templates are added.
			mPaletteTemplates = new List<ITemplateInfo>();

			// Empty until extensions are added.
			mExtensions = new List<ITemplateInfo>();
			// Configuration entries hold class info rather than template info.
			mConfigEntries = new List<RenvoDor.Platform.IClassInfo>();
		}

		#endregion

        #region Public Methods

		/// <summary>
		/// Contains any templates that need to be run through the handlers
		/// </summary>
		public bool HasTemplates
		{
			// Get
			// from
			get { return this.mDocTemplates != null || mViewTemplates != null ||
					mBrixTemplates != null || mConnectionTemplates != null ||
					mPaletteTemplates != null || mExtensions != null; }
		}

		/// <summary>
		/// Add a document template to this add-in.
		/// </summary>
		/// <param name="info">Template information.</param>
		public void AddDocTemplate(ITemplateInfo info)
		{
			// Lazy
			if (mDocTemplates == null)
				mDocTemplates = new List<ITemplateInfo>();

			// Add formatted template
			this.mDocTemplates.Add(info);
		}

		/// <summary>
		/// Add a view template to this add-in.
		/// </summary>
		/// <param name="info">Template information.</param>
		public void AddViewTemplate(ITemplateInfo info)
		{
			// View template is a simple file name
			mViewTemplates.Add(info);
		}

		/// <summary>
		/// Add a Brix Template to this add-in.
		/// </summary>
		/// <param name="info">Template information.</param>
		public void AddBrixTemplate(ITemplateInfo info)
		{
			// Brix template is a simple file name
			mBrixTemplates.Add(info);
		}

		/// <summary>
		/// Add a connection template to this add-in.
		/// </summary>
		/// <param name="info">Template information.</param>
		public void AddConnectionTemplate(ITemplateInfo info)
		{
			// Connection template is a simple file name
			mConnectionTemplates.Add(info);
		}

		/// <summary>
		/// Add a user file to the system.
		/// </summary>
		/// <param name="template">Template file name.</param>
		public void AddUserTemplate(string template)
		{
			// File name is all we need
			mBrixTemplates.Add(new TemplateInfo(template));
		}

		/// <summary>
		/// Add a palette template to this add-in.
		/// </summary>
		/// <param name="info">Template information.</param>
		public void AddPaletteTemplate(ITemplateInfo info)
		{
			// Palette template is a simple file name
			mPaletteTemplates.Add(info);
		}

		/// <summary>
		/// Add an extension to this add-in.
		/// </summary>
		/// <param name="info">Template information.</param>
		public void AddExtensionTemplate(ITemplateInfo info)
		{
			// Extension is a simple file name
			mExtensions.Add(info);
		}

		/// <summary>
		/// Add a configuration entry.
		/// </summary>
		/// <param name="info">Configuration information.</param>
		public void AddConfigEntry(RenvoDor.Platform.IClassInfo info)
		{
			// Duplicates are not filtered here; the same entry can be added twice.
			mConfigEntries.Add(info);
		}

		#endregion

		#region Members

		/// <summary>
		/// Directory for all add-in collateral.
		/// </summary>
		public string Directory
		{
			// Get
			// from
			get { return this.mDirectory; }
		}

		/// <summary>
		/// Brix templates.
		/// </summary>
		public ICollection<ITemplateInfo> BrixTemplates
		{
			// Get
			// from
			get { return mBrixTemplates.AsReadOnly(); }
		}

		/// <summary>
		/// Connection templates.
		/// </summary>
		public ICollection<ITemplateInfo> ConnectionTemplates
		{
			// Get
			// from
			get { return mConnectionTemplates.AsReadOnly(); }
		}

		/// <summary>
		/// Palette templates.
		/// </summary>
		public ICollection<ITemplateInfo> PaletteTemplates
		{
			// Get
			// from
			get	{ return mPaletteTemplates.AsReadOnly(); }
		}

		/// <summary>
		/// Document templates.
		/// </summary>
		public ICollection<ITemplateInfo> DocTemplates
		{
			// Get
			// from
			get { return this.mDocTemplates.AsReadOnly(); }
		}

		/// <summary>
		/// View templates.
		/// </summary>
		public ICollection<ITemplateInfo> ViewTemplates
		{
			// Get
			// from
			get { return mViewTemplates.AsReadOnly(); }
		}

		/// <summary>
		/// Document extensions.
		/// </summary>
		public ICollection<ITemplateInfo> Extensions
		{
			// Get
			// from
			get { return this.mExtensions.AsReadOnly(); }
        }

        /// <summary>
		/// Configuration entries.
		/// </summary>
		public ICollection<RenvoDor.Platform.IClassInfo> ConfigEntries
		{
			// Get
			// from
			get { return this.mConfigEntries.AsReadOnly(); }
		}

		#endregion
	}
}
