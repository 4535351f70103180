/*
 * Chart control that plots per-generation statistics for one fitness or constraint index. It uses
 * four series: a mean line, best or minimum points, worst or maximum points, and an error bar of
 * mean plus or minus one standard deviation. The caller passes the full statistics list each time,
 * and without a reset only the items past mLastNdx are appended, so the list is expected to grow
 * only at its end. Clicking a Best or Std. Dev. point looks up that generation's best solution in
 * the document and shows it in a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using DranoNo.Analysis.Optimization;

namespace OptimizationDocView.Views
{
    /// <summary>
    /// Chart of per-generation statistics for one fitness or constraint index, appended to on each
    /// refresh.
    /// </summary>
    class StatsChart : Chart
    {
        /// <summary>
        /// Stored in Type by the constructor; what is actually drawn depends on which DisplayChart
        /// overload the caller uses.
        /// </summary>
        public enum StatsType { Fitness, ConstraintError };
        
        /// <summary>
        /// These values index Series directly, so their order must match the order the series are
        /// added in InitializeComponent: Mean, Worst, Std. Dev., Best.
        /// </summary>
        enum SeriesId { Mean, Worst, StdDev, Best};
        /// <summary>
        /// Count of list items already plotted. For example, a first call with 3 items plots items
        /// 0 to 2 and sets this to 3; a later call with 5 items plots only items 3 and 4.
        /// </summary>
        int mLastNdx;
        int mIndex;
        StatsType mType;

        /// <summary>
        /// Source of the best solution, decoder, variables and reference document used when a point
        /// is clicked.
        /// </summary>
        private OptimizationDoc mDoc;
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// InitializeComponent must run first, because the cursor and zoom settings below index
        /// ChartAreas[0], which it creates.
        /// </summary>
        internal StatsChart(StatsType type, int index, OptimizationDoc doc)
        {
            this.InitializeComponent();
            this.Type = type;
            this.Index = index;
            this.mDoc = doc;

            // Allows cursor selection and zooming on both axes, with scrollbars drawn inside the
            // plot area.
            this.ChartAreas[0].CursorX.IsUserEnabled = true;
            this.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            this.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            this.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = true;

            this.ChartAreas[0].CursorY.IsUserEnabled = true;
            this.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
            this.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            this.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = true;
        }

        internal StatsType Type { get; set; }
        internal int Index { get; set; }
        /// <summary>
        /// Plots fitness statistics with X as the generation and Y as the fitness values.
        /// </summary>
        internal void DisplayChart(IList<FitnessInformation> fitness, bool reset)
        {

            // Reset clears every series and restarts from the first item. Otherwise only items
            // from mLastNdx onward are added.
            if (reset)
            {
                mLastNdx = 0;
                // The title shows the index passed to the constructor, for example "Fitness[2]
                // Statistics".
                this.Titles[0].Text = String.Format("Fitness[{0}] Statistics", Index);

                this.Series[(int)SeriesId.Mean].Points.Clear();

                // Names are restored here because the constraint overload renames these two
                // series.
                this.Series[(int)SeriesId.Worst].Name = "Worst";
                this.Series[(int)SeriesId.Worst].Points.Clear();

                this.Series[(int)SeriesId.StdDev].Points.Clear();

                this.Series[(int)SeriesId.Best].Name = "Best";
                this.Series[(int)SeriesId.Best].Points.Clear();
            }
            // If the list is shorter than mLastNdx without a reset, nothing is added and mLastNdx
            // drops to the new count.
            for (int i = mLastNdx; i < fitness.Count; ++i)
            {
                FitnessInformation item = fitness[i];

                this.Series[(int)SeriesId.Mean].Points.Add(new DataPoint(item.Generation, item.MeanFitness));
                this.Series[(int)SeriesId.Best].Points.Add(new DataPoint(item.Generation, item.BestFitness));
                this.Series[(int)SeriesId.Worst].Points.Add(new DataPoint(item.Generation, item.WorstFitness));
                double[] values = new double[3];
                values[0] = item.MeanFitness; 
                values[1] = item.MeanFitness - item.FitnessStdDev;
                values[2] = item.MeanFitness + item.FitnessStdDev;
                // An error bar needs three Y values: centre, lower and upper. With mean 10 and std
                // dev 2 this gives 10, 8 and 12.
                this.Series[(int)SeriesId.StdDev].Points.Add(new DataPoint(item.Generation, values));
            }
            // Records how far the list has been plotted so the next non-reset call appends only
            // new items.
            mLastNdx = fitness.Count;

        }

        /// <summary>
        /// Works like the fitness overload but reads constraint error statistics and labels the
        /// series as error values.
        /// </summary>
        internal void DisplayChart(IList<ConstraintErrorInformation> constraint, bool reset)
        {
            if (reset)
            {
                mLastNdx = 0;
                this.Titles[0].Text = String.Format("Constraint[{0}] Error Statistics", Index);

                this.Series[(int)SeriesId.Mean].Points.Clear();

                // The same Worst and Best series are reused for constraints and renamed to Maximum
                // and Minimum.
                this.Series[(int)SeriesId.Worst].Name = "Maximum";
                this.Series[(int)SeriesId.Worst].Points.Clear();

                this.Series[(int)SeriesId.StdDev].Points.Clear();

                this.Series[(int)SeriesId.Best].Name = "Minimum";
                this.Series[(int)SeriesId.Best].Points.Clear();
            }

            for (int i = mLastNdx; i < constraint.Count; ++i)
            {
                ConstraintErrorInformation item = constraint[i];

                // Minimum goes into the Best series and Maximum into the Worst series, so the
                // renamed legend entries match their data.
                this.Series[(int)SeriesId.Mean].Points.Add(new DataPoint(item.Generation, item.MeanError));
                this.Series[(int)SeriesId.Best].Points.Add(new DataPoint(item.Generation, item.MinimumError));
                this.Series[(int)SeriesId.Worst].Points.Add(new DataPoint(item.Generation, item.MaximumError));
                double[] values = new double[3];
                values[0] = item.MeanError;
                values[1] = item.MeanError - item.ErrorStdDev;
                values[2] = item.MeanError + item.ErrorStdDev;
                this.Series[(int)SeriesId.StdDev].Points.Add(new DataPoint(item.Generation, values));
            }
            mLastNdx = constraint.Count;

        }

        /// <summary>
        /// Opens the solution viewer for a clicked point.
        /// </summary>
        private void StatsChart_MouseDown(object sender, MouseEventArgs e)
        {
            // Finds which chart element lies under the mouse at the click position.
            HitTestResult result = this.HitTest(e.X, e.Y);

            if (result.ChartElementType == ChartElementType.DataPoint)
            {
              // Only Best and Std. Dev. points open the viewer. The point's X value is the
              // generation whose best solution is shown.
              if (result.Series == this.Series[(int)SeriesId.StdDev] ||
                    result.Series == this.Series[(int)SeriesId.Best])
                {
                    //obtain the generation #
                    DataPoint point = result.Object as DataPoint;
                    if (point != null)
                    {
                        SolutionViewDlg dlg; 

                        // The point's X value is the generation the point was plotted at, so the
                        // viewer shows the best solution of that generation.
                        IOptSolution sol = mDoc.GetBestSolution(point.XValue, 0);

                        // get the document
                        DranoNo.Documents.IDocument refdoc = mDoc.ReferenceDoc;

                        // Fall back to looking the reference document up by id when the document
                        // has no loaded reference.
                        if (refdoc == null)
                            refdoc = mDoc.DocManager.GetDocument(mDoc.ReferenceDocumentId);

                        // The dialog receives the solution together with the document's decoder
                        // and variables, which it uses to present the solution.
                        dlg = new SolutionViewDlg(sol, mDoc.Decoder, mDoc.Variables, refdoc);
                        // Shown modally and disposed once it closes, so each click creates a fresh
                        // dialog.
                        dlg.ShowDialog();
                        dlg.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base chart release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Series are added in the order Mean, Worst, Std. Dev., Best (series1, series3, series4,
        /// series2), which is the order SeriesId relies on. Std. Dev. takes three Y values per
        /// point for its error bar, and the mouse handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chart1
            // 
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisX.MajorTickMark.Enabled = false;
            chartArea1.AxisX.Title = "Generation";
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.MajorTickMark.Enabled = false;
            chartArea1.Name = "ChartArea1";
            this.ChartAreas.Add(chartArea1);
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend1.Name = "Legend1";
            this.Legends.Add(legend1);
            this.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Legend1";
            series1.Name = "Mean";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series2.Legend = "Legend1";
            series2.Name = "Best";
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series3.Legend = "Legend1";
            series3.Name = "Worst";
            series4.ChartArea = "ChartArea1";
            series4.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.ErrorBar;
            series4.Legend = "Legend1";
            series4.Name = "Std. Dev.";
            series4.YValuesPerPoint = 3;
            this.Series.Add(series1);
            this.Series.Add(series3);
            this.Series.Add(series4);
            this.Series.Add(series2);
            this.Size = new System.Drawing.Size(574, 385);
            this.Text = "chart1";
            title1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            title1.Name = "Header";
            title1.Text = "Statistics";
            this.Titles.Add(title1);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StatsChart_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
