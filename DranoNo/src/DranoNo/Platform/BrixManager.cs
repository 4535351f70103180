/*
 * Keeps a registry of brix, connection and palette templates, each keyed by its Guid id, and fills
 * it from add-ins and user folders when Initialize runs. Initialize works in stages: it registers
 * templates from add-in classes and template files, loads palettes, initializes every template
 * against the full template list, sets up allowed children, and finally applies the overrides
 * gathered in mOverrides while files were read. After that, callers resolve ids or class names to
 * templates, and the Palettes overloads build the palette list for a view from the view template
 * plus the document's or brix's own view info. The manager also relays brix and connection events
 * from bound documents to its own subscribers, pushes TemplateRegistered to those documents, and
 * reports problems through MessageRaised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;

using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform.Events;
using DranoNo.Views;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using Brix = RenvoDor.Platform.Serialization.Brix;
using Connection = RenvoDor.Platform.Serialization.Connection;
using DocTemplate = RenvoDor.Platform.Serialization.DocTemplate;
using Template = RenvoDor.Platform.Template;
using ViewInfo = DranoNo.Views.ViewInfo;

namespace DranoNo.Platform
{
	/// <summary>
	/// Both the template registry and the event relay live here; all state is held in the four
	/// dictionaries, so lookups find nothing until Initialize or one of the Register methods has
	/// filled them.
	/// </summary>
	public class BrixManager : IBrixManager, IManager
	{
		#region constructors
		/// <summary>
		/// Only empty dictionaries are created here; no template exists until Initialize or a
		/// Register method is called.
		/// </summary>
		public BrixManager()
		{
			mBrix = new Dictionary<Guid, IBrixTemplate>();
			mConnections = new Dictionary<Guid, IConnectionTemplate>();
			mPaletteTemplates = new Dictionary<Guid, IPaletteTemplate>();
			mOverrides = new Dictionary<Template, Override[]>();
		}
		#endregion
		
		#region IBrixFactory Members
		private IDranoNoApp mParentApp;
		public IDranoNoApp ParentApp 
		{
			get { return mParentApp; }
		}

		/// <summary>
		/// Failures from add-ins are logged one at a time as they happen, while failures from user
		/// folders are gathered in errors and logged once at the end.
		/// </summary>
		public void Initialize(IDranoNoApp app)
		{
			mParentApp = app;

			StringBuilder errors = new StringBuilder();

			// Prepare Templates
			mOverrides.Clear();

			// Load Templates Into Manager
			foreach (IAddinInfo addin in mParentApp.Addins)
			{
				// Each add-in is loaded in its own try block, so an exception from one add-in is
				// logged with a null owner and loading moves on to the next add-in.
				if (addin.BrixTemplates != null)
				{
					try
					{
						LoadBrixTemplates(addin);
					}
					catch(System.Exception ex)
					{
						LogError("Load Error", ex.Message, null);
					}
				}
			}

			// Folders that do not exist are skipped without a message. LoadBrixTemplatesFromXml
			// logs its own Runtime Error before it throws, so the same text also appears in the
			// Initialization Error logged at the end.
			if (mParentApp.UserBrixLocations != null)
			{
				foreach (string folder in mParentApp.UserBrixLocations)
				{
					DirectoryInfo dir = new DirectoryInfo(folder);
					if (dir.Exists)
					{
						// Load Template that exist
						try
						{
							LoadBrixTemplatesFromXml(dir);
						}
						catch (FileLoadException fex)
						{
							errors.Append(fex.Message);
						}
					}
				}
			}

			// These lists are built only after every add-in and folder has been loaded, so each
			// template's Initialize sees all brix and connection templates, including ones from
			// add-ins loaded after it. Brix templates come first in the combined list, then
			// connections.
			List<ITemplate> templates = new List<ITemplate>();
			List<IBrixTemplate> brixTemplates = new List<IBrixTemplate>();
			List<IConnectionTemplate> connectionTemplates = new List<IConnectionTemplate>();

			foreach (KeyValuePair<Guid, IBrixTemplate> item in this.mBrix)
			{
				templates.Add(item.Value);
				brixTemplates.Add(item.Value);
			}

			foreach (KeyValuePair<Guid, IConnectionTemplate> item in this.mConnections)
			{
				templates.Add(item.Value);
				connectionTemplates.Add(item.Value);
			}

			// Load Palette
			foreach (IAddinInfo addin in mParentApp.Addins)
			{
				// Palettes are loaded after template registration and before template
				// initialization; LoadPalettes reads only addin.PaletteTemplates.
				if (addin.PaletteTemplates != null) LoadPalettes(addin);
				else if (addin.DocTemplates != null) LoadPalettes(addin);
			}

			foreach (ITemplate template in templates)
			{
				// Every template gets the same complete list, which is why this step must wait
				// until all loading above has finished.
				template.Initialize(this, templates);
			}

			foreach (KeyValuePair<Guid, IBrixTemplate> item in this.mBrix)
			{
				// Only brix templates receive allowed children, and they are given the brix and
				// connection lists separately.
				item.Value.InitAllowedChildren(brixTemplates, connectionTemplates);
			}

			foreach (KeyValuePair<Template, Override[]> item in this.mOverrides)
			{
				Template t = item.Key;
				Override[] overrides = item.Value;
				// Overrides are applied last, after every template has been initialized and has
				// its allowed children; the keys are the concrete Template objects recorded by
				// RegisterBrixTemplate(string).
				t.InitOverrides(overrides);
			}

			// Emptying the map here keeps the dictionary from holding template references between
			// loads.
			mOverrides.Clear();

			// Add Data Source Palette
			PaletteTemplate dataSources = new PaletteTemplate(this, "Data Sources", DataSource.PaletteId);
			// The Data Sources palette is added after the add-in palettes, and AddPaletteTemplate
			// keeps the first entry for an id. If an add-in palette already uses
			// DataSource.PaletteId, that palette stays and this one is dropped.
			dataSources.AddEntry(DataSrcTemplate.ReferenceTemplateId, false);
			AddPaletteTemplate(dataSources);
			
			// Clean Up
			templates.Clear();
			brixTemplates.Clear();
			connectionTemplates.Clear();
			templates = null;
			brixTemplates = null;
			connectionTemplates = null;

			// Only folder load errors are gathered in errors; add-in errors were logged already
			// inside the loop.
			if (errors.Length > 0) LogError("Initialization Error", errors.ToString(), this);
		}

		public void Shutdown()
		{
		}

		/// <summary>
		/// Brix templates can come from an XML file or from a class, but connection templates here
		/// come only from classes. Connections defined in XML arrive through the brix file itself.
		/// For an add-in directory D and XmlSource "Basic", the file read is D combined with
		/// "Basic" followed by Resources.extensionBrix.
		/// </summary>
		private void LoadBrixTemplates(IAddinInfo addin)
		{
			foreach (ITemplateInfo info in addin.BrixTemplates)
			{
				if (info.Format == TemplateInfoFormat.Xml)
				{
					string sampleTemplateFileName = Path.Combine(addin.Directory, info.XmlSource + Resources.extensionBrix);
					RegisterBrixTemplate(sampleTemplateFileName);
				}
				else if (info.Format == TemplateInfoFormat.Class)
				{
					RegisterBrixTemplate(addin, info);
				}
			}

			foreach (ITemplateInfo info in addin.ConnectionTemplates)
			{
				if (info.Format == TemplateInfoFormat.Class)
				{
					RegisterConnectionTemplate(addin, info);
				}
			}
		}

		/// <summary>
		/// Only brix templates receive the ids of the registered views; connection templates are
		/// not passed views.
		/// </summary>
		public void InitializeViews(IList<IViewTemplate> registeredViews)
		{
			List<Guid> viewIds = new List<Guid>();
			foreach (IViewTemplate view in registeredViews)
			{
				// Only the ids are collected, so each brix template gets a plain list of Guids
				// rather than the view templates themselves.
				viewIds.Add(view.Id);
			}

			foreach (KeyValuePair<Guid, IBrixTemplate> template in mBrix)
			{
				template.Value.InitializeViews(viewIds);
			}
		}

		/// <summary>
		/// The first palette registered for an id wins; a later palette with the same id is
		/// silently ignored.
		/// </summary>
		public void AddPaletteTemplate(IPaletteTemplate palette)
		{
			if (!mPaletteTemplates.ContainsKey(palette.Id)) mPaletteTemplates.Add(palette.Id, palette);
		}

		/// <summary>
		/// A new list is built on every call, so later registrations do not show up in a collection
		/// that was already returned.
		/// </summary>
		public ICollection<IPaletteTemplate> PaletteTemplates()
		{
			List<IPaletteTemplate> tempPalettes = new List<IPaletteTemplate>();

			foreach (KeyValuePair<Guid, IPaletteTemplate> ptFound in mPaletteTemplates)
			{
				tempPalettes.Add(ptFound.Value);
			}

			return tempPalettes.AsReadOnly();
		}

		/// <summary>
		/// Palettes come from two sources, in this order: those named by the app's view template
		/// for viewId, then those named by the document template's view info. Ids that are not
		/// registered are skipped. An id listed in both places yields two palettes.
		/// </summary>
		public ICollection<IPalette> Palettes(IDocument doc, Guid viewId, bool showUserBrix)
		{
			List<IPalette> Palettes = new List<IPalette>();

			IAnalysisDocument analysisDoc = doc as IAnalysisDocument;
			// ParentApp is only set by Initialize, so calling this before Initialize fails on a
			// null reference.
			IViewTemplate docViewTemplate = ParentApp.DocManager.GetViewTemplate(viewId);
			if (docViewTemplate != null)
			{
				foreach (Guid paletteId in docViewTemplate.PaletteIds)
				{
					IPaletteTemplate foundPalette = null;
					if (mPaletteTemplates.TryGetValue(paletteId, out foundPalette))
					{
						if (foundPalette != null) Palettes.Add(foundPalette.BuildPalette(Guid.Empty, showUserBrix));
					}
				}
			}

			// For an analysis document whose ReferenceDocTemplateId is X, the document-level
			// palettes are built with X. For any other document they are built with Guid.Empty, as
			// the view-level palettes always are.
			Guid referenceDocTemplateId = analysisDoc != null ? analysisDoc.ReferenceDocTemplateId : Guid.Empty;
			// doc itself must not be null. When it has no document template, only the view
			// template's palettes are returned.
			if (doc.DocTemplate != null)
			{
				ViewInfo viewInfo = doc.DocTemplate.GetViewInfo(viewId);
				if (viewInfo != null)
				{
					foreach (Guid paletteId in viewInfo.PaletteIds)
					{
						IPaletteTemplate foundPalette = null;
						if (mPaletteTemplates.TryGetValue(paletteId, out foundPalette))
						{
							if (foundPalette != null) Palettes.Add(foundPalette.BuildPalette(referenceDocTemplateId, showUserBrix));
						}
					}
				}
			}

			return Palettes.AsReadOnly();
		}

		/// <summary>
		/// This follows the document overload, but the brix template's view info is used in place
		/// of a document template, and every palette is built with Guid.Empty.
		/// </summary>
		public ICollection<IPalette> Palettes(IBrix brix, Guid viewId, bool showUserBrix)
		{
			List<IPalette> Palettes = new List<IPalette>();

			IViewTemplate docViewTemplate = ParentApp.DocManager.GetViewTemplate(viewId);
			if (docViewTemplate != null)
			{
				foreach (Guid paletteId in docViewTemplate.PaletteIds)
				{
					IPaletteTemplate foundPalette = null;
					if(mPaletteTemplates.TryGetValue(paletteId, out foundPalette))
					{
						if (foundPalette != null) Palettes.Add(foundPalette.BuildPalette(Guid.Empty, showUserBrix));
					}
				}
			}

			if (brix.BrixTemplate != null)
			{
				ViewInfo viewInfo = brix.BrixTemplate.GetViewInfo(viewId);
				if (viewInfo != null)
				{
					foreach (Guid paletteId in viewInfo.PaletteIds)
					{
						IPaletteTemplate foundPalette = null;
						if (mPaletteTemplates.TryGetValue(paletteId, out foundPalette))
						{
							if (foundPalette != null) Palettes.Add(foundPalette.BuildPalette(Guid.Empty, showUserBrix));
						}
					}
				}
			}

			return Palettes.AsReadOnly();
		}

		/// <summary>
		/// Returns null when no palette is registered under paletteId.
		/// </summary>
		public IPaletteTemplate GetPalette(Guid paletteId)
		{
			IPaletteTemplate foundPalette = null;
			mPaletteTemplates.TryGetValue(paletteId, out foundPalette);

			return foundPalette;
		}
        #endregion

        #region private properties
        /// <summary>
        /// private field containing the registered templates
        /// </summary>
        private Dictionary<Guid, IPaletteTemplate> mPaletteTemplates;
		/// <summary>
		/// Brix templates keyed by Id. During loading the first template registered for an id is
		/// kept; RegisterTemplate may later replace it.
		/// </summary>
		private Dictionary<Guid, IBrixTemplate> mBrix;
		/// <summary>
		/// Connection templates keyed by Id, with the same first-wins loading rule as mBrix.
		/// </summary>
		private Dictionary<Guid, IConnectionTemplate> mConnections;
		/// <summary>
		/// Temporary map from a template loaded from a file to the overrides listed for it. It is
		/// filled while files are read and is emptied once the overrides have been applied.
		/// </summary>
		private Dictionary<Template, Override[]> mOverrides; /// So we don't have to flag the parent template - although it would be better
		#endregion

		#region public Members
		/// <summary>
		/// A fresh snapshot is built on each read: all brix templates first, then all connection
		/// templates.
		/// </summary>
		public ReadOnlyCollection<ITemplate> RegisteredTemplates
		{
			get
			{
				List<ITemplate> templates = new List<ITemplate>();
				foreach (KeyValuePair<Guid, IBrixTemplate> item in this.mBrix)
				{
					templates.Add(item.Value);
				}

				foreach (KeyValuePair<Guid, IConnectionTemplate> item in this.mConnections)
				{
					templates.Add(item.Value);
				}

				return new ReadOnlyCollection<ITemplate>(templates);
			}
		}

		/// <summary>
		/// True when the id is known as either a brix or a connection template.
		/// </summary>
		public bool IsRegistered(Guid id)
		{
			bool isRegistered = mBrix.ContainsKey(id);
			isRegistered |= mConnections.ContainsKey(id);
			return isRegistered;
		}

		public ReadOnlyCollection<IBrixTemplate> Brix
		{
			get
			{
				List<IBrixTemplate> templates = new List<IBrixTemplate>();
				foreach (KeyValuePair<Guid, IBrixTemplate> item in this.mBrix)
				{
					templates.Add(item.Value);
				}
				return new ReadOnlyCollection<IBrixTemplate>(templates);
			}
		}

		public ReadOnlyCollection<IConnectionTemplate> Connections
		{
			get
			{
				List<IConnectionTemplate> connections = new List<IConnectionTemplate>();
				foreach (KeyValuePair<Guid, IConnectionTemplate> item in this.mConnections)
				{
					connections.Add(item.Value);
				}

				return new ReadOnlyCollection<IConnectionTemplate>(connections);
			}
		}

		/// <summary>
		/// An assembly-qualified name begins with the type's full name and then the assembly name,
		/// and these two parts are what GetIdFromClass matches.
		/// </summary>
		public Guid GetIdFromType(Type type)
		{
			return GetIdFromClass(type.AssemblyQualifiedName);
		}

		public Guid GetIdFromClass(string name)
		{
			string[] classParts = name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (2 <= classParts.Length)
			{
				string class_usr_source = classParts[1].Trim();
				string class_name = classParts[0].Trim();
				foreach (IBrixTemplate template in this.mBrix.Values)
				{
					// When several templates support the class, the id returned is that of
					// whichever matching template the dictionary enumerates first.
					if (template.SupportsClass(class_usr_source, class_name)) return template.Id;
				}
			}

			// Reached both when no template matches and when the name has fewer than two
			// comma-separated parts.
			throw new NotImplementedException("No template implements the class specified.");
		}

		public System.Collections.Generic.ICollection<Guid> GetIdsFromType(Type type)
		{
			return GetIdsFromClass(type.AssemblyQualifiedName);
		}

		/// <summary>
		/// Unlike GetIdFromClass, this collects every matching template id and returns an empty
		/// collection instead of throwing when nothing matches.
		/// </summary>
		public System.Collections.Generic.ICollection<Guid> GetIdsFromClass(string name)
		{
			List<Guid> IdList = new List<Guid>();

			string[] classParts = name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (2 <= classParts.Length)
			{
				string class_usr_source = classParts[1].Trim();
				string class_name = classParts[0].Trim();
				foreach (IBrixTemplate template in this.mBrix.Values)
				{
					if (template.SupportsClass(class_usr_source, class_name)) IdList.Add(template.Id);
				}
			}

			return IdList.AsReadOnly();
		}

		/// <summary>
		/// Gets the <see cref="Template"/> registered with the specified id.
		/// </summary>
		public ITemplate GetTemplate(Guid id)
		{
			IBrixTemplate brixTemplate = null;
			IConnectionTemplate connTemplate = null;

			// Brix templates are checked first, so if the same id is registered as both kinds, the
			// brix template is returned. Null is returned when the id is in neither dictionary.
			if (mBrix.TryGetValue(id, out brixTemplate)) return brixTemplate;
			else if (mConnections.TryGetValue(id, out connTemplate)) return connTemplate;
			else return null;
		}

		public IBrixTemplate GetBrixTemplate(Guid id)
		{
			IBrixTemplate brixTemplate = null;
			// brixTemplate stays null when the id is unknown, so callers receive null instead of
			// an exception.
			mBrix.TryGetValue(id, out brixTemplate);
		
			return brixTemplate;
		}

		public IConnectionTemplate GetConnectionTemplate(Guid id)
		{
			IConnectionTemplate connectionTemplate = null;

			// As with GetBrixTemplate, an unknown id yields null.
			mConnections.TryGetValue(id, out connectionTemplate);

			return connectionTemplate;
		}

		/// <summary>
		/// Loads and registers a template xml file at the given path.
		/// </summary>
		/// <param name="templateFile">An absolute path to the template file.</param>
		public virtual void RegisterUserTemplate(string templateFile)
		{
			// Only files whose extension, lowercased with the current culture, equals
			// Resources.extensionBrix are processed; any other file leaves the registry unchanged.
			// Templates whose id is already registered are skipped without a warning. New
			// templates get no SourceFile, no InitAllowedChildren call and no TemplateRegistered
			// event.
			FileInfo fi = new FileInfo(templateFile);

			List<ITemplate> templates = new List<ITemplate>();
			foreach (KeyValuePair<Guid, IBrixTemplate> item in this.mBrix) templates.Add(item.Value);
			foreach (KeyValuePair<Guid, IConnectionTemplate> item in this.mConnections) templates.Add(item.Value);

			List<IBrixTemplate> selected_brix_templates = new List<IBrixTemplate>();
			List<IConnectionTemplate> selected_connection_templates = new List<IConnectionTemplate>();
			// Cleared so that only the overrides from this file are applied below.
			mOverrides.Clear();
			if (fi.Extension.ToLower(CultureInfo.CurrentCulture) == Resources.extensionBrix)
			{
				// Exceptions from LoadBrixSet are not caught here and reach the caller.
				RenvoDor.Platform.Serialization.brixSet brixSet = BrixFactory.LoadBrixSet(fi.FullName);
				if (brixSet != null)
				{
					foreach (object o in brixSet.Items)
					{
						Brix brix = o as Brix;
						Connection connection = o as Connection;

						if (brix != null)
						{
							BrixTemplate template = new BrixTemplate(brix);
							if (!mBrix.ContainsKey(template.Id))
							{
								// Overrides are recorded only for templates that were actually
								// added, so overrides for a skipped duplicate are dropped.
								if (brix.overrides != null) mOverrides.Add(template, brix.overrides);
								selected_brix_templates.Add(template);
								templates.Add(template);
								mBrix.Add(template.Id, template);
							}
						}
						else if (connection != null)
						{
							ConnectionTemplate template = new ConnectionTemplate(connection);
							if (!mConnections.ContainsKey(template.Id))
							{
								if (connection.overrides != null) mOverrides.Add(template, connection.overrides);
								selected_connection_templates.Add(template);
								templates.Add(template);
								mConnections.Add(template.Id, template);
							}
						}
					}
				}

				// Only the newly added templates are initialized, but each is given the full list,
				// which already held every existing template before the new ones were appended.
				foreach (IBrixTemplate template in selected_brix_templates)
				{
					template.Initialize(this, templates);
				}

				foreach (IConnectionTemplate template in selected_connection_templates)
				{
					template.Initialize(this, templates);
				}

				foreach (KeyValuePair<Template, Override[]> item in this.mOverrides)
				{
					Template t = item.Key;
					Override[] overrides = item.Value;
					t.InitOverrides(overrides);
				}

				mOverrides.Clear();
			}

			// Clean Up
			templates.Clear();
			templates = null;
			selected_brix_templates.Clear();
			selected_brix_templates = null;
			selected_connection_templates.Clear();
			selected_connection_templates = null;
		}

		public void RegisterTemplate(ITemplate template, bool refresh)
		{
			// A template that is neither a brix nor a connection template falls through both
			// branches and is ignored.
			IBrixTemplate brixTemplate = template as IBrixTemplate;
			IConnectionTemplate connTemplate = template as IConnectionTemplate;
			bool newOrChanged = false;
			IBrixTemplate oldBrix = null;
			IConnectionTemplate oldConn = null;

			if (brixTemplate != null)
			{
				if (mBrix.ContainsKey(brixTemplate.Id))
				{
					if (mBrix.TryGetValue(brixTemplate.Id, out oldBrix))
					{
						// A template with an existing id replaces the stored one only when Equals
						// reports a difference. An equal template leaves the stored instance in
						// place and raises no event.
						if (!oldBrix.Equals(brixTemplate))
						{
							newOrChanged = true;
							mBrix[brixTemplate.Id] = brixTemplate;
						}
					}
				}
				else
				{
					newOrChanged = true;
					mBrix.Add(brixTemplate.Id, brixTemplate);
				}

				// Always Update Allowable children
				foreach (IBrixTemplate temp in mBrix.Values) temp.UpdateRegisteredTemplate(oldBrix, brixTemplate);

				// The event carries the id, the previous template (null for a new id) and the new
				// one. It fires only when refresh is true, something changed and there is at least
				// one subscriber.
				if (refresh & newOrChanged && TemplateRegistered != null) this.TemplateRegistered(this, new TemplateEventArgs(brixTemplate.Id, oldBrix, brixTemplate));
			}
			else if (connTemplate != null)
			{
				// Connection templates follow the same replace-or-add rule as brix templates, but
				// no UpdateRegisteredTemplate pass is made over the brix templates.
				if (mConnections.ContainsKey(connTemplate.Id))
				{
					if (mConnections.TryGetValue(connTemplate.Id, out oldConn))
					{
						if (!oldConn.Equals(connTemplate))
						{
							mConnections[connTemplate.Id] = connTemplate;
							newOrChanged = true;
						}
					}
				}
				else
				{
					mConnections.Add(connTemplate.Id, connTemplate);
					newOrChanged = true;
				}
				if (refresh & newOrChanged && TemplateRegistered != null) this.TemplateRegistered(this, new TemplateEventArgs(connTemplate.Id, oldConn, connTemplate));
			}
		}

		/// <summary>
		/// Only IBrixDocument instances are bound. Each call adds another set of subscriptions, so
		/// binding the same document twice makes each of its events get forwarded twice until
		/// ReleaseDocEvents is called as many times.
		/// </summary>
		public void BindDocEvents(IDocument document)
		{
			// We want a common interface for analysis doc results and regular brix documents
			IBrixDocument brixDoc = document as IBrixDocument;

			if (brixDoc != null)
			{
				// Bind Document Events
				if (brixDoc != null)
				{
					brixDoc.BrixAdded += new EventHandler<BrixEventArgs>(OnBrixAdded);
					brixDoc.BrixDeleted += new EventHandler<BrixEventArgs>(OnBrixDeleted);
					brixDoc.BrixModified += new EventHandler<BrixEventArgs>(OnBrixModified);

					brixDoc.ConnectionAdded += new EventHandler<ConnectionEventArgs>(OnConnectionAdded);
					brixDoc.ConnectionDeleted += new EventHandler<ConnectionEventArgs>(OnConnectionDeleted);
					brixDoc.ConnectionModified += new EventHandler<ConnectionEventArgs>(OnConnectionModified);

					// Bound documents are told about registered or changed templates through their
					// OnTemplateModified handler.
					this.TemplateRegistered += new EventHandler<TemplateEventArgs>(brixDoc.OnTemplateModified);
				}
			}
		}

		/// <summary>
		/// Each call removes one subscription per event. Removing with newly created delegates
		/// works because delegates to the same method on the same target compare equal.
		/// </summary>
		public void ReleaseDocEvents(IDocument document)
		{
			// We want a common interface for analysis doc results and regular brix documents
			IBrixDocument brixDoc = document as IBrixDocument;

			// Unbind Document Events
			if (brixDoc != null)
			{
				if (brixDoc != null)
				{
					brixDoc.BrixAdded -= new EventHandler<BrixEventArgs>(OnBrixAdded);
					brixDoc.BrixDeleted -= new EventHandler<BrixEventArgs>(OnBrixDeleted);
					brixDoc.BrixModified -= new EventHandler<BrixEventArgs>(OnBrixModified);

					brixDoc.ConnectionAdded -= new EventHandler<ConnectionEventArgs>(OnConnectionAdded);
					brixDoc.ConnectionDeleted -= new EventHandler<ConnectionEventArgs>(OnConnectionDeleted);
					brixDoc.ConnectionModified -= new EventHandler<ConnectionEventArgs>(OnConnectionModified);

					this.TemplateRegistered -= new EventHandler<TemplateEventArgs>(brixDoc.OnTemplateModified);
				}
			}
		}
		#endregion

		#region Logging

		/// <summary>
		/// Every Log method ends up here through LogMessage.
		/// </summary>
		public event LogMessageDelegate MessageRaised;

		public void LogError(string title, string description, object owner)
		{
			LogMessage(MessageTypes.Error, title, description, owner);
		}

		public void LogWarning(string title, string description, object owner)
		{
			LogMessage(MessageTypes.Warning, title, description, owner);
		}

		public void LogInformation(string title, string description, object owner)
		{
			LogMessage(MessageTypes.Information, title, description, owner);
		}

		public void LogDebug(string title, string description, object owner)
		{
			LogMessage(MessageTypes.Debug, title, description, owner);
		}

		protected void LogMessage(MessageTypes type, string title, string description, object owner)
		{
			// With no subscriber the message is dropped. Otherwise it is delivered on the calling
			// thread before LogMessage returns.
			if (null != this.MessageRaised) this.MessageRaised(this, new LogMessage(type, title, description, owner));
		}

		#endregion

		#region brix events

		/// <summary>
		/// Called when a brix is added to a document.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnBrixAdded(object sender , BrixEventArgs e)
		{
			// The document's sender is passed through unchanged, so subscribers see the
			// originating document rather than the manager.
			if (this.BrixAdded != null) this.BrixAdded(sender, e);
		}


		/// <summary>
		/// Called when a brix is removed from its document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnBrixDeleted(object sender , BrixEventArgs e)
		{
			if (this.BrixDeleted != null) this.BrixDeleted(sender, e);
		}


		/// <summary>
		/// called when the owning document fires a modified event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnBrixModified(object sender , BrixEventArgs e)
		{
			if (this.BrixModified != null) this.BrixModified(sender, e);
		}

		/// <summary>
		/// called when the owning document fires a Opened event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnBrixOpened(object sender , BrixEventArgs e)
		{
			// BindDocEvents does not hook this handler to any document event.
			if (this.BrixOpened != null) this.BrixOpened(sender, e);
		}

		#endregion

		#region connection events

		protected virtual void OnConnectionAdded(object sender , ConnectionEventArgs e)
		{
			// Like the brix relays, the connection relays forward the document's sender and
			// arguments unchanged.
			if (this.ConnectionAdded != null) this.ConnectionAdded(sender, e);
		}

		protected virtual void OnConnectionDeleted(object sender , ConnectionEventArgs e)
		{
			if (this.ConnectionDeleted != null) this.ConnectionDeleted(sender, e);
		}

		protected virtual void OnConnectionModified(object sender , ConnectionEventArgs e)
		{
			if (this.ConnectionModified != null) this.ConnectionModified(sender, e);
		}

		#endregion

		#region IBrixEvents Members

		/// <summary>
		/// These events are raised only by the relay methods above, which fire for documents bound
		/// with BindDocEvents.
		/// </summary>
		public event EventHandler<BrixEventArgs> BrixAdded;
		public event EventHandler<BrixEventArgs> BrixDeleted;
		public event EventHandler<BrixEventArgs> BrixModified;
		public event EventHandler<BrixEventArgs> BrixOpened;

		public event EventHandler<ConnectionEventArgs> ConnectionAdded;
		public event EventHandler<ConnectionEventArgs> ConnectionDeleted;
		public event EventHandler<ConnectionEventArgs> ConnectionModified;

		/// <summary>
		/// Raised by RegisterTemplate; BindDocEvents subscribes every bound document to it.
		/// </summary>
		public event EventHandler<TemplateEventArgs> TemplateRegistered;

		#endregion

		#region private functions

		/// <summary>
		/// Every file directly in dir is tried, without recursion; RegisterBrixTemplate(string)
		/// ignores files with another extension. A failing file does not stop the others, and
		/// templates from files read before a failure stay registered.
		/// </summary>
		private void LoadBrixTemplatesFromXml(DirectoryInfo dir)
		{
			StringBuilder errors = new StringBuilder();

			// Load Templates that exist
			foreach (FileInfo file in dir.GetFiles())
			{
				try
				{
					RegisterBrixTemplate(file.FullName);
				}
				catch (FileLoadException fex)
				{
					errors.Append(fex.Message);
				}
			}

			if (errors.Length > 0)
			{
				string desc = string.Format(CultureInfo.CurrentCulture, Resources.exLoadBrixError, errors.ToString());
				LogError("Runtime Error", desc, this);
				// Thrown once after all files have been tried, with every collected message joined
				// in desc.
				throw new FileLoadException(desc);
			}
		}

		private void RegisterBrixTemplate(IAddinInfo addin, ITemplateInfo info)
		{
			// Attempt to create template - unless it fails you cannot initialize it
			IBrixTemplate template = null;
			try
			{
				// Any exception from CreateInstance is swallowed. That case and an object that is
				// not an IBrixTemplate both leave template null and end in the error below.
				template = PluginManager.CreateInstance(info.ClassSource) as IBrixTemplate;
			}
			catch { }

			if (template != null)
			{
				// A duplicate id keeps the template registered first and only logs a warning.
				if (mBrix.ContainsKey(template.Id))
				{
					LogWarning("Registration", "Duplicate Brix template found - it will not be registered", template);
				}
				else
				{
					// For class-based templates SourceFile is the add-in directory, while
					// file-based templates get the folder of their file.
					template.SourceFile = addin.Directory;
					mBrix.Add(template.Id, template);
				}
			}
			else
			{
				LogError("Registration", "Brix template could not be loaded: " + info.ClassSource.ToString(), null);
			}
		}

		private void RegisterConnectionTemplate(IAddinInfo addin, ITemplateInfo info)
		{
			// Attempt to create template - unless it fails you cannot initialize it
			IConnectionTemplate template = null;
			try
			{
				// This mirrors the class-based brix registration, but stores the result in
				// mConnections.
				template = PluginManager.CreateInstance(info.ClassSource) as IConnectionTemplate;
			}
			catch { }

			if (template != null)
			{
				if (this.mConnections.ContainsKey(template.Id))
				{
					LogWarning("Registration", "Duplicate Brix template found - it will not be registered", template);
				}
				else
				{
					template.SourceFile = addin.Directory;
					mConnections.Add(template.Id, template);
				}
			}
			else
			{
				LogError("Registration", "Connection template could not be loaded: " + info.ClassSource.ToString(), null);
			}
		}

		private void RegisterBrixTemplate(string templateFile)
		{
			// A missing file is skipped without a message, and a file with another extension is
			// ignored.
			if (!File.Exists(templateFile)) return;
			FileInfo fi = new FileInfo(templateFile);
			if (fi.Extension.ToLower(CultureInfo.CurrentCulture) == Resources.extensionBrix)
			{
				try
				{
					// Any exception while reading the file or building templates is turned into a
					// FileLoadException whose message is only the file's full path. Items
					// registered before the failure stay registered.
					brixSet brixSet = BrixFactory.LoadBrixSet(fi.FullName);
					if (brixSet != null)
					{
						foreach (object o in brixSet.Items)
						{
							Brix brix = o as Brix;
							Connection connection = o as Connection;

							if (brix != null)
							{
								BrixTemplate template = new BrixTemplate(brix);
								if (template == null)
								{
									LogError("Registration", "Could not load Brix template: " + brix.name, null);
								}
								else
								{
									if (mBrix.ContainsKey(template.Id))
									{
										LogWarning("Registration", "Duplicate Brix template found - it will not be registered", template);
									}
									else
									{
										// Overrides are recorded only for templates actually
										// added, and are applied later by Initialize or
										// RegisterUserTemplate.
										if (brix.overrides != null) mOverrides.Add(template, brix.overrides);
										template.SourceFile = fi.DirectoryName;
										mBrix.Add(template.Id, template);
									}
								}
							}
							else if (connection != null)
							{
								ConnectionTemplate template = new ConnectionTemplate(connection);
								if (template == null)
								{
									LogError("Registration", "Could not load connection template: " + connection.name, null);
								}
								else
								{
									if (mConnections.ContainsKey(template.Id))
									{
										LogWarning("Registration", "Duplicate connection template found - it will not be registered", template);
									}
									else
									{
										if (connection.overrides != null) mOverrides.Add(template, connection.overrides);
										template.SourceFile = fi.DirectoryName;
										mConnections.Add(template.Id, template);
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					string message = ex.Message;
					throw new FileLoadException(fi.FullName);
				}
			}
		}

		#endregion

		#region palette

		private void LoadPalettes(IAddinInfo addin)
		{
			if (addin.PaletteTemplates != null)
			{
				foreach (ITemplateInfo info in addin.PaletteTemplates)
				{
					if (info.Format == TemplateInfoFormat.Xml)
					{
						// For add-in directory D and XmlSource "Main", the file read is D combined
						// with "Main" followed by Resources.extensionPalette.
						string xmlFile = Path.Combine(addin.Directory, info.XmlSource + Resources.extensionPalette);
						LoadPaletteTemplateFromXml(xmlFile);
					}
					else if (info.Format == TemplateInfoFormat.Class)
					{
						LoadPaletteTemplateFromAssembly(ParentApp.BasePath, info);
					}
				}
			}
		}

		private void LoadPaletteTemplateFromXml(string file)
		{
			PaletteDef[] palettes = BrixFactory.LoadPalettes(file);
			if (palettes != null)
			{
				foreach (PaletteDef pd in palettes)
				{
					IPaletteTemplate palette = new PaletteTemplate(this, pd);
					// Palettes with an empty id, or with an id already registered, are skipped
					// without a message.
					if (palette.Id != Guid.Empty && !mPaletteTemplates.ContainsKey(palette.Id)) mPaletteTemplates.Add(palette.Id, palette);
				}
			}
		}

		private void LoadPaletteTemplateFromAssembly(string path, ITemplateInfo info)
		{
			IPaletteTemplate template = null;
			try
			{
				try
				{
					// Any exception from CreateInstance is swallowed, so a failure leaves template
					// null and nothing is added or logged.
					template = PluginManager.CreateInstance(info.ClassSource) as IPaletteTemplate;
				}
				catch { }
			}
			finally
			{
				// Only a created palette with a non-empty, unregistered id is added.
				if (template != null && template.Id != Guid.Empty && !mPaletteTemplates.ContainsKey(template.Id)) mPaletteTemplates.Add(template.Id, template);
			}
		}

		public void RegisterPaletteTemplate(PaletteDef paletteDef)
		{
			IPaletteTemplate palette = new PaletteTemplate(this, paletteDef);
			// Applies the same rules as file loading: an empty or already registered id means the
			// palette is not added, and nothing is reported.
			if (palette.Id != Guid.Empty && !mPaletteTemplates.ContainsKey(palette.Id)) mPaletteTemplates.Add(palette.Id, palette);
		}

		/// <summary>
		/// Loads templates from the given directory
		/// </summary>
		/// <param name="dir"></param>
		private void LoadPaletteTemplatesFromXml(DirectoryInfo dir)
		{
			PaletteDef[] palettes = null;

			// Load Templates that exist
			foreach (FileInfo file in dir.GetFiles())
			{
				// Reset for each file so that the definitions from the previous file are not added
				// again.
				palettes = null;

				if (file.Extension.ToLower(CultureInfo.CurrentCulture) == Resources.extensionPalette)
				{
					palettes = BrixFactory.LoadPalettes(file.FullName);
				}
				else if (file.Extension.ToLower(CultureInfo.CurrentCulture) == Resources.extensionDocTemplate)
				{
					try
					{
						DocTemplate docTemplate = BrixFactory.LoadDocTemplate(file.FullName);
						if (docTemplate != null) palettes = docTemplate.paletteTemplates;
					}
					catch
					{
						LogError("Runtime Error", "Unable to load template " + file.FullName, this);
					}
				}

				if(palettes != null)
				{
					foreach (PaletteDef pd in palettes)
					{
						IPaletteTemplate palette = new PaletteTemplate(this, pd);
						if (palette.Id != Guid.Empty && !mPaletteTemplates.ContainsKey(palette.Id)) mPaletteTemplates.Add(palette.Id, palette);
					}
				}
			}
		}

		#endregion
	}
}
