/*
 * Records that BrixTemplate builds from a definition's autoInclude items; an empty or missing id
 * in the definition arrives here as Guid.Empty.
 */
using System;
using System.Drawing;

namespace RenvoDor.Model
{
    #region Interfaces

    public interface IAutoInclude
    {
        Guid BrixId { get; }
        Guid ConnectionId { get; }
        Int32 Quantity { get; }
        PointF Location { get; }
        Int32 RowCount { get; }
        String Name { get; }
    }

    public interface IAutoLink
    {
        Guid FromId { get; }
        Guid ToId { get; }
        Guid ConnectorId { get; }
    }
    #endregion
}
