/*
 * Selects which chart grid lines show; Both (3) combines Horizontal (1) and Vertical (2).
 */
using System.Windows.Forms.DataVisualization.Charting;

namespace AnalysisDocView {
  public enum GridLines {
    None = 0,
    Horizontal = 1,
    Vertical = 2,
    Both = 3
  }

}
