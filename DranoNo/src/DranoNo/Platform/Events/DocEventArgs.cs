using System;
using DranoNo.Documents;

namespace DranoNo.Platform.Events
{
    /// <summary>
    /// Document Event Types
    /// </summary>
    public enum DocModifiedType
    {
        /// <summary>Document Name Changed.</summary>
        NameChanged,
        /// <summary>Document Property Modified.</summary>
        PropertyModified,
        /// <summary>Document Property Added.</summary>
        PropertyAdded,
        /// <summary>Document Property Deleted.</summary>
        PropertyDeleted,
        /// <summary>Document Property Renamed.</summary>
        PropertyRenamed,
        /// <summary>Document Dirty Flag Set.</summary>
        DirtyFlagged
    }

    /// <summary>
    /// Event Arguments for documents.
    /// </summary>
    public class DocEventArgs : EventArgs
    {
        public DocEventArgs()
        {
            Type = DocModifiedType.NameChanged;
        }

        public DocEventArgs(IDocument doc)
        {
            Document = doc;
            Type = DocModifiedType.NameChanged;
        }

        /// <summary>
        /// An empty or null property name means the document name changed; any other name means
        /// that property changed.
        /// </summary>
        public DocEventArgs(IDocument doc, string property)
        {
            Document = doc;
            Type = string.IsNullOrEmpty(property) ? DocModifiedType.NameChanged : DocModifiedType.PropertyModified;
            PropertyName = property;
        }

        /// <summary>
        /// Only the ids change here; the type stays NameChanged, so readers must check NewId and
        /// OldId to tell the cases apart.
        /// </summary>
        public DocEventArgs(IDocument doc, Guid newId, Guid oldId)
        {
            Document = doc;
            NewId = newId;
            OldId = oldId;
            Type = DocModifiedType.NameChanged;
        }

        /// <summary>Document being passed.</summary>
        public IDocument Document { get; private set; }

        /// <summary>New name or property key if this is a property event.</summary>
        public Guid NewId { get; private set; }

        /// <summary>Old name or property key if this is a property event.</summary>
        public Guid OldId { get; private set; }

        /// <summary>Type of Modification.</summary>
        public DocModifiedType Type { get; private set; }

        /// <summary>Property name if type is of PropertyModified</summary>
        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// Event args for model document events.
    /// </summary>
    public class ModelDocEventArgs : DocEventArgs
    {
        /// <summary>
        /// The type is always NameChanged, as in the base single-document form.
        /// </summary>
        public ModelDocEventArgs(IDocument doc) : base(doc) { }
    }
}
