/*
 * Shows one chart per fitness-information entry of the attached optimization document and redraws
 * the charts as a process on that document reports progress. Refresh and the progress callback
 * both rebuild through InitView, which disposes and removes the existing charts before creating
 * new ones docked to fill the view. Progress events for other documents are ignored. When the
 * document reports more information entries than there are charts, the view rebuilds first, then
 * each fitness chart is redrawn with its current data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DranoNo.Analysis;
using RenvoDor;
using DranoNo.Analysis.Optimization;

namespace OptimizationDocView.Views
{
	public partial class StatsView : DranoNoDocView.DranoNoView, DranoNoDocView.IUIObserver
	{
        /// <summary>
        /// Holds the charts currently shown, in creation order; InitView disposes and clears them
        /// before building new ones.
        /// </summary>
        private List<StatsChart> mCharts;
        private int mLastNdx = 0;
		#region Constructors

		public StatsView()
		{
			InitializeComponent();
            mCharts = new List<StatsChart>();
		}

		#endregion

		#region Private Declarations

        /// <summary>
        /// Null when no document is attached or it is not an OptimizationDoc, in which case
        /// InitView does nothing.
        /// </summary>
        private OptimizationDoc OptimizationDoc
		{
			get
			{
                return this.Document as OptimizationDoc;
			}
		}

		#endregion

		#region DranoNoView Overrides

		public override void Refresh()
		{
		    InitView();
		}

		#endregion
        private void InitView()
        {
            if (OptimizationDoc != null)
            {
                lock ("InitChart")
                {
                    // Layout is suspended while controls are replaced, so the view lays out once
                    // at ResumeLayout.
                    SuspendLayout();

                    foreach (StatsChart oldChart in mCharts)
                    {
                        oldChart.Dispose();
                    }
                    mCharts.Clear();
                    Controls.Clear();
                    for (int fitnessNdx = 0; fitnessNdx < OptimizationDoc.FitnessInformationCount; fitnessNdx++)
                    {
                        // Each chart keeps its index so that progress updates can fetch the
                        // matching fitness information.
                        StatsChart chart = new StatsChart(StatsChart.StatsType.Fitness, fitnessNdx, OptimizationDoc);
                        chart.BeginInit();
                        Controls.Add(chart);
                        mCharts.Add(chart);
                        chart.Dock = System.Windows.Forms.DockStyle.Fill;
                        chart.DisplayChart(OptimizationDoc.GetFitnessInformation(fitnessNdx), true);
                        chart.EndInit();
                    }

                    for (int constraintError = 0; constraintError < OptimizationDoc.ConstraintErrorInformationCount; constraintError++)
                    {
                    }

                    ResumeLayout(true);
                }
            }
        }

        #region IUIObserver Members

        public void BeforeProcessStarted(Guid documentId)
        {
            mLastNdx = 0;
        }

        public void AfterProcessCompleted(Guid processId, Guid documentId)
        {
        }

        public void ProcessProgressed(Guid processId, Guid documentId, int percent)
        {
            if (documentId == Document.Id)
            {
                lock ("StatsUpdate")
                {
                    if (OptimizationDoc.FitnessInformationCount + OptimizationDoc.ConstraintErrorInformationCount > mCharts.Count)
                    {
                        InitView();
                    }
                    foreach (StatsChart chart in mCharts)
                    {
                        switch (chart.Type)
                        {
                            case StatsChart.StatsType.Fitness:
                                // A percent of 0 passes true, as InitView does; any other percent
                                // passes false.
                                chart.DisplayChart(OptimizationDoc.GetFitnessInformation(chart.Index), percent == 0);
                                break;
                            case StatsChart.StatsType.ConstraintError:
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
