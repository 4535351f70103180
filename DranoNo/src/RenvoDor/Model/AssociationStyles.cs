/*
 * Enums and contracts for a brix's ports, called associations here. They cover each port's kind,
 * bounds, connection template, constraints and side, and how an arrow at a connection end is
 * drawn. BrixTemplate builds associations from a template definition and merges inherited ones by
 * Name, so a name declared locally hides the parent's port of that name.
 */
using System;
using System.Collections.Generic;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;

namespace RenvoDor.Model
{
    #region Delegates

    #endregion

    #region Enums

    /// <summary>
    /// ArrowDisplay and AssociationConstraintType have same-named serialized counterparts, where
    /// the arrow names are written in lower case.
    /// </summary>
    public enum ArrowDisplay
    {
        Polygon,
        Circle,
        Cross,
        Slash,
        Backslash,
    }

    public enum AssociationConstraintType
    {
        Publish,
        Subscribe,
    }

    public enum AssociationType
    {
        Reference,
        PublishSubscribe,
    }

    public enum PortLocation
    {
        Left,
        Right,
        Top,
        Bottom,
    }
    #endregion
    
    #region Interfaces

    public interface IArrowStyle
    {
        ArrowDisplay Display { get; }
        Boolean Visible { get; }
        Boolean Filled { get; }
        Int32 Length { get; }
        Int32 Width { get; }
        Int32 ShaftLength { get; }
    }

    public interface IAssociation
    {
        AssociationType Type { get; }
        String Name { get; }
        Int32 Minimum { get; }
        Int32 Maximum { get; }
        Guid ConnectionTemplateId { get; }
        IReferenceBrixProperty Meta { get; set; }
        ICollection<IAssociationConstraint> Constraints { get; }
        PortLocation Location { get; }

        /// <summary>
        /// Compares one port with another; IAssociationConstraint.LinksTo instead takes the other
        /// side's whole constraint collection.
        /// </summary>
        Boolean LinksTo(IAssociation association);
    }

    public interface IAssociationConstraint
    {
        AssociationConstraintType ConstraintType { get; }
        PropertyType PropertyType { get; }
        String Value { get; }
        TimeScales TimeScale { get; }

        Boolean LinksTo(ICollection<IAssociationConstraint> constraints);
    }
    #endregion
}
