using System;
using System.Collections.Generic;
using System.Drawing;

namespace AnalysisDocView
{
    /// <summary>
    /// A named look for the analysis views; the statistics grid takes its colours, lines and font
    /// from the theme's grid settings.
    /// </summary>
    public class ViewTheme
    {
        public ViewTheme(Guid id, string name, GridSettings gridSettings)
        {
            Id = id;
            Name = name;
            GridSettings = gridSettings;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }

        public GridSettings GridSettings { get; private set; }
    }

    /// <summary>
    /// The colours, lines and font of a grid.
    /// </summary>
    public class GridSettings
    {
        public GridLines GridLines { get; set; }
        public Color BackColor { get; set; }
        public Color CellBackColor { get; set; }
        public Color CellForeColor { get; set; }
        public Color GridLineColor { get; set; }
        public Color HeaderBackColor { get; set; }
        public Color HeaderForeColor { get; set; }
        public Color SelectionBackColor { get; set; }
        public Color SelectionForeColor { get; set; }
        public Color EvenRowBackColor { get; set; }
        public Color OddRowBackColor { get; set; }
        public bool FlatColHeader { get; set; }
        public bool FlatRowHeader { get; set; }
        public bool HeaderFontBold { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
    }

    /// <summary>
    /// The themes the views offer; the standard theme (251E2A75-...) is the statistics view's default.
    /// </summary>
    public static class DefaultThemes
    {
        private static readonly List<ViewTheme> sThemes = new List<ViewTheme>
        {
            new ViewTheme(new Guid("251E2A75-00DD-4407-8A75-2B1336204545"), "Standard", new GridSettings
            {
                GridLines = GridLines.Both,
                BackColor = SystemColors.AppWorkspace,
                CellBackColor = Color.White,
                CellForeColor = Color.Black,
                GridLineColor = Color.LightGray,
                HeaderBackColor = SystemColors.Control,
                HeaderForeColor = SystemColors.ControlText,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText,
                EvenRowBackColor = Color.White,
                OddRowBackColor = Color.WhiteSmoke,
                FlatColHeader = true,
                FlatRowHeader = true,
                HeaderFontBold = false,
                FontName = "Microsoft Sans Serif",
                FontSize = 8.25f
            })
        };

        /// <summary>The theme with this id, or null.</summary>
        public static ViewTheme GetTheme(Guid id)
        {
            return sThemes.Find(t => t.Id == id);
        }

        /// <summary>The theme with this name, or null.</summary>
        public static ViewTheme GetThemeByName(string name)
        {
            return sThemes.Find(t => t.Name == name);
        }
    }
}
