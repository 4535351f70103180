/*
 * Carries an event about a connection. Unlike the brix version, it keeps no old value for a
 * property change.
 */
using System;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.Platform.Events
{
    /// <summary>
    /// Event arguments for notification of connection events.
    /// </summary>
    public sealed class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Property and Value stay null here; only the other constructor fills them, and it always
        /// uses Modified.
        /// </summary>
        public ConnectionEventArgs(ConnectionEventType eventType, IConnection connection)
        {
            mEvent = eventType;
            mConnection = connection;
        }

        public ConnectionEventArgs(IConnection connection, IMetaProperty property, object value)
        {
            mEvent = ConnectionEventType.Modified;
            mConnection = connection;
            mProperty = property;
            mValue = value;
        }

        public ConnectionEventType ConnectionEvent { get { return mEvent; } }
        public IConnection Connection { get { return mConnection; } }
        /// <summary>
        /// Property that was modified.
        /// </summary>
        public IMetaProperty Property { get { return mProperty; } }
        /// <summary>
        /// New value of the modified property.
        /// </summary>
        public object Value { get { return mValue; } }

        #region Private members
        private ConnectionEventType mEvent;
        private IConnection mConnection;
        private IMetaProperty mProperty;
        private object mValue;
        #endregion Private members

        /// <summary>
        /// Nested inside the args class. Compared with the brix event types, it has no Opened
        /// value.
        /// </summary>
        public enum ConnectionEventType
        {
            None,
            Added,
            Deleted,
            DeletedAll,
            Modified
        }
    }
}
