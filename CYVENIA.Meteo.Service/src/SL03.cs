using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>
    /// Transmissometer that accepts two packet formats, selected by the first byte: 'd' (100)
    /// carries a single range plus temperature, and '1' (49) carries a long and a near range.
    /// </summary>
    public sealed class SL03 :Transmissometer
    {
        /// <summary>
        /// Перечень возможных значений состояния "контроля" агрегата
        /// </summary>
        [Flags]
        public enum State
        {
            /// <summary>
            /// Все параметры в норме
            /// </summary>
            Correct = 0,
            /// <summary>
            /// <para>Нарушение герметичности</para>
            /// <para>Критическое состояние</para>
            /// </summary>
            Unsealed = 1,
            /// <summary>
            /// <para>Должна быть проведена метрологическая проверка</para>
            /// <para>Подстройка к моменту следующей калибровки</para>
            /// </summary>
            NecessaryAdjustment = 2,
            /// <summary>
            /// <para>Перегорела лампа</para>
            /// <para>Критическое состояние</para>
            /// </summary>
            FaultyLamp = 4,
            /// <summary>
            /// <para>Неисправно питание лампы</para>
            /// <para>Критическое состояние</para>
            /// </summary>
            FaultyPowerSupplyLamp = 8
        }

        private Nullable<State> state = null;
        /// <summary>
        /// Set only by 'd' packets. A '1' packet leaves the previous temperature in place.
        /// </summary>
        private Nullable<double> temperature = null;

        /// <summary>Создание агрегата</summary>
        public SL03()
        {
        }

        /// <summary>Создание агрегата</summary>
        /// <param name="transmissometer">Базовая структура, из которой будут взяты все заполненные поля</param>
        public SL03(Transmissometer transmissometer)
            : base(transmissometer)
        {
        }

        #region Свойства (Properties)

        /// <summary>Перечень возможных значений состояния агрегата</summary>
        public Nullable<State> DeviceState
        {
            get { return state; }
        }

        /// <summary>Температура прибора</summary>
        public Nullable<double> Temperature
        {
            get { return temperature; }
        }

        #endregion

        /// <summary>Считать данные из буфера</summary>
        /// <param name="packet">Данные с датчика</param>
        public void Readin(byte[] packet)
        {
            if (packet == null)
            {
                throw new ArgumentNullException();
            }

            // Обработка посылки
            byte[] data = new byte[packet.Length];
            Array.Copy(packet, data, data.Length);

            switch (data[0])
            {
            // Format 'd' holds the status at byte 1, a five-character range at 3–7 and a
            // three-character temperature at 8–10, so it needs at least 11 bytes.
            case 100:
                if (packet.Length < 11)
                {
                    throw new ArgumentOutOfRangeException();
                }
                // The status changes before the range is parsed, so a range that fails to parse
                // still leaves the new status behind.
                state = GetStatus(data[1]);
                int vff = GetInteger(packet, 3, 5);
                temperature = Custom.GetDouble(packet, 8, 3, 1);
                this.Readin(new Visibility(vff));
                return;

            case 49:
                if (packet.Length < 13)
                {
                    throw new ArgumentOutOfRangeException();
                }
                state = GetStatus(data[1]);
                int lvf = GetInteger(packet, 3, 5);
                int svf = GetInteger(packet, 8, 5);
                // As in SF01, bit 0 of byte 2 chooses the long range (set) or the near range
                // (clear).
                int visibility = (data[2] & 1) > 0 ? lvf : svf;
                this.Readin(new Visibility(visibility));
                return;
            }
            // Any first byte other than 100 or 49 is rejected as coming from another device.
            throw new ArgumentOtherDeviceException();
        }

        private static State GetStatus(int s)
        {
            switch (s)
            {
            case '0': return State.Correct;
            case '1': return State.Unsealed;
            case '2': return State.NecessaryAdjustment;
            case '3': return State.Unsealed | State.NecessaryAdjustment;
            case '4': return State.FaultyLamp;
            case '5': return State.Unsealed | State.FaultyLamp;
            case '7': return State.FaultyPowerSupplyLamp;
            default: return (State)s;
            }
        }

        /// <summary>
        /// A count other than 5 can never match the five-character placeholder strings.
        /// </summary>
        private static int GetInteger(byte[] packet, int index, int count)
        {
            string text = System.Text.Encoding.Default.GetString(packet, index, count);
            if (text == "_____" || text == "-----")
            {
                return 0;
            }
            return Convert.ToInt32(text);
        }

        /// <summary>Получить дополнительную системную информацию</summary>
        /// <param name="info">Хранилище системной информации</param>
        public override void GetInstrumentData(InstrimentInfo info)
        {
            base.GetInstrumentData(info);
            if (state.HasValue)
            {
                info.AddValue("State", state);
            }
        }
    }
}
