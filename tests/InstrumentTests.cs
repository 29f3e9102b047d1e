/*
 * Tests instrument parsers and weather calculations, mostly without UI. Each instrument object is
 * fed ASCII packets built by P through Readin, then its derived readings are checked: visibility,
 * wind, precipitation, radiation, brightness, sunshine and cloud base. Several objects keep
 * history between Readin calls, so the packet order inside a test decides the expected averages,
 * maxima and event times. Further tests cover dew point and humidity, storm thresholds and
 * day/night selection, the criteria dialog, the day-file recorder, true solar time, and refusal of
 * wrong, short or null packets.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Meteo;
using CYVENIA.Meteo.D6272;
using CYVENIA.Meteo.Service;
using Xunit;

namespace CYVENIA.Tests
{
    public class InstrumentTests
    {
        static byte[] P(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        [Fact]
        public void VisibilityIsSmoothedAveragedRoundedAndGivesRvr()
        {
            var sf01 = new SF01(SF01.Base.L100);
            // A "101" header reads as 1500 (see RVR below). A "100" header reads as 777 and stores
            // 2500 as LongBase, so smoothed and averaged are (1500 + 777) / 2 = 1138.5.
            sf01.Readin(P("101" + "01500" + "00800"));
            sf01.Readin(P("100" + "02500" + "00777"));
            Assert.Equal(777, sf01.Measuring.MVR);
            // Rounding turns 777 into 750 here and 4321 into 4300 further down.
            Assert.Equal(750, sf01.Measuring.RoundingIAW824);
            Assert.Equal((1500 + 777) / 2.0, sf01.Smoothed.MVR);
            Assert.Equal((1500 + 777) / 2.0, sf01.Averaged.MVR);
            Assert.Equal(2500, sf01.LongBase);

            sf01.Readin(P("101" + "01500" + "00800"));
            // With a 1500 reading, RVR(1000) is 1500 and RVR(1) lies above it; an argument below 1
            // such as 0.5 is refused.
            Assert.Equal(1500, sf01.Measuring.RVR(1000));
            Assert.InRange(sf01.Measuring.RVR(1), 1501, 10000);
            Assert.Throws<ArgumentOutOfRangeException>(() => sf01.Measuring.RVR(0.5));

            var sl03 = new SL03();
            // SL03 reads a "d0x" packet as visibility "01200" plus temperature "215", so 1200 and
            // 21.5 °C. It also takes an SF01-style "120" packet, which gives 900 and flags
            // adjustment.
            sl03.Readin(P("d0x01200215"));
            Assert.Equal(1200, sl03.Measuring.MVR);
            Assert.Equal(21.5, sl03.Temperature);
            sl03.Readin(P("120" + "01500" + "00900"));
            Assert.Equal(900, sl03.Measuring.MVR);
            Assert.Equal(SL03.State.NecessaryAdjustment, sl03.DeviceState);
            sl03.Readin(P("d0x04321215"));
            Assert.Equal(4300, sl03.Measuring.RoundingIAW824);
        }

        [Fact]
        public void RecalibrationPacketComesFromTheCoefficients()
        {
            var sf01 = new SF01(SF01.Base.L100);
            // With no reading yet, target 0 gives "11000010000". A reading without coefficients
            // makes target 1400 throw. A long packet with temperature "0215" and coefficients
            // "10000" makes 1400 valid, while 300 is out of range.
            Assert.Equal("11000010000", Encoding.ASCII.GetString(sf01.GetRecalibrationPacket(0)));
            sf01.Readin(P("101" + "01500" + "00800"));
            Assert.Throws<ArgumentNullException>(() => sf01.GetRecalibrationPacket(1400));

            sf01.Readin(P("101" + "01500" + "00800" + "0215" + "10000" + "10000"));
            Assert.Equal(21.5, sf01.Temperature);
            Assert.Equal("1" + "09858" + "10000", Encoding.ASCII.GetString(sf01.GetRecalibrationPacket(1400)));
            Assert.Throws<ArgumentOutOfRangeException>(() => sf01.GetRecalibrationPacket(300));
        }

        [Fact]
        public void WindGivesAverageGustMaximumAndDeviations()
        {
            var sf03 = new SF03();
            // Packets are a two-digit state, speed in tenths ("050" is 5.0) and direction in
            // tenths ("0900" is 90.0). Averages are (5 + 10 + 3) / 3 = 6 and (90 + 100 + 80) / 3 =
            // 90. The deviations are the lowest and highest directions. Damped halves the gap each
            // packet: speed 5, 7.5, 5.25 and direction 90, 95, 87.5. State "24" marks the angle
            // sensor.
            sf03.Readin(P("20" + "050" + "0900"));
            sf03.Readin(P("20" + "100" + "1000"));
            sf03.Readin(P("24" + "030" + "0800"));

            Assert.Equal(3.0, sf03.Measuring.Speed, 6);
            Assert.Equal(80.0, sf03.Measuring.Direction, 6);
            Assert.Equal(SF03.State.ErrAngleSensor, sf03.DeviceState);
            Assert.Equal(6.0, sf03.Average.Speed, 6);
            Assert.Equal(90.0, sf03.Average.Direction, 6);
            Assert.Equal(10.0, sf03.Gust.Speed, 6);
            Assert.Equal(10.0, sf03.Maximum.Speed, 6);
            Assert.Equal(80.0, sf03.CCWDeviation.Direction, 6);
            Assert.Equal(100.0, sf03.ACWDeviation.Direction, 6);
            Assert.Equal(5.25, sf03.Damped.Speed, 6);
            Assert.Equal(87.5, sf03.Damped.Direction, 6);

            // ZeroizeMaximum resets only the maximum: after a 2.0 packet the maximum is 2 while
            // the gust stays at 10.
            sf03.ZeroizeMaximum();
            sf03.Readin(P("20" + "020" + "0900"));
            Assert.Equal(2.0, sf03.Maximum.Speed, 6);
            Assert.Equal(10.0, sf03.Gust.Speed, 6);
            // Angles wrap at north: 10 minus 350 is -20 rather than -340, and the mean of 350 and
            // 10 is 0 rather than 180.
            Assert.Equal(-20.0, Wind.Difference(10, 350), 6);
            Assert.Equal(0.0, Wind.Average(350, 10), 6);
        }

        [Fact]
        public void RainEventOpensAccumulatesAndClosesWithIntensity()
        {
            var sf11 = new SF11();
            // The packet is a state, T1 "0215" (21.5 °C), T2 "0100" and a six-digit counter.
            // StartRain is set by the first packet with a non-zero amount. Intensity is 0.2 × 60
            // divided by the seconds between the two packets.
            sf11.Readin(P("b0" + "0215" + "0100" + "000000"));
            Assert.Null(sf11.StartRain);
            var first = sf11.Measuring.Time;
            Thread.Sleep(100);
            sf11.Readin(P("b0" + "0215" + "0100" + "000400"));
            var second = sf11.Measuring.Time;
            Assert.Equal(second, sf11.StartRain);
            Assert.Equal(0.2, sf11.Rainfall.Millimetres, 6);
            Assert.Equal(0.2 * 60 / (second - first).TotalSeconds, sf11.Intensity.Millimetres, 6);

            Thread.Sleep(100);
            sf11.Readin(P("b2" + "0215" + "0100" + "001000"));
            Assert.Equal(0.5, sf11.Rainfall.Millimetres, 6);
            // The counter 001000 gives 0.5 mm, and the "b2" state is NegativeMass; the event stays
            // open.
            Assert.Equal(SF11.State.NegativeMass, sf11.DeviceState);
            Assert.Equal(21.5, sf11.T1);
            Assert.Null(sf11.EndRain);

            var last = sf11.Measuring.Time;
            Thread.Sleep(100);
            sf11.Readin(P("b0" + "0215" + "0100" + "000000"));
            // A zero amount closes the event: EndRain is the closing packet's time and rainfall
            // resets to 0.
            Assert.Equal(last.AddSeconds((sf11.Measuring.Time - last).TotalSeconds), sf11.EndRain);
            Assert.Equal(0, sf11.Rainfall.Millimetres);

            var sf04 = new SF04();
            sf04.Readin(P("40" + "00" + "0215"));
            sf04.Readin(P("40" + "03" + "0215"));
            sf04.Readin(P("40" + "02" + "0215"));
            Assert.Equal(0.5, sf04.Measuring.Millimetres, 6);
            Assert.Equal(0.5, sf04.Rainfall.Millimetres, 6);

            // The counter holds hundredths of mass, so 012345 is 123.45, and millimetres are mass
            // / 20 = 6.1725. The same rule gives SF11 its 0.2 mm from 400 and 0.5 mm from 1000.
            // "0100" is T2 = 10.0 °C.
            var d6448 = (D6448.Argument)D6448.Parse(P("b1" + "0215" + "0100" + "012345"));
            Assert.Equal(123.45, d6448.Mass, 6);
            Assert.Equal(6.1725, d6448.Millimetres, 6);
            Assert.Equal(10.0, d6448.T2.Celsius);
            Assert.Equal(D6448.State.OutOfTemperatureRange, d6448.State);
        }

        [Fact]
        public void RadiationComesFromMillivolts()
        {
            var sf08 = new SF08(10, 0.5);
            // Radiation is (offset + millivolts) / sensitivity × 3.6, using the constructor's 10
            // and 0.5. Here that is (0.5 − 12.345) / 10 × 3.6 = −4.2642.
            sf08.Readin(P("32x" + "12345" + "215"));
            Assert.Equal(-12.345, sf08.Millivolt, 6);
            Assert.Equal((0.5 - 12.345) / 10 * 3.6, sf08.Measuring.Radiation, 6);

            var sf06 = new SF06(10, 0);
            // SF06 gives 0 for the short packet. The long "30x" packet gives 12.345 / 10 × 3.6 =
            // 4.4442, and Total is the mean of the previous 0 and this value times 3.6.
            sf06.Readin(P("32x" + "12345" + "215"));
            Assert.Equal(0, sf06.Measuring.Radiation);
            sf06.Readin(P("30x" + "012345" + "020000" + "215"));
            Assert.Equal(12.345 / 10 * 3.6, sf06.Measuring.Radiation, 6);
            Assert.Equal(3.6 * (0 + 12.345 / 10 * 3.6) / 2, sf06.Total.Radiation, 6);

            var sf12 = new SF12(10, 0, 2);
            // SF12 takes millivolts from the second six-digit value, so "020000" is 20.0 and
            // radiation is 20 / 10 × 3.6 = 7.2. The short packet form is refused as another
            // device.
            sf12.Readin(P("s0x" + "012345" + "020000" + "215"));
            Assert.Equal(20.0, sf12.Millivolt, 6);
            Assert.Equal(7.2, sf12.Measuring.Radiation, 6);
            Assert.Throws<ArgumentOtherDeviceException>(() => sf12.Readin(P("s0x" + "12345" + "215")));
        }

        [Fact]
        public void BrightnessIsAveragedOverTheLastFourPackets()
        {
            var sl02 = new SL02();
            // A packet is "4", a five-digit brightness and a three-digit temperature (021 is 21).
            // The average covers the last four packets: (2000 + 3000 + 4000 + 5000) / 4 = 3500.
            foreach (var value in new[] { "01000", "02000", "03000", "04000", "05000" })
                sl02.Readin(P("4" + value + "021"));
            Assert.Equal(5000, sl02.Simple.Luminance);
            Assert.Equal(3500, sl02.Average.Luminance);
            Assert.Equal(21, sl02.TC);
            // Combined flags are rendered as space-separated names.
            Assert.Equal("Исправен. Включен обогрев.", sl02.GetStatusRu(SL02.State.Heating));
            Assert.Equal("Break ShortCircuit", sl02.GetStatus(SL02.State.Break | SL02.State.ShortCircuit));
        }

        [Fact]
        public void SunshineDurationRunsFromSunriseToSunset()
        {
            var vk05 = new VK05();
            // The last character is the sunshine flag. While the sun shines, Duration runs from
            // StartShining to the current true time; after it stops, Duration is EndShining minus
            // StartShining. With one interval this equals DayDuration, and the 200 ms sleep bounds
            // it from below.
            vk05.Readin(P("<0x0"));
            Assert.Equal(TimeSpan.Zero, vk05.Duration);
            vk05.Readin(P("<0x1"));
            Thread.Sleep(200);
            vk05.Readin(P("<0x1"));
            Assert.True(vk05.Shining.Shines);
            Assert.Equal(vk05.Shining.TrueTime - vk05.StartShining.Value, vk05.Duration);
            vk05.Readin(P("<0x0"));
            Assert.Equal(vk05.EndShining.Value - vk05.StartShining.Value, vk05.Duration);
            Assert.InRange(vk05.Duration.TotalMilliseconds, 200, 2000);
            Assert.Equal(vk05.Duration, vk05.DayDuration);

            vk05.TimeOutState();
            Assert.Equal(VK05.State.TimeOut, vk05.DeviceState);

            // D6257.Parse is static and reports both the shining flag and the state flags taken
            // from the header.
            var d6257 = D6257.Parse(P("<9x1"));
            Assert.True(d6257.Shines);
            Assert.True(d6257.Shining.Shines);
            Assert.Equal(D6257.State.Heating | D6257.State.ShortCircuit, d6257.State);
        }

        [Fact]
        public void CeilometerKeepsTheLowestBaseOfTheLastMinute()
        {
            var sd01 = new SD01();
            // The cloudless packet stores 99999 as its first layer, but Average keeps the 1500 of
            // the earlier packet. In the third packet a "00000" layer becomes null, and NewAverage
            // takes the lowest base, 600.
            sd01.Readin(D6272Tests.Packet('2', "01500", "03000", "-----", "000000000000"));
            sd01.Readin(D6272Tests.Packet('0', "-----", "-----", "-----", "000000000000"));
            Assert.Equal(1500, sd01.Average.Average);
            Assert.Equal(99999, sd01.Measuring[0]);
            Assert.Equal(SD01.MeasuringStates.Cloudless, sd01.MeasuringState);
            sd01.Readin(D6272Tests.Packet('3', "00600", "00000", "01200", "000000000000"));
            Assert.Equal(600, sd01.NewAverage.Average);
            Assert.Null(sd01.Measuring[1]);
            Assert.Equal(1200, sd01.Measuring[2]);
            Assert.False(sd01.Measuring.Vertical);
        }

        [Fact]
        public void DewPointAndHumidityFollowTheMagnusFormula()
        {
            // At 100 % humidity the dew point equals the air temperature, and 20 °C at 50 % gives
            // about 9.25. A temperature equal to its dew point gives 100 %.
            Assert.Equal(20, Calculations.Dewpoint(20, 100), 6);
            Assert.Equal(9.25, Calculations.Dewpoint(20, 50), 2);
            Assert.Equal(100, Calculations.Humidity(20, 20, 1013), 6);
            var humidity = new Humidity(new Temperature(20), new Temperature(15), new Pressure(1013));
            Assert.Equal(58.4, humidity.Relative, 1);
            Assert.Equal(Calculations.Dewpoint(20, humidity.Relative), new Temperature(20).Dewpoint(humidity).Celsius, 6);
            // Precision 0 means the pressure-based dew point only has to match the humidity-based
            // one after rounding to whole degrees.
            Assert.Equal(Calculations.Dewpoint(20, 15, 1013), Calculations.Dewpoint(20, humidity.Relative), 0);
        }

        [Fact]
        public void StormThresholdsAreSortedAndAppliedUpAndDown()
        {
            // Thresholds may be separated by ';' or spaces and are kept sorted, so "20; 10 5"
            // becomes "5; 10; 20". Going up, Apply returns the highest threshold not above the
            // value (25 gives 20, 3 gives null). Going down, it returns the lowest threshold above
            // the value (7 gives 10, 25 gives null).
            var criteria = new StormsCriteria("20; 10 5");
            Assert.Equal("5; 10; 20", criteria.Text);
            Assert.Equal(20, criteria.Apply(25, true));
            Assert.Equal(10, criteria.Apply(15, true));
            Assert.Null(criteria.Apply(3, true));
            Assert.Equal(10, criteria.Apply(7, false));
            Assert.Null(criteria.Apply(25, false));
            Assert.Throws<ArgumentException>(() => new StormsCriteria("10; десять"));
            // An impossible time, non-numeric thresholds and an empty Criteria element are all
            // refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => new TimeOfDayCriteria("25:99", "10"));
            Assert.Throws<ArgumentException>(() => new H24StormsCriteria(new XmlDocument().CreateElement("Criteria")));
        }

        [Fact]
        public void DayAndNightCriteriaAreChosenByTimeOfDay()
        {
            // GetCriteria is private. The period whose start passed most recently applies: with
            // day at 08:00 and night at 20:00, 07:00 still counts as night. With day at 22:00 and
            // night at 06:00, 03:00 is day and noon is night.
            var choose = typeof(H24StormsCriteria).GetMethod("GetCriteria", BindingFlags.Instance | BindingFlags.NonPublic);
            var day = new TimeOfDayCriteria(new TimeSpan(8, 0, 0), "1");
            var night = new TimeOfDayCriteria(new TimeSpan(20, 0, 0), "2");
            var h24 = new H24StormsCriteria(day, night);
            Assert.Same(day, choose.Invoke(h24, new object[] { DateTime.Today.AddHours(12) }));
            Assert.Same(night, choose.Invoke(h24, new object[] { DateTime.Today.AddHours(22) }));
            Assert.Same(night, choose.Invoke(h24, new object[] { DateTime.Today.AddHours(7) }));

            var wrapped = new H24StormsCriteria(new TimeOfDayCriteria(new TimeSpan(22, 0, 0), "1"), new TimeOfDayCriteria(new TimeSpan(6, 0, 0), "2"));
            Assert.Same(wrapped.Day, choose.Invoke(wrapped, new object[] { DateTime.Today.AddHours(3) }));
            Assert.Same(wrapped.Night, choose.Invoke(wrapped, new object[] { DateTime.Today.AddHours(12) }));

            // Filling XML and constructing from it round-trips the night start and thresholds.
            var element = h24.FillXmlElement(new XmlDocument().CreateElement("Criteria"));
            var back = new H24StormsCriteria(element);
            Assert.Equal(new TimeSpan(20, 0, 0), back.Night.Start);
            Assert.Equal("2", back.Night.Text);
        }

        [Fact]
        public void CriteriaDialogTakesGoodTextAndRefusesBadText()
        {
            WorkingFolder.Enter();
            var window = new D6272Form("Критерии", new TestLink(), null);
            var handler = (IHandler)window;
            // The parameters are saved so the finally block restores them and closes the window
            // even if an assert fails.
            var saved = handler.FillXmlElement(new XmlDocument().CreateElement("Parameters"));
            var criteriaItem = window.ContextMenuStrip.Items[1];
            try
            {
                string message = null;
                Ui.WhenShown<StormsCriteriaDialog>(dialog =>
                {
                    // Non-numeric thresholds make OK show a message instead of closing. Cancel
                    // then leaves the parameters as they were, as the assert after the click
                    // shows.
                    dialog.Controls.Find("dayThresholdsTextBox", true).Single().Text = "десять";
                    ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                    message = dialog.Controls.Find("messageLabel", true).Single().Text;
                    ((Button)dialog.Controls.Find("cancelButton", true).Single()).PerformClick();
                });
                criteriaItem.PerformClick();
                Assert.NotEmpty(message);
                Assert.Equal(saved.OuterXml, handler.FillXmlElement(new XmlDocument().CreateElement("Parameters")).OuterXml);

                Ui.WhenShown<StormsCriteriaDialog>(dialog =>
                {
                    // The dialog is prefilled with the current day thresholds. The night time
                    // "21:30" is saved as "21:30:00", and "300; 100" is stored sorted, so the two
                    // Threshold elements concatenate to "100300".
                    Assert.Equal("2000; 2500", dialog.Controls.Find("dayThresholdsTextBox", true).Single().Text);
                    dialog.Controls.Find("nightTimeTextBox", true).Single().Text = "21:30";
                    dialog.Controls.Find("nightThresholdsTextBox", true).Single().Text = "300; 100";
                    ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                });
                criteriaItem.PerformClick();
                var night = (XmlElement)handler.FillXmlElement(new XmlDocument().CreateElement("Parameters")).SelectSingleNode("Criteria/Night");
                Assert.Equal("21:30:00", night.GetAttribute("time"));
                Assert.Equal("100300", night.InnerText);
            }
            finally
            {
                handler.LoadFromElement(saved);
                handler.Close();
            }
        }

        [Fact]
        public void RecorderWritesDayFilesAndFollowsARename()
        {
            var path = Path.Combine(WorkingFolder.Path, "DATA", "recorder");
            // Each Record appends one line to a file named after the timestamp's date. Rename
            // moves the folder, and the next day's record lands beside the moved file.
            var recorder = new DataRecorder(path);
            var sl02 = new SL02();
            sl02.Readin(P("4" + "01234" + "021"));
            recorder.Record(sl02, new DateTime(2026, 5, 1, 13, 5, 0));
            recorder.Record(sl02, new DateTime(2026, 5, 1, 13, 6, 0));
            Assert.Equal(new[] { "- '13:05:00': {Brightness: 1234, Average: 1234, State: 'Correct'}", "- '13:06:00': {Brightness: 1234, Average: 1234, State: 'Correct'}" },
                File.ReadAllLines(Path.Combine(path, "2026-05-01.YML")));

            recorder.Rename(path + " (новое имя)");
            Assert.False(Directory.Exists(path));
            recorder.Record(sl02, new DateTime(2026, 5, 2, 0, 0, 1));
            Assert.Equal(new[] { "2026-05-01.YML", "2026-05-02.YML" }, Directory.GetFiles(recorder.Path).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void TrueSolarTimeMovesWithTheLongitude()
        {
            var time = new DateTime(2026, 6, 21, 12, 0, 0);
            var longitude = DataElement.Longitude;
            try
            {
                DataElement.Longitude = 27.57m;
                var minsk = DataElement.TrueTimeCalculation(true, time);
                DataElement.Longitude = 30.57m;
                var east = DataElement.TrueTimeCalculation(true, time);
                // Moving 3° east shifts true solar time by 720 s, which is 4 minutes per degree.
                // With false the call gives the same time as the last calculation with true.
                Assert.Equal(720, (east - minsk).TotalSeconds, 0);
                Assert.Equal(east, DataElement.TrueTimeCalculation(false, time));
            }
            finally
            {
                // After restoring the longitude it recomputes with true, so the state left by that
                // call matches the original longitude.
                DataElement.Longitude = longitude;
                DataElement.TrueTimeCalculation(true, time);
            }
        }

        [Fact]
        public void PacketsOfAnotherDeviceShortOrNullAreRefused()
        {
            // A packet with another device's header throws ArgumentOtherDeviceException, a
            // too-short packet throws ArgumentOutOfRangeException, and null throws
            // ArgumentNullException.
            Assert.Throws<ArgumentOtherDeviceException>(() => new SF01(SF01.Base.L100).Readin(P("2" + "01" + "01500" + "00800")));
            Assert.Throws<ArgumentOtherDeviceException>(() => new SF03().Readin(P("1" + "0" + "050" + "0900")));
            Assert.Throws<ArgumentOtherDeviceException>(() => new SF11().Readin(P("40" + "0215" + "0100" + "000400")));
            Assert.Throws<ArgumentOtherDeviceException>(() => D6448.Parse(P("40" + "0215" + "0100" + "000400")));
            Assert.Throws<ArgumentOutOfRangeException>(() => new SL02().Readin(P("401")));
            Assert.Throws<ArgumentOutOfRangeException>(() => new SD01().Readin(new byte[15]));
            Assert.Throws<ArgumentOutOfRangeException>(() => new VK05().Readin(P("<0")));
            Assert.Throws<ArgumentNullException>(() => new SL03().Readin(null));
            Assert.Throws<ArgumentNullException>(() => new SF04().Readin(null));
        }
    }
}
