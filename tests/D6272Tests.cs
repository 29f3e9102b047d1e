/*
 * Tests the D6272 ceilometer window without a real port: packets and exceptions are pushed in
 * through TestLink.Deliver, and written commands are read back from link.Written. The constructor
 * enters the working folder, deletes this window's data folder and shows a D6272Form named after
 * the test class; Dispose closes it through IHandler. Tests check labels, coloured state messages,
 * the day data file, log files, storm events, timer redraws, the control dialog's command bytes,
 * the criteria round trip and launched viewer processes. Packet builds a 49-byte ceilometer frame
 * with a correct or deliberately wrong CRC, and ContainerTests and InstrumentTests reuse it. Some
 * tests change static GlobalData or the current directory and put them back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Communication;
using CYVENIA.Meteo.D6272;
using CYVENIA.Meteo.Service;
using Xunit;

namespace CYVENIA.Tests
{
    public class D6272Tests : IDisposable
    {
        readonly TestLink link = new TestLink();
        readonly D6272Form window;
        readonly string dataFolder;

        public D6272Tests()
        {
            WorkingFolder.Enter();
            // This is the folder the window records into. Deleting it leaves the day file holding
            // only this test's lines.
            dataFolder = Path.Combine(WorkingFolder.Path, "DATA", "Port T1 - D6272 (" + GetType().Name + ")");
            if (Directory.Exists(dataFolder))
                Directory.Delete(dataFolder, true);
            // Null parameters give default criteria. InstrumentTests finds that such a window's
            // dialog shows day thresholds "2000; 2500".
            window = new D6272Form(GetType().Name, link, null);
            window.Show();
        }

        public void Dispose()
        {
            ((IHandler)window).Close();
        }

        /// <summary>
        /// 49 bytes as the ceilometer sends them: measuring state at 11, layers at 14, 20 and 26,
        /// the state block at 32 and the CRC as hex digits in the last four bytes.
        /// </summary>
        internal static byte[] Packet(char measuringState, string layer1, string layer2, string layer3, string states, bool goodCrc = true)
        {
            // Every byte starts as '0', so any position not set below reads as a zero digit.
            var data = Encoding.ASCII.GetBytes(new string('0', 49));
            data[11] = (byte)measuringState;
            // Each five-character layer is followed by a '0' separator, which places the layers at
            // 14, 20 and 26 and the state string at 32. A 12-character state string fills 32 to
            // 43, leaving 44 as '0'.
            Encoding.ASCII.GetBytes(layer1 + "0" + layer2 + "0" + layer3 + "0" + states).CopyTo(data, 14);
            // The CRC is taken over the first 45 bytes and written as hex text, padded to four
            // digits.
            var crc = Encoding.ASCII.GetString(Crc.Crc16Cpp(data, 0, 45)).PadLeft(4, '0');
            // A bad CRC is four copies of a digit that differs from the real CRC's first digit, so
            // it cannot match. For example, a CRC "1A3F" becomes "2222" and "B004" becomes "1111".
            Encoding.ASCII.GetBytes(goodCrc ? crc : "zzzz".Replace('z', crc[0] == '1' ? '2' : '1')).CopyTo(data, 45);
            return data;
        }

        T Find<T>(string name) where T : Control
        {
            return (T)window.Controls.Find(name, true).Single();
        }

        string[] Messages(Color color)
        {
            // Picks state-list entries by text colour, in list order, so one test can check red,
            // orange, green and black messages separately.
            return Find<ListView>("stateListView").Items.Cast<ListViewItem>().Where(i => i.ForeColor == color).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void PacketShowsCloudBaseLayersVerticalVisibilityAndScore()
        {
            // The score type is static and shared, so it is set explicitly. Measuring state '4'
            // gives vertical visibility and a score of 8/8. The layer labels show converted
            // heights, not the raw digits.
            GlobalData.IsAMCTypeOfScore = false;
            link.Deliver(Packet('4', "00127", "00940", "-----", "000000000000"));

            Assert.Equal("D6272 (" + GetType().Name + ")", window.Text);
            Assert.Equal("120", Find<Control>("averageLabel").Text);
            Assert.Equal("120", Find<Control>("layer1Label").Text);
            Assert.Equal("930", Find<Control>("layer2Label").Text);
            Assert.Equal("----", Find<Control>("layer3Label").Text);
            Assert.Equal("Вертикальная видимость: да", Find<Label>("verticalLabel").Text);
            Assert.True(Find<Label>("vvLabel").Visible);
            Assert.Equal("Балл: 8/8", Find<Label>("scoreLabel").Text);
        }

        [Fact]
        public void ReadingIsRecordedInTheDayFileAndScoredByType()
        {
            GlobalData.IsAMCTypeOfScore = true;
            // The AMC score type is on only while these two packets are delivered and is switched
            // back for other tests. The label keeps the 10/5 score it showed.
            link.Deliver(Packet('1', "03000", "-----", "-----", "000000000000"));
            link.Deliver(Packet('1', "01500", "-----", "-----", "000000000000"));
            GlobalData.IsAMCTypeOfScore = false;

            // The day file is named after today's date with a .YML extension and gains one line
            // per packet. Empty layers are written as '----'.
            var lines = File.ReadAllLines(Path.Combine(dataFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".YML"));
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(": {Layer_1: 1500, Layer_2: '----', Layer_3: '----', VV: 'No', State_bytes: '0000000000'}", lines[1]);
            Assert.Equal("Балл: 10/5", Find<Label>("scoreLabel").Text);
        }

        [Fact]
        public void ScoreSettingsFileIsWrittenWithDefaultsAndReadBack()
        {
            // The settings are read in the form's constructor, so creating and disposing a form is
            // enough to load the file.
            File.WriteAllText(GlobalData.PathToScoreSettings, "\"Type\" = \"True\"\n\"TimeInMin\" = \"45\"\n");
            new D6272Form(null, new TestLink(), null).Dispose();
            Assert.True(GlobalData.IsAMCTypeOfScore);
            Assert.Equal(30, GlobalData.TimeInMin);

            // When the file is missing, constructing a form writes it from the current static
            // values, here False and 15.
            File.Delete(GlobalData.PathToScoreSettings);
            GlobalData.IsAMCTypeOfScore = false;
            GlobalData.TimeInMin = 15;
            new D6272Form(null, new TestLink(), null).Dispose();
            Assert.Equal(new[] { "\"Type\" = \"False\"", "\"TimeInMin\" = \"15\"" }, File.ReadAllLines(GlobalData.PathToScoreSettings));
        }

        [Fact]
        public void StateBlockGivesColouredMessagesAndGeneralStatus()
        {
            // An all-zero state block gives the green status and two black informational lines.
            link.Deliver(Packet('1', "01500", "-----", "-----", "000000000000"));
            Assert.Equal("Исправен", Find<Label>("generalStatusLabel").Text);
            Assert.Equal(Color.Green, Find<Label>("generalStatusLabel").ForeColor);
            Assert.Equal(new[] { "Исправен" }, Messages(Color.Green));
            Assert.Equal(new[] { "Кондиционер выкл.", "Обогреватель выкл." }, Messages(Color.Black));

            // This state block produces two red accident messages and one orange warning. The
            // general status shows the most severe level, Авария!, while the last example, with
            // only a warning, shows Предупреждение! in orange.
            link.Deliver(Packet('1', "01500", "-----", "-----", "400200010500"));
            Assert.Equal("Авария!", Find<Label>("generalStatusLabel").Text);
            Assert.Equal(new[] { "Авария! Напряжение +5V!", "Ошибка, нет данных о состоянии двери!" }, Messages(Color.Red));
            Assert.Equal(new[] { "Предупреждение! 5% =< влажность < 10% или 98% > влажность > 95%!" }, Messages(Color.Orange));
            Assert.Equal(new[] { "Кондиционер вкл.", "Обогреватель выкл." }, Messages(Color.Black));

            link.Deliver(Packet('1', "01500", "-----", "-----", "000020000000"));
            Assert.Equal("Предупреждение!", Find<Label>("generalStatusLabel").Text);
            Assert.Equal(Color.Orange, Find<Label>("generalStatusLabel").ForeColor);
        }

        [Fact]
        public void TimeoutAndBadPacketShowAccident()
        {
            // The default colour is captured before any packet so it can be compared after the
            // timeout clears the label.
            var normal = Find<Control>("averageLabel").ForeColor;
            link.Deliver(Packet('1', "01500", "-----", "-----", "000000000000"));
            var timeout = new ReceiveTimeoutException();
            // A delivered exception sets the accident status, puts "Авария" and the exception's
            // message in red, blanks the average and restores its default colour.
            link.Deliver(timeout);
            Assert.Equal("Авария!", Find<Label>("generalStatusLabel").Text);
            Assert.Equal(new[] { "Авария", timeout.Message }, Messages(Color.Red));
            Assert.Equal("", Find<Control>("averageLabel").Text.Trim());
            Assert.Equal(normal, Find<Control>("averageLabel").ForeColor);

            // A 10-byte packet also raises an accident. The red list still has two entries with a
            // different second message, so it is rebuilt on each delivery rather than added to.
            link.Deliver(new byte[10]);
            Assert.Equal("Авария!", Find<Label>("generalStatusLabel").Text);
            Assert.Equal(2, Messages(Color.Red).Length);
            Assert.NotEqual(timeout.Message, Messages(Color.Red)[1]);
        }

        [Fact]
        public void CrcMismatchAndWrongLayerAreLogged()
        {
            // The logs are written in the current working folder. Deleting them first lets Single
            // count only this test's entries.
            File.Delete("!packets_Crc_Int.txt");
            File.Delete("!packets_WrongData.txt");
            // The bad-CRC packet goes to the Crc_Int log and the "00007" layer goes to the
            // WrongData log. The status still reads Исправен afterwards.
            link.Deliver(Packet('1', "01500", "-----", "-----", "000000000000", false));
            link.Deliver(Packet('1', "00007", "-----", "-----", "000000000000"));
            Assert.Single(File.ReadAllLines("!packets_Crc_Int.txt"));
            Assert.Single(File.ReadAllLines("!packets_WrongData.txt"));
            Assert.Equal("Исправен", Find<Label>("generalStatusLabel").Text);
        }

        [Fact]
        public void LowCloudBaseRaisesStormAndPaintsTheLabel()
        {
            StormEventArgs storm = null;
            // Keeps only the most recent Storm arguments.
            window.Storm += (s, e) => storm = e;

            // A 3000 base raises Storm with a null Criterion. Dropping to 1500 reports the 2000
            // criterion crossed downward and paints the average label.
            link.Deliver(Packet('1', "03000", "-----", "-----", "000000000000"));
            Assert.Null(storm.Criterion);
            var normal = Find<Control>("averageLabel").ForeColor;

            link.Deliver(Packet('1', "01500", "-----", "-----", "000000000000"));
            Assert.Equal(2000, storm.Criterion);
            Assert.False(storm.Up);
            Assert.Equal(Color.FromArgb(245, 10, 0), Find<Control>("averageLabel").ForeColor);
            Assert.NotEqual(normal, Find<Control>("averageLabel").ForeColor);
        }

        [Fact]
        public void TimerRedrawsFromNewestMinimumAndIdlesBeforeAnyPacket()
        {
            var tick = typeof(D6272Form).GetMethod("stormTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
            // The private timer handler is invoked directly. Before any packet it leaves the
            // average blank.
            tick.Invoke(window, new object[] { null, EventArgs.Empty });
            Assert.Equal("", Find<Control>("averageLabel").Text.Trim());

            link.Deliver(Packet('1', "00900", "-----", "-----", "000000000000"));
            link.Deliver(Packet('1', "02000", "-----", "-----", "000000000000"));
            // After 900 then 2000, the tick shows the newest minimum, 900, as the average, while
            // layer 1 shows the newest packet's converted height.
            tick.Invoke(window, new object[] { null, EventArgs.Empty });
            Assert.Equal("900", Find<Control>("averageLabel").Text);
            Assert.Equal("1980", Find<Control>("layer1Label").Text);
        }

        [Fact]
        public void ControlDialogSendsTheInstrumentsCommands()
        {
            string title = null;
            // The first context item opens the control dialog with the window's own title; the
            // callback records the title and closes it.
            Ui.WhenShown<D6272ControlDialog>(shown => { title = shown.Text; shown.Close(); });
            window.ContextMenuStrip.Items[0].PerformClick();
            Assert.Equal(window.Text, title);

            // Built directly on the test link so that the written commands can be inspected.
            var dialog = new D6272ControlDialog(link, new SD01());
            dialog.Show();
            var interval = (NumericUpDown)dialog.Controls.Find("intervalUpDown", true).Single();
            Func<string, Button> button = name => (Button)dialog.Controls.Find(name, true).Single();

            interval.Value = 900;
            button("periodicalButton").PerformClick();
            button("singleButton").PerformClick();
            button("waitingButton").PerformClick();
            // Each command is 16 ASCII characters padded with '/'. Periodic mode is "9000"
            // followed by the interval in four digits (900 becomes "0900"); single is "91" and
            // waiting is "92".
            Assert.Equal(new[] { "90000900////////", "9100////////////", "9200////////////" }, link.Written.Select(Encoding.ASCII.GetString).ToArray());

            // 20 is not a multiple of 15, so nothing is written and the message label explains
            // why.
            interval.Value = 20;
            button("periodicalButton").PerformClick();
            Assert.Equal(3, link.Written.Count);
            Assert.Contains("multiple of 15", dialog.Controls.Find("messageLabel", true).Single().Text);

            // A write failure is caught and its message is shown in the dialog instead of being
            // thrown.
            link.WriteError = new InvalidOperationException("Порт закрыт");
            button("singleButton").PerformClick();
            Assert.Equal("Порт закрыт", dialog.Controls.Find("messageLabel", true).Single().Text);
            dialog.Close();
        }

        [Fact]
        public void ChangedCriteriaAreKeptThroughTheSettings()
        {
            var handler = (IHandler)window;
            // The current parameters are saved so the finally block can restore them even if an
            // assert fails.
            var saved = handler.FillXmlElement(new XmlDocument().CreateElement("Parameters"));
            try
            {
                var changed = new XmlDocument();
                changed.LoadXml("<Parameters><Criteria><Day time='06:00:00'><Threshold>300</Threshold></Day><Night time='22:00:00'><Threshold>300</Threshold></Night></Criteria></Parameters>");
                handler.LoadFromElement(changed.DocumentElement);

                var element = handler.FillXmlElement(new XmlDocument().CreateElement("Parameters"));
                // Loading then filling reproduces the same XML; only single quotes differ from the
                // serializer's double quotes.
                Assert.Equal(changed.DocumentElement.OuterXml.Replace("'", "\""), element.OuterXml);
            }
            finally
            {
                handler.LoadFromElement(saved);
            }
        }
    
        /// <summary>
        /// Polls /proc for up to ten seconds, every 100 ms. It reads each numeric process folder's
        /// cmdline, with NUL-separated arguments joined by spaces. The first process whose command
        /// line contains the program is killed and its command line returned; null means none
        /// appeared. Processes that vanish or cannot be read during the scan are skipped.
        /// </summary>
        static string FindCommandLine(string program)
        {
            for (var end = DateTime.Now.AddSeconds(10); DateTime.Now < end; System.Threading.Thread.Sleep(100))
                foreach (var process in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                {
                    string commandLine;
                    try { commandLine = File.ReadAllText(Path.Combine(process, "cmdline")).Replace('\0', ' '); }
                    catch (IOException) { continue; }
                    catch (UnauthorizedAccessException) { continue; }
                    if (commandLine.Contains(program))
                    {
                        // Killing the viewer keeps it from outliving the test.
                        System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
                        return commandLine;
                    }
                }
            return null;
        }

        [Fact]
        public void MenuStartsTheChartAndReportViewersOnThisDevicesData()
        {
            // The launched viewers are expected with a relative DATA path, so the current
            // directory is set to the binaries folder; finally re-enters the working folder for
            // later tests.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                // The third context item starts the chart viewer with the data folder and four
                // series names; the fourth starts the report viewer with the folder alone.
                window.ContextMenuStrip.Items[2].PerformClick();
                Assert.Contains("CYVENIA.Chart.exe DATA/Port T1 - D6272 (D6272Tests) Layer_1 Layer_2 Layer_3 VV", FindCommandLine("CYVENIA.Chart.exe"));
                window.ContextMenuStrip.Items[3].PerformClick();
                Assert.Contains("CYVENIA.Report.exe DATA/Port T1 - D6272 (D6272Tests)", FindCommandLine("CYVENIA.Report.exe"));
            }
            finally
            {
                WorkingFolder.Enter();
            }
        }
    }
}
