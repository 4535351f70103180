using System;
using System.Collections.Generic;

using DranoNo.Platform;

using RenvoDor.Platform;
using RenvoDor.Properties;

namespace RenvoDor.Model
{
    /// <summary>
    /// Contract for the container of top-level brix and connections: it adds, deletes and modifies
    /// them, and resolves their templates by id.
    /// </summary>
    public interface IBrixOwner
    {
        Boolean HasBrix { get; }
        IList<IBrix> Brix { get; }

        Boolean IsValid(ILogger logger);

        IBrixTemplate GetBrixTemplate(Guid id);
        IBrix GetBrixFromId(Guid id);

        Boolean AddBrix(IBrix parent, IBrix brix);
        void DeleteBrix(IBrix brix);
        void ModifyBrix(IBrix brix, IMetaProperty property, Object newValue, object oldValue);
        void DeleteAllBrix();

        /// <summary>
        /// Connection.Reset looks its template up here and keeps the current one when this returns
        /// null.
        /// </summary>
        IConnectionTemplate GetConnectionTemplate(Guid id);
        IConnection GetConnection(Guid id);

        void AddConnection(IBrix parent, IConnection connection);
        void DeleteConnection(IConnection connection);
        /// <summary>
        /// Connection.SetValue calls this after storing a value when notify is set, and swallows
        /// any exception it throws.
        /// </summary>
        void ModifyConnection(IConnection connection, IMetaProperty property, object newValue);
        void DeleteAllConnections();

        Boolean HasConnections { get; }
        IList<IConnection> Connections { get; }
    }
}
