/*
 * A Windows Forms chart that adds right-button drag panning, mouse-wheel zooming around the
 * cursor, and loading of time-stamped series with line breaks over gaps and day labels. The
 * constructor wires the mouse handlers. MouseDown saves the press point and both view positions,
 * and MouseMove scrolls from those saved values. The Zoom overloads take the current view and
 * divide its size by the factor. They call InSize instead when the result would be wider than the
 * axis range. SetData calls Reset, then fills every series in order. All of this works on
 * ChartAreas[0] only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace CYVENIA.Chart
{
    class myChart : System.Windows.Forms.DataVisualization.Charting.Chart
    {
        //Конструктор
        public myChart()
        {
            this.MouseWheel += new MouseEventHandler(myChart_MouseWheel);
            this.MouseEnter += new EventHandler(myChart_MouseEnter);
            this.MouseLeave += new EventHandler(myChart_MouseLeave);
            this.MouseMove += new MouseEventHandler(myChart_MouseMove);
            this.MouseDown += new MouseEventHandler(myChart_MouseDown);
        }

        //Фактор осей чтобы перемещать по осям на определённую величину в зависимости от величины в пикселях
        private double XFactor
        {
            get
            {
                Axis xAxis = ChartAreas[0].AxisX;
                // Axis units per screen pixel across the visible view. For example, a view size of
                // 100 spanning 500 pixels gives 0.2. For the Y axis, pixel positions grow
                // downward, so YFactor comes out negative, and this makes vertical drags follow
                // the mouse.
                return (xAxis.ScaleView.Size) / (xAxis.ValueToPixelPosition(xAxis.ScaleView.Position + xAxis.ScaleView.Size) - xAxis.ValueToPixelPosition(xAxis.ScaleView.Position));
            }
        }
        private double YFactor
        {
            get
            {
                Axis yAxis = ChartAreas[0].AxisY;              
                return yAxis.ScaleView.Size / (yAxis.ValueToPixelPosition(yAxis.ScaleView.Position + yAxis.ScaleView.Size) - yAxis.ValueToPixelPosition(yAxis.ScaleView.Position));
            }
        }

        //События
        //Нажатие кнопки мыши
        #region Mouse
        double XStartPosition, YStartPosition;
        /// <summary>
        /// Holds the press point of the current right-button drag. MouseMove measures the whole
        /// offset from here.
        /// </summary>
        MouseEventArgs MouseDownArgument;
        private void myChart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                MouseDownArgument = e;
                XStartPosition = ChartAreas[0].AxisX.ScaleView.Position;
                YStartPosition = ChartAreas[0].AxisY.ScaleView.Position;
            }
        }
        //Движение мыши
        private void myChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                double XMoveStep = XFactor * (MouseDownArgument.X - e.X);
                double YMoveStep = YFactor * (MouseDownArgument.Y - e.Y);
                // The Y step is rounded to one decimal, matching the rounding Zoom applies to the
                // Y origin and size.
                YMoveStep = Math.Round(YMoveStep, 1);
                // Each move scrolls to the start position plus the total offset since the press,
                // not by an increment. For example, a 50-pixel drag to the right at 0.2 units per
                // pixel sets the view to the start minus 10, so the content follows the cursor.
                ChartAreas[0].AxisX.ScaleView.Scroll(XStartPosition + XMoveStep);
                ChartAreas[0].AxisY.ScaleView.Scroll(YStartPosition + YMoveStep);
            }
        }
        //Курсор ушёл с формы
        private void myChart_MouseLeave(Object sender, EventArgs e)
        {
            //Возвращаем фокус родительской форме чтобы обрабатывалась прокрутка колёсика мыши
            this.Parent.Focus();
        }
        //Курсор зашёл на форму
        private void myChart_MouseEnter(Object sender, EventArgs e)
        {
            this.Focus();
        }
        #endregion

        //Прокрутка колёсика мыши
        private void myChart_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel forward zooms in 1.1 times around the cursor, and anything else, including a
            // zero delta, zooms out by 0.9. These two factors are not inverses: one step in and
            // one out leaves the size about 1.0101 times larger.
            if (e.Delta > 0)
                Zoom(1.1, e.X, e.Y); //Увеличиваем
            else
                Zoom(0.9, e.X, e.Y); //Уменьшаем
        }

        //Методы публичного пользования

        //Методы Zoom позволяющие увеличивать и уменьшать заданный интервала
        //Zoom методом увеличения magnification
        #region Zoom
        public void Zoom(double magnification, double XPixelPosition, double YPixelPosition)
        {
            // Factors below 0.125, including zero and negatives, are rejected, so one call can at
            // most make the view eight times larger. Factors above 1 shrink the view, which zooms
            // in.
            if (magnification < 0.125) throw new ArgumentOutOfRangeException("magnification");

            AxisScaleView XScaleView = ChartAreas[0].AxisX.ScaleView, YScaleView = ChartAreas[0].AxisY.ScaleView;

            //Получим текущий вид
            double XView = double.IsNaN(XScaleView.Position) ? XScaleView.ViewMinimum : XScaleView.Position;
            double YView = double.IsNaN(YScaleView.Position) ? YScaleView.ViewMinimum : YScaleView.Position;
            // A NaN Size or Position means the axis is not zoomed, so the full visible range is
            // used instead.
            double XSize = double.IsNaN(XScaleView.Size) ? XScaleView.ViewMaximum - XScaleView.ViewMinimum : XScaleView.Size;
            double YSize = double.IsNaN(YScaleView.Size) ? YScaleView.ViewMaximum - YScaleView.ViewMinimum : YScaleView.Size;

            //Получим координаты мыши в единицах
            double MouseX = ChartAreas[0].AxisX.PixelPositionToValue(XPixelPosition);
            double MouseY = ChartAreas[0].AxisY.PixelPositionToValue(YPixelPosition);

            //Получим координаты мыши в процентах
            double posXFraction = (MouseX - XView) / XSize;
            double posYFraction = (MouseY - YView) / YSize;

            //Магнифицируем
            XSize /= magnification;
            YSize /= magnification;

            double XZoomInterval = ChartAreas[0].AxisX.Maximum - ChartAreas[0].AxisX.Minimum;
            double YZoomInterval = ChartAreas[0].AxisY.Maximum - ChartAreas[0].AxisY.Minimum;

            // If either axis would exceed its Minimum..Maximum span, the view is not clamped; both
            // axes are fully reset instead.
            if (XSize > XZoomInterval || YSize > YZoomInterval)
            { InSize(); return; }

            //Получим координаты левого нижнего угла после магнификации
            MouseX -= posXFraction * XSize;
            MouseY -= posYFraction * YSize;

            // Only the Y origin and size are rounded to one decimal; X keeps full precision.
            MouseY = Math.Round(MouseY, 1);
            YSize = Math.Round(YSize, 1);

            //Установим новый интервал
            XScaleView.Zoom(MouseX, XSize, DateTimeIntervalType.Auto);

            YScaleView.Zoom(MouseY, YSize, DateTimeIntervalType.Auto);
        }

        public void Zoom(double magnification)
        {
            if (magnification < 0.125) throw new ArgumentOutOfRangeException("magnification");

            AxisScaleView XScaleView = ChartAreas[0].AxisX.ScaleView, YScaleView = ChartAreas[0].AxisY.ScaleView;

            //Получим текущий вид
            double XView = double.IsNaN(XScaleView.Position) ? XScaleView.ViewMinimum : XScaleView.Position;
            double YView = double.IsNaN(YScaleView.Position) ? YScaleView.ViewMinimum : YScaleView.Position;
            double XSize = double.IsNaN(XScaleView.Size) ? XScaleView.ViewMaximum - XScaleView.ViewMinimum : XScaleView.Size;
            double YSize = double.IsNaN(YScaleView.Size) ? YScaleView.ViewMaximum - YScaleView.ViewMinimum : YScaleView.Size;

            //Получим координаты середины
            XView += XSize / 2;
            YView += YSize / 2;

            //Магнифицируем
            XSize /= magnification;
            YSize /= magnification;

            double XZoomInterval = ChartAreas[0].AxisX.Maximum - ChartAreas[0].AxisX.Minimum;
            double YZoomInterval = ChartAreas[0].AxisY.Maximum - ChartAreas[0].AxisY.Minimum;

            if (XSize > XZoomInterval || YSize > YZoomInterval)
            { InSize(); return; }

            //Получим координаты левого нижнего угла после магнификации
            XView -= XSize / 2;
            YView -= YSize / 2;

            YSize = Math.Round(YSize, 1);
            YView = Math.Round(YView, 1);

            //Установим новый интервал
            XScaleView.Zoom(XView, XSize, DateTimeIntervalType.Auto);

            YScaleView.Zoom(YView, YSize, DateTimeIntervalType.Auto);
        }
        #endregion

        public void InSize()
        {
            // Each ZoomReset undoes one stored zoom step, so the loops repeat until no zoom is
            // left and each axis shows its full range.
            while (ChartAreas[0].AxisX.ScaleView.IsZoomed)
                ChartAreas[0].AxisX.ScaleView.ZoomReset();
            while (ChartAreas[0].AxisY.ScaleView.IsZoomed)
                ChartAreas[0].AxisY.ScaleView.ZoomReset();
        }

        /// <summary>
        /// Points and day labels are cleared but the series themselves are kept, so SetData can
        /// reuse them.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < Series.Count; i++)
            {
                Series[i].Points.Clear();
            }
            ChartAreas[0].AxisX.CustomLabels.Clear();
            // The view also goes back to full range, so new data is first shown unzoomed.
            InSize();
        }

        /// <summary>
        /// time must be non-empty and ascending, because First and Last below throw on an empty
        /// array. measurings needs one array per series, each at least as long as time.
        /// </summary>
        public void SetData(DateTime[] time, List<double[]> measurings)
        {
            Reset();
            for (int i = 0; i < time.Length; i++)
            {
                if (i > 0)
                 //Проверяем не пропущены ли данные и нужно ли провести разрыв в линии
                    for (int j = 0; j < Series.Count; j++)
                    {
                        // A gap longer than one minute between samples adds the previous and
                        // current samples again as empty points, which breaks the line across the
                        // gap. For example, samples at 10:00 and 10:05 produce a break.
                        if ((time[i] - time[i - 1]).TotalMinutes > 1)
                        {
                            Series[j].Points.AddXY(time[i - 1], measurings[j][i - 1]);
                            Series[j].Points.Last().IsEmpty = true;
                            Series[j].Points.AddXY(time[i], measurings[j][i]);
                            Series[j].Points.Last().IsEmpty = true;
                        }
                    }
                //Вводим данные
                for (int j = 0; j < Series.Count; j++)
                {
                    // Values of -1 or below are stored as empty points, keeping their X position
                    // but not drawn; -0.5 is plotted.
                    if (measurings[j][i] > -1)
                        Series[j].Points.AddXY(time[i], measurings[j][i]);
                    else
                    {
                        Series[j].Points.AddXY(time[i], measurings[j][i]);
                        Series[j].Points.Last().IsEmpty = true;
                    }
                }
            }
            // One label per calendar day on the second label row, spanning midnight to midnight in
            // OLE Automation date units, the same units as the DateTime X values. For data from
            // the 3rd at 22:00 to the 5th at 01:00, labels 03, 04 and 05 are made.
            for (DateTime day = time.First().Date; day < time.Last(); day = day.AddDays(1))
            {
                CustomLabel label = new CustomLabel();
                label.FromPosition = day.ToOADate();
                label.ToPosition = day.AddDays(1).ToOADate();
                label.Text = day.ToString("dd");
                label.LabelMark = LabelMarkStyle.LineSideMark;
                label.RowIndex = 1;
                ChartAreas[0].AxisX.CustomLabels.Add(label);
            }
            // The chart is redrawn with the new points and labels.
            Invalidate();
        }
    }
}
