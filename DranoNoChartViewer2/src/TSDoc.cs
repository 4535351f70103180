/*
 * Stores a list of chart pages and serializes them after the base document data. It keeps their
 * plotted variables in step with the running application. As a subscriber it hands out each
 * variable's subscription, routes every incoming publication to matching variables, clears their
 * data before a run and pads single-point series when a run ends. Handlers for document renames
 * and for block renames or deletions update variable labels or drop variables. The first view is
 * refreshed only when its current page changed. BindEvents and ReleaseEvents are meant to be
 * called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using DranoNo.Documents;
using DranoNo.Platform;
using RenvoDor.Platform;
using RenvoDor.Properties;

using DranoNo.Analysis;
using DranoNoDocView;

namespace DranoNo.ChartViewer2
{
    class TSDoc : DranoNoDoc,
                  ISubscriber,
                  IUIObserver
    {
        List<Page> mPages;

        #region Constructors
        /// <summary>
        /// A new document always starts with one default page.
        /// </summary>
        public TSDoc()
        {
            mPages = new List<Page>();
            mPages.Add(new Page(this));
        }
        #endregion

        #region DranoNoDoc Overrides
        public override void Initialize(IDocManager mgr, IDocTemplate dt)
        {
            base.Initialize(mgr, dt);
        }

        /// <summary>
        /// Subscribes to document changes, but only when the manager is a view manager, and to
        /// block deletions and renames. ReleaseEvents removes the same handlers; delegates compare
        /// equal by target and method, so the new instances there still detach these.
        /// </summary>
        public override void BindEvents(IDocManager mgr)
        {
            base.BindEvents(mgr);

            IDocViewManager docMgr = mgr as IDocViewManager;
            if (docMgr != null)
            {
                docMgr.DocModified += new EventHandler<DranoNo.Platform.Events.DocEventArgs>(OnDocModified);
            }

            mgr.ParentApp.BrixManager.BrixDeleted += new EventHandler<DranoNo.Platform.Events.BrixEventArgs>(OnBrixDeleted);
            mgr.ParentApp.BrixManager.BrixModified += new EventHandler<DranoNo.Platform.Events.BrixEventArgs>(OnBrixModified);

        }

        public override void ReleaseEvents(IDocManager mgr)
        {
            base.ReleaseEvents(mgr);

            IDocViewManager docMgr = mgr as IDocViewManager;
            if (docMgr != null)
            {
                docMgr.DocModified -= new EventHandler<DranoNo.Platform.Events.DocEventArgs>(OnDocModified);
            }

            mgr.ParentApp.BrixManager.BrixDeleted -= new EventHandler<DranoNo.Platform.Events.BrixEventArgs>(OnBrixDeleted);
            mgr.ParentApp.BrixManager.BrixModified -= new EventHandler<DranoNo.Platform.Events.BrixEventArgs>(OnBrixModified);
        }

        /// <summary>
        /// Pages are written after the base data, and ReadFile must read them back in the same
        /// order.
        /// </summary>
        protected override void WriteFile(IFormatter formatter, System.IO.Stream stream)
        {
            base.WriteFile(formatter, stream);

            formatter.Serialize(stream, mPages);
        }

        protected override void ReadFile(IFormatter formatter, System.IO.Stream stream)
        {
            base.ReadFile(formatter, stream);

            UpdateIOProgress("Reading pages...");

            mPages.Clear();
            // The deserialized list replaces the cleared one; the pages' document references are
            // not serialized and are restored below.
            mPages = (List<Page>)formatter.Deserialize(stream);

            UpdateIOProgressPct(90);
            UpdateIOProgress("Establishing references...");

            foreach (Page pg in mPages)
            {
                pg.TSDoc = this;

                // A Color whose ARGB value is zero and that has no known name reports its Name as
                // "0"; such a loaded font color is replaced with black.
                if (pg.ChartSettings.FontColor.Name == "0")
                {
                    pg.ChartSettings.FontColor = Color.Black;
                }
            }

            UpdateIOProgressPct(100);
        }
        #endregion

        #region Pages
        internal Page GetPage(int pageNum)
        {
            if (pageNum >= 0 && pageNum < mPages.Count)
            {
                return mPages[pageNum];
            }
            return null;
        }

        /// <summary>
        /// The page name uses the count before the add: with one page, the new page is "New Page 1"
        /// and index 1 is returned. If any page is marked as a template, its chart settings and
        /// grid font and decimals are copied. Column widths are not copied.
        /// </summary>
        internal virtual int AddPage()
        {
            Page newPage = new Page(this);
            newPage.Name = "New Page " + mPages.Count.ToString();
            mPages.Add(newPage);

            Page templatePage = mPages.FirstOrDefault(p => p.IsTemplate);
            if (templatePage != null)
            {
                ApplyChartSettings(newPage, templatePage);
                ApplyGridSettings(newPage, templatePage);
            }

            IsDirty = true;

            return (mPages.Count - 1);
        }

        void ApplyChartSettings(Page page, Page templatePage)
        {
            page.ChartSettings.BackColor = templatePage.ChartSettings.BackColor;
            page.ChartSettings.FillColor = templatePage.ChartSettings.FillColor;
            page.ChartSettings.Font = templatePage.ChartSettings.Font;
            page.ChartSettings.FontColor = templatePage.ChartSettings.FontColor;
            page.ChartSettings.HStackLegend = templatePage.ChartSettings.HStackLegend;
            page.ChartSettings.LegendFontSize = templatePage.ChartSettings.LegendFontSize;
            page.ChartSettings.LegendPosition = templatePage.ChartSettings.LegendPosition;
            page.ChartSettings.ShowFullPath = templatePage.ChartSettings.ShowFullPath;
            page.ChartSettings.TitleFontSize = templatePage.ChartSettings.TitleFontSize;
            page.ChartSettings.XAxisFontSize = templatePage.ChartSettings.XAxisFontSize;
            page.ChartSettings.XAxisMajorColor = templatePage.ChartSettings.XAxisMajorColor;
            page.ChartSettings.XAxisMajorGrid = templatePage.ChartSettings.XAxisMajorGrid;
            page.ChartSettings.XAxisMajorPen = templatePage.ChartSettings.XAxisMajorPen;
            page.ChartSettings.XAxisMinorColor = templatePage.ChartSettings.XAxisMinorColor;
            page.ChartSettings.XAxisMinorGrid = templatePage.ChartSettings.XAxisMinorGrid;
            page.ChartSettings.XAxisMinorPen = templatePage.ChartSettings.XAxisMinorPen;
            page.ChartSettings.YAxisFontSize = templatePage.ChartSettings.YAxisFontSize;
            page.ChartSettings.YAxisMajorColor = templatePage.ChartSettings.YAxisMajorColor;
            page.ChartSettings.YAxisMajorGrid = templatePage.ChartSettings.YAxisMajorGrid;
            page.ChartSettings.YAxisMajorPen = templatePage.ChartSettings.YAxisMajorPen;
            page.ChartSettings.YAxisMinorColor = templatePage.ChartSettings.YAxisMinorColor;
            page.ChartSettings.YAxisMinorGrid = templatePage.ChartSettings.YAxisMinorGrid;
            page.ChartSettings.YAxisMinorPen = templatePage.ChartSettings.YAxisMinorPen;
        }

        void ApplyGridSettings(Page page, Page templatePage)
        {
            page.GridSettings.Decimals = templatePage.GridSettings.Decimals;
            page.GridSettings.FontName = templatePage.GridSettings.FontName;
            page.GridSettings.FontSize = templatePage.GridSettings.FontSize;
        }

        internal void RemovePage(int pageNum)
        {
            if (pageNum >= 0 && pageNum < mPages.Count)
            {
                mPages.RemoveAt(pageNum);

                IsDirty = true;
            }
        }

        internal IList<Page> Pages { get { return mPages; } }
        #endregion 

        #region Event Handlers
        /// <summary>
        /// Only renames of other documents matter; their id and new name are passed on to relabel
        /// the matching path segments.
        /// </summary>
        void OnDocModified(object sender, DranoNo.Platform.Events.DocEventArgs e)
        {
            if(
                e.Type == DranoNo.Platform.Events.DocModifiedType.NameChanged
                && e.Document.Id != this.Id
              )
            {
                ResetVarLabels(e.Document.Id, e.Document.Name);
            }
        }

        void OnBrixModified(object sender, DranoNo.Platform.Events.BrixEventArgs e)
        {
            if (e.Property.Key == RenvoDor.Model.Brix.NameProperty)
            {
                ResetVarLabels(e.Brix.Id, e.Brix.Name);
            }
        }

        /// <summary>
        /// Relabels every page and refreshes the first view, if it is a TSView, only when the page
        /// it currently shows had a label change. refreshView is reassigned for each page, so it
        /// reflects that page alone.
        /// </summary>
        void ResetVarLabels(Guid id, string name)
        {
            int pageNum = 0;
            TSView tsView = null;
            IDocViewManager docMgr = DocManager as IDocViewManager;
            if (docMgr != null)
            {
                IList<IView> views = docMgr.Views(this);
                tsView = (views != null && views.Count > 0) ? views[0] as TSView : null;
            }
            bool refreshView = false;
            foreach (Page pg in mPages)
            {
                refreshView = pg.ResetLabels(id, name);
                if ( tsView != null
                     && pageNum == tsView.CurrentPage
                     && refreshView
                   )
                {
                    tsView.Refresh();
                }
                ++pageNum;
            }
        }

        /// <summary>
        /// Removes, on every page, each variable whose source ids include the deleted block.
        /// Matches are collected first because deleting while enumerating Variables would modify
        /// the list being iterated.
        /// </summary>
        void OnBrixDeleted(object sender, DranoNo.Platform.Events.BrixEventArgs e)
        {
            int pageNum = 0;
            List<PlotVar> pvsToDelete = new List<PlotVar>();

            IDocViewManager docMgr = DocManager as IDocViewManager;
            TSView tsView = null;
            if (docMgr != null)
            {
                IList<IView> views = docMgr.Views(this);
                tsView = (views != null && views.Count > 0) ? views[0] as TSView : null;
            }

            foreach (Page pg in mPages)
            {
                pvsToDelete.Clear();

                foreach (PlotVar pv in pg.Variables)
                {
                    if (pv.ReferencesId(e.Brix.Id))
                    {
                        pvsToDelete.Add(pv);
                    }
                }

                foreach (PlotVar pv in pvsToDelete)
                {
                    pg.DeleteVariable(pv);
                }

                if (tsView != null && tsView.CurrentPage == pageNum && pvsToDelete.Count > 0)
                {
                    tsView.Refresh();
                }

                ++pageNum;
            }
        }
        #endregion

        #region ISubscriber Implementation
        /// <summary>
        /// Returns a new delegate bound to OnProcessCompleted on each call.
        /// </summary>
        public ProcessCompletedDelegate ProcessCompletedHandler
        {
            get
            {
                return new ProcessCompletedDelegate(OnProcessCompleted);
            }
        }

        public ProcessStartedDelegate ProcessStartedHandler
        {
            get { return null; }
        }

        /// <summary>
        /// Returns a read-only snapshot of all pages' subscriptions. Any subscription without a
        /// publication handler is given OnReceivePublication first, so publications come back to
        /// this document.
        /// </summary>
        public System.Collections.Generic.ICollection<DranoNo.Analysis.SubscriptionRequest> Subscriptions
        {
            get
            {
                List<DranoNo.Analysis.SubscriptionRequest> srs =
                    new List<DranoNo.Analysis.SubscriptionRequest>();

                foreach (Page pg in Pages)
                {
                    foreach (PlotVar var in pg.Variables)
                    {
                        if (var.Subscription.PublicationHandler == null)
                        {
                            var.Subscription.PublicationHandler =
                                new PublicationHandlerDelegate(OnReceivePublication);
                        }
                        srs.Add(var.Subscription);
                    }
                }

                return srs.AsReadOnly();
            }
        }

        /// <summary>
        /// Sends the value to each variable on every page whose subscription matches. When a
        /// matching variable has no units yet, it takes the publication's units; VariableUnits must
        /// be non-null here.
        /// </summary>
        internal void OnReceivePublication(PublicationDetails publication,
                                           double time, DateTime caltime, object value)
        {
            foreach (Page pg in Pages)
            {
                foreach (PlotVar var in pg.Variables)
                {
                    if (ValidPublication(var.Subscription, publication))
                    {
                        var.AddData(time, caltime, System.Convert.ToDouble(value));
                        if (var.VariableUnits.Length == 0)
                        {
                            var.VariableUnits = publication.Units;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches on document, property and the first instance part. A second instance part of -1
        /// in the subscription acts as a wildcard, so a subscription with second part -1 accepts
        /// publications with any second part.
        /// </summary>
        bool ValidPublication(DranoNo.Analysis.SubscriptionRequest subscription,
                              PublicationDetails publication)
        {
            return subscription.DocumentId == publication.DocumentId
                    && subscription.InstanceId.First == publication.InstanceId.First
                    && (subscription.InstanceId.Second == -1 ||
                        subscription.InstanceId.Second == publication.InstanceId.Second)
                    && subscription.PropertyId == publication.PropertyId;
        }

        /// <summary>
        /// For each variable of the finished document that has exactly one point, adds a copy of
        /// that point at endTime - 1. For example, a single point (0, t, 5) with endTime 100 gains
        /// (99, t, 5).
        /// </summary>
        public void OnProcessCompleted(Guid processId, Guid documentId,
                                       double endTime, bool terminatedEarly)
        {
            foreach (Page pg in Pages)
            {
                foreach (PlotVar var in pg.Variables)
                {
                    if (var.Subscription.DocumentId == documentId && var.Data.Count == 1)
                    {
                        var.AddData(endTime - 1, var.Data[0].DateTime, var.Data[0].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the data of this document's variables before a new run, so points from the
        /// previous run are not mixed in.
        /// </summary>
        public void BeforeProcessStarted(Guid documentId)
        {
            foreach (Page pg in Pages)
            {
                foreach (PlotVar var in pg.Variables)
                {
                    if (var.Subscription.DocumentId == documentId)
                    {
                        var.ResetData();
                    }
                }
            }
        }

        public void ProcessProgressed(Guid processId, Guid documentId, int percent)
        {
        }

        /// <summary>
        /// Marks this document dirty if any variable subscribes to the finished document; the break
        /// leaves only the inner loop. The first view is refreshed only when its current page holds
        /// such variables.
        /// </summary>
        public void AfterProcessCompleted(Guid processId, Guid documentId)
        {
            foreach (Page pg in Pages)
            {
                foreach (PlotVar var in pg.Variables)
                {
                    if (var.Subscription.DocumentId == documentId)
                    {
                        IsDirty = true;
                        break;
                    }
                }
            }

            IDocViewManager docMgr = this.DocManager as IDocViewManager;
            if (docMgr != null)
            {
                IList<IView> views = docMgr.Views(this);
                TSView tsView = (views != null && views.Count > 0) ? views[0] as TSView : null;
                if (tsView != null && GetPage(tsView.CurrentPage).HasDocumentVars(documentId))
                {
                    tsView.Refresh();
                }
            }
        }
        #endregion
    }
}
