using System;
using System.Collections.Generic;

using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Views;

using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNoDocView
{
    /// <summary>
    /// Document manager that also creates, tracks and closes the views of its documents.
    /// </summary>
    public interface IDocViewManager : IDocManager
    {
        /// <summary>
        /// Occurs when a document is opened or created.
        /// </summary>
        event EventHandler<DocEventArgs> DocOpened;

        /// <summary>
        /// Occurs when a document is closed.
        /// </summary>
        event EventHandler<DocEventArgs> DocClosed;

        /// <summary>
        /// Occurs when a document is saved.
        /// </summary>
        event EventHandler<DocEventArgs> DocSaved;

        /// <summary>
        /// Occurs when a document is modified.
        /// </summary>
        event EventHandler<DocEventArgs> DocModified;

        /// <summary>
        /// Occurs when a view becomes active.
        /// </summary>
        event EventHandler<ViewEventArgs> ViewActivated;

        /// <summary>
        /// Occurs when the selection of a view changes.
        /// </summary>
        event EventHandler<ViewEventArgs> ViewSelectionChanged;

        /// <summary>
        /// Occurs when a view is closed.
        /// </summary>
        event EventHandler<ViewEventArgs> ViewClosed;

        /// <summary>
        /// Occurs when a view is modified.
        /// </summary>
        event EventHandler<ViewEventArgs> ViewModified;

        /// <summary>
        /// Gets or sets the active view.
        /// </summary>
        IView ActiveView { get; set; }

        /// <summary>
        /// Creates a document from a template and opens its default view.
        /// </summary>
        IView NewDocView(IDocTemplate template);

        /// <summary>
        /// Creates an analysis document that refers to a model document and opens its view.
        /// </summary>
        IView NewAnalysisDocView(IDocTemplate template, IDocument refDoc);

        /// <summary>
        /// Opens a document file and its default view.
        /// </summary>
        IView OpenDocView(string filepath);

        /// <summary>
        /// Opens a view of a document or brix; newView tells whether it was created.
        /// </summary>
        IView NewView(IDocument document, IBrix brix, Guid viewId, out bool newView);

        /// <summary>
        /// Closes a view.
        /// </summary>
        void CloseView(IView view);

        /// <summary>
        /// Announces a view as the active one.
        /// </summary>
        void ActivateView(IView view, IBrix brix);

        /// <summary>
        /// Gets the open views of a document.
        /// </summary>
        IList<IView> Views(IDocument doc);

        /// <summary>
        /// Gets the open views of a brix.
        /// </summary>
        IList<IView> Views(IBrix brix);

        /// <summary>
        /// Gets the id of the default view template of a document.
        /// </summary>
        Guid DefaultView(IDocument doc);

        /// <summary>
        /// Gets the id of the default view template of a brix.
        /// </summary>
        Guid DefaultView(IBrix brix);

        /// <summary>
        /// Gets the views available for a document.
        /// </summary>
        IList<ViewInfo> AvailableViews(IDocument doc);

        /// <summary>
        /// Gets the views available for a brix.
        /// </summary>
        IList<ViewInfo> AvailableViews(IBrix brix);

        /// <summary>
        /// Gets the help topics of a view.
        /// </summary>
        ICollection<WebReference> HelpTopics(IView vw);

        /// <summary>
        /// Stores the state of a view for an owner (document or brix id).
        /// </summary>
        void SetViewState(Guid owner, Guid vwId, IViewState stateinfo);

        /// <summary>
        /// Gets the stored state of a view for an owner, or null.
        /// </summary>
        IViewState GetViewState(Guid owner, Guid vwId);
    }
}
