/*
 * Declares a document that also owns brix. It holds lists of brix and connections and looks brix
 * up by template id, singly or from a list of ids. It can clear its contents, with or without
 * notifying, and copy a brix to a point. It raises added, deleted and modified events for both
 * brix and connections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using RenvoDor.Model;
using DranoNo.Platform;
using DranoNo.Platform.Events;

namespace DranoNo.Documents
{
    public interface IBrixDocument : IDocument, IBrixOwner
    {
        bool AllowBrix(IBrixTemplate template);
        IList<IBrix> Brix{ get;}
        IList<IConnection> Connections { get;}
        string MakeUniqueName(IBrix brix, string name);
        /// <summary>
        /// includeSubclasses defaults to true when a caller leaves it out.
        /// </summary>
        IList<IBrix> GetBrixFromTemplate(Guid templateId, bool includeSubclasses = true);
        IList<Guid> GetBrixIdsFromTemplate(Guid templateId);
        IList<IBrix> GetBrixFromTemplates(IList<Guid> templateIds);
        void DeleteContents();
        void DeleteContents(bool notify);
        void OnTemplateModified(object sender, TemplateEventArgs e);
        object AddCopy(object brix, PointF location);
        event System.EventHandler<BrixEventArgs> BrixAdded;
        event System.EventHandler<BrixEventArgs> BrixDeleted;
        event System.EventHandler<BrixEventArgs> BrixModified;
        event System.EventHandler<ConnectionEventArgs> ConnectionAdded;
        event System.EventHandler<ConnectionEventArgs> ConnectionDeleted;
        event System.EventHandler<ConnectionEventArgs> ConnectionModified;
    }
}
