/*
 * Enum sets for axis kind, grid lines and view layout.
 */
namespace DranoNo.ChartViewer2
{
    internal enum Axis { Relative, Calendar }
    public enum GridLines { None, Horizontal, Vertical, Both }
    /// <summary>
    /// Numbering starts at 1, so DisplayGrid is 2 and DisplayBothHorizontal is 4.
    /// </summary>
    internal enum ViewMode { DisplayChart = 1, DisplayGrid, DisplayBothVertical, DisplayBothHorizontal }
}
