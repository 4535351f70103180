using System;
using System.Collections.Generic;
using System.Drawing;

using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using DranoNo.Views;

using RenvoDor.Model;

using DranoNoDocView.Controls;

namespace DranoNoDocView
{
    /// <summary>
    /// A view of a document, hosted by a <see cref="ViewFrame"/> and driven by the main window.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Gets the id of this view instance.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets or sets the document shown by the view.
        /// </summary>
        IDocument Document { get; set; }

        /// <summary>
        /// Gets the application that hosts the view.
        /// </summary>
        IDranoNoApp ParentApp { get; }

        /// <summary>
        /// Gets the template the view was created from.
        /// </summary>
        IViewTemplate Template { get; }

        /// <summary>
        /// Gets or sets the filter applied to the view; null when unfiltered.
        /// </summary>
        IViewFilter ActiveFilter { get; set; }

        /// <summary>
        /// Gets the undo/redo manager of the view.
        /// </summary>
        IUndoRedoManager UndoManager { get; }

        /// <summary>
        /// Gets the items selected in the view.
        /// </summary>
        IList<object> SelectedItems { get; }

        /// <summary>
        /// Initializes the view for a manager, a template and the brix it opens on.
        /// </summary>
        void Initialize(IDocManager mgr, IViewTemplate template, IBrix brix);

        /// <summary>
        /// Lets the view set up a ribbon control it defined.
        /// </summary>
        void InitializeUserControl(IDranoNoUIControl ctrl);

        /// <summary>
        /// Called when the view becomes the active view.
        /// </summary>
        void Activate();

        /// <summary>
        /// Called when the view stops being the active view.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Redraws the view from its document.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Releases what the view holds before it is discarded.
        /// </summary>
        void Close();

        /// <summary>
        /// Tells whether the view supports the given document context.
        /// </summary>
        bool SupportsContext(string context);

        /// <summary>
        /// Gets the state of a control the view defined.
        /// </summary>
        ControlStates GetControlState(int ctrlId);

        /// <summary>
        /// Gets the state of a framework command.
        /// </summary>
        ControlStates GetControlState(FrameworkControl ctrlId);

        /// <summary>
        /// Gets the view's own handler for a framework command, or null.
        /// </summary>
        EventHandler GetEventHandler(FrameworkControl ctrlId);

        /// <summary>
        /// Prints the view on the named printer.
        /// </summary>
        void Print(string printerName);

        /// <summary>
        /// Gets the number of printed pages.
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// Gets a preview image of one printed page.
        /// </summary>
        Image GetPreviewPage(int pg, Orientation pgOrientation, PointF pgSize);

        /// <summary>
        /// Occurs when the selection of the view changes.
        /// </summary>
        event EventHandler<ViewEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs when the view is modified, e.g. its filter changes.
        /// </summary>
        event EventHandler<ViewEventArgs> ViewModified;
    }
}
