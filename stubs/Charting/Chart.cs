// Stand-in for the Chart control of System.Windows.Forms.DataVisualization.Charting, written from the
// callers (001 StatsView, 005 StatsChart): chart areas with their axes, series of points (line, point,
// error bar), legends and titles, drawn by a ZedGraph control; hit tests and image export.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZedGraph;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A chart: its series are drawn in the pane of a ZedGraph control filling it, rebuilt from the
    /// series before each paint, hit test and export once something changed.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        private readonly Surface mSurface;
        private bool mDirty = true;

        public Chart()
        {
            ChartAreas = new ChartItems<ChartArea>(this);
            Legends = new ChartItems<Legend>(this);
            Series = new ChartItems<Series>(this);
            Titles = new ChartItems<Title>(this);
            mSurface = new Surface(this) { Dock = DockStyle.Fill };
            // ZedGraph raises no MouseDown for a click on its pane, only its own MouseDownEvent.
            mSurface.MouseDownEvent += (s, e) => { OnMouseDown(e); return false; };
            Controls.Add(mSurface);
        }

        /// <summary>The drawing fills the chart, also where Mono's layout leaves it at its first size.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            mSurface.Bounds = ClientRectangle;
        }

        public ChartItems<ChartArea> ChartAreas { get; private set; }
        public ChartItems<Legend> Legends { get; private set; }
        public ChartItems<Series> Series { get; private set; }
        public ChartItems<Title> Titles { get; private set; }
        public ChartColorPalette Palette { get; set; }

        public void BeginInit() { }
        public void EndInit() { Changed(); }

        /// <summary>Something shown changed: the pane is rebuilt before it is drawn again.</summary>
        internal void Changed()
        {
            mDirty = true;
            mSurface.Invalidate();
        }

        /// <summary>The data point under (x, y), or nothing.</summary>
        public HitTestResult HitTest(int x, int y)
        {
            Build();
            HitTestResult result = new HitTestResult();
            CurveItem curve;
            int index;
            using (Graphics g = mSurface.CreateGraphics())
            {
                if (mSurface.GraphPane.FindNearestPoint(new PointF(x, y), out curve, out index) && curve != null && curve.Tag is Series)
                {
                    Series series = (Series)curve.Tag;
                    if (index >= 0 && index < series.Points.Count)
                    {
                        result.ChartElementType = ChartElementType.DataPoint;
                        result.Series = series;
                        result.Object = series.Points[index];
                    }
                }
            }
            return result;
        }

        /// <summary>Writes the chart as drawn, at its size, to the file.</summary>
        public void SaveImage(string fileName, ImageFormat format)
        {
            Build();
            GraphPane pane = mSurface.GraphPane;
            using (Bitmap image = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    RectangleF old = pane.Rect;
                    pane.Rect = new RectangleF(0, 0, image.Width, image.Height);
                    pane.AxisChange(g);
                    pane.Draw(g);
                    pane.Rect = old;
                }
                image.Save(fileName, format == ImageFormat.Wmf ? ImageFormat.Png : format);
            }
        }

        /// <summary>Fills the ZedGraph pane from the first chart area, the series, legend and title.</summary>
        private void Build()
        {
            if (!mDirty)
                return;
            mDirty = false;
            GraphPane pane = mSurface.GraphPane;
            pane.CurveList.Clear();
            pane.Title.Text = Titles.Count > 0 ? Titles[0].Text : string.Empty;
            pane.Title.IsVisible = Titles.Count > 0;
            if (Titles.Count > 0 && Titles[0].Font != null)
                pane.Title.FontSpec.Size = Titles[0].Font.SizeInPoints * 1.5f;
            ChartArea area = ChartAreas.Count > 0 ? ChartAreas[0] : new ChartArea();
            ApplyAxis(area.AxisX, pane.XAxis);
            ApplyAxis(area.AxisY, pane.YAxis);
            pane.Legend.IsVisible = Legends.Count > 0;
            if (Legends.Count > 0)
                pane.Legend.Position = Legends[0].Docking == Docking.Top ? LegendPos.Top : Legends[0].Docking == Docking.Left ? LegendPos.Left
                    : Legends[0].Docking == Docking.Right ? LegendPos.Right : LegendPos.Bottom;
            int n = 0;
            foreach (Series s in Series)
            {
                Color color = s.Color.IsEmpty ? Palette16[n++ % Palette16.Length] : s.Color;
                CurveItem curve;
                if (s.ChartType == SeriesChartType.ErrorBar)
                {
                    PointPairList bars = new PointPairList();
                    foreach (DataPoint p in s.Points)
                    {
                        double[] y = p.YValues;
                        bars.Add(p.XValue, y.Length > 2 ? y[2] : y[0], y.Length > 1 ? y[1] : y[0]);
                    }
                    curve = pane.AddErrorBar(s.Name, bars, color);
                }
                else
                {
                    PointPairList points = new PointPairList();
                    foreach (DataPoint p in s.Points)
                        points.Add(p.XValue, p.YValues[0]);
                    LineItem line = pane.AddCurve(s.Name, points, color, s.ChartType == SeriesChartType.Point ? SymbolType.Circle : SymbolType.None);
                    line.Line.IsVisible = s.ChartType != SeriesChartType.Point;
                    if (s.ChartType == SeriesChartType.Point)
                        line.Symbol.Fill = new Fill(color);
                    curve = line;
                }
                curve.Tag = s;
            }
            using (Graphics g = mSurface.CreateGraphics())
                pane.AxisChange(g);
        }

        private static void ApplyAxis(Axis from, ZedGraph.Axis to)
        {
            to.Title.Text = from.Title ?? string.Empty;
            to.IsVisible = from.Enabled != AxisEnabled.False;
            to.MajorGrid.IsVisible = true;
            to.MajorGrid.Color = from.MajorGrid.LineColor.IsEmpty ? Color.LightGray : from.MajorGrid.LineColor;
            to.MajorTic.Size = from.MajorTickMark.Enabled ? 5 : 0;
        }

        private static readonly Color[] Palette16 = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.Black };

        /// <summary>The ZedGraph control that draws the chart; it zooms with the mouse as the chart's cursors allow.</summary>
        private sealed class Surface : ZedGraphControl
        {
            private readonly Chart mChart;

            public Surface(Chart chart)
            {
                mChart = chart;
                IsShowContextMenu = false;
                GraphPane.Title.Text = string.Empty;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                mChart.Build();
                base.OnPaint(e);
            }
        }
    }

    /// <summary>A chart's list of areas, legends, series or titles; a change redraws the chart.</summary>
    public class ChartItems<T> : IEnumerable<T> where T : ChartElement
    {
        private readonly Chart mChart;
        private readonly List<T> mItems = new List<T>();

        internal ChartItems(Chart chart) { mChart = chart; }

        public int Count { get { return mItems.Count; } }
        public T this[int index] { get { return mItems[index]; } }

        public void Add(T item)
        {
            item.Chart = mChart;
            mItems.Add(item);
            mChart.Changed();
        }

        public IEnumerator<T> GetEnumerator() { return mItems.GetEnumerator(); }
        Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>Anything that belongs to a chart and redraws it when changed.</summary>
    public abstract class ChartElement
    {
        internal Chart Chart;

        public string Name { get; set; }

        internal void Changed()
        {
            if (Chart != null)
                Chart.Changed();
        }
    }
}
