/*
 * Contracts for a placed brix and for comment brix. A brix tracks its template, position, parent
 * and host, holds child brix and the connections among them, and records references. BrixTemplate
 * creates one by calling Initialize with owner, parent and template and then setting Position.
 * Copies come from DeepCopy followed by Reset with the new owner and parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using DranoNo.Platform;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace RenvoDor.Model
{
    #region Interfaces

    public interface ICommentBrix : IBrix
    {
        //  Location
        PointF Location { get; set; }

        //  Font
        String     DisplayFont { get; set; }
        Single     FontSize { get; set; }
        Boolean    Italic { get; set; }
        Boolean    Bold { get; set; }
        Boolean    Shadow { get; set; }
        Boolean    Bordered { get; set; }

        //  Color
        Color    TextColor { get; set; }
        Color    BackgroundColor { get; set; }
    }

    public interface IBrix : ICloneable, IPropertyOwner
    {
        Guid TemplateId { get; }
        IBrixTemplate BrixTemplate { get; }

        Image Image { get; }
        PointF   Position { get; set; }

        BrixType Type { get; }

        IBrix Parent { get; }
        IBrixOwner Host { get; set; }

        /// <summary>
        /// BrixTemplate.CopyBrix passes its own BrixManager and true for resetIds, then calls Reset
        /// with resetId false, so ids are renewed only once.
        /// </summary>
        IBrix DeepCopy(IBrixManager mgr, Boolean resetIds);

        /// <summary>
        /// For connections, the matching calls rewrite File and FileList property values against
        /// basePath.
        /// </summary>
        void MakePathsAbsolute(String basePath);
        void MakePathsRelative(String basePath);

        /// <summary>
        /// Connection.Convert is the counterpart for connections: it returns true only when stored
        /// values had to change.
        /// </summary>
        Boolean Convert();

        // Initialization and Cleanup
        void Initialize(IBrixOwner host, IBrix parent, IBrixTemplate template);
        /// <summary>
        /// Reattaches an existing brix to a host and parent; on a Connection, the counterpart also
        /// looks its template up again in the host and makes a new id only when resetId is true.
        /// </summary>
        void Reset(IBrixOwner host, IBrix parent, Boolean resetId);

        Boolean IsValid(ILogger logger);

        void ResetTemplate(IBrixTemplate template);
        void ResetTemplates(IBrixManager mgr);

        #region Children

        Boolean AllowsChildren { get; }
        Boolean ChildrenViewable { get; }
        Boolean AllowBrix(IBrixTemplate template);

        Boolean HasChildren { get; }
        Boolean IsChild(IBrix brix, Boolean deepCompare);

        //  Exposed for traversal.  Developers should always::
        //  bank to ChildBrix.Exists((delegate(IBrix b) { return b.WhatIWant; }));
        IList<IBrix> ChildBrix { get; }

        /// <summary>
        /// Connection.UpdateClone calls this with end ids it has already remapped, so the cloned
        /// children must already carry their new ids for the lookup to succeed.
        /// </summary>
        IBrix GetChildBrixFromId(Guid id);

        void GetChildBrixFromTemplate(Guid templateId, IList<IBrix> set, Boolean includeSubclasses = true);
        void GetChildBrixIdsFromTemplate(Guid templateId, IList<Guid> set);
        void GetChildBrixFromTemplates(IList<Guid> templateIds, IList<IBrix> set);

        Boolean AddBrix(IBrix brix);
        Boolean DeleteBrix(IBrix brix);
        #endregion

        #region Connections

        Boolean HasConnections { get; }
        IList<IConnection> ChildConnections { get; }

        Boolean AddConnection(IConnection connection);
        Boolean DeleteConnection(IConnection connection);

        IConnection GetConnection(Guid connectionId);

        IList<IConnection> GetConnectionsFromMyAssociation(IAssociation association);
        IList<IConnection> GetConnectionsToMyAssociation(IAssociation association);

        #endregion

        #region References

        Boolean HasReferences { get; }
        void AddReference(Guid referee);
        void DeleteReference(Guid referee);

        #endregion
    }
    #endregion
}
