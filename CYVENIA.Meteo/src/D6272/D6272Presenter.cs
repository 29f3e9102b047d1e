/*
 * Shows the state and measurements of a D6272 device on its view, working from the packets that
 * arrive over a link. Each received packet goes through PacketReceived. It checks the packet's
 * checksum, hands the bytes to the SD01 instrument object, turns the instrument's status
 * characters into coloured messages and an overall status, records and displays measurements, and
 * then recomputes a score from the day files on disk. A timer event from the view refreshes the
 * displayed averages between packets. The score settings live in a small quoted key/value text
 * file that LoadGlobalDataFromFile reads into GlobalData. The same static storm criteria are
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Text;
using CYVENIA.Communication;
using CYVENIA.Meteo.Service;
using System.Xml;

namespace CYVENIA.Meteo.D6272
{
    /// <summary>
    /// Подклас для представления связи с прибором D6272.
    /// Дочерний подкласс абстрактного класса DevicePresenter.
    /// </summary>
    internal class D6272Presenter : DevicePresenter
    {
        // Объект интерфейса для обработки событий.
        private D6272Interface iView;

        /// <summary>
        /// Static, so one H24StormsCriteria object is shared by every D6272Presenter, not held per
        /// instance.
        /// </summary>
        private static H24StormsCriteria criteria;

        /// <summary>
        /// The setter writes the shared static field, so assigning Criteria through any one
        /// presenter changes it for all of them.
        /// </summary>
        protected override H24StormsCriteria Criteria
        {
            get { return criteria; }
            set { criteria = value; }
        }

        /// <summary>
        /// Runs once before the first use of the class and sets the default criteria: one entry
        /// starting at 08:00 with the list "2500; 2000" and one starting at 20:00 with "500; 1000;
        /// 1500; 2000".
        /// </summary>
        static D6272Presenter()
        {
            TimeOfDayCriteria day = new TimeOfDayCriteria(new TimeSpan(8, 0, 0), "2500; 2000");
            TimeOfDayCriteria evening = new TimeOfDayCriteria(new TimeSpan(20, 0, 0), "500; 1000; 1500; 2000");
            criteria = new H24StormsCriteria(day, evening);
        }

        /// <summary>
        /// Объект класса Ceilometer предназначен для управления настройками прибора и анализа результатов.
        /// </summary>
        private SD01 instrument = new SD01();
       
        // Конструктор.
        public D6272Presenter(string name, D6272Interface iView, ILink iLink, XmlElement xmlElement) :
            // Передадим в конструктор базового класса искомы параметры.
            base(name, iLink, new Descriptor(iView.GetType()))
        {
           
            // Сохраним ссылку на интерфейс.
            this.iView = iView;

            // Загрузим настройки из потока.  
            LoadFromElement(xmlElement);

            // The subscription is made last, after the settings are loaded, so UpdateData cannot
            // run before the presenter is fully set up.
            this.iView.TimerStorm += new EventHandler<TimerEventArgs>(UpdateData);
        }

        /// <summary>
        /// Преобразует массив байтов в строку символов.
        /// </summary>
        /// <param name="ba">Массив байтов.</param>
        public static string ByteArrayToString(byte[] ba)
        {
            // Each byte becomes the character with the same code; no hex conversion is done
            // despite the builder's name. For example, bytes 0x31, 0x41 give "1A".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0}", (char)b);
            return hex.ToString();
        }

        /// <summary>
        /// Функция обработки пакета, принятого в D6272Presenter.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void PacketReceived(Object sender, ReceiveEventArgs e)
        {
            // Any exception thrown in this block, including a failure inside CalcScore, is handled
            // by the catch clauses below and shown on the view instead of reaching the caller.
            try
            {
                // The CRC routine's result is treated as ASCII text and parsed as a hexadecimal
                // number. For example, characters "1A2F" give 6703.
                int crc = Int32.Parse(ByteArrayToString(Crc.Crc16Cpp(e.Packet.Data, 0, 45)), System.Globalization.NumberStyles.HexNumber);                                      // Контрольная сумма
                // The last four bytes of the packet are read as four ASCII hex digits in order, so
                // the trailing characters '0','0','F','F' give 255.
                int crcInDev = Int32.Parse(ByteArrayToString((new byte[] { e.Packet.Data[e.Packet.Data.Length - 4], e.Packet.Data[e.Packet.Data.Length - 3], e.Packet.Data[e.Packet.Data.Length - 2], e.Packet.Data[e.Packet.Data.Length - 1] })), System.Globalization.NumberStyles.HexNumber);  // Значений в пакете КС

                // A mismatch is only appended to a text log in the working directory. Processing
                // then continues with the same packet.
                if(crc != crcInDev)
                {
                    using (StreamWriter sw = new StreamWriter(Directory.GetCurrentDirectory() + "\\!packets_Crc_Int.txt", true, System.Text.Encoding.ASCII))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " - Culc: " + crc.ToString() + "\t Input: " + crcInDev.ToString());
                    }
                }

                // Every later read of instrument state in this method depends on this call having
                // parsed the current packet.
                instrument.Readin(e.Packet.Data);

                IList<string> messagesOther = new List<string> { };
                // The single "healthy" line, shown only when no accident, error or warning was
                // found.
                IList<string> state = new List<string>{"Исправен"};
                IList<string> messagesInstrumentState = new List<string> { };
                IList<string> messagesWarning = new List<string> { };
                IList<string> messagesAccident = new List<string> { };
                

                // The answer stays empty throughout, so the view's status text is set to an empty
                // string on every successful packet.
                string answer = "";
                messagesOther.Clear();
                messagesInstrumentState.Clear();
                messagesAccident.Clear();
                iView.ClearListState();

                // Проверка напряжений.
                if (instrument.CurrAllWarningAndAccidentState[0] != '0')
                {
                    // Positions 0 to 2 are the voltage checks: '0' means normal, '4' adds an
                    // accident message, and any other value adds a "no data" error.
                    if (instrument.CurrAllWarningAndAccidentState[0] == '4')
                    {
                        messagesAccident.Add("Авария! Напряжение +5V!");
                    }
                    else
                    {
                        messagesWarning.Add("Ошибка, нет данных о напряжении +V!");
                    }
                }

                // Same rule as position 0, applied to the second voltage.
                if (instrument.CurrAllWarningAndAccidentState[1] != '0')
                {
                    if (instrument.CurrAllWarningAndAccidentState[1] == '4')
                    {
                        messagesAccident.Add("Авария! Напряжение -5V!");
                    }
                    else
                    {
                        messagesWarning.Add("Ошибка, нет данных о напряжении -V!");
                    }
                }

                if (instrument.CurrAllWarningAndAccidentState[2] != '0')
                {
                    if (instrument.CurrAllWarningAndAccidentState[2] == '4')
                    {
                        messagesAccident.Add("Авария! Напряжение в фотоприемнике < 0,5V!");
                    }
                    else
                    {
                        messagesWarning.Add("Ошибка, нет данных о напряжении в фотоприемнике!");
                    }
                }

                // Positions 3 to 6 share one rule: '0' is normal, '2' is an orange warning, '4' is
                // an accident, and anything else is a "no data" error.
                if (instrument.CurrAllWarningAndAccidentState[3] != '0')
                {
                    // The case labels are byte casts of characters, so the comparison is by
                    // character code.
                    switch (instrument.CurrAllWarningAndAccidentState[3])
                    {
                        case (byte)'2':
                            messagesInstrumentState.Add("Предупреждение! 5% =< влажность < 10% или 98% > влажность > 95%!");
                            break;
                        case (byte)'4':
                            messagesAccident.Add("Авария! Влажность < 5% или влажность >= 98%!");
                            break;
                        default:
                            messagesWarning.Add("Ошибка, нет данных о влажности!");
                            break;
                    }
                }

                if (instrument.CurrAllWarningAndAccidentState[4] != '0')
                {
                    switch (instrument.CurrAllWarningAndAccidentState[4])
                    {
                        case (byte)'2':
                            messagesInstrumentState.Add("Предупреждение! В фотоприемнике T > 60°С или Т <- 60°С!");
                            break;
                        case (byte)'4':
                            messagesAccident.Add("Авария! Нет данных о T в фотоприемнике!");
                            break;
                        default:
                            messagesWarning.Add("Ошибка, нет данных о T в фотоприемнике!");
                            break;
                    }
                }

                if (instrument.CurrAllWarningAndAccidentState[5] != '0')
                {
                    switch(instrument.CurrAllWarningAndAccidentState[5])
                    {
                        case (byte)'2':
                            messagesInstrumentState.Add("Предупреждение! В приборе T > 60°С или Т <- 60°С!");
                            break;
                        case (byte)'4':
                            messagesAccident.Add("Авария! Нет данных о T в приборе!");
                            break;
                        default:
                            messagesWarning.Add("Ошибка, нет данных о T в приборе!");
                            break;
                    }
                }

                if(instrument.CurrAllWarningAndAccidentState[6] != '0')
                {
                    switch(instrument.CurrAllWarningAndAccidentState[6])
                    {
                        case (byte)'2':
                            messagesInstrumentState.Add("Предупреждение! T окружающей среды: T > 60°С или Т <- 60°С!");
                            break;
                        case (byte)'4':
                            messagesAccident.Add("Авария! Нет данных о T окружающей среды!");
                            break;
                        default:
                            messagesWarning.Add("Ошибка, нет данных о T окружающей среды!");
                            break;
                    }
                }

                // Positions 7 and 8 are on/off flags that are always reported. '0' gives "off" and
                // '1' gives "on", both as black informational lines. Any other value is an error.
                switch (instrument.CurrAllWarningAndAccidentState[7])
                {
                    case (byte)'0':
                        messagesOther.Add("Кондиционер выкл.");
                        break;
                    case (byte)'1':
                        messagesOther.Add("Кондиционер вкл.");
                        break;
                    default:
                        messagesWarning.Add("Ошибка, нет данных о состоянии кондиционера!");
                        break;
                }

                switch (instrument.CurrAllWarningAndAccidentState[8])
                {
                    case (byte)'0':
                        messagesOther.Add("Обогреватель выкл.");
                        break;
                    case (byte)'1':
                        messagesOther.Add("Обогреватель вкл.");
                        break;
                    default:
                        messagesWarning.Add("Ошибка, нет данных о состоянии обогревателя!");
                        break;
                }

                // A door value of '2' is a warning. Every other non-'0' value, including '4', is
                // reported as missing data.
                if (instrument.CurrAllWarningAndAccidentState[9] != '0')
                {
                    switch (instrument.CurrAllWarningAndAccidentState[9])
                    {
                        case (byte)'2':
                            messagesInstrumentState.Add("Предупреждение! Вскрытие двери!");
                            break;
                        default:
                            messagesWarning.Add("Ошибка, нет данных о состоянии двери!");
                            break;
                    }
                }

                // Messages are appended to the state list in a fixed order: accidents, then
                // errors, then warnings, and finally the informational lines.
                iView.AddListMessToListState(messagesAccident, Color.Red);
                iView.AddListMessToListState(messagesWarning, Color.Red);
                iView.AddListMessToListState(messagesInstrumentState, Color.Orange);

                // The general status takes the most severe category present. For example, one
                // accident plus two warnings gives "Авария!" in red.
                if (messagesAccident.Count > 0)
                {
                    iView.ChangeGeneralStatus("Авария!", Color.Red);
                }
                else if (messagesWarning.Count > 0)
                {
                    iView.ChangeGeneralStatus("Ошибка!", Color.Red);
                }
                else if (messagesInstrumentState.Count > 0)
                {
                    iView.ChangeGeneralStatus("Предупреждение!", Color.Orange);
                }
                else
                {
                    // Green "healthy" appears only when none of the three problem lists has an
                    // entry.
                    iView.ChangeGeneralStatus("Исправен", Color.Green);
                    iView.AddListMessToListState(state, Color.Green);
                }
                // Appended last, after the healthy line if there is one, so the on/off states
                // always sit at the end of the list.
                iView.AddListMessToListState(messagesOther, Color.Black);

                // In the two cloudbase display modes nothing is recorded or shown. In every other
                // mode the packet is recorded and its values displayed.
                switch (instrument.Mode)
                {
                    case SD01.Modes.ShowCloudbase:
                    case SD01.Modes.ShowCloudbaseAndGlobalBrightness:
                        break;
                    default:
                        // Recording happens before the view is updated, so a failure in the view
                        // does not prevent the record.
                        recorder.Record(instrument);

                        iView.SetData(instrument.Average.Average,
                            instrument.Measuring[0],
                            instrument.Measuring[1],
                            instrument.Measuring[2],
                            instrument.Measuring.Vertical,
                            answer);
                        // The vertical indicator is on only when the instrument reports the
                        // Vertical measuring state.
                        if(instrument.MeasuringState == SD01.MeasuringStates.Vertical)
                            iView.SetVV(true);
                        else iView.SetVV(false);
                        break;                                   
                }

                // The score is recalculated on every packet that is processed without an
                // exception. A file error inside CalcScore therefore surfaces through the catch
                // clauses below.
                iView.Status = answer;
                CalcScore();
            }

            // Если истекло время ожидания принятия пакета
            catch (ReceiveTimeoutException er)
            {
                // On a receive timeout, all displayed values are blanked and the vertical
                // indicator is cleared before the accident status is shown.
                iView.SetData(null, null, null, null, null, null);
                iView.Status = er.Message;
                List<string> mess = new List<string>();
                iView.SetVV(false);
                iView.ClearListState();
                mess.Add("Авария");
                mess.Add(er.Message);
                iView.ChangeGeneralStatus("Авария!", Color.Red);
                iView.AddListMessToListState(mess, Color.Red);
            }
            catch(Exception er)
            {
                // Exceptions whose message is the standard timeout text, in Russian or English,
                // are ignored and leave the view as it was. Any other exception is shown as an
                // accident with its message.
                if (er.Message != "Время ожидания операции истекло." && er.Message != "The operation has timed out.")
                {
                    iView.Status = er.Message;
                    List<string> mess = new List<string>();
                    iView.ClearListState();
                    mess.Add("Авария");
                    mess.Add(er.Message);
                    iView.ChangeGeneralStatus("Авария!", Color.Red);
                    iView.AddListMessToListState(mess, Color.Red);
                }
            }
        }

        /// <summary>
        /// Timer handler that re-displays the latest average between packets. It passes an extra
        /// true flag to SetData and follows the same mode filter as PacketReceived.
        /// </summary>
        protected void UpdateData(object sender, TimerEventArgs e)
        {
            // Nothing is shown until the instrument has produced an average.
            if (instrument.NewAverage == null)
                return;
            string answer = "";
            // The two cloudbase modes again suppress the display, matching the rule in
            // PacketReceived.
            switch (instrument.Mode)
            {
                 case SD01.Modes.ShowCloudbase:
                 case SD01.Modes.ShowCloudbaseAndGlobalBrightness:
                      break;
                 default:
                      iView.SetData(instrument.NewAverage.Average,
                          instrument.Measuring[0],
                          instrument.Measuring[1],
                          instrument.Measuring[2],
                          instrument.Measuring.Vertical,
                          answer, true);
                      break;
            }

            iView.Status = answer;
        }

        /// <summary>
        /// Вызывается обработчик при создании основного окна управления конкретного прибора.
        /// </summary>
        public void ShowControlDialog()
        {
            // The dialog gets the same link and instrument objects as this presenter, so settings
            // changed there act on the live device state. ShowDialog blocks until the dialog is
            // closed.
            D6272ControlDialog dialog = new D6272ControlDialog(iLink, instrument);

            dialog.Text = Text;

            dialog.ShowDialog();
        }

        /// <summary>
        /// Подсчет балла за последний интервал времени (GlobalData.TimeInMin минут).
        /// </summary>
        private void CalcScore()
        {
            // The score window runs from TimeInMin minutes before now up to now, inclusive at both
            // ends. With TimeInMin 15 at 10:00, it covers 09:45 to 10:00.
            DateTime dtCur = DateTime.Now;
            DateTime dtPrev = dtCur.AddMinutes(-GlobalData.TimeInMin);

            DateTime date = dtPrev;
            // Day files are stored under DATA in the working directory, in a folder named "<link>
            // - <device id>".
            string path = Directory.GetCurrentDirectory() + "\\DATA\\";
            // isNight is never changed, so the one-day shift under !isNight is never applied.
            // Each line's time is built on the date of the file it is read from.
            bool isNight = true;                                                                        // true - ночь, false - день
            // Holds the parsed Layer_1 value of the current line. It becomes -1 when that value is
            // not a number.
            int score = -1;
            int shift = 1;                                                       // Смещение на 1 день
            string pathDateFile;

            string Level = "Layer_1";
            string comma = ",";

            int posCommaStart = -1;
            int posCommaEnd = -1;
            // Three counters: all lines inside the window, lines with a value above 0, and lines
            // with a value from 1 to 2000.
            int counterWithMoreLowerLimit = 0;
            int counterWithError = 0;
            int counterWithoutError = 0;

            string DevId = descriptor.ToString(name);
            // Colons are removed from the folder name, for example from a link text that contains
            // a port.
            path += string.Format("{0} - {1}", iLink, DevId).Replace(":", "") + "\\";

            date = dtPrev;

            // The first file read is the day of the window's start. For a window that crosses
            // midnight, that is the previous day.
            pathDateFile = path + date.ToString("yyyy-MM-dd") + ".YML";

            // Stays at the default DateTime (year 1) if the file is missing or empty. That value
            // forces the second file to be read below.
            DateTime timeToLook = new DateTime();

            // Сначала подсчитываем все результаты до конца этих суток
            if (File.Exists(pathDateFile))
            {
                using (StreamReader sr = new StreamReader(pathDateFile, System.Text.Encoding.Default))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Формирование системного времени
                        timeToLook = new DateTime(dtPrev.Year, dtPrev.Month, dtPrev.Day);

                        // Each line is expected to hold the hour at characters 3–4, the minutes at
                        // 6–7 and the seconds at 9–10. A shorter or non-numeric line throws and
                        // stops the calculation.
                        timeToLook = timeToLook.AddHours(Int32.Parse(line.Substring(3, 2)));
                        timeToLook = timeToLook.AddMinutes(Int32.Parse(line.Substring(6, 2)));
                        timeToLook = timeToLook.AddSeconds(Int32.Parse(line.Substring(9, 2)));

                        if (!isNight)
                        {
                            timeToLook = timeToLook.AddDays(shift);
                        }

                        // Only lines whose time falls inside the window are counted. Earlier lines
                        // of the same day file are skipped.
                        if (dtPrev <= timeToLook && timeToLook <= dtCur)
                        {
                            // The value is taken from two characters after the end of "Layer_1" up
                            // to the next comma. A line inside the window without Layer_1 makes
                            // the method throw.
                            posCommaStart = line.IndexOf(Level);
                            posCommaEnd = line.IndexOf(comma, posCommaStart);
                            if (posCommaStart > -1)
                            {
                                // An unparsable value counts toward the total but not toward
                                // either of the other counters.
                                if (!Int32.TryParse(line.Substring(posCommaStart + Level.Length + 2, posCommaEnd - (posCommaStart + Level.Length + 2)), out score))
                                {
                                    score = -1;
                                }

                                // Counted for every line in the window, whatever its value, so it
                                // is the denominator for both scores.
                                counterWithoutError += 1;
                                if (score > 0)
                                {
                                    counterWithMoreLowerLimit += 1;

                                    // Of the values above zero, only those up to 2000 count in the
                                    // second score.
                                    if (score <= 2000)
                                    {
                                        counterWithError += 1;
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("Неверная структура полученных данных из файла!");
                            }
                        }
                    }
                }
            }

            // Далее, значения следующих суток
            if (timeToLook < dtCur)
            {
                // This runs when the last line read was before now, or when no line was read. For
                // example, with now at 00:05 and a 15-minute window, the previous day's file ends
                // at 23:59, so today's file adds the lines from 00:00 to 00:05.
                date = dtPrev;
                date = date.AddDays(shift);

                pathDateFile = path + date.ToString("yyyy-MM-dd") + ".YML";

                if (File.Exists(pathDateFile))
                {
                    using (StreamReader sr = new StreamReader(pathDateFile, System.Text.Encoding.Default))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Формирование системного времени
                            timeToLook = new DateTime(date.Year, date.Month, date.Day);
                            // Lines in this file are dated on the following day. When both dates
                            // are the same day, these times lie after now and none of them is
                            // counted.
                            timeToLook = timeToLook.AddHours(Int32.Parse(line.Substring(3, 2)));
                            timeToLook = timeToLook.AddMinutes(Int32.Parse(line.Substring(6, 2)));
                            timeToLook = timeToLook.AddSeconds(Int32.Parse(line.Substring(9, 2)));

                            if (!isNight)
                            {
                                timeToLook = timeToLook.AddDays(shift);
                            }

                            if (dtPrev <= timeToLook && timeToLook <= dtCur)
                            {
                                posCommaStart = line.IndexOf(Level);
                                posCommaEnd = line.IndexOf(comma, posCommaStart);
                                if (posCommaStart > -1)
                                {
                                    if (!Int32.TryParse(line.Substring(posCommaStart + Level.Length + 2, posCommaEnd - (posCommaStart + Level.Length + 2)), out score))
                                    {
                                        score = -1;
                                    }

                                    counterWithoutError += 1;
                                    if (score > 0)
                                    {
                                        counterWithMoreLowerLimit += 1;

                                        if (score <= 2000)
                                        {
                                            counterWithError += 1;
                                        }
                                    }
                                }
                                else
                                {
                                    throw new Exception("Неверная структура полученных данных из файла!");
                                }
                            }
                        }
                    }
                }
            }

            double scoreMax;

            // The score scale is 10 points when IsAMCTypeOfScore is set and 8 otherwise.
            if(GlobalData.IsAMCTypeOfScore)
            {
                scoreMax = 10;
            }
            else
            {
                scoreMax = 8;
            }

            string answer = "-1";

            // With no lines in the window, "-1" is sent to the view, so there is no division by
            // zero.
            if (counterWithoutError > 0)
            {
                // Both scores are scaled to scoreMax and rounded half away from zero. For example,
                // 9 of 12 lines on a 10-point scale give 7.5, which rounds to 8, and 3 of 12 give
                // 2.5, which rounds to 3.
                double scoreMoreLowerLimit = System.Math.Round(counterWithMoreLowerLimit * scoreMax / counterWithoutError, 0, MidpointRounding.AwayFromZero);
                double scoreWithError = System.Math.Round(counterWithError * scoreMax / counterWithoutError, 0, MidpointRounding.AwayFromZero);

                // The view receives the two scores as "8/3" in that example: the above-zero score
                // first, then the up-to-2000 score.
                answer = scoreMoreLowerLimit.ToString() + "/" + scoreWithError.ToString();
            }
            
            iView.SetAMS(answer);
        }

        /// <summary>
        /// Загрузка глобальных данных настроек подсчета балла из файла. Если файла нет, он создается.
        /// </summary>
        public void LoadGlobalDataFromFile()
        {
            // A missing settings file is first created from the current GlobalData values, so the
            // read below always finds a file.
            try
            {
                // Проверка на существование файла. Если его нет - создаем базовый.
                if (!File.Exists(GlobalData.PathToScoreSettings))
                {
                    // Each setting is written as "key" = "value", which is the format the parser
                    // below expects.
                    using (StreamWriter sw = new StreamWriter(GlobalData.PathToScoreSettings, false, System.Text.Encoding.Default))
                    {
                        sw.WriteLine("\"" + GlobalData.KeyTypeOfScore + "\" = \"" + GlobalData.IsAMCTypeOfScore.ToString() + "\"");
                        sw.WriteLine("\"" + GlobalData.KeyTimeInMin + "\" = \"" + GlobalData.TimeInMin.ToString() + "\"");
                    }
                }

                // Чтение файла с настройками.
                using (StreamReader sr = new StreamReader(GlobalData.PathToScoreSettings, System.Text.Encoding.Default))
                {
                    string line;
                    bool isFirst = false;
                    bool isSecond = false;
                    int startFirst= -1;
                    int EndFirst = -1;
                    string first = "";
                    string second = "";

                    // Each line is parsed on its own. Lines without two quoted strings leave the
                    // key empty and are ignored by the switch.
                    while(!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        first = "";
                        second = "";
                        isFirst = false;
                        isSecond = false;
                        startFirst = -1;
                        EndFirst = -1;

                        // Walks the quotes in order: the first pair encloses the key and the
                        // second pair the value. For "K" = "15", this gives the key K and the
                        // value 15.
                        for (int i = 0; i < line.Length; ++i)
                        {
                            // This branch runs only while no key has been found, so later quotes
                            // go to the value branches instead.
                            if(line[i] == '\"' && isFirst == false && first == "")
                            {
                                isFirst = true;
                                startFirst = i + 1;
                            }
                            else if(line[i] == '\"' && isFirst)
                            {
                                isFirst = false;
                                first = line.Substring(startFirst, i - startFirst);
                            }
                            else if (line[i] == '\"' && isFirst == false && isSecond == false && first != "")
                            {
                                isSecond = true;
                                EndFirst = i + 1;
                            }
                            else if (line[i] == '\"' && isSecond)
                            {
                                isSecond = false;
                                second = line.Substring(EndFirst, i - EndFirst);
                            }
                        }

                        // Case labels require the keys to be constants. An unknown key leaves
                        // GlobalData unchanged.
                        switch (first)
                        {
                            case GlobalData.KeyTypeOfScore:
                                // Only the exact text "True" enables the 10-point scale. Any other
                                // value, including "true", sets it to false.
                                if (second == "True")
                                {
                                    GlobalData.IsAMCTypeOfScore = true;
                                }
                                else if (second == "False")
                                {
                                    GlobalData.IsAMCTypeOfScore = false;
                                }
                                else
                                {
                                    GlobalData.IsAMCTypeOfScore = false;
                                }
                                break;
                            case GlobalData.KeyTimeInMin:
                                int timeStr = 0;
                                int TimeInMin = 0;

                                bool result = Int32.TryParse(second, out timeStr);

                                // A value that is not an integer falls back to 15 minutes. The
                                // parsed number is used as is, so zero or negative values are
                                // accepted.
                                TimeInMin = 15;

                                if (result)
                                {
                                    TimeInMin = timeStr;
                                }

                                GlobalData.TimeInMin = TimeInMin;
                                
                                break;
                        }
                    }
                }
            }

            catch (Exception Error)
            {
                // Callers receive a plain Exception carrying only the original message.
                throw new Exception(Error.Message);
            }
        }
    }
}
