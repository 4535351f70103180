using System;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace AnalysisDocView
{
    /// <summary>
    /// How one series of a chart is drawn: its colour and chart type.
    /// </summary>
    [Serializable]
    class VariableSettings
    {
        internal VariableSettings(Color color, SeriesChartType chartType)
        {
            Color = color;
            ChartType = chartType;
        }

        internal VariableSettings(VariableSettings rh)
            : this(rh.Color, rh.ChartType)
        {
        }

        internal Color Color { get; set; }

        internal SeriesChartType ChartType { get; set; }
    }
}
