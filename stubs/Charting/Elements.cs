// Stand-in for the chart elements of System.Windows.Forms.DataVisualization.Charting, written from the
// callers (001 StatsView, 005 StatsChart): areas and axes, series and their points, legends, titles.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>The plot area: its axes and cursors.</summary>
    public class ChartArea : ChartElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this);
            AxisY = new Axis(this);
            AxisY2 = new Axis(this);
            Axes = new[] { AxisX, AxisY, AxisY2 };
            CursorX = new Cursor();
            CursorY = new Cursor();
        }

        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }
        /// <summary>X, Y and secondary Y, in that order.</summary>
        public Axis[] Axes { get; private set; }
        public Cursor CursorX { get; private set; }
        public Cursor CursorY { get; private set; }
    }

    /// <summary>An axis: title, shown or not, grid lines and tick marks.</summary>
    public class Axis
    {
        private readonly ChartArea mArea;
        private string mTitle;
        private AxisEnabled mEnabled;

        internal Axis(ChartArea area)
        {
            mArea = area;
            MajorGrid = new Grid();
            MajorTickMark = new TickMark();
            ScaleView = new AxisScaleView();
            ScrollBar = new AxisScrollBar();
        }

        public string Title { get { return mTitle; } set { mTitle = value; mArea.Changed(); } }
        public AxisEnabled Enabled { get { return mEnabled; } set { mEnabled = value; mArea.Changed(); } }
        public Grid MajorGrid { get; private set; }
        public TickMark MajorTickMark { get; private set; }
        public AxisScaleView ScaleView { get; private set; }
        public AxisScrollBar ScrollBar { get; private set; }
    }

    public class Grid
    {
        public Color LineColor { get; set; }
    }

    public class TickMark
    {
        public bool Enabled { get; set; } = true;
    }

    /// <summary>Zooming is always on in the ZedGraph control (drag a box; the wheel zooms).</summary>
    public class AxisScaleView
    {
        public bool Zoomable { get; set; }
    }

    public class AxisScrollBar
    {
        public bool IsPositionedInside { get; set; }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
    }

    public class Legend : ChartElement
    {
        public Docking Docking { get; set; }
    }

    public class Title : ChartElement
    {
        private string mText;

        public string Text { get { return mText; } set { mText = value; Changed(); } }
        public Font Font { get; set; }
    }

    /// <summary>A named series of points drawn as a line, points or error bars.</summary>
    public class Series : ChartElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
            YValuesPerPoint = 1;
        }

        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public string Legend { get; set; }
        public int YValuesPerPoint { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    /// <summary>The points of a series.</summary>
    public class DataPointCollection : IEnumerable<DataPoint>
    {
        private readonly Series mSeries;
        private readonly List<DataPoint> mPoints = new List<DataPoint>();

        internal DataPointCollection(Series series) { mSeries = series; }

        public int Count { get { return mPoints.Count; } }
        public DataPoint this[int index] { get { return mPoints[index]; } }

        public void Add(DataPoint point)
        {
            mPoints.Add(point);
            mSeries.Changed();
        }

        public int AddXY(double x, double y)
        {
            Add(new DataPoint(x, y));
            return mPoints.Count - 1;
        }

        public void Clear()
        {
            mPoints.Clear();
            mSeries.Changed();
        }

        public IEnumerator<DataPoint> GetEnumerator() { return mPoints.GetEnumerator(); }
        Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return mPoints.GetEnumerator(); }
    }

    /// <summary>A point: an X value and one or more Y values (an error bar has centre, lower, upper).</summary>
    public class DataPoint
    {
        public DataPoint(double xValue, double yValue) : this(xValue, new[] { yValue }) { }

        public DataPoint(double xValue, double[] yValues)
        {
            XValue = xValue;
            YValues = yValues;
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    /// <summary>What a hit test found.</summary>
    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; }
        public Series Series { get; internal set; }
        public object Object { get; internal set; }
    }

    public enum AxisEnabled { Auto, True, False }
    public enum Docking { Top, Right, Bottom, Left }
    public enum ChartColorPalette { None }
    public enum SeriesChartType { Point = 0, Line = 3, ErrorBar = 29 }
    public enum ChartElementType { Nothing, DataPoint }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
}
