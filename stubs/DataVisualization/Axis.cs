// Stand-in for the axes of System.Windows.Forms.DataVisualization (see Chart.cs).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Axis
    {
        private readonly ChartArea area;
        private readonly bool vertical;
        private double minimum = double.NaN, maximum = double.NaN;

        internal Axis(ChartArea area, bool vertical)
        {
            this.area = area;
            this.vertical = vertical;
            ScaleView = new AxisScaleView(this);
            CustomLabels = new CustomLabelsCollection();
        }

        public AxisScaleView ScaleView { get; private set; }
        public CustomLabelsCollection CustomLabels { get; private set; }

        /// <summary>
        /// Unless set, the least value of the data's non-empty points.
        /// </summary>
        public double Minimum
        {
            get { return double.IsNaN(minimum) ? DataRange()[0] : minimum; }
            set { minimum = value; }
        }

        public double Maximum
        {
            get { return double.IsNaN(maximum) ? DataRange()[1] : maximum; }
            set { maximum = value; }
        }

        private double[] DataRange()
        {
            double low = double.MaxValue, high = double.MinValue;
            if (area.Chart != null)
                foreach (Series series in area.Chart.Series)
                    foreach (DataPoint point in series.Points)
                        if (!point.IsEmpty)
                        {
                            double value = vertical ? point.YValues[0] : point.XValue;
                            low = Math.Min(low, value);
                            high = Math.Max(high, value);
                        }

            if (low > high)
                return new[] { double.NaN, double.NaN };
            return new[] { low, high > low ? high : low + 1 };
        }

        public double ValueToPixelPosition(double axisValue)
        {
            return ToPixel(axisValue, ScaleView.ViewMinimum, ScaleView.ViewMaximum);
        }

        internal double ToPixel(double axisValue, double viewMinimum, double viewMaximum)
        {
            Drawing.Rectangle plot = area.Chart.PlotRectangle;
            double share = (axisValue - viewMinimum) / (viewMaximum - viewMinimum);
            return vertical ? plot.Bottom - share * plot.Height : plot.Left + share * plot.Width;
        }

        public double PixelPositionToValue(double position)
        {
            Drawing.Rectangle plot = area.Chart.PlotRectangle;
            double share = vertical ? (plot.Bottom - position) / plot.Height : (position - plot.Left) / plot.Width;
            return ScaleView.ViewMinimum + share * (ScaleView.ViewMaximum - ScaleView.ViewMinimum);
        }

        internal void Invalidate()
        {
            if (area.Chart != null)
                area.Chart.Invalidate();
        }
    }

    /// <summary>
    /// Only Auto is defined here; the library's enum also lists numeric and calendar interval
    /// types.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Auto
    }

    /// <summary>
    /// The visible part of an axis. Each zoom is kept, so ZoomReset steps back one zoom at a time.
    /// </summary>
    public class AxisScaleView
    {
        private readonly Axis axis;
        private readonly Stack<double[]> history = new Stack<double[]>();

        internal AxisScaleView(Axis axis)
        {
            this.axis = axis;
            Position = Size = double.NaN;
        }

        public double Position { get; private set; }
        public double Size { get; private set; }

        public bool IsZoomed
        {
            get { return !double.IsNaN(Size); }
        }

        public double ViewMinimum
        {
            get { return IsZoomed ? Position : axis.Minimum; }
        }

        public double ViewMaximum
        {
            get { return IsZoomed ? Position + Size : axis.Maximum; }
        }

        public void Zoom(double viewPosition, double viewSize, DateTimeIntervalType viewSizeType)
        {
            history.Push(new[] { Position, Size });
            Position = viewPosition;
            Size = viewSize;
            axis.Invalidate();
        }

        public void ZoomReset()
        {
            double[] previous = history.Count > 0 ? history.Pop() : new[] { double.NaN, double.NaN };
            Position = previous[0];
            Size = previous[1];
            axis.Invalidate();
        }

        public void Scroll(double newPosition)
        {
            if (!IsZoomed || double.IsNaN(newPosition))
                return;

            Position = Math.Max(axis.Minimum, Math.Min(newPosition, axis.Maximum - Size));
            axis.Invalidate();
        }
    }

    public enum LabelMarkStyle
    {
        None,
        LineSideMark
    }

    public class CustomLabel
    {
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; }
        public LabelMarkStyle LabelMark { get; set; }
        public int RowIndex { get; set; }
    }

    /// <summary>
    /// This class has only the plain Collection members. The library's collection also offers Add
    /// overloads that take the from and to positions and the label text.
    /// </summary>
    public class CustomLabelsCollection : Collection<CustomLabel>
    {
    }
}
