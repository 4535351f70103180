using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using DranoNo.Simulation;
using DranoNo.Platform;
using DranoNo.Views;
using DranoNo.APR;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using ClassInfo = RenvoDor.Platform.ClassInfo;

namespace RenvoDor.Model
{
    #region Brix

    #region Enums

    /// <summary>
    /// Flags: each value is a distinct bit, so types can be combined, for example Data |
    /// DataBinding = 0x5. Zero has no name.
    /// </summary>
    [Flags]
    public enum BrixType
    {
        Data          = 0x1,
        DataSource    = 0x2,
        DataBinding   = 0x4,
        Comment       = 0x8,
        Variable      = 0x10,
    }
    #endregion

    #region Interfaces

    /// <summary>
    /// Describes one kind of brix: how it is created, shown, nested and connected, and whether it
    /// can take part in simulation.
    /// </summary>
    public interface IBrixTemplate : ITemplate
    {
        #region Visual

        BrixType Type { get; }

        /// <summary>
        /// When set, a model is meant to hold at most one brix of this template.
        /// </summary>
        Boolean Singleton { get; }

        Boolean ShowProperties { get; }

        /// <summary>
        /// Names that are handled differently by this template when brix are named.
        /// </summary>
        IList<String> NameExceptions { get; }

        ClassInfo BrixInstance { get; }

        IBrix CreateBrix(IBrixOwner owner, IBrix parent, PointF location);
        IBrix CreateBrix(IBrixOwner owner, IBrix parent);
        IBrix CreatePropertyBrix(IBrixOwner owner, IBrix parent);
        /// <summary>
        /// Copies refBrix into a new owner and parent at a new location.
        /// </summary>
        IBrix CopyBrix(IBrix refBrix, IBrixOwner owner, IBrix parent, PointF location);

        #region Simulation

        /// <summary>
        /// Builds the simulation object for refBrix. Check SupportsRenvoDor before calling.
        /// </summary>
        IRenvoDor CreateRenvoDor(IWorld world, IBrix refBrix);

        Boolean SupportsRenvoDor { get; }

        Boolean SupportsClass(String assemblyname, String typename);

        #endregion

        Boolean SupportsDocument(Guid docId);

        /// <summary>
        /// Replaces references to oldTemplate with newTemplate after templates are re-registered.
        /// </summary>
        void UpdateRegisteredTemplate(IBrixTemplate oldTemplate, IBrixTemplate newTemplate);

        Guid DefaultView { get; }
        IList<ViewInfo> Views { get; }

        ViewInfo GetViewInfo(Guid viewId);
        Boolean SupportsViews { get; }
        /// <summary>
        /// Matches Views against the registered view ids.
        /// </summary>
        void InitializeViews(IList<Guid> registeredViews);

        ICollection<WebReference> HelpTopics(Guid viewId);
        void AddHelpTopic(Guid viewId, WebReference reference);

        #endregion

        #region Children

        Boolean ChildrenViewable { get; }

        Boolean HasComponents { get; }
        ICollection<Pair<String, IBrixTemplate>> Components();

        //  Children
        void InitAllowedChildren(IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections);
        
        /// <summary>
        /// Returns the limits on how many child brix of the given template this template allows.
        /// </summary>
        AllowedInfo AllowedBrixLimits(IBrixTemplate template);
        ReadOnlyCollection<IBrixTemplate> AllowedChildBrix { get; }

        Boolean AllowsChildren { get; }

        #endregion

        #region Connectivity
        
        //  Connectivity.
        ICollection<IAssociation> Associations { get; }

        IAssociation GetAssociationByName(String name);
        /// <summary>
        /// Unlike GetAssociationByName, this lookup also matches on the association type.
        /// </summary>
        IAssociation GetAssociation(String name, AssociationType type);

        #endregion

        #region Auto Functions

        Boolean      HasAutoIncludes { get; }
        IList<IAutoInclude>  AutoIncludes { get; }

        Boolean      HasAutoLinks   { get; }
        IList<IAutoLink>     AutoLinks { get; }

        #endregion
    }
    #endregion

    #endregion
}
