/*
 * Tests for the chart window and its YML parser. Most tests record ceilometer data with
 * ReportTests.RecordCeilometer into their own port folder. Show builds a ChartForm, finds the two
 * date pickers and the Show button by name, sets the pickers and clicks the button as a user
 * would. Mouse calls the protected mouse handlers of Control through reflection to send wheel,
 * press and move events. Between them the tests cover reversed and empty ranges, a missing folder,
 * reading under a comma-decimal culture, gaps and day labels in the chart, and zooming and
 * panning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CYVENIA.Chart;
using Xunit;

namespace CYVENIA.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Expected times are built from Day, so Day has to match the days the recorded data falls
        /// on.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 3, 10);
        /// <summary>
        /// The key order becomes the series order, as checked by the window test.
        /// </summary>
        static readonly string[] Keys = { "Layer_1", "Layer_2", "Layer_3", "VV" };

        static ChartForm Show(string path, string[] keys, DateTime from, DateTime to)
        {
            var form = new ChartForm(path, keys);
            form.Show();
            ((DateTimePicker)form.Controls.Find("fromDatePicker", true).Single()).Value = from;
            ((DateTimePicker)form.Controls.Find("toDatePicker", true).Single()).Value = to;
            ((Button)form.Controls.Find("showButton", true).Single()).PerformClick();
            return form;
        }

        static void Mouse(Control control, string method, MouseButtons button, int x, int y, int delta = 0)
        {
            // The arguments are button, one click, the position and the wheel delta. Reflection is
            // needed because the OnMouse methods are protected.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
        }

        [Fact]
        public void ParserReadsTheCeilometerSeriesOverAReversedRange()
        {
            var path = ReportTests.RecordCeilometer("Port 3 - D6272");
            DateTime[] time;
            List<double[]> values;
            // The from date is later than the to date here, yet all three records come back in
            // time order: two on Day and one two days later. Layer_3 is -1 in every record.
            new YmlParser(path, "Layer_1", "Layer_2", "Layer_3", "VV").ReadData(Day.AddDays(2), Day, out time, out values);

            Assert.Equal(new[] { Day.AddHours(10), Day.AddHours(10).AddMinutes(1), Day.AddDays(2).AddHours(1) }, time);
            Assert.Equal(new[] { 1500.0, 300, 300 }, values[0]);
            Assert.Equal(new[] { 2400.0, -1, -1 }, values[1]);
            Assert.Equal(new[] { -1.0, -1, -1 }, values[2]);
            Assert.Equal(new[] { -1.0, 300, 300 }, values[3]);

            // Day 11 has no records, so the time array is empty.
            new YmlParser(path, "Layer_1", "Layer_2", "Layer_3", "VV").ReadData(Day.AddDays(1), Day.AddDays(1), out time, out values);
            Assert.Empty(time);
            // A folder that does not exist is rejected when the parser is built, not later in
            // ReadData.
            Assert.Throws<ArgumentException>(() => new YmlParser(Path.Combine(path, "нет")));

            var wind = Directory.CreateDirectory(Path.Combine(WorkingFolder.Path, "DATA", "Port 7 - SF03")).FullName;
            File.WriteAllText(Path.Combine(wind, "2026-03-10.YML"), "- '12:00:00': {Speed: 4.5, Angle: 12.3, State: 'Correct'}\n");
            var culture = Thread.CurrentThread.CurrentCulture;
            // ru-RU writes decimals with a comma, so reading 4.5 under it checks that parsing does
            // not follow the thread culture. The finally block restores the culture so later tests
            // on this thread are unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                new YmlParser(wind).ReadData(Day, Day, out time, out values);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // With no keys given, the first value column is the first field of the record, Speed.
            Assert.Equal(new[] { 4.5 }, values[0]);
        }

        [Fact]
        public void WindowPutsTheRangeIntoTheChartWithGapsAndDayLabels()
        {
            var path = ReportTests.RecordCeilometer("Port 4 - D6272");
            var form = Show(path, Keys, Day, Day.AddDays(2));
            var chart = (myChart)form.Controls.Find("chart", true).Single();

            Assert.Equal(Keys, chart.Series.Select(s => s.Name).ToArray());
            var layer1 = chart.Series[0].Points;
            // Three records become five points. The third and fourth points are empty, so the
            // painted line breaks over the time with no records before the last one.
            Assert.Equal(new[] { 1500.0, 300, 300, 300, 300 }, layer1.Select(p => p.YValues[0]).ToArray());
            Assert.Equal(new[] { false, false, true, true, false }, layer1.Select(p => p.IsEmpty).ToArray());
            Assert.Equal(Day.AddHours(10).ToOADate(), layer1[0].XValue);
            // Layer_3, which is -1 in every record, gives only empty points.
            Assert.All(chart.Series[2].Points, p => Assert.True(p.IsEmpty));
            // The range covers three days, and there is one custom label per day, numbered by the
            // day of the month.
            Assert.Equal(new[] { "10", "11", "12" }, chart.ChartAreas[0].AxisX.CustomLabels.Select(l => l.Text).ToArray());
            // Refresh forces a paint, so the chart's OnPaint runs over this data.
            form.Refresh();

            ((DateTimePicker)form.Controls.Find("fromDatePicker", true).Single()).Value = Day.AddDays(1);
            ((DateTimePicker)form.Controls.Find("toDatePicker", true).Single()).Value = Day.AddDays(1);
            ((Button)form.Controls.Find("showButton", true).Single()).PerformClick();
            // Choosing a day with no records clears the series and shows the no-data message.
            Assert.Empty(chart.Series[0].Points);
            Assert.Equal("Нет данных за выбранные дни", form.Controls.Find("messageLabel", true).Single().Text);
            form.Close();
        }

        [Fact]
        public void OneKeyGivesOneSeriesAndAMissingFolderAMessage()
        {
            var path = ReportTests.RecordCeilometer("Port 5 - D6272");
            var chart = (myChart)Show(path, new[] { "Layer_1" }, Day, Day).Controls.Find("chart", true).Single();
            // With one key and one day there is one series with two points and no empty points
            // among them.
            Assert.Equal(new[] { 1500.0, 300 }, chart.Series.Single().Points.Select(p => p.YValues[0]).ToArray());

            var form = new ChartForm(Path.Combine(path, "нет"), Keys);
            // The message comes from the parser's exception for the missing folder, and Show stays
            // disabled.
            Assert.Equal("The path refers to an not existing Directory", form.Controls.Find("messageLabel", true).Single().Text);
            Assert.False(form.Controls.Find("showButton", true).Single().Enabled);
        }

        [Fact]
        public void ChartZoomsWithTheWheelPansWithTheRightButtonAndZoomsBackOut()
        {
            var path = ReportTests.RecordCeilometer("Port 6 - D6272");
            var form = Show(path, Keys, Day, Day.AddDays(2));
            var chart = (myChart)form.Controls.Find("chart", true).Single();
            var x = chart.ChartAreas[0].AxisX.ScaleView;
            // Neither limit is set, so both are taken from the data; this is the width of the view
            // before any zoom.
            double whole = chart.ChartAreas[0].AxisX.Maximum - chart.ChartAreas[0].AxisX.Minimum;

            // One wheel notch, delta 120, zooms in by 1.1, so the view size becomes whole / 1.1.
            Mouse(chart, "OnMouseWheel", MouseButtons.None, 200, 100, 120);
            Assert.True(x.IsZoomed);
            Assert.Equal(whole / 1.1, x.Size, 6);

            // The factor divides the current size: whole / 1.1 / 2 = whole / 2.2.
            chart.Zoom(2);
            double position = x.Position;
            Mouse(chart, "OnMouseDown", MouseButtons.Right, 200, 100);
            // Dragging the view 50 pixels to the left with the right button moves the visible
            // window towards later values.
            Mouse(chart, "OnMouseMove", MouseButtons.Right, 150, 100);
            Assert.True(x.Position > position);
            Assert.Equal(whole / 2.2, x.Size, 6);

            chart.Zoom(0.9);
            // Zooming out, the size goes from whole / 2.2 to whole / 1.98 after the first call and
            // to whole / 0.99 after the second. That is wider than the whole range, and the test
            // expects the zoom to be cleared.
            chart.Zoom(0.5);
            Assert.False(x.IsZoomed);
            // Only the X axis was zoomed; the Y view is checked to stay unzoomed.
            Assert.False(chart.ChartAreas[0].AxisY.ScaleView.IsZoomed);
            form.Close();
        }
    }
}
