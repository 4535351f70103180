using System;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNo.Platform.Events
{
    /// <summary>
    /// Event arguments when a template is added, updated, or removed from the template library.
    /// </summary>
    public class TemplateEventArgs : EventArgs
    {
        /// <summary>
        /// Either template may be null when the template is added or removed, so readers must check
        /// both.
        /// </summary>
        private Guid mId;
        private ITemplate mOldTemplate;
        private ITemplate mNewTemplate;

        /// <summary>
        /// Constructs an instance of the TemplateEventArgs when a template is added, updated, or removed from the template library.
        /// </summary>
        /// <param name="id">Id of the template</param>
        /// <param name="oldTemplate">Old version of the template</param>
        /// <param name="newTemplate">New version of the template</param>
        public TemplateEventArgs(Guid id, ITemplate oldTemplate, ITemplate newTemplate)
        {
            mId = id;
            mOldTemplate = oldTemplate;
            mNewTemplate = newTemplate;
        }

        public Guid Id { get { return mId; } }
        public ITemplate OldTemplate { get { return mOldTemplate; } }
        public ITemplate NewTemplate { get { return mNewTemplate; } }
    }
}
