/*
 * Carries what happened to a brix in a document. The constructor used decides which properties are
 * filled in, and the others stay null.
 */
using System;
using DranoNo.Documents;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.Platform.Events
{
    /// <summary>
    /// Event arguments for notification of brix events.
    /// </summary>
    public sealed class BrixEventArgs : EventArgs
    {
        public BrixEventArgs(BrixEventType eventType, IDocument doc, IBrix brix)
        {
            BrixEvent = eventType;
            Document = doc;
            Brix = brix;
        }

        /// <summary>
        /// For event types that carry a value but are not property changes; Property and OldValue
        /// stay null.
        /// </summary>
        public BrixEventArgs(BrixEventType eventType, IDocument doc, IBrix brix, object value)
        {
            BrixEvent = eventType;
            Document = doc;
            Brix = brix;
            Value = value;
        }

        /// <summary>
        /// Property-change form: the event type is always Modified, and both the new and the old
        /// value are kept.
        /// </summary>
        public BrixEventArgs(IDocument doc, IBrix brix, IMetaProperty property, object value, object oldValue)
        {
            BrixEvent = BrixEventType.Modified;
            Document = doc;
            Brix = brix;
            Property = property;
            Value = value;
            OldValue = oldValue;
        }

        public BrixEventType BrixEvent { get; private set; }
        public IDocument Document { get; private set; }
        public IBrix Brix { get; private set; }
        /// <summary>
        /// Property that was modified.
        /// </summary>
        public IMetaProperty Property { get; private set; }
        /// <summary>
        /// New value of the modified property.
        /// </summary>
        public object Value { get; private set; }
        /// <summary>
        /// Old value of the modified property.
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// Nested inside the args class, so code elsewhere refers to it as
        /// BrixEventArgs.BrixEventType.
        /// </summary>
        public enum BrixEventType
        {
            None,
            Added,
            Deleted,
            DeletedAll,
            Modified,
            Opened
        }
    }
}
