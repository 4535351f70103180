using System;

using DranoNo.Views;

using DranoNoDocView;

namespace DranoNo.Platform.Events
{
    /// <summary>
    /// Event data about a view: which view, and for a filter change the new filter.
    /// </summary>
    public class ViewEventArgs : EventArgs
    {
        /// <summary>
        /// What happened to the view.
        /// </summary>
        public enum ViewEventType
        {
            /// <summary>Any change other than a filter change.</summary>
            None,

            /// <summary>The view's filter changed.</summary>
            Filter
        }

        /// <summary>
        /// Initializes a new instance for a view.
        /// </summary>
        public ViewEventArgs(IView view)
        {
            View = view;
        }

        /// <summary>
        /// Initializes a new instance for a filter change of a view.
        /// </summary>
        public ViewEventArgs(IView view, IViewFilter filter)
            : this(view)
        {
            Filter = filter;
            Type = ViewEventType.Filter;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        public IView View { get; private set; }

        /// <summary>
        /// Gets the new filter of a filter change; null means unfiltered.
        /// </summary>
        public IViewFilter Filter { get; private set; }

        /// <summary>
        /// Gets what happened to the view.
        /// </summary>
        public ViewEventType Type { get; private set; }
    }
}
