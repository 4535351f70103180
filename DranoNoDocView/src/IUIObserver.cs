using System;

namespace DranoNoDocView
{
    /// <summary>
    /// Observer of simulation progress, told by the simulation controller.
    /// </summary>
    public interface IUIObserver
    {
        /// <summary>
        /// Called before a process starts on a document.
        /// </summary>
        void BeforeProcessStarted(Guid documentId);

        /// <summary>
        /// Called when a process reports progress.
        /// </summary>
        void ProcessProgressed(Guid processId, Guid documentId, int percent);

        /// <summary>
        /// Called after a process completed or was stopped.
        /// </summary>
        void AfterProcessCompleted(Guid processId, Guid documentId);
    }
}
