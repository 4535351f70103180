/*
 * Tracks which views are open on which documents and drives the open, create, save and close life
 * cycle on top of the base document manager. Documents enter mOpenViews with an empty view list in
 * NewDocument. CreateView instantiates a view plugin, wires its events and appends it to that
 * list, and CloseView removes it and releases the document once the list is empty. Document and
 * view events are re-raised as this manager's own events, and views and documents are registered
 * as UI observers with the parent app. Open and save operations run a progress worker that
 * DocIOEventHandler feeds while it exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DranoNoDocView;
using RenvoDor.Model;
using RenvoDor.Platform;
using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Views;

namespace DranoNo.Managers {

	#region DocViewManager Class
	public class DocViewManager : DocManager, IDocViewManager {
		// Members
        public event EventHandler<DocEventArgs> DocOpened;
        public event EventHandler<DocEventArgs> DocClosed;
        public event EventHandler<DocEventArgs> DocSaved;
        public event EventHandler<DocEventArgs> DocModified;
        public event EventHandler<ViewEventArgs> ViewOpened;
        public event EventHandler<ViewEventArgs> ViewActivated;
        public event EventHandler<ViewEventArgs> ViewSelectionChanged;
        public event EventHandler<ViewEventArgs> ViewClosed;
        public event EventHandler<ViewEventArgs> ViewModified;

        /// <summary>
        /// Holds, per document, its open views together with the brix each belongs to, where
        /// Guid.Empty marks a document-level view. An entry must exist before CreateView adds a
        /// view, and CloseView drops it when the last view closes.
        /// </summary>
        private Dictionary<IDocument, List<ViewInfo>> mOpenViews = new Dictionary<IDocument, List<ViewInfo>>();
        private IView mActiveView = null;
        /// <summary>
        /// Saved view state, keyed first by owner id and then by view id.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid,IViewState>> mViewStates = new Dictionary<Guid, Dictionary<Guid, IViewState>>();

        /// <summary>
        /// Set only for the duration of an open or save; DocIOEventHandler forwards progress only
        /// while it is non-null.
        /// </summary>
        private UpdateIOProgressWorker mWorker = null;

        #region Constructors
        public DocViewManager() : base() {
			this.mOpenViews = new Dictionary<IDocument,List<ViewInfo>>();
			this.mViewStates = new Dictionary<Guid, Dictionary<Guid, IViewState>>();
		}
        #endregion Constructors

        #region DocViewManager Methods
		// Methods
        public override void Initialize(IDranoNoApp app) {
            base.Initialize(app);
            // Hands this manager's ViewTemplates to the parent app's BrixManager once base
            // initialization has run.
            ParentApp.BrixManager.InitializeViews(ViewTemplates);
        }

        public override void DocIOEventHandler(object sender, DocIOEventArgs e) {
            // Exceptions from reporting or DoEvents are caught and discarded, so they do not reach
            // whoever raised the I/O event.
            try {
                if (mWorker != null) {
                    mWorker.ReportProgress(e.PercentComplete, e);
					// Processes pending window messages so the UI can repaint the progress during
					// the I/O.
					Application.DoEvents();
                }
            }
            catch (Exception ex) {
				string s = ex.Message;
			}
        }

        /// <summary>
        /// A null view yields an empty list of topics.
        /// </summary>
        public ICollection<WebReference> HelpTopics(IView vw) {
			Guid id = (vw != null) ? vw.Template.Id : Guid.Empty;
			if (vw == null) {
				return new List<WebReference>();
			}
			IDocument doc = vw.Document;
            // Topics come from the document's template, keyed by the view's template id.
            return doc.DocTemplate.HelpTopics(id);
        }

        public Guid DefaultView(IDocument doc) {
			// Stays Guid.Empty for a null document or template.
			Guid id = Guid.Empty;
			if (doc != null && doc.DocTemplate != null) {
				id = doc.DocTemplate.DefaultView;
                // With no default set on the template, the document type picks a fallback: Xml and
                // Text use DefaultViewTemplate's reference id, Web uses DefaultWebTemplate's, and
                // any other type leaves Guid.Empty. Example: a Text document whose template
                // DefaultView is Guid.Empty gets DefaultViewTemplate.ReferenceTemplateId.
                if (id == Guid.Empty) {
                    switch (doc.DocTemplate.Type) {
                        case DocType.Xml:
                        case DocType.Text:
                            id = DranoNoDocView.DefaultViewTemplate.ReferenceTemplateId;
                            break;
                        case DocType.Web:
                            id = DranoNoDocView.DefaultWebTemplate.ReferenceTemplateId;
                            break;
                    }
                }
            }
            return id;
        }

        public IList<DranoNo.Views.ViewInfo> AvailableViews(IDocument doc) {
			List<DranoNo.Views.ViewInfo> found = new List<DranoNo.Views.ViewInfo>();
			if (doc != null && doc.DocTemplate != null) {
				if (doc.DocTemplate.Views != null) {
                    foreach (DranoNo.Views.ViewInfo vi in doc.DocTemplate.Views) {
                        IViewTemplate vwt = GetViewTemplate(vi.ViewId);
                        // A view is offered only when its template is registered here and accepts
                        // the document's ActiveContext; views with unknown templates are left out.
                        if (vwt != null && vwt.SupportsContext(doc.ActiveContext) == true) {
                            found.Add(vi);
                        }
                    }
				}
			}
			return found;
        }

        public Guid DefaultView(IBrix brix) {
            // No type-based fallback here: a brix without a template yields Guid.Empty.
            Guid id = Guid.Empty;
            if (brix != null) {
                if (brix.BrixTemplate != null) {
                    id = brix.BrixTemplate.DefaultView;
                }
            }
            return id;
		}

        /// <summary>
        /// Unlike the document overload, brix views are returned as listed, with no template lookup
        /// or context check.
        /// </summary>
        public IList<DranoNo.Views.ViewInfo> AvailableViews(IBrix brix) {
            List<DranoNo.Views.ViewInfo> found = new List<DranoNo.Views.ViewInfo>();
            if (brix != null && brix.BrixTemplate != null) {
                if (brix.BrixTemplate.Views != null) {
                    found.AddRange(brix.BrixTemplate.Views);
                }
            }
			return found;
		}

        public IView NewDocView(IDocTemplate template) {
			IView vw = null;
			// sendMsgs is true, so the NewDocument override raises DocOpened and creates the
			// document's view list before the view is made.
			IDocument doc = this.NewDocument(template, true, true);
			if (doc != null && doc.DocTemplate != null) {
                IViewTemplate vt = this.GetViewTemplate(doc.DocTemplate.DefaultView);
                // Uses the template's DefaultView as stored, without the type fallback of
                // DefaultView(IDocument); an unknown id gives a null template and no view.
                vw = this.CreateView(vt, doc, null, true);
                if (vw != null) {
					vw.Refresh();

					this.RegisterObserver(doc as IUIObserver);
					this.RegisterObserver(vw as IUIObserver);
				}
				else {
					// CreateView has already released the document when it returns null; this only
					// drops the local reference.
					doc = null;
				}
			}
			return vw;
		}

        public IView NewAnalysisDocView(IDocTemplate template, IDocument refDoc) {
            // A document that is not an IAnalysisDocument makes anDoc null, so no view is created
            // and null is returned.
            IAnalysisDocument anDoc = this.NewDocument(template, true, true) as IAnalysisDocument;
            if (anDoc != null) {
                // refDoc must be non-null here; its id, template id and path link the analysis
                // document back to it.
                anDoc.ReferenceDocumentId = refDoc.Id;
                anDoc.ReferenceDocTemplateId = refDoc.TemplateId;
                anDoc.ReferenceDocPath = refDoc.FilePath;
            }
            // Cleared after the reference fields are set, so the new document starts out
            // unmodified.
            if (anDoc != null) { anDoc.IsDirty = false; }
            IView vw = null;
            if (anDoc != null && anDoc.DocTemplate != null) {
                IViewTemplate vt = this.GetViewTemplate(anDoc.DocTemplate.DefaultView);
                vw = this.CreateView(vt, anDoc, null, true);
                if (vw != null) {
                    vw.Refresh();
                }
            }

            // RegisterObserver ignores null, so these calls do nothing when creation failed.
            this.RegisterObserver(anDoc as IUIObserver);
            this.RegisterObserver(vw as IUIObserver);

            return vw;
        }

        /// <summary>
        /// Changed only through this setter; ActivateView does not update it.
        /// </summary>
        public IView ActiveView {
			get { return mActiveView; }
			set { mActiveView = value; }
		}

        /// <summary>
        /// Returns only document-level views, those with BrixId Guid.Empty. doc must not be null,
        /// because the dictionary lookup rejects null keys. An unknown document yields an empty
        /// list.
        /// </summary>
        public IList<IView> Views(IDocument doc) {
            List<ViewInfo> docViews;
            List<IView> views = new List<IView>();
			if (mOpenViews.TryGetValue(doc, out docViews) == true) {
                foreach (ViewInfo vi in docViews) {
                    if (vi.BrixId == Guid.Empty) {
                        views.Add(vi.View);
                    }
                }
			}
            return views;
        }

        /// <summary>
        /// Returns the views tagged with this brix's id in its host document's list. The host must
        /// be an IDocument, since a null key makes the lookup throw.
        /// </summary>
        public IList<IView> Views(IBrix brix) {
            IDocument doc = brix.Host as IDocument;
            List<ViewInfo> docViews;
            List<IView> views = new List<IView>();
            if (mOpenViews.TryGetValue(doc, out docViews) == true) {
                foreach (ViewInfo vi in docViews) {
                    if (vi.BrixId == brix.Id) {
                        views.Add(vi.View);
                    }
                }
            }
            return views;
        }

        public IView OpenDocView(string filepath) {
			IView vw = null; IDocument doc = null;
            try {
                // The worker exists from here until the finally block, letting DocIOEventHandler
                // report load progress.
                mWorker = new UpdateIOProgressWorker("Opening Document Progress");
                mWorker.RunWorkerAsync();
				doc = this.LoadDocument(filepath);
				if (doc == null) {
					// Returning from inside try still runs the finally block, which completes and
					// disposes the worker.
					return null;
				}

                // When found, doc is replaced by the registered instance; otherwise the loaded
                // document is kept for the else branch.
                IDocument regDoc;
                // A document whose id is already registered in Docs is reused. Its first
                // document-level view is returned if it has one, and a new default view is created
                // only when none exists.
                if (this.Docs.TryGetValue(doc.Id, out regDoc) == true) {
                    doc = regDoc;
                    IList<IView> availViews = this.Views(doc);
                    if (availViews != null && availViews.Count > 0) {
                        vw = availViews[0];
                    }
                    if (vw == null) {
                        IViewTemplate vt = this.GetViewTemplate(doc.DocTemplate.DefaultView);
                        vw = this.CreateView(vt, doc, null, true);
                        if (vw != null) {
                            IAnalysisDocument tempDoc = doc as IAnalysisDocument;
                            if (tempDoc != null) {
                                string s = tempDoc.ReferenceDocPath;
                            }
                            vw.Refresh();

							// The open is logged and announced only when a new view was created;
							// returning an existing view raises neither event.
							this.LogInformation("Document Opened", "Opened at " + DateTime.Now.ToString(), vw.Document);
							this.LogInformation("View Opened", "Opened at " + DateTime.Now.ToString(), vw);

							if (DocOpened != null) {
                                DocOpened(vw.Document, new DocEventArgs(vw.Document));
                            }
                            if (ViewOpened != null) {
                                ViewOpened(vw, new ViewEventArgs(vw));
                            }
                        }
                        if (vw == null) {
                            doc.RefCount--;
                            ReleaseDocument(doc);
                        }
                    }
                }
                else if (doc.DocTemplate.Singleton == false) {
                    IViewTemplate vt = this.GetViewTemplate(doc.DocTemplate.DefaultView);
                    vw = this.CreateView(vt, doc, null, true);
                    if (vw == null) {
                        doc.RefCount--;
                        this.ReleaseDocument(doc);
                        return null;
                    }
                    else {
                        IAnalysisDocument tempDoc = doc as IAnalysisDocument;
                        if (tempDoc != null) {
                            string s = tempDoc.ReferenceDocPath;
                        }
                        vw.Refresh();

						this.LogInformation("Document Opened", "Opened at " + DateTime.Now.ToString(), vw.Document);
						this.LogInformation("View Opened", "Opened at " + DateTime.Now.ToString(), vw);

						if (DocOpened != null) {
                            DocOpened(vw.Document, new DocEventArgs(vw.Document));
                        }
                        if (ViewOpened != null) {
                            ViewOpened(vw, new ViewEventArgs(vw));
                        }
                    }
                }
            }
            catch (Exception ex) {
				// The original exception is only logged, and callers see a FileLoadException with
				// the resource message. Before the throw, the document's view-list entry is
				// removed and the document released.
				this.LogError("Open File Error", ex.Message, this);
                if (doc != null) {
                    this.mOpenViews.Remove(doc);
                    this.ReleaseDocument(doc);
                }
                throw new FileLoadException(Resources.exOpenFailed);
            }
            finally {
                // Forces the progress display to 100% if the load did not get there, then disposes
                // the worker and clears the field so later I/O events are not forwarded.
                if (mWorker.Complete == false) {
                    mWorker.ReportProgress(100);
                }
                mWorker.Dispose(); mWorker = null;

                // Observer registration runs on every exit path, including early returns; null
                // arguments are ignored.
                this.RegisterObserver(doc as IUIObserver);
                this.RegisterObserver(vw as IUIObserver);
            }
            return vw;
        }

        public IView NewView(IDocument document, IBrix brix, Guid viewId, out bool newView) {
            List<ViewInfo> viewInfoList;
            newView = false;
            mOpenViews.TryGetValue(document, out viewInfoList);
            // Guid.Empty for viewId means the document template's default view.
            Guid defaultId = viewId;
            if (viewId == Guid.Empty) {
                defaultId = document.DocTemplate.DefaultView;
            }
            // VwTemplates must actually be a List<IViewTemplate>, or the cast throws. A null
            // template makes CreateView return null and release the document.
            List<IViewTemplate> mgrViews = (List<IViewTemplate>)VwTemplates;
            IViewTemplate template = mgrViews.Find(
                delegate(IViewTemplate vt) {
                    return vt.Id == defaultId;
                }
            );
            IView targetView = null;
            if (brix == null) {
                Guid owner = document.Id;
            }
            else {
                Guid bid = brix.Id;
            }
            // For multi-view documents, an open view with the same template is reused and
            // re-tagged with the given brix (or Guid.Empty), and newView stays false.
            if (document.DocTemplate.MultiView == true && viewInfoList != null) {
                ViewInfo viTarget = null;
                viTarget = viewInfoList.Find(
                    delegate(ViewInfo vi) {
                        return (vi.View.Template.Id == template.Id);
                    }
                );
                if (viTarget != null) {
                    targetView = viTarget.View;
                    viTarget.BrixId = brix != null ? brix.Id : Guid.Empty;
                }
            }
            if (targetView == null) {
                targetView = this.CreateView(template, document, brix, true);
                newView = true;
            }
            if (targetView != null) {
                targetView.Refresh();
            }
            // For single-view documents, a newly created view replaces all the others: each other
            // view is released and dropped from the list. Removals are collected first because the
            // list cannot change while it is enumerated. Example: with view A (template T1) open,
            // a request for T2 creates B, releases A and leaves only B in the list.
            if (newView == true && viewInfoList != null && document.DocTemplate.MultiView == false) {
                List<ViewInfo> removeViews = new List<ViewInfo>();
                foreach (ViewInfo vi in viewInfoList) {
                    if (vi.View != targetView) {
                        this.ReleaseView(vi.View);
                        removeViews.Add(vi);
                    }
                }
                foreach (ViewInfo viToRemove in removeViews) {
                    viewInfoList.Remove(viToRemove);
                }
            }
            // The sender here is the manager, whereas OpenDocView raises ViewOpened with the view
            // as sender.
            if (ViewOpened != null) {
                ViewOpened(this, new ViewEventArgs(targetView));
            }
            ActivateView(targetView, brix);

            RegisterObserver(targetView as IUIObserver);

            return targetView;
        }
 
		#region Helpers
		/// <summary>
		/// Instantiates the view class named by the template through PluginManager. The listed
		/// loading and access exceptions are logged and leave view null, while other exceptions
		/// propagate to the caller.
		/// </summary>
		private IView CreateView(IViewTemplate template, IDocument document, IBrix brix, bool initialize) {
			IView view = null;
			if (template != null) {
                try {
                    view = RenvoDor.Platform.PluginManager.CreateInstance(template.ViewClass) as IView;
                }
                catch (System.IO.FileNotFoundException e) {
                    this.LogError("Runtime Error", e.Message, null);
                }
                catch (System.TypeLoadException e) {
                    this.LogError("Runtime Error", e.Message, null);
                }
                catch (System.ArgumentException e) {
                    this.LogError("Runtime Error", e.Message, null);
                }
                catch (System.MethodAccessException e) {
                    this.LogError("Runtime Error", e.Message, null);
                }
                catch (System.MemberAccessException e) {
                    this.LogError("Runtime Error", e.Message, null);
                }
			}
			// On failure the document is released here, so callers that receive null must not
			// expect the document to stay open.
			if (view == null) {
				this.ReleaseDocument(document);
				document = null;
			}
			if (document != null && view != null) {
				view.SelectionChanged += new EventHandler<ViewEventArgs>(this.OnSelectionChanged);
				view.ViewModified += new EventHandler<ViewEventArgs>(this.OnViewModified);
				// Document is assigned before Initialize below, so the view is already bound to
				// its document when it initializes.
				view.Document = document;
                // Requires an existing mOpenViews entry for the document, created by NewDocument;
                // the indexer throws KeyNotFoundException otherwise.
                this.mOpenViews[document].Add(new ViewInfo(brix != null ? brix.Id : Guid.Empty, view));

                view.Document.DocModified += new EventHandler<DocEventArgs>(OnDocModified);

                view.Document.BindEvents(this);

                // When the app's brix manager supports views, it also hooks the document's and the
                // view's brix events; ReleaseView and CloseView undo these bindings.
                IBrixViewManager brxMgr = this.ParentApp.BrixManager as IBrixViewManager;
                if (brxMgr != null) {
                    brxMgr.BindDocEvents(view.Document);
                    brxMgr.BindViewEvents(view);
                }
                if (initialize == true) {
					// With initialize false the view is returned wired to its document but not
					// initialized.
					view.Initialize(this, template, brix);
				}
			}
			return view;
		}

        public override void SaveDocument(IDocument document) {
            mWorker = new UpdateIOProgressWorker("Save Document Progress");
            mWorker.RunWorkerAsync();
            // The worker brackets the base save so DocIOEventHandler can report its progress.
            base.SaveDocument(document);
            if (mWorker.Complete == false) {
                mWorker.ReportProgress(100);
            }
            mWorker.Dispose(); mWorker = null;

            if (DocSaved != null) {
                // A plain save keeps the id, so the new and old ids in the event are the same.
                DocSaved(document, new DocEventArgs(document, document.Id, document.Id));
            }
        }

        public override void SaveDocumentAs(IDocument document, string path) {
            mWorker = new UpdateIOProgressWorker("Save Document Progress");
            mWorker.RunWorkerAsync();
            // Read before and after the base call so that DocSaved carries both ids. Listeners can
            // then match the old id to the new one when they differ. Here DocSaved is raised
            // before the worker is finished, unlike in SaveDocument.
            Guid originalId = document.Id;
            base.SaveDocumentAs(document, path);
			Guid newId = document.Id;
            if (DocSaved != null) {
                DocSaved(document, new DocEventArgs(document, newId, originalId));
            }
            if (mWorker.Complete == false) {
                mWorker.ReportProgress(100);
            }
            mWorker.Dispose(); mWorker = null;
        }

        /// <summary>
        /// Tears down a view: closes it, announces ViewClosed, unhooks its events and disposes it
        /// if it is a UserControl. Its mOpenViews entry is left for the caller to remove.
        /// </summary>
        private void ReleaseView(IView view) {
            view.Close();
            if (ViewClosed != null) {
                ViewClosed(view, new ViewEventArgs(view));
            }
            RemoveObserver(view as IUIObserver);

            view.SelectionChanged -= OnSelectionChanged;
            view.ViewModified -= OnViewModified;
            IBrixViewManager mgr = this.ParentApp.BrixManager as IBrixViewManager;
            if (mgr != null) {
                mgr.ReleaseViewEvents(view);
            }
            UserControl ctrl = view as UserControl;
            if (ctrl != null) {
				ctrl.Controls.Clear();
                ctrl.Dispose();
            }
            view = null;
        }

        /// <summary>
        /// Detaches the view and removes it from its document's list, but does not call Close on it
        /// or dispose it. When the document's last view goes, the document's handlers are unhooked,
        /// DocClosed is raised, its entry is dropped and doc.Release is called. Example: with two
        /// views open, closing the first leaves the document open, and closing the second releases
        /// it.
        /// </summary>
        public void CloseView(IView view) {
			this.LogInformation("View Closed", "Closed at " + DateTime.Now.ToString(), view);
            if (ViewClosed != null) {
                ViewClosed(view, new ViewEventArgs(view));
            }
            RemoveObserver(view as IUIObserver);

            view.SelectionChanged -= OnSelectionChanged;
            view.ViewModified -= OnViewModified;
            IBrixViewManager mgr = this.ParentApp.BrixManager as IBrixViewManager;
            if (mgr != null) {
                mgr.ReleaseViewEvents(view);
            }
            
            IDocument doc = view.Document;
            if (doc != null) {
                List<ViewInfo> docViews;
                if (mOpenViews.TryGetValue(doc, out docViews) == true) {
                    docViews.Remove(
                        docViews.Find(
                            delegate(ViewInfo vi) {
                                return vi.View == view;
                            }
                        )
                    );
                }
                if (docViews.Count == 0) {
                    doc.DocModified -= OnDocModified;
                    doc.ReleaseEvents(this);
                    if (mgr != null) {
                        mgr.ReleaseDocEvents(doc);
                    }
                    if (DocClosed != null) {
                        DocClosed(this, new DocEventArgs(doc));
                    }
                    RemoveObserver(doc as IUIObserver);
                    mOpenViews.Remove(doc);
                    doc.Release();
                }
            }
        }

        /// <summary>
        /// Counts documents with an entry, not views: one document with three views gives 1.
        /// </summary>
        public int OpenViewCount {
            get {
				return mOpenViews.Count;
			}
		}

        /// <summary>
        /// ParentApp must implement IDranoNoAppUI whenever a non-null observer is passed, because
        /// the cast result is used without a check.
        /// </summary>
        private void RegisterObserver(IUIObserver observer) {
            if (observer != null) {
                IDranoNoAppUI ui = this.ParentApp as IDranoNoAppUI;
                ui.AddObserver(observer);
            }
        }

        private void RemoveObserver(IUIObserver observer) {
            if (observer != null) {
                IDranoNoAppUI ui = this.ParentApp as IDranoNoAppUI;
                ui.RemoveObserver(observer);
            }
        }

        /// <summary>
        /// Logs and raises ViewActivated only when there are subscribers; ActiveView is not set
        /// here.
        /// </summary>
        public void ActivateView(IView view, IBrix brix) {
            if (ViewActivated != null) {
                this.LogInformation("View Activated", "Activated at " + DateTime.Now.ToString(), view);
                ViewActivated(view, new ViewEventArgs(view));
            }
        }

        #endregion Helpers

        /// <summary>
        /// Every new document starts not dirty and gets an empty view list, and an existing list is
        /// kept. DocOpened is raised only when sendMsgs is true.
        /// </summary>
        protected override IDocument NewDocument(IDocTemplate template, bool sendMsgs, bool register) {
            IDocument doc = base.NewDocument(template, sendMsgs, register);
            if (doc != null) {
                doc.IsDirty = false;
                if (mOpenViews.ContainsKey(doc) == false) {
                    mOpenViews.Add(doc, new List<ViewInfo>());
                }
            }
            if (sendMsgs == true && doc != null && DocOpened != null) {
                DocOpened(doc, new DocEventArgs(doc));
            }
            return doc;
        }

        private void OnDocModified(object sender, DocEventArgs e) {
            if (DocModified != null) {
                DocModified(sender, e);
            }
            // When the active view's document reports a change to the Model.Context property, and
            // that view is a DranoNoBrixView hosted in a ViewFrame, the app UI refreshes the
            // context for that frame.
            if (e.Type == DocModifiedType.PropertyModified && mActiveView != null && mActiveView.Document == e.Document && e.PropertyName == "Model.Context") {
                DranoNoBrixView brixView = mActiveView as DranoNoBrixView;
                if (brixView != null) {
                    ViewFrame frame = brixView.ParentForm as ViewFrame;
                    if (frame != null) {
                        brixView.ParentAppUI.UpdateContext(frame);
                    }
                }
            }
        }

        private void OnSelectionChanged(object sender, ViewEventArgs e) {
			if (ViewSelectionChanged != null) {
                ViewSelectionChanged(sender, e);
            }
        }

        void OnViewModified(object sender, ViewEventArgs e) {
			if (ViewModified != null) {
				ViewModified(sender, e);
			}
        }

        /// <summary>
        /// Event handler for the BrixManager's TemplateRegistered event.
        /// </summary>
        private void OnBrixManagerTemplateRegistered(object sender, TemplateEventArgs e) {
            if (e.NewTemplate is IBrixTemplate) {
                foreach (IDocTemplate dt in this.DocTemplates) {
                    // With no old template, the new brix template is registered with every
                    // document template; otherwise only with the one whose Id matches the old
                    // template's Id.
                    if (e.OldTemplate == null || dt.Id == e.OldTemplate.Id) {
                        dt.RegisterTemplate(e.NewTemplate);
                    }
                }
            }
        }
        #endregion DocViewManager Methods

        #region State stuff

        /// <summary>
        /// Creates the owner's map on first use; a second call for the same owner and view id
        /// replaces the stored state.
        /// </summary>
        public void SetViewState(Guid owner, Guid vwId, IViewState stateinfo) {
            if (this.mViewStates.ContainsKey(owner) == false) {
                this.mViewStates.Add(owner, new Dictionary<Guid,IViewState>());
            }
            Dictionary<Guid, IViewState> ownerStates;
            if (this.mViewStates.TryGetValue(owner, out ownerStates) == true) {
                ownerStates[vwId] = stateinfo;
            }
        }

        /// <summary>
        /// Returns null when either the owner or the view id has no stored state.
        /// </summary>
        public IViewState GetViewState(Guid owner, Guid vwId) {
            IViewState stateinfo = null;
            Dictionary<Guid, IViewState> ownerStates;
            if (this.mViewStates.TryGetValue(owner, out ownerStates) == true) {
                ownerStates.TryGetValue(vwId, out stateinfo);
            }
            return stateinfo;
        }
        #endregion State stuff

    }

    #endregion DocViewManager Class
}
