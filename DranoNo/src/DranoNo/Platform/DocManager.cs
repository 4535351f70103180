using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using DranoNo.Documents;
using DranoNo.Views;
using DranoNo.Platform.Events;

namespace DranoNo.Platform
{
	/// <summary>
	/// Document and Docment Template Manager.
	/// </summary>
	public class DocManager : IDocManager, IManager
	{
		#region Constructors

		/// <summary>
		/// Construct a Document Manager instance.
		/// </summary>
		public DocManager()
		{
			// Lists
			mDocTemplates = new List<IDocTemplate>();
			// Templates are kept in lists, not keyed by id, so registration order is preserved; id
			// uniqueness is kept by the Find checks in the register and load methods.
			mViewTemplates = new List<IViewTemplate>();

			// Dictionaries
			mDocuments = new Dictionary<Guid, IDocument>();
			// One counter per template for the generated names; an entry appears the first time
			// that template is named and is never reset during the session.
			mNextId = new Dictionary<IDocTemplate, int>();
			// Keyed by the document class, so a class registers its extension only once; several
			// classes may share one extension info, which DocumentExtensions collapses into a
			// single entry.
			mDocExtensions = new Dictionary<RenvoDor.Platform.IClassInfo, IFileExtensionInfo>();

			// Document Paths
			mDocPaths = new Dictionary<Guid, String>();
		}

		#endregion

		#region IDocManager Members

		/// <summary>
		/// Host Application.
		/// </summary>
		public IDranoNoApp ParentApp
		{
			// Get
			// from
			get	{ return mParentApp; }
		}

		/// <summary>
		/// Plug-In initialization.
		/// </summary>
		/// <param name="app">Host Application.</param>
		public virtual void Initialize(IDranoNoApp app)
		{
			// Interface
			mParentApp = app;

			// With a null host nothing is loaded, extensions are not registered and the
			// template-registered event is never hooked, so the manager stays empty.
			if(mParentApp != null)
			{
				// Loop the Add-Ins
				foreach(IAddinInfo info in mParentApp.Addins)
				{
					// Check for Views first
					if(info.ViewTemplates != null)
						LoadViewTemplates(info);

					// Check for document templates
					if(info.DocTemplates != null)
						LoadDocTemplates(info, app.Edition);
				}

				// Initialize Documents
				foreach(IDocTemplate doc in mDocTemplates)
					doc.Initialize(this, mDocTemplates, mViewTemplates, mParentApp.BrixManager.Brix, mParentApp.BrixManager.Connections);

				// Initialize Views
				foreach(IViewTemplate view in mViewTemplates)
					view.Initialize(this, mDocTemplates, mViewTemplates, mParentApp.BrixManager.Brix, mParentApp.BrixManager.Connections);

				// Pair known file extensions to their respective document classes.
				RegisterKnownExtensions();

				// Monitor Brix Registed Templates for updates
				mParentApp.BrixManager.TemplateRegistered += new EventHandler<DranoNo.Platform.Events.TemplateEventArgs>(BrixManager_TemplateRegistered);
			}
		}

		/// <summary>
		/// Pass a newly registered Brix template on to the document templates.
		/// </summary>
		/// <param name="sender">Event dispatch object.</param>
		/// <param name="e">Event parameters.</param>
		private void BrixManager_TemplateRegistered(object sender, TemplateEventArgs e)
		{
			// Every template is told of each old and new Brix template pair, even when it never
			// referred to the old one.
			foreach(IDocTemplate template in DocumentTemplates)
				template.UpdateRegisteredBrixTemplate(e.OldTemplate, e.NewTemplate);
		}


		/// <summary>
		/// Adjust registered templates.
		/// </summary>
		/// <param name="type">Document type to adjust.</param>
		/// <param name="supported">Supported template ids.</param>
		public virtual void AdjustRegisteredTemplates(DocType type, IList<Guid> supported)
		{
			// Adjust registered document templates to match edition
			List<IDocTemplate> removeList = new List<IDocTemplate>();
			// Removal is collected first and applied afterwards, because removing from a List
			// while enumerating it throws.
			foreach(IDocTemplate template in mDocTemplates)
			{
				// Templates of any other document type are left as they are.
				if(template.Type == type)
				{
					// An empty Guid in the supported list means every template of this type is
					// kept.
					if (supported.Contains(Guid.Empty))
						continue;

					// An empty supported list removes every template of this type. Example: with
					// supported {A}, templates A and B of the type leave only A registered.
					if(supported.Count == 0 || !supported.Contains(template.Id))
						removeList.Add(template);
				}
			}

			foreach(IDocTemplate t in removeList)
				mDocTemplates.Remove(t);
		}
        

		/// <summary>
		/// Register a Document Template.
		/// </summary>
		/// <param name="template">Template to register.</param>
		public virtual void RegisterDocTemplate(IDocTemplate template)
		{
			// Remove previous templates with the same id
			IDocTemplate prev = mDocTemplates.Find(
				delegate(IDocTemplate t)
				{ return t.Id == template.Id; }
				);

			// The replacement goes to the end of the list rather than taking the old slot, so
			// enumeration order can change on re-registration.
			if(prev != null)
				mDocTemplates.Remove(prev);

			// Add it
			mDocTemplates.Add(template);

			// Update Old docs if possible
			foreach(KeyValuePair<Guid, IDocument> kvp in mDocuments)
			{
				// When no previous template existed, prev is null and any open document whose
				// DocTemplate is null is also reset to the new template.
				if(kvp.Value.DocTemplate == prev)
					kvp.Value.ResetTemplate(template);
			}
		}

		/// <summary>
		/// Register a View Template.
		/// </summary>
		/// <param name="template">Template to register.</param>
		public virtual void RegisterViewTemplate(IViewTemplate template)
		{
			// Remove previous templates with the same id
			IViewTemplate prev = mViewTemplates.Find(
				delegate(IViewTemplate t)
				{ return t.Id == template.Id; }
				);

			if (prev != null)
				mViewTemplates.Remove(prev);

			// Add it
			mViewTemplates.Add(template);
		}

		/// <summary>
		/// Plug-In de-initialization.
		/// </summary>
		public virtual void Shutdown()
		{
		}

		/// <summary>
		/// Registered Document Templates.
		/// </summary>
		public ReadOnlyCollection<IDocTemplate> DocumentTemplates
		{
			// Get
			// from
			get	{ return new ReadOnlyCollection<IDocTemplate>(this.mDocTemplates); }
		}

		/// <summary>
		/// Registered View Templates.
		/// </summary>
		public ReadOnlyCollection<IViewTemplate> ViewTemplates
		{
			// Get
			// from
			get { return new ReadOnlyCollection<IViewTemplate>(this.mViewTemplates); }
		}

		/// <summary>
		/// Document File Type Extensions.
		/// </summary>
		/// <returns>File extensions loaded.</returns>
		public ReadOnlyCollection<IFileExtensionInfo> DocumentExtensions()
		{
			// Return loaded extensions
			List<IFileExtensionInfo> list = new List<IFileExtensionInfo>();

			// Fill the list
			foreach(IFileExtensionInfo info in mDocExtensions.Values)
			{
				// Drops null values and repeats, since several document classes can point at the
				// same extension info.
				if (info != null && !list.Contains(info))
					list.Add(info);
			}

			// Return a read-only copy
			return new ReadOnlyCollection<IFileExtensionInfo>(list);
		}

		/// <summary>
		/// Linear scan over the open documents comparing each document's own Id; a singleton is
		/// stored under its template id, so it is found here by its own Id and not by that key.
		/// </summary>
		public IDocument GetDocument(Guid id)
		{
			foreach (IDocument document in this.mDocuments.Values)
			{
				// The first match wins; returns null when no open document has this id.
				if (document.Id == id) return document;
			}

			return null;
		}

		/// <summary>
		/// Paths are compared case-insensitively, so two spellings that differ only in case find
		/// the same document.
		/// </summary>
		public IDocument GetDocument(string path)
		{
			foreach (KeyValuePair<Guid, string> info in mDocPaths)
			{
				// The path table can hold an id whose document is no longer in the document table;
				// in that case GetDocument returns null.
				if (string.Compare(path, info.Value, true) == 0)
					return GetDocument(info.Key);
			}

			return null;
		}

		/// <summary>
		/// A snapshot taken on each call; later opens and releases do not change a list already
		/// returned.
		/// </summary>
		public virtual ReadOnlyCollection<IDocument> Documents
		{
			get
			{
				List<IDocument> temp = new List<IDocument>();
				foreach (KeyValuePair<Guid, IDocument> kvp in mDocuments)
				{
					temp.Add(kvp.Value);
				}
				return new ReadOnlyCollection<IDocument>(temp);
			}
		}

		/// <summary>
		/// The document's own template is preferred; the lookup by TemplateId is used only when
		/// that is null.
		/// </summary>
		public virtual IList<IDocTemplate> SupportTemplates(IDocument document)
		{
			List<IDocTemplate> list = new List<IDocTemplate>();
			// A null document, or one with no resolvable template, gives an empty list rather than
			// null.
			if(document != null)
			{
				// Document -or- retrieve from template
				IDocTemplate template = document.DocTemplate != null ? document.DocTemplate : GetDocTemplate(document.TemplateId);

				if(template != null)
				{
					// All document templates that support this one
					foreach(IDocTemplate dt in mDocTemplates)
					{
						// Supports the template
						if(dt.SupportsDocument(template))
							list.Add(dt);
					}
				}
			}

			// May be empty; callers get a fresh list on every call.
			return list;
		}

		/// <summary>
		/// Public creation registers the document but sends no messages.
		/// </summary>
		public virtual IDocument NewDocument(IDocTemplate template)
		{
			return NewDocument(template, false, true);
		}

		/// <summary>
		/// The ref values stay untouched when no extension matches the file, so callers should pass
		/// in empty Guids.
		/// </summary>
		public void GetDocIds(string path, ref Guid templateId, ref Guid docId)
		{
			// Only the extension part of the path is used for matching here; the file need not
			// exist for FileInfo to be built.
			System.IO.FileInfo info = new System.IO.FileInfo(path);
			DocFormats formats = DocFormats.None;
			IDocument doc = null;
			string xml;

			// Loop all Doc Extensions
			foreach (KeyValuePair<RenvoDor.Platform.IClassInfo, IFileExtensionInfo> ext in mDocExtensions)
			{
				// Check for valid file format
				if (ext.Value.ContainsExtension(info.Extension, ref formats))
				{
					// Failure to instantiate one class is swallowed so that the next matching
					// extension can be tried.
					try
					{
						// A probe instance is created only to read the file header and is then
						// discarded, never registered.
						doc = RenvoDor.Platform.PluginManager.CreateInstance(ext.Key) as IDocument;
					}
					catch { }

					// Did we get one?
					if (doc != null)
					{
						// Template ID?
						doc.GetFileInfo(path, out templateId, out docId, out xml);
						// Found file?
						if (templateId != Guid.Empty)
							break;
					}
				}
			}
		}

		/// <summary>
		/// Whether the document is new or already open, a successful load always raises RefCount by
		/// one.
		/// </summary>
		public virtual IDocument LoadDocument(string filepath)
		{
			// Stays null if anything throws; the catch below always rethrows, so the increment
			// never sees null.
			IDocument doc = null;

			// Any failure, including a missing template, is logged and rewrapped, so callers see
			// only the generic open-failed message and lose the original exception type.
			try
			{
				// Check for file info first - 'new' docs will NOT have an ID
				Guid docId = Guid.Empty;

				// Save document information to the collections - the docId is updated by this function as needed
				Guid templateId = Guid.Empty;

				// Getting file information
				GetDocIds(filepath, ref templateId, ref docId);

				// Is it already open
				if (!mDocuments.TryGetValue(docId, out doc))
				{
					// Find the template
					IDocTemplate template = mDocTemplates.Find(t => (templateId == t.Id));

					// Check for template
					if (template == null)
					{
						// Throw exception
						throw new System.IO.FileLoadException("Could not load file " + filepath);
					}

					// Create the document with given template - avoid resister temporarily
					doc = this.NewDocument(template, false, false);

					// Let the document deal with the load mechanism
					doc.Load(filepath);

					// Save where we found the thing
					mDocPaths[doc.Id] = filepath;

					// Now register the format - since it's an existing file on disk
					mDocuments.Add(doc.Id, doc);
				}
			}
			// Failed
			catch (Exception ex)
			{
				// Log
				LogError("Read Error", ex.Message, filepath);

				// Wrap
				throw new System.IO.FileLoadException(Resources.exOpenFailed);
			}

			// Update the Reference Count
			++doc.RefCount;

			// return the document
			return doc;
		}

		/// <summary>
		/// Tests the path table only: a document created but never saved or loaded counts as not
		/// loaded.
		/// </summary>
		public bool DocumentLoaded(Guid id)
		{
			// True only after a load or a save has recorded a path for this id.
			return mDocPaths.ContainsKey(id);
		}

		/// <summary>
		/// Unlike GetDocument(string), this comparison is case-sensitive, so "A.sbx" and "a.sbx"
		/// differ here.
		/// </summary>
		public bool DocumentLoaded(string path)
		{
			// Scans every recorded path, so the cost grows with the number of open documents.
			return mDocPaths.Values.Contains(path);
		}

		/// <summary>
		/// Does nothing unless the caller has already brought RefCount to zero or below; this
		/// method never changes the count itself.
		/// </summary>
		public void ReleaseDocument(IDocument doc)
		{
			// Validate
			if(doc != null)
			{
				// Only release when no references remain
				if (doc.RefCount <= 0)
				{

					// Unhook 'chatty' events
					doc.DocIOProgressed -= new EventHandler<DranoNo.Platform.Events.DocIOEventArgs>(DocIOEventHandler);

					// Clean up formatting information
					if (mDocuments.ContainsKey(doc.Id))
					{
						// The document is removed under its own Id; a singleton registered under
						// its template id is not removed by this call.
						mDocuments.Remove(doc.Id);
					}

					// Remove paths
					if (mDocPaths.ContainsKey(doc.Id))
					{
						// Removing the path makes DocumentLoaded report false for this id
						// afterwards.
						mDocPaths.Remove(doc.Id);
					}

					// Let the garbage collector deal with it
					doc = null;
				}
			}
		}

		/// <summary>
		/// Document IO Event Handler.
		/// </summary>
		/// <param name="sender">Event dispatch object.</param>
		/// <param name="e">Event parameters.</param>
		public virtual void DocIOEventHandler(object sender, DocIOEventArgs e)
		{
			// Nothing is the default action
		}

		/// <summary>
		/// Save an existing document.
		/// </summary>
		/// <param name="document">Document to save.</param>
		public virtual void SaveDocument(IDocument document)
		{
			// Log
			LogInformation("Document Saved", "Saved at " + DateTime.Now.ToString(), document);

			// With no file path the call only logs; nothing is written and the path table is left
			// unchanged.
			if(document.FilePath != null && document.FilePath.Length > 0)
			{
				// Have doc save the file
				document.Save();

				// Track it
				mDocPaths[document.Id] = document.FilePath;
			}
		}

		/// <summary>
		/// Save an existing document with a new name and location.
		/// </summary>
		/// <param name="document">Document to save.</param>
		/// <param name="path">Path to save.</param>
		public virtual void SaveDocumentAs(IDocument document, string path)
		{
			// Log
			LogInformation("Save As", "Saved as new file " + path, document);

			// The previous path is kept so the old file can be reopened for the other holders
			// after the rename.
			string before = document.FilePath;

			// Every failure is rewrapped as FileNotFoundException with a fixed message; the
			// original message is not passed on.
			try
			{
				// New id - anticipity new document with same ID
				int refCount = document.RefCount - 1;

				// Adding forced cleanup
				document.RefCount = 0;
				// RefCount is forced to zero first so that Release acts regardless of how many
				// holders there were.
				document.Release();

				// Hook
				document.DocIOProgressed += new EventHandler<DranoNo.Platform.Events.DocIOEventArgs>(this.DocIOEventHandler);

				// Have doc save the file
				document.SaveAs(path);

				// Track it
				mDocuments.Add(document.Id, document);
				// The document is tracked under its Id after SaveAs, since saving to a new file
				// may give it a new id; Add throws if that id is already registered.
				mDocPaths[document.Id] = path;

				// Restore the caller's own reference, if it held one (Release above left -1)
				document.RefCount = Math.Min(refCount + 1, 1);

				// Since we just cleaned it up here, re-aquire - if needed
				if (refCount > 0)
				{
					// Load BEFORE image
					IDocument copy = this.LoadDocument(before);

					// Set old RefCount
					copy.RefCount = refCount;
				}
			}
			// Failed
			catch(Exception ex)
			{
				// Copy Message
				string str = ex.Message;

				// Wrap
				throw new System.IO.FileNotFoundException(Resources.exSaveFailed);
			}
		}

		/// <summary>
		/// Retrieve a Document Template by Guid.
		/// </summary>
		/// <param name="templateId">Template guid.</param>
		/// <returns>Document Template.</returns>
		public IDocTemplate GetDocTemplate(Guid templateId)
		{
			// Returns null when no template has this id; ids are kept unique by the register
			// methods.
			return mDocTemplates.Find(delegate(IDocTemplate t) { return t.Id == templateId; });
		}

		/// <summary>
		/// Returns null when no view template has this id.
		/// </summary>
		public IViewTemplate GetViewTemplate(Guid templateId)
		{
			// The first match in registration order is returned.
			return mViewTemplates.Find(delegate(IViewTemplate t) { return t.Id == templateId; });
		}

		/// <summary>
		/// Accepts ".ext", "*.ext" or "ext". Example: "sbx", ".sbx" and "*.sbx" all become "*.sbx"
		/// before comparison.
		/// </summary>
		public bool SupportsExtension(string extension)
		{
			// Null or empty input always gives false.
			if(!string.IsNullOrEmpty(extension))
			{
				// Filter to *.ext
				string filt = string.Empty;

				// See if it already contains the wild
				if (extension[0] == '.')
					filt = "*" + extension;
				else if (extension[0] == '*')
					filt = extension;
				else
					filt = "*." + extension;

				// Is this on our list?
				foreach (IFileExtensionInfo info in mDocExtensions.Values)
				{
					// Compared case-insensitively against each registered extension pattern.
					if (string.Compare(info.Extension, filt, true) == 0)
						return true;
				}
			}

			// No registered extension matched.
			return false;
		}

		#endregion

		#region Diagnostics Members

		/// <summary>
		/// Log Message Event Listener.
		/// </summary>
		public event LogMessageDelegate MessageRaised;

		/// <summary>
		/// Post Error Message.
		/// </summary>
		/// <param name="title">Error Title.</param>
		/// <param name="description">Error Detail.</param>
		/// <param name="owner">Error generator.</param>
		public void LogError(string title, string description, object owner)
		{
			// The message reaches no one if nothing is subscribed to MessageRaised.
			LogMessage(MessageTypes.Error, title, description, owner);
		}

		/// <summary>
		/// Post Warning Message.
		/// </summary>
		/// <param name="title">Warning Title.</param>
		/// <param name="description">Warning Detail.</param>
		/// <param name="owner">Warning generator.</param>
		public void LogWarning(string title, string description, object owner)
		{
			// Same delivery as errors; only the message type differs.
			LogMessage(MessageTypes.Warning, title, description, owner);
		}

		/// <summary>
		/// Post Information Message.
		/// </summary>
		/// <param name="title">Information Title.</param>
		/// <param name="description">Information Detail.</param>
		/// <param name="owner">Information generator.</param>
		public void LogInformation(string title, string description, object owner)
		{
			// Also used for the open and save entries written by this class.
			LogMessage(MessageTypes.Information, title, description, owner);
		}

		/// <summary>
		/// Post Debug Message.
		/// </summary>
		/// <param name="title">Debug Title.</param>
		/// <param name="description">Debug Detail.</param>
		/// <param name="owner">Debug generator.</param>
		public void LogDebug(string title, string description, object owner)
		{
			// Debug messages go to the same listeners as all other types.
			LogMessage(MessageTypes.Debug, title, description, owner);
		}

		/// <summary>
		/// Log a Diagnostic Message.
		/// </summary>
		/// <param name="type">Message type.</param>
		/// <param name="title">Message title.</param>
		/// <param name="description">Messate detail.</param>
		/// <param name="owner">Message owner.</param>
		protected void LogMessage(MessageTypes type, string title, string description, object owner)
		{
			// Checked before raising, since an event with no subscribers is null and calling it
			// would throw.
			if(MessageRaised != null)
				MessageRaised(this, new LogMessage(type, title, description, owner));
		}

		#endregion

		#region Methods

		/// <summary>
		/// Register Known Extensions.
		/// </summary>
		protected virtual void RegisterKnownExtensions()
		{
			// Loop throu all templates
			foreach(IDocTemplate template in mDocTemplates)
			{
				// Run after the templates are initialised, so templates that set their class or
				// extension during Initialize are already complete.
				RegisterExtension(template);
			}
		}

		/// <summary>
		/// Register a File Extension given a template.
		/// </summary>
		/// <param name="template">Document template providing extension and class.</param>
		public void RegisterExtension(IDocTemplate template)
		{
			// Need extension and class reference
			if(template.FileExtension != null && template.DocumentClass != null)
			{
				// Used later for checking to see if we need to add it or not
				foreach (KeyValuePair<RenvoDor.Platform.IClassInfo, IFileExtensionInfo> kvp in this.mDocExtensions)
				{
					// Already there
					if (kvp.Key.Equals(template.DocumentClass))
						return;
				}

				// Add it
				mDocExtensions.Add(template.DocumentClass, template.FileExtension);
			}
		}

		/// <summary>
		/// Create a New Document.
		/// </summary>
		/// <param name="template">Template format.</param>
		/// <param name="sendMsgs">Set of a 'Not implemented' messages.</param>
		/// <param name="register">Register with Doc Manager.</param>
		/// <returns>New document instance or NULL if failed.</returns>
		protected virtual IDocument NewDocument(IDocTemplate template, bool sendMsgs, bool register)
		{
			// The result is null when creation fails or is skipped by one of the swallowed
			// exceptions.
			IDocument document = null;

			// Singleton documents (i.e. Symbols) remain loaded once loaded.  If they're required
			// in subsequent contexts they are simply returned, not reloaded.
			if(template.Singleton)
			{
				// A singleton is stored under its template id, so a registered singleton is
				// returned here without being created again.
				if(mDocuments.TryGetValue(template.Id, out document))
				{
					// The early return skips Initialize and the open log, so an existing singleton
					// is never re-initialised.
					return document;
				}
			}

			// The finally block initialises and registers whatever document was created, even when
			// a later step returns early.
			try
			{
				// With no class on the template, a default class for the template's document type
				// is used instead.
				if(template.DocumentClass != null)
				{
					// Attempt to create a doc with runtime info
					try
					{
						// A non-document type yields null here through the "as" cast rather than
						// an exception.
						document = RenvoDor.Platform.PluginManager.CreateInstance(template.DocumentClass) as IDocument;
						// This return still runs the finally block, but with a null document it
						// does nothing there.
						if (document == null)
						{
                            // There's something wrong with the dll
                            LogError("Create Error", "Failed to create document of type " + template.DocumentClass.ToString(), this);
							// Null tells the caller creation failed; LoadDocument then fails on
							// the Load call and rewraps the error.
							return null;
						}
                        // The IO handler is hooked only on this path; documents made from the
                        // default class do not get it.
                        document.DocIOProgressed += new EventHandler<DocIOEventArgs>(DocIOEventHandler);
					}
					catch (System.IO.FileNotFoundException fne) { }
					catch (TypeLoadException tle) { }
					catch (ArgumentException ae) { }
					catch (MethodAccessException mae) { }
					catch (MemberAccessException me) { }
				}
				else
				{
					// The default class info is chosen from the template's document type.
					RenvoDor.Platform.IClassInfo info = DocTemplate.GetDefaultDocInfo(template.Type);

					// Attempt to create a doc with file info
					try
					{
						// Any exception here is logged and gives a null result.
						document = RenvoDor.Platform.PluginManager.CreateInstance(info) as IDocument;
					}
					catch(Exception ex)
					{
						// Log the failure
						LogError("Runtime Error", ex.Message, null);

						// Done
						return null;
					}
				}
			}
			finally
			{
				// Check for Validity
				if(document != null)
				{
					// Init own init and template
					try
					{
						// A failed Initialize is logged and the document is still registered and
						// returned.
						document.Initialize(this, template);
					}
					catch(Exception ex)
					{
						LogError("Runtime Error", ex.Message, document);
					}

                    // Do we need tracking
                    if (register)
                    {
                        // A second registration of the same key throws from Add, including a
                        // singleton already present under its template id.
                        if (template.Singleton)
                            mDocuments.Add(template.Id, document);
                        else
                            mDocuments.Add(document.Id, document);
                    }

                    // Log
				    LogInformation("File Opened", "Opened at " + DateTime.Now.ToString(), document);
				}
			}

			// Callers must handle null.
			return document;
		}

		/// <summary>
		/// Load the document templates.
		/// </summary>
		/// <param name="addin">Add-In information.</param>
		/// <param name="edition">Target edition of application.</param>
		protected virtual void LoadDocTemplates(IAddinInfo addin, DranoNo.Licensing.Edition edition)
		{
			// Check for XML first
			foreach(ITemplateInfo info in addin.DocTemplates)
			{
				// A format other than Xml or Class leaves this null, and the entry is skipped.
				IDocTemplate template = null;

				// Load from XML based on given format
				if(info.Format == TemplateInfoFormat.Xml)
				{
					// The XML file name is formed from the add-in directory and the template's own
					// file extension.
					template = LoadDocTemplateFromXml(addin.Directory, info.XmlSource);
				}
				// Load from class string based on given format
				else if(info.Format == TemplateInfoFormat.Class)
				{
					// The class path ignores the directory argument; only the class info is used
					// to create the instance.
					template = LoadDocTemplateFromAssembly(ParentApp.BasePath, info.ClassSource);
				}

				// Validate
				if(template != null && template.ValidLicense(edition))
				{
					// Register if not already done so
					if(this.GetDocTemplate(template.Id) == null)
					{
						// OK
						mDocTemplates.Add(template);
					}
					else
						LogWarning("Registration", "Template " + template.Name + " already registered.", template);
				}
			}
		}
        

		/// <summary>
		/// Load the view templates.
		/// </summary>
		/// <param name="addin">Add-In information.</param>
		protected virtual void LoadViewTemplates(IAddinInfo addin)
		{
			// Check for XML first
			foreach(ITemplateInfo info in addin.ViewTemplates)
			{
				// A format other than Xml or Class leaves this null, and the entry is skipped.
				IViewTemplate template = null;

				// Load from XML based on given format
				if(info.Format == TemplateInfoFormat.Xml)
				{
					// The XML view file is looked up in the add-in directory.
					template = LoadViewTemplateFromXml(addin.Directory, info.XmlSource);
				}
				// Load from class string based on given format
				else if(info.Format == TemplateInfoFormat.Class)
				{
					// View templates are not checked against the edition, only against their own
					// ValidLicense flag.
					template = LoadViewTemplateFromAssembly(ParentApp.BasePath, info.ClassSource);
				}

				// Validate
				if(template != null && template.ValidLicense)
				{
					// Register if not already done so
					if(this.GetViewTemplate(template.Id) == null)
					{
						// OK
						mViewTemplates.Add(template);
					}
				}
			}
		}
        

		/// <summary>
		/// Load a document template based on XML definition.
		/// </summary>
		/// <param name="directory">Directory of Add-In.</param>
		/// <param name="file">Template file name.</param>
		/// <returns>Document template.</returns>
		protected virtual IDocTemplate LoadDocTemplateFromXml(string directory, string file)
		{
			// The file name gets the document template extension appended; Path.Combine throws on
			// a null directory, which the catch below does not cover.
			string filename = System.IO.Path.Combine(directory, file + Resources.extensionDocTemplate);
			// Stays null when loading fails; the caller then skips this entry.
			IDocTemplate dt = null;

			// Load failures are logged but not rethrown, so one bad add-in file does not stop the
			// others.
			try
			{
				// Returns null or throws; both outcomes are logged.
				RenvoDor.Platform.Serialization.DocTemplate sboDoc = RenvoDor.Platform.BrixFactory.LoadDocTemplate(filename);

				// Create the document template data structure
				if(sboDoc != null)
					dt = new DocTemplate(this.mParentApp, sboDoc);
				else
					LogError("Registration", "Could not load doc template from: " + file, null);
			}
			catch(Exception ex)
			{
				// Only the message is kept; the stack trace is lost.
				LogError("Registration", ex.Message, null);
			}

			// Null means the template was not registered.
			return dt;
		}

		/// <summary>
		/// Load a view template based on XML definition.
		/// </summary>
		/// <param name="directory">Directory of Add-In.</param>
		/// <param name="file">Template file name.</param>
		/// <returns>View template.</returns>
		protected virtual IViewTemplate LoadViewTemplateFromXml(string directory, string file)
		{
			// The view template extension is appended to the given name.
			string filename = System.IO.Path.Combine(directory, file + Resources.extensionViewTemplate);
			// Stays null when loading fails.
			IViewTemplate vt = null;

			// Errors are logged and not rethrown.
			try
			{
				// A null result is logged separately from a thrown one.
				RenvoDor.Platform.Serialization.viewTemplate sboView = RenvoDor.Platform.BrixFactory.LoadViewTemplate(filename);

				// Create the view template data structure
				if(sboView != null)
					vt = new ViewTemplate(this.mParentApp, sboView);
				else
					LogError("Registration", "Could not load view template: " + file, null);
			}
			catch(Exception ex)
			{
				// Only the exception message is logged.
				LogError("Registration", ex.Message, null);
			}

			// Null is skipped by LoadViewTemplates.
			return vt;
		}

		/// <summary>
		/// Load the Template from an Assembly.
		/// </summary>
		/// <param name="directory">Directory in which dll / class exist.</param>
		/// <param name="info">Class information.</param>
		/// <returns>Document template or NULL.</returns>
		protected virtual IDocTemplate LoadDocTemplateFromAssembly(string directory, RenvoDor.Platform.IClassInfo info)
		{
			// The directory argument is not used; creation depends only on the class info.
			IDocTemplate dt = null;
			// Creation errors are logged, not rethrown.
			try
			{
				// Create an instance
				dt = RenvoDor.Platform.PluginManager.CreateInstance(info) as IDocTemplate;
			}
			catch(Exception ex)
			{
				// A non-template type gives null through the cast, with no log entry.
				LogError("Runtime Error", ex.Message, null);
			}
			// Null results are skipped by the caller.
			return dt;
		}

		/// <summary>
		/// Load the View Template from an Assembly.
		/// </summary>
		/// <param name="directory">Directory in which dll / class exist.</param>
		/// <param name="info">Class information.</param>
		/// <returns>View template or NULL.</returns>
		protected virtual IViewTemplate LoadViewTemplateFromAssembly(string directory, RenvoDor.Platform.IClassInfo info)
		{
			// The directory argument is unused here as well.
			IViewTemplate vt = null;
			// Errors are logged and the method carries on.
			try
			{
				// Create an instance
				vt = RenvoDor.Platform.PluginManager.CreateInstance(info) as IViewTemplate;
			}
			catch(Exception ex)
			{
				// A null result from a non-view type is logged below instead.
				LogError("Runtime Error", ex.Message, null);
			}

			// Make sure we got one - unrecoverable if not
			if(vt == null)
				LogError("Runtime Error", "Could not load view template: " + info.Class.ToString(), null);

			// Null is skipped by the caller.
			return vt;
		}

		/// <summary>
		/// Provide a unique (relative to this editing session) name for a document.
		/// </summary>
		/// <param name="dt">Document Template - for unique sequence.</param>
		/// <returns>Unique document name.</returns>
		public virtual string NewDocumentName(IDocTemplate dt)
		{
			// Counters are per template instance: a re-registered replacement with the same id
			// starts again at 1.
			int id = 0;
			// Example: the first call for a template named "Model" gives "Model 1", the next
			// "Model 2".
			if (!mNextId.TryGetValue(dt, out id))
			{
				// First one
				id = 1;

				// Save it off
				mNextId.Add(dt, id);
			}
			else
			{
				// Second, third...
				++id;

				// Save it off
				mNextId[dt] = id;
			}

			// Singletons don't need the unique part
			if (dt.Singleton)
				return dt.Name.ToString();

			// Return the document name with unique ID
			return dt.Name + " " + id.ToString(System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
		}

		#endregion

		#region Members

		/// <summary>
		/// Document Template IList.
		/// </summary>
		protected IList<IDocTemplate> DocTemplates
		{
			// Get
			// from
			get	{ return this.mDocTemplates; }
		}

		/// <summary>
		/// View Template IList.
		/// </summary>
		protected IList<IViewTemplate> VwTemplates
		{
			// Get
			// from
			get	{ return this.mViewTemplates; }
		}

		/// <summary>
		/// Document IDictionary.
		/// </summary>
		protected IDictionary<Guid, IDocument> Docs
		{
			// Get
			// from
			get { return this.mDocuments; }
		}

		/// <summary>
		/// 'Next' ID IDictionary.
		/// </summary>
		protected IDictionary<IDocTemplate, int> NextIds
		{
			// Get
			// from
			get	{ return this.mNextId; }
		}

		/// <summary>
		/// Document File Extension IDictionary.
		/// </summary>
		protected IDictionary<RenvoDor.Platform.IClassInfo, IFileExtensionInfo> DocExt
		{
			// Get
			// from
			get	{ return this.mDocExtensions; }
		}

		/// <summary>
		/// Document File Path IDictionary.
		/// </summary>
		protected IDictionary<Guid, String> DocPaths
		{
			// Get
			// from
			get	{ return this.mDocPaths; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Owner of this plug-in.
		/// </summary>
		private IDranoNoApp mParentApp = null;

		/// <summary>
		/// Registered document templates.
		/// </summary>
		private List<IDocTemplate> mDocTemplates = null;

		/// <summary>
		/// Registered view templates.
		/// </summary>
		private List<IViewTemplate> mViewTemplates = null;

		/// <summary>
		/// Document instances.
		/// </summary>
		private Dictionary<Guid, IDocument> mDocuments = null;

		/// <summary>
		/// Next ID dictionary.
		/// </summary>
		private Dictionary<IDocTemplate, int> mNextId = null;

		/// <summary>
		/// Document Types.
		/// </summary>
		private Dictionary<RenvoDor.Platform.IClassInfo, IFileExtensionInfo> mDocExtensions = null;

		/// <summary>
		/// Active Document Paths.
		/// </summary>
		private Dictionary<Guid, string> mDocPaths = null;
		#endregion

	}
}
