/*
 * Stores chart-wide appearance choices: the font and its size for the title, legend and each axis,
 * the fill, background and text colours, legend placement and stacking, major and minor grid
 * visibility with colour and pen width per axis, an x-axis label, and a list of per-variable
 * settings. The constructor sets every value to a default. It stores the legend position as the
 * name of a ZedGraph LegendPos value and seeds the variable list from a fixed ten-colour palette.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace DranoNo.ChartViewer2
{
    [Serializable]
    class ChartSettings
    {
        internal string Font { get; set; }

        internal float TitleFontSize { get; set; }

        internal float LegendFontSize { get; set; }

        internal float YAxisFontSize { get; set; }

        internal float XAxisFontSize { get; set; }

        internal Color FillColor { get; set; }

        internal Color BackColor { get; set; }

        internal Color FontColor { get; set; }

        internal bool ShowFullPath { get; set; }

        internal string LegendPosition { get; set; }

        internal bool HStackLegend { get; set; }

        internal bool XAxisMajorGrid { get; set; }

        internal bool XAxisMinorGrid { get; set; }

        internal Color XAxisMajorColor { get; set; }

        internal float XAxisMajorPen { get; set; }

        internal Color XAxisMinorColor { get; set; }

        internal float XAxisMinorPen { get; set; }

        internal bool YAxisMajorGrid { get; set; }

        internal bool YAxisMinorGrid { get; set; }

        internal Color YAxisMajorColor { get; set; }

        internal float YAxisMajorPen { get; set; }

        internal Color YAxisMinorColor { get; set; }

        internal float YAxisMinorPen { get; set; }

        internal string XAxisUserLabel { get; set; }

        /// <summary>
        /// The private setter means only this class can replace the list, so other code changes its
        /// entries rather than the list itself.
        /// </summary>
        internal List<VariableSettings> VariableSettings { get; private set; }

        internal ChartSettings()
        {
            Font = "Arial";
            FillColor = Color.White;
            BackColor = Color.White;
            FontColor = Color.Black;
            TitleFontSize = 11.0f;
            LegendFontSize = 8.0f;
            ShowFullPath = false;
            // Kept as the enum's name ("Top"), so any reader of this value has to parse the string
            // back to LegendPos.
            LegendPosition = ZedGraph.LegendPos.Top.ToString();
            HStackLegend = false;
            XAxisFontSize = 8.0f;
            XAxisMajorGrid = false;
            XAxisMajorColor = Color.LightGray;
            XAxisMajorPen = 1.0f;
            XAxisMinorGrid = false;
            XAxisMinorColor = Color.LightGray;
            XAxisMinorPen = 1.0f;
            YAxisFontSize = 8.0f;
            YAxisMajorGrid = false;
            YAxisMajorColor = Color.LightGray;
            YAxisMajorPen = 1.0f;
            YAxisMinorGrid = false;
            YAxisMinorColor = Color.LightGray;
            YAxisMinorPen = 1.0f;
            VariableSettings = new List<VariableSettings>();
            // Builds one entry per palette colour. A count above DefaultColors.Length would throw
            // IndexOutOfRangeException.
            for (int i = 0; i < 10; ++i)
            {
                VariableSettings.Add(new VariableSettings(DefaultColors[i], false));
            }
        }

        /// <summary>
        /// Static field initializers run before any instance constructor, so the loop above can
        /// index this array. The order of the array sets which colour the first, second and later
        /// variables get.
        /// </summary>
        private static Color[] DefaultColors = new Color[] 
        { 
            Color.DarkBlue,
            Color.DarkRed,
            Color.DarkGreen,
            Color.DarkGray,
            Color.DarkOrange,
            Color.Blue,
            Color.Red,
            Color.Green,
            Color.Gray,
            Color.Orange
        };
    }
}
