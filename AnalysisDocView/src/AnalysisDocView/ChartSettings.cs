/*
 * Holds the appearance settings for a chart: a font name, window and chart colors, a shadow color,
 * grid options and a per-variable list pairing a color with a series type. The default constructor
 * fills that list with 20 line-series entries whose colors follow a divisibility pattern on the
 * entry index. The copy constructor copies every scalar setting and builds a new list from the
 * source's entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace AnalysisDocView
{
    [Serializable]
    class ChartSettings
    {
        internal ChartSettings()
        {
            // Each color comes from the first test that passes, so the order of the tests matters.
            // Entries 0, 5, 10 and 15 get DarkGoldenrod; 4, 8, 12 and 16 get Green (12 is also
            // divisible by 3); 3, 6, 9 and 18 get Red; 2 and 14 get Blue; 1, 7, 11, 13, 17 and 19
            // stay Black.
            mVariableSettings = new List<VariableSettings>();
            for (int i = 0; i < 20; i++)
            {
                Color c = Color.Black;
                if (i % 5 == 0)
                {
                    c = Color.DarkGoldenrod;
                }
                else if (i % 4 == 0)
                {
                    c = Color.Green;
                }
                else if (i % 3 == 0)
                {
                    c = Color.Red;
                }
                else if (i % 2 == 0)
                {
                    c = Color.Blue;
                }
                mVariableSettings.Add(new VariableSettings(c, SeriesChartType.Line));
            }
        }

        internal ChartSettings(ChartSettings rh)
        {
            mFont = rh.mFont;
            mBackColor = rh.mBackColor;
            mForeColor = rh.mForeColor;
            mChartBackColor = rh.mChartBackColor;
            mChartForeColor = rh.mChartForeColor;
            mChartShadow = rh.mChartShadow;
            mGridInFront = rh.mGridInFront;
            mExtendYAxis = rh.mExtendYAxis;
            mGridStyle = rh.mGridStyle;
            // A new list is built and each entry is passed through the VariableSettings copy
            // constructor, so adding or removing entries on the copy leaves the source's list
            // unchanged.
            mVariableSettings = new List<VariableSettings>();
            foreach (VariableSettings vs in rh.mVariableSettings)
            {
                mVariableSettings.Add(new VariableSettings(vs));
            }
        }
        internal string Font
        {
            get { return mFont; }
            set { mFont = value; }
        }

        internal Color BackColor
        {
            get { return mBackColor; }
            set { mBackColor = value; }
        }

        internal Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; }
        }

        internal Color ChartBackColor
        {
            get { return mChartBackColor; }
            set { mChartBackColor = value; }
        }

        internal Color ChartForeColor
        {
            get { return mChartForeColor; }
            set { mChartForeColor = value; }
        }

        internal Color ChartShadow
        {
            get { return mChartShadow; }
            set { mChartShadow = value; }
        }

        internal bool GridInFront
        {
            get { return mGridInFront; }
            set { mGridInFront = value; }
        }

        internal bool ExtendYAxis
        {
            get { return mExtendYAxis; }
            set { mExtendYAxis = value; }
        }

        internal ChartDashStyle GridStyle
        {
            get { return mGridStyle; }
            set { mGridStyle = value; }
        }

        /// <summary>
        /// Only a getter: callers change entries by editing this list in place, and only the
        /// constructors set the list object itself.
        /// </summary>
        internal List<VariableSettings> VariableSettings
        {
            get { return mVariableSettings; }
        }

        private string mFont = "Arial";
        private Color mBackColor = Color.Gray;
        private Color mForeColor = Color.Black;
        private Color mChartBackColor = Color.White;
        private Color mChartForeColor = Color.Black;
        private Color mChartShadow = Color.DarkGray;
        private bool mGridInFront = false;
        private bool mExtendYAxis = false;
        private ChartDashStyle mGridStyle = ChartDashStyle.Solid;
        private List<VariableSettings> mVariableSettings;//null = auto assign
    }

}
