/*
 * Registers the time-series view under a fixed id, with no view filters, and names the TSView
 * class that the platform creates for it.
 */
using DranoNo.Views;
using RenvoDor.Platform;

namespace DranoNo.ChartViewer2
{
    public sealed class TimeSeriesViewTemplate : ViewTemplate
    {
        #region Constructors
        public TimeSeriesViewTemplate()
        {
            Name = "Timeseries Viewer";
            Id = new System.Guid("B77FF868-EFC0-4271-8725-CF77F5F66434");
            Description = "The view used to display timeseries results.";
            SupportsViewFilters = false;
            PropertyFilterType = PropertyFilterType.None;
            ViewClass = new ClassInfo("Chart Viewer2", "ChartViewer", "DranoNo.ChartViewer2", "TSView");
        }
        #endregion
    }
}
