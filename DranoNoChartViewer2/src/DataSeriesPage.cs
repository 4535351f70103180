/*
 * Extends the base page with an x-axis and a y-axis PlotVar and widens the base label reset so it
 * also reaches those two axes.
 */
using System;

namespace DranoNo.ChartViewer2
{
    [Serializable]
    class DataSeriesPage : Page
    {
        internal DataSeriesPage(TSDoc doc)
            : base(doc)
        {
        }

        private PlotVar mXAxis;
        internal PlotVar XAxis
        {
            get
            {
                return mXAxis;
            }
            set
            {
                mXAxis = value;
            }
        }

        private PlotVar mYAxis;
        internal PlotVar YAxis
        {
            get
            {
                return mYAxis;
            }
            set
            {
                mYAxis = value;
            }
        }

        /// <summary>
        /// Resets the diagram name for a block that has been renamed.
        /// </summary>
        internal override bool ResetLabels(System.Guid id, string name)
        {
            // Base labels are reset first, then each axis that is set. The |= makes the result
            // true if any of the up to three calls returned true, and an unset axis is skipped.
            bool renamed = base.ResetLabels(id, name);
            if (mXAxis != null)
            {
                renamed |= mXAxis.ResetLabel(id, name);
            }
            if (mYAxis != null)
            {
                renamed |= mYAxis.ResetLabel(id, name);
            }
            return renamed;
        }
    }
}
