// Stand-in for the chart control of System.Windows.Forms.DataVisualization, which Mono does not
// implement: only the members that CYVENIA.Chart calls. It takes the axis range from the data,
// keeps a scale view with zoom history, maps values to pixels over the plot area and paints the
// series as lines, broken at empty points, with the custom labels under the X axis.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control
    {
        private static readonly Color[] Palette = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple };

        public Chart()
        {
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection();
            Legends = new LegendCollection();
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public LegendCollection Legends { get; private set; }

        /// <summary>
        /// Fixed margins inside the client area, whereas the library sizes the plot area from its
        /// axis labels and titles.
        /// </summary>
        internal Rectangle PlotRectangle
        {
            get { return new Rectangle(60, 30, Math.Max(ClientSize.Width - 80, 1), Math.Max(ClientSize.Height - 75, 1)); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
                return;

            Graphics g = e.Graphics;
            Rectangle plot = PlotRectangle;
            Axis x = ChartAreas[0].AxisX, y = ChartAreas[0].AxisY;
            double xMinimum = x.ScaleView.ViewMinimum, xMaximum = x.ScaleView.ViewMaximum;
            double yMinimum = y.ScaleView.ViewMinimum, yMaximum = y.ScaleView.ViewMaximum;
            g.DrawRectangle(Pens.Black, plot);
            if (double.IsNaN(xMinimum) || double.IsNaN(yMinimum))
                return;

            g.SetClip(plot);
            for (int i = 0; i < Series.Count; i++)
            {
                using (Pen pen = new Pen(Palette[i % Palette.Length], 2))
                {
                    PointF? previous = null;
                    foreach (DataPoint point in Series[i].Points)
                    {
                        if (point.IsEmpty)
                        {
                            previous = null;
                            continue;
                        }
                        PointF current = new PointF((float)x.ToPixel(point.XValue, xMinimum, xMaximum), (float)y.ToPixel(point.YValues[0], yMinimum, yMaximum));
                        if (previous != null)
                            g.DrawLine(pen, previous.Value, current);
                        previous = current;
                    }
                }
            }
            g.ResetClip();

            StringFormat centered = new StringFormat { Alignment = StringAlignment.Center };
            foreach (CustomLabel label in x.CustomLabels)
            {
                float from = Math.Max((float)x.ToPixel(label.FromPosition, xMinimum, xMaximum), plot.Left);
                float to = Math.Min((float)x.ToPixel(label.ToPosition, xMinimum, xMaximum), plot.Right);
                if (to <= from)
                    continue;
                int top = plot.Bottom + 16 * label.RowIndex;
                g.DrawLine(Pens.Black, from, top, from, top + 14);
                g.DrawString(label.Text, Font, Brushes.Black, (from + to) / 2, top + 2, centered);
            }

            g.DrawString(yMaximum.ToString("0.#"), Font, Brushes.Black, 2, plot.Top);
            g.DrawString(yMinimum.ToString("0.#"), Font, Brushes.Black, 2, plot.Bottom - Font.Height);
            g.DrawString(DateTime.FromOADate(xMinimum).ToString("dd.MM HH:mm"), Font, Brushes.Black, plot.Left, plot.Bottom + 34);

            float legend = plot.Left;
            for (int i = 0; i < Series.Count && Legends.Count > 0; i++)
            {
                using (Brush brush = new SolidBrush(Palette[i % Palette.Length]))
                    g.FillRectangle(brush, legend, 10, 12, 8);
                g.DrawString(Series[i].Name, Font, Brushes.Black, legend + 14, 6);
                legend += 24 + g.MeasureString(Series[i].Name, Font).Width;
            }
        }
    }

    public class ChartArea
    {
        public ChartArea(string name)
        {
            Name = name;
            AxisX = new Axis(this, false);
            AxisY = new Axis(this, true);
        }

        public string Name { get; private set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        internal Chart Chart { get; set; }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
        private readonly Chart chart;

        internal ChartAreaCollection(Chart chart)
        {
            this.chart = chart;
        }

        protected override void InsertItem(int index, ChartArea item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
        }
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    /// <summary>
    /// This class has no members, and the stub only checks whether Legends has any item before
    /// painting the legend row. The library's Legend carries its own docking, font and style
    /// settings.
    /// </summary>
    public class Legend
    {
    }

    public class LegendCollection : Collection<Legend>
    {
    }

    public enum SeriesChartType
    {
        Line
    }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection();
        }

        public string Name { get; private set; }
        /// <summary>
        /// ChartType is stored but never read: the stub paints every series as a line, while the
        /// library draws by chart type and defaults to columns.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class DataPoint
    {
        public double XValue { get; internal set; }
        public double[] YValues { get; internal set; }
        public bool IsEmpty { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>
        /// The stub takes one Y value as a double, where the library accepts an object and a params
        /// list of Y values.
        /// </summary>
        public int AddXY(object xValue, double yValue)
        {
            double x = xValue is DateTime ? ((DateTime)xValue).ToOADate() : Convert.ToDouble(xValue);
            Add(new DataPoint { XValue = x, YValues = new[] { yValue } });
            return Count - 1;
        }
    }
}
