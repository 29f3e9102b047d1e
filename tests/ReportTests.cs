using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CYVENIA.Meteo;
using CYVENIA.Meteo.Service;
using CYVENIA.Report;
using Xunit;

namespace CYVENIA.Tests
{
    public class ReportTests
    {
        static readonly DateTime Day = new DateTime(2026, 3, 10);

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

        static object[][] Rows(ReportForm form)
        {
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToArray();
        }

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
            var form = Show(path, Day.AddDays(1), Day);

            Assert.Equal("Отчет: D6272 (Мачта)", form.Text);
            var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
            Assert.Equal(new[] { "Время", "Layer_1", "Layer_2", "Layer_3", "VV", "State_bytes" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
            var rows = Rows(form);
            Assert.Equal(2, rows.Length);
            Assert.Equal(new object[] { Day.AddHours(10), 1500.0, 2400.0, " '----'", " 'No'", " '0000000000'" }, rows[0]);
            Assert.Equal(new object[] { Day.AddHours(10).AddMinutes(1), 300.0, " '----'", " '----'", " 'Yes'", " '0000000000'" }, rows[1]);

            ((DateTimePicker)form.Controls.Find("toDatePicker", true).Single()).Value = Day.AddDays(2);
            ((Button)form.Controls.Find("showButton", true).Single()).PerformClick();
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
            Assert.Equal(new[] { "Speed", "Angle", null, null, null }, new[] { reader.MajorValueName, reader.Minor1ValueName, reader.Minor2ValueName, reader.VerticalValueName, reader.FlagsValueName });
            var item = reader.ReadData(Day, Day).Single();
            Assert.Equal(new object[] { 4.5, 12.3, null, null }, new object[] { item.Major, item.Minor1, item.Minor2, item.Status });

            Assert.Equal(new object[] { Day.AddHours(12), 4.5, 12.3 }, Rows(Show(path, Day, Day)).Single());
        }

        [Fact]
        public void MissingFolderOrDataFilesShowTheReadersMessage()
        {
            var form = new ReportForm(Path.Combine(WorkingFolder.Path, "нет такой папки"));
            Assert.Equal("The path refers to an not existing Directory", form.Controls.Find("messageLabel", true).Single().Text);
            Assert.False(form.Controls.Find("showButton", true).Single().Enabled);

            var empty = Directory.CreateDirectory(Path.Combine(WorkingFolder.Path, "DATA", "empty")).FullName;
            Assert.Equal("Data files not found", new ReportForm(empty).Controls.Find("messageLabel", true).Single().Text);
        }
    }
}
