/*
 * Exercises the report path end to end: data written by DataRecorder, or YML files written by
 * hand, is read back through YmlReader and shown in ReportForm's grid. RecordCeilometer and the
 * SF03 test build folders under WorkingFolder's DATA directory. Show drives the form as a user
 * would: open it, pick the dates, press the button. Rows then reads back the grid's cell values
 * for the assertions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CYVENIA.Meteo;
using CYVENIA.Meteo.Service;
using CYVENIA.Report;
using Xunit;

namespace CYVENIA.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// A fixed day, so that record times and the date range bounds compare exactly.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 3, 10);

        /// <summary>
        /// Records two D6272 packets on Day, one minute apart, and repeats the second state two
        /// days later, so a range of Day alone must leave out the third record.
        /// </summary>
        internal static string RecordCeilometer(string folder)
        {
            var path = Path.Combine(WorkingFolder.Path, "DATA", folder);
            var recorder = new DataRecorder(path);
            var instrument = new SD01();
            instrument.Readin(D6272Tests.Packet('1', "01500", "02400", "-----", "000000000000"));
            recorder.Record(instrument, Day.AddHours(10));
            instrument.Readin(D6272Tests.Packet('4', "00300", "-----", "-----", "000000000000"));
            recorder.Record(instrument, Day.AddHours(10).AddMinutes(1));
            recorder.Record(instrument, Day.AddDays(2).AddHours(1));
            return path;
        }

        /// <summary>
        /// One array of raw cell values per grid row, in column order, with the time first.
        /// </summary>
        static object[][] Rows(ReportForm form)
        {
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToArray();
        }

        /// <summary>
        /// The form is shown before the click because PerformClick does nothing on a button that
        /// cannot be selected, and a hidden form's button cannot be.
        /// </summary>
        static ReportForm Show(string path, DateTime from, DateTime to)
        {
            var form = new ReportForm(path);
            form.Show();
            ((DateTimePicker)form.Controls.Find("fromDatePicker", true).Single()).Value = from;
            ((DateTimePicker)form.Controls.Find("toDatePicker", true).Single()).Value = to;
            ((Button)form.Controls.Find("showButton", true).Single()).PerformClick();
            return form;
        }

        [Fact]
        public void CeilometerRecordsFillTheTableForTheRange()
        {
            var path = RecordCeilometer("Port 1 - D6272 (Мачта)");
            // From is later than to here, yet both records of Day must still appear, so the form
            // has to cope with a reversed range.
            var form = Show(path, Day.AddDays(1), Day);

            Assert.Equal("Отчет: D6272 (Мачта)", form.Text);
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            Assert.Equal(new[] { "Время", "Layer_1", "Layer_2", "Layer_3", "VV", "State_bytes" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
            var rows = Rows(form);
            Assert.Equal(2, rows.Length);
            // Numeric fields come back as doubles, while dashes and text fields stay as raw
            // strings with their leading space and quotes.
            Assert.Equal(new object[] { Day.AddHours(10), 1500.0, 2400.0, " '----'", " 'No'", " '0000000000'" }, rows[0]);
            Assert.Equal(new object[] { Day.AddHours(10).AddMinutes(1), 300.0, " '----'", " '----'", " 'Yes'", " '0000000000'" }, rows[1]);

            ((DateTimePicker)form.Controls.Find("toDatePicker", true).Single()).Value = Day.AddDays(2);
            ((Button)form.Controls.Find("showButton", true).Single()).PerformClick();
            // With from Day+1 and to Day+2, only the record made two days later is left.
            Assert.Equal(Day.AddDays(2).AddHours(1), Rows(form).Single()[0]);
            form.Close();
        }

        [Fact]
        public void FewerValuesBeforeStateGiveFewerColumns()
        {
            var path = Path.Combine(WorkingFolder.Path, "DATA", "Port 2 - SF03");
            var anemometer = new SF03();
            anemometer.Readin(Encoding.ASCII.GetBytes("200450123"));
            new DataRecorder(path).Record(anemometer, Day.AddHours(12));

            var reader = new YmlReader(path);
            Assert.Equal("SF03", reader.DeviceName);
            // The names after the values SF03 writes are null.
            Assert.Equal(new[] { "Speed", "Angle", null, null, null }, new[] { reader.MajorValueName, reader.Minor1ValueName, reader.Minor2ValueName, reader.VerticalValueName, reader.FlagsValueName });
            var item = reader.ReadData(Day, Day).Single();
            Assert.Equal(new object[] { 4.5, 12.3, null, null }, new object[] { item.Major, item.Minor1, item.Minor2, item.Status });

            // Null names give no grid columns, so the row has just the time and two values.
            Assert.Equal(new object[] { Day.AddHours(12), 4.5, 12.3 }, Rows(Show(path, Day, Day)).Single());
        }

        [Fact]
        public void LinesAreReadFieldByFieldWhateverTheCultureAndAnEmptyNewestFile()
        {
            var path = Directory.CreateDirectory(Path.Combine(WorkingFolder.Path, "DATA", "Port 8 - SF01")).FullName;
            File.WriteAllLines(Path.Combine(path, "2026-03-09.YML"), new[] { "- '10:01:00': {MOR: 700}", "- '10:00:00': {MOR: 1500.5, Near: 800, Long: 2500, State: 'Correct', Flags: 3}" });
            File.WriteAllText(Path.Combine(path, "2026-03-10.YML"), "");
            var culture = Thread.CurrentThread.CurrentCulture;
            // ru-RU uses a comma as the decimal separator, so 1500.5 reads correctly only if
            // parsing ignores the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                var reader = new YmlReader(path);
                // The names come from the 2026-03-09 file, because the newer 2026-03-10 file is
                // empty.
                Assert.Equal(new[] { "MOR", "Near", "Long", null, null }, new[] { reader.MajorValueName, reader.Minor1ValueName, reader.Minor2ValueName, reader.VerticalValueName, reader.FlagsValueName });
                var items = reader.ReadData(Day.AddDays(-1), Day.AddDays(-1));
                // Items keep the file's line order, and a line with only MOR leaves every other
                // value null.
                Assert.Equal(new object[] { 700.0, null, null, null, null }, new object[] { items[0].Major, items[0].Minor1, items[0].Minor2, items[0].Status, items[0].Flags });
                Assert.Equal(new object[] { 1500.5, 800.0, 2500.0, " 'Correct'", " 3" }, new object[] { items[1].Major, items[1].Minor1, items[1].Minor2, items[1].Status, items[1].Flags });
            }
            finally
            {
                // Restores the culture so later tests parse under their usual settings.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MissingFolderOrDataFilesShowTheReadersMessage()
        {
            var form = new ReportForm(Path.Combine(WorkingFolder.Path, "нет такой папки"));
            // When the folder is missing, the label shows the reader's message and the show button
            // stays disabled.
            Assert.Equal("The path refers to an not existing Directory", form.Controls.Find("messageLabel", true).Single().Text);
            Assert.False(form.Controls.Find("showButton", true).Single().Enabled);

            // A folder that exists but holds no data files gives a different message.
            var empty = Directory.CreateDirectory(Path.Combine(WorkingFolder.Path, "DATA", "empty")).FullName;
            Assert.Equal("Data files not found", new ReportForm(empty).Controls.Find("messageLabel", true).Single().Text);
        }
    }
}
