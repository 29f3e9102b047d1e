using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>
    /// Visibility sensor whose packets carry a status character, a long-base and a near-base range,
    /// and optionally temperature and correction coefficients. It also builds recalibration
    /// commands.
    /// </summary>
    public class SF01 : Transmissometer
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

        /// <summary>Тип и база агрегата</summary>
        public enum Base
        {
            /// <summary>
            /// Длинная база - 2.5 метра
            /// </summary>
            L25 = 25 << 8,
            /// <summary>
            /// Длинная база - 5 метров
            /// </summary>
            L50 = 50 << 8,
            /// <summary>
            /// Длинная база - 10 метров
            /// </summary>
            L100 = 100 << 8,
            /// <summary>
            /// Длинная база - 20 метров
            /// </summary>
            L200 = 200 << 8,
            /// <summary>
            /// Короткая база - 2.5 метра, длинная база - 10 метров
            /// </summary>
            N25L100 = (100 << 8) + 25,
            /// <summary>
            /// Короткая база - 2.5 метра, длинная база - 20 метров
            /// </summary>
            N25L200 = (200 << 8) + 25,
            /// <summary>
            /// Короткая база - 5 метров, длинная база - 10 метров
            /// </summary>
            N50L100 = (100 << 8) + 50,
            /// <summary>
            /// Короткая база - 5 метров, длинная база - 20 метров
            /// </summary>
            N50L200 = (200 << 8) + 50,
            /// <summary>
            /// Короткая база - 10 метров, длинная база - 20 метров
            /// </summary>
            N100L200 = (200 << 8) + 100
        }

        /// <summary>
        /// Each field stays null until a packet has filled it. Temperature and both coefficients
        /// are reset to null on every Readin.
        /// </summary>
        private Nullable<int> long_base_range = null;
        private Nullable<int> near_base_range = null;
        private Nullable<State> state = null;
        private Nullable<double> temperature = null;
        private Nullable<double> long_base_coefficient = null;
        private Nullable<double> near_base_coefficient = null;
        /// <summary>
        /// The high byte holds the long base and the low byte the near base, in tenths of a metre.
        /// For example, N50L100 = (100 &lt;&lt; 8) + 50 gives a long base of 100 and a near base of
        /// 50.
        /// </summary>
        private Base base_value = Base.L100;

        /// <summary>Создание агрегата</summary>
        /// <param name="BaseValue">Тип и база агрегата</param>
        public SF01(Base BaseValue)
        {
            this.base_value = BaseValue;
            // The copying constructor leaves period unset, so it keeps whatever value came from
            // the source transmissometer.
            period = 2;
        }

        /// <summary>Создание агрегата</summary>
        /// <param name="transmissometer">Базовая структура, из которой будут взяты все заполненные поля</param>
        /// <param name="BaseValue">Тип и база агрегата</param>
        public SF01(Transmissometer transmissometer, Base BaseValue)
            : base(transmissometer)
        {
            base_value = BaseValue;
        }

        #region Свойства (Properties)

        /// <summary>Перечень возможных значений состояния агрегата</summary>
        public Nullable<State> DeviceState
        {
            get { return state; }
        }

        /// <summary>Дальность видимости по короткой базе</summary>
        public Nullable<int> NearBase
        {
            get { return near_base_range; }
        }

        /// <summary>Дальность видимости по длинной базе</summary>
        public Nullable<int> LongBase
        {
            get { return long_base_range; }
        }

        /// <summary>Коэффициент коррекции по короткой базе</summary>
        public Nullable<double> NBCoefficient
        {
            get { return near_base_coefficient; }
        }

        /// <summary>Коэффициент коррекции по длинной базе</summary>
        public Nullable<double> LBCoefficient
        {
            get { return long_base_coefficient; }
        }

        /// <summary>Температура прибора</summary>
        public Nullable<double> Temperature
        {
            get { return temperature; }
        }

        /// <summary>Тип и база агрегата</summary>
        public Base BaseValue
        {
            get { return this.base_value; }
            set { this.base_value = value; }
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
            // Thirteen bytes are needed: the marker, the status, the selector, and two
            // five-character range fields at offsets 3 and 8.
            if (packet.Length < 13)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Обработка посылки
            byte[] data = new byte[packet.Length];
            Array.Copy(packet, data, data.Length);

            // Проверка соответствия
            if (data[0] != 49)
            {
                throw new ArgumentOtherDeviceException();
            }
            state = GetStatus(data[1]);
            // The ranges are parsed from the original packet, not the copy. A non-numeric field
            // makes Convert.ToInt32 throw, and the fields set before that point keep their new
            // values.
            long_base_range = GetRange(packet, 3);
            near_base_range = GetRange(packet, 8);
            // Bit 0 of the third byte chooses the reported range: set means the long base, clear
            // means the near base.
            int visibility = (data[2] & 1) > 0 ? long_base_range.Value : near_base_range.Value;

            // These fields are cleared first so that a short packet cannot leave stale extras from
            // an earlier long packet.
            long_base_coefficient = temperature = near_base_coefficient = null;
            // The optional block needs 27 bytes: temperature at 13–16, the long coefficient at
            // 17–21 and the near coefficient at 22–26.
            if (packet.Length > 26)
            {
                temperature = Custom.GetDouble(packet, 13, 4, 1);
                long_base_coefficient = Custom.GetDouble(packet, 17, 5, 4);
                near_base_coefficient = Custom.GetDouble(packet, 22, 5, 4);
            }
            this.Readin(new Visibility(visibility));
        }

        /// <summary>
        /// The status arrives as an ASCII digit. Known digits map to flag combinations. Any other
        /// byte value is cast straight to State, so for example '6' becomes the raw value 54.
        /// </summary>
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
        /// Reads five characters. A field of all underscores or all dashes means no reading and
        /// returns 0, which GetInstrumentData later shows as "n/a".
        /// </summary>
        private static int GetRange(byte[] packet, int index)
        {
            string text = System.Text.Encoding.Default.GetString(packet, index, 5);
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
            if (near_base_range.HasValue)
            {
                if (near_base_range > 0)
                {
                    info.AddValue("Near Base", near_base_range.Value);
                }
                else
                {
                    info.AddValue("Near Base", "n/a");
                }
            }
            if (long_base_range.HasValue)
            {
                if (long_base_range > 0)
                {
                    info.AddValue("Long Base", long_base_range.Value);
                }
                else
                {
                    info.AddValue("Long Base", "n/a");
                }
            }
            if (state.HasValue)
            {
                info.AddValue("State", state);
            }
            if (near_base_coefficient.HasValue)
            {
                info.AddValue("Near Base Coefficient", near_base_coefficient.Value);
            }
            if (long_base_coefficient.HasValue)
            {
                info.AddValue("Long Base Coefficient", long_base_coefficient.Value);
            }
        }

        /// <summary>
        /// Метод вычисляет данные для перенастройки датчика
        /// </summary>
        /// <param name="correction">Контрольное значение, получаемое с контрольного датчика</param>
        /// <returns>Команда, необходимая к отправлению в датчик</returns>
        /// <remarks>Примечание: Если на входе ноль, то датчик возвращается в исходное состояние</remarks>
        public byte[] GetRecalibrationPacket(int correction)
        {
            // A zero or negative correction returns the reset command: '1' followed by "10000"
            // twice, which is a coefficient of 1.0000 for each base.
            if (correction <= 0)
            {
                return Custom.Concat(
                    new byte[] { 49 },
                    new byte[] { 49, 48, 48, 48, 48},
                    new byte[] { 49, 48, 48, 48, 48});
            }
            // Recalibration needs all four values, and the coefficients exist only after a packet
            // of at least 23 bytes.
            if (!long_base_coefficient.HasValue || !near_base_coefficient.HasValue
                || !long_base_range.HasValue || !near_base_range.HasValue)
            {
                throw new ArgumentNullException("Агрегат не в режиме настройки", new Exception());
            }
            double temp1 = GetXf((int)(this.base_value) >> 8, long_base_coefficient.Value, long_base_range.Value, correction);
            // The low byte is the near base. For the pure L-types it is 0, so GetXf returns 1 for
            // that base.
            double temp2 = GetXf((int)(this.base_value) & 0xFF, near_base_coefficient.Value, near_base_range.Value, correction);
            return Custom.Concat(new byte[] { 49 },
                ConvertXf(temp1), ConvertXf(temp2));
        }

        /// <summary>
        /// New coefficient = old coefficient × T(correction) / T(visibility), where T(v) =
        /// 0.05^(base/v) is the transmission over the base. The result must lie strictly between
        /// 0.8 and 1.2, otherwise the method throws. A visibility of 0 divides by zero.
        /// </summary>
        private static double GetXf(int basevalue, double coefficient, int visibility, int correction)
        {
            if (basevalue > 0)
            {
                double temp1 = Math.Pow(10, basevalue * Math.Log10(0.05) / visibility);
                double temp2 = Math.Pow(10, basevalue * Math.Log10(0.05) / correction) / temp1 * coefficient;
                if (temp2 > 0.8 && temp2 < 1.2)
                {
                    return temp2;
                }
                throw new ArgumentOutOfRangeException("Отклонение КПД превышает 20%", new Exception());
            }
            return 1;
        }

        private static byte[] ConvertXf(double Xf)
        {
            // Four decimals with the separator removed, whichever culture is in use. For example,
            // 1.0234 becomes "10234", five ASCII bytes.
            string result = Xf.ToString("F4").Replace(",", "").Replace(".", "");
            return System.Text.Encoding.Default.GetBytes(result);
        }
    }
}
