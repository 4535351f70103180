namespace RenvoDor.Model
{
    using System;

    /// <summary>
    /// A notation automatic connection.
    /// </summary>
    public sealed class AutoLink : IAutoLink
    {
        /// <summary>
        /// The three identifiers are fixed at construction and only read afterwards, so a link
        /// never changes.
        /// </summary>
        private System.Guid mFromId;
        private System.Guid mToId;
        private System.Guid mConnectorId;

        /// <summary>
        /// Identifiers are stored as given; Guid.Empty, or the same value for both ends, is not
        /// rejected here.
        /// </summary>
        public AutoLink(System.Guid fromId, System.Guid toId, System.Guid connectorId)
        {
            this.mFromId = fromId;
            this.mToId = toId;
            this.mConnectorId = connectorId;
        }

        /// <summary>
        /// Gets the fromId
        /// </summary>
        public System.Guid FromId
        {
            get
            {
                return this.mFromId;
            }
        }

        /// <summary>
        /// Gets the toId
        /// </summary>
        public System.Guid ToId
        {
            get
            {
                return this.mToId;
            }
        }

        /// <summary>
        /// Gets the connectorId
        /// </summary>
        public System.Guid ConnectorId
        {
            get
            {
                return this.mConnectorId;
            }
        }
    }
}
