using System;

using DranoNo.Platform.Events;

using RenvoDor.Model;

namespace DranoNoDocView
{
    /// <summary>
    /// A view that shows the children of one brix; a null active brix is the document's top level.
    /// </summary>
    public interface IBrixView : IView
    {
        /// <summary>
        /// Gets the brix whose children are shown.
        /// </summary>
        IBrix ActiveBrix { get; }

        /// <summary>
        /// Selects the brix; returns true when the view had to change level to show it.
        /// </summary>
        bool SelectBrix(IBrix brix);

        /// <summary>
        /// Occurs when the view opens another brix level.
        /// </summary>
        event EventHandler<BrixEventArgs> BrixOpened;
    }
}
