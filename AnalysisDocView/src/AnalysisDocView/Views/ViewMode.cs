/*
 * Chooses chart, grid or both; values start at 1, so default 0 names no member.
 */
namespace AnalysisDocView.Views {
  internal enum ViewMode {
    DisplayChart = 1,
    DisplayGrid = 2,
    DisplayBothVertical = 3,
  }
}
