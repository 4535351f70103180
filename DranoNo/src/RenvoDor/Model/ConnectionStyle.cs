using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RenvoDor.Model
{
    /// <summary>
    /// How the connections of a template are drawn: route, dash, colour, width and the arrows at
    /// the two ends. Only the arrow styles can change after creation.
    /// </summary>
    [Serializable]
    public sealed class ConnectionStyle : IConnectionStyle
    {
        private LineStyle mLineStyle;
        private DashStyle mDashStyle;
        private Color mColor;
        private int mWidth;
        private bool mOrthogonal;

        /// <summary>
        /// Creates a style; both arrow styles start as null.
        /// </summary>
        public ConnectionStyle(LineStyle lineStyle, DashStyle dashStyle, Color color, int width, bool orthogonal)
        {
            mLineStyle = lineStyle;
            mDashStyle = dashStyle;
            mColor = color;
            mWidth = width;
            mOrthogonal = orthogonal;
        }

        public LineStyle LineStyle
        {
            get { return mLineStyle; }
        }

        public DashStyle DashStyle
        {
            get { return mDashStyle; }
        }

        public Color Color
        {
            get { return mColor; }
        }

        public int Width
        {
            get { return mWidth; }
        }

        public bool Orthogonal
        {
            get { return mOrthogonal; }
        }

        /// <summary>
        /// Gets or sets the arrow at the start (From end) of the connection.
        /// </summary>
        public IArrowStyle Arrow1Style { get; set; }

        /// <summary>
        /// Gets or sets the arrow at the end (To end) of the connection.
        /// </summary>
        public IArrowStyle Arrow2Style { get; set; }
    }
}
