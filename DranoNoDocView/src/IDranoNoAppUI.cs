using System.Collections.Generic;

using DranoNo.Platform;

using DranoNoDocView.Controls;

namespace DranoNoDocView
{
    /// <summary>
    /// The application window as seen by views, managers and extensions.
    /// </summary>
    public interface IDranoNoAppUI : IDranoNoApp
    {
        /// <summary>
        /// Gets the document/view manager.
        /// </summary>
        IDocViewManager DocViewManager { get; }

        /// <summary>
        /// Gets the active view, or null.
        /// </summary>
        IView ActiveView { get; }

        /// <summary>
        /// Gets the observers of simulation progress.
        /// </summary>
        ICollection<IUIObserver> Observers { get; }

        /// <summary>
        /// Adds an observer of simulation progress.
        /// </summary>
        void AddObserver(IUIObserver observer);

        /// <summary>
        /// Removes an observer of simulation progress.
        /// </summary>
        void RemoveObserver(IUIObserver observer);

        /// <summary>
        /// Gets the ribbon control built for a panel item id, or null.
        /// </summary>
        IDranoNoUIControl GetUserControl(int id);

        /// <summary>
        /// Records a user brix template file.
        /// </summary>
        void RegisterUserTemplate(string path);

        /// <summary>
        /// Makes the view of a frame the active view.
        /// </summary>
        void ActivateView(ViewFrame frame, bool floating, bool rebuildRibbon);

        /// <summary>
        /// Updates a frame after the document context changed.
        /// </summary>
        void UpdateContext(ViewFrame frame);
    }
}
