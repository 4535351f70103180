using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using DranoNo.Platform;
using DranoNo.Simulation;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace RenvoDor.Model
{
    #region Enums

    /// <summary>
    /// How a connection is routed between its points.
    /// </summary>
    public enum LineStyle
    {
        Line,
        RoundedLine,
        RoundedWithCrossover,
        Bezier,
    }
    #endregion

    #region Interfaces

    /// <summary>
    /// A connection that also shows styled text at Location.
    /// </summary>
    public interface ICommentConnection : IConnection
    {
        //  Location
        PointF   Location { get; set; }

        //  Font
        String   DisplayFont { get; set; }
        Single     FontSize { get; set; }
        Boolean  Italic { get; set; }
        Boolean  Bold { get; set; }
        Boolean  Shadow { get; set; }
        Boolean  Bordered { get; set; }

        //  Color
        Color    TextColor { get; set; }
        Color    BackgroundColor { get; set; }
    }

    /// <summary>
    /// A link from one port of a brix (From with FromAssociation) to a port of another (To with
    /// ToAssociation).
    /// </summary>
    public interface IConnection : ICloneable, IPropertyOwner
    {
        #region Template

        IConnectionTemplate ConnectionTemplate { get; }
        
        //  Exposed only so that we can use dummy ConnectionTemplate.
        void Initialize(IConnectionTemplate template);

        Guid TemplateId { get; }

        #endregion

        #region Hierarchy

        IBrixOwner Host { get; }
        
        IBrix Parent { get; set; }

        #endregion

        #region Endpoints

        IBrix From { get; set; }
        Guid FromId { get; }
        String FromAssociation { get; set; }

        IBrix To { get; set; }
        Guid ToId { get; }
        String ToAssociation { get; set; }

        #endregion

        #region Points

        /// <summary>
        /// Intermediate bend points along the route, in the order they were added.
        /// </summary>
        IList<PointF> Points { get; }
        void AddPoint(PointF pt);

        #endregion

        //  Lifecycle.
        void Reset(IBrixOwner host, IBrix parent, Boolean resetId);
        /// <summary>
        /// Replaces the endpoint ids through the old-to-new map, used after brix are copied with
        /// fresh ids.
        /// </summary>
        void Remap(IDictionary<Guid, Guid> brixIds);

        #region Validation and Conversion

        Boolean IsValid(ILogger logger);

        void ResetTemplate(IConnectionTemplate template);
        void ResetTemplate(IBrixManager mgr);

        Boolean Convert();

        void MakePathsAbsolute(String basePath);
        void MakePathsRelative(String basePath);
        #endregion
    }

    /// <summary>
    /// Drawing style for connections; the two arrow styles apply to the two ends.
    /// </summary>
    public interface IConnectionStyle
    {
        LineStyle LineStyle { get; }
        System.Drawing.Drawing2D.DashStyle DashStyle { get; }
        Color Color { get; }
        Int32 Width { get; }
        Boolean Orthogonal { get; }

        IArrowStyle Arrow1Style { get; set; }
        IArrowStyle Arrow2Style { get; set; }
    }
    
    /// <summary>
    /// Describes one kind of connection: its model and simulation classes and its drawing style.
    /// </summary>
    public interface IConnectionTemplate : ITemplate
    {
        IClassInfo ConnectionInstance { get; }
        IClassInfo SimConnectionInstance { get; }
        
        IConnectionStyle ConnectionStyle { get; }
        IConnection CreateConnection(IBrixOwner host, IBrix parent);
        IConnection CopyConnection(IConnection refConnection, IBrixOwner host, IBrix parent);

        #region Simulation

        /// <summary>
        /// Builds the simulation counterpart of refConnection for the given world.
        /// </summary>
        ISimConnection CreateSimConnection(IWorld world, IConnection refConnection);

        #endregion

        /// <summary>
        /// The pen and brush used to draw connections of this template.
        /// </summary>
        Pen Pen { get; }
        Brush Brush { get; }
    }
    #endregion
}
