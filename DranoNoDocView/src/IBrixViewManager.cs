using DranoNo.Platform;

namespace DranoNoDocView
{
    /// <summary>
    /// Brix manager that also follows the brix levels opened in views.
    /// </summary>
    public interface IBrixViewManager : IBrixManager
    {
        /// <summary>
        /// Subscribes to the events of a view.
        /// </summary>
        void BindViewEvents(IView view);

        /// <summary>
        /// Unsubscribes from the events of a view.
        /// </summary>
        void ReleaseViewEvents(IView view);
    }
}
