/*
 * Pluviograph that decodes a 16-byte gauge packet into a device state, two temperatures and a
 * precipitation amount, then passes the amount to the base. The state is a flag set: its low two
 * bits come from the packet, TimeOut is added only by TimeOutState, and SetTempData can replace
 * the whole state. The static GetStatus and GetStatusRu turn a state into English or Russian text,
 * and GetInstrumentData reports the first temperature with the English status.
 */
using System;
using CYVENIA.Meteo;

namespace CYVENIA.Meteo.Service {
    public class SF11: Pluviograph {
        // Состояние устройства
        [Flags]
        public enum State {
            /// <summary>
            /// Норма
            /// </summary>
            Correct = 0,
            /// <summary>
            /// Температура датчика вышла из допустимого диапазона
            /// </summary>
            OutOfTemperatureRange = 1,
            /// <summary>
            /// Масса тары &lt; 0
            /// </summary>
            NegativeMass = 2,
            /// <summary>
            /// Измеритель не измерил вовремя - значения осадков не имеют смысла
            /// </summary>
            TimeOut = 16
        }

        private double temperature_1;
        private double temperature_2;
        /// <summary>
        /// Holds the last decoded or assigned state. TimeOut stays set until Readin or SetTempData
        /// overwrites it, because Readin keeps only the two packet bits.
        /// </summary>
        private State device_state;

        public SF11(): base() { }
        public SF11(Pluviograph pluviometer): base(pluviometer) { }

        /// <summary>
        /// Температура датчика(первый канал)
        /// </summary>
        public double T1 { get { return temperature_1; } }

        /// <summary>
        /// Температура тары(второй канал)
        /// </summary>
        public double T2 { get { return temperature_2; } }

        /// <summary>
        /// Вычитывает пакет, содержащий информацию об осадках от счётчика
        /// </summary>
        /// <param name="packet">Пакет из 16 байт, вычитанный со счётчика</param>
        public void Readin(byte[] packet) {
            if(packet == null)
                throw new ArgumentNullException();
            if(packet.Length < 16)
            	throw new ArgumentOutOfRangeException();

            byte[] newpacket = new byte[packet.Length];
            Array.Copy(packet, newpacket, newpacket.Length);

            // A wrong first byte throws with a hex dump of the whole packet; for example, bytes
            // 0x61, 0x00, 0x1F appear as " 61 00 1F".
            if(newpacket[0] != 0x62)
            {
            	string hex = "";
            	foreach(byte b in newpacket)
            		hex += " " + b.ToString("X2");
                throw new ArgumentOtherDeviceException("The packet is not appropriate. -->" + hex);
            }

            device_state = GetStatus(newpacket[1]);
            // The temperatures come from the fields starting at indices 2 and 6, after the state
            // byte.
            temperature_1 = Custom.GetDouble(packet, 2, 4, 1);
            temperature_2 = Custom.GetDouble(packet, 6, 4, 1);

            // The integer starting at index 10 is divided by 2000, so a count of 3000 gives 1.5
            // mm.
            int m = Custom.GetInteger(packet, 10, 6);
            Precipitation p = new Precipitation((double)m / 2000);

            if(device_state == State.Correct)
                base.Readin(p);
            else
                base.Readin(p);
        }

        /// <summary>
        /// Состояние измерителя
        /// </summary>
        public State DeviceState { get { return device_state; } }

        private static State GetStatus(byte s)
        {
            // Keeps only bits 0 and 1, so a status byte maps to Correct, OutOfTemperatureRange,
            // NegativeMass or both. TimeOut (16) can never come from the packet.
            return (State)(s & 3);
        }

        public void TimeOutState()
        {
            // Existing flags are kept, and TimeOut is ORed in after the base's
            // SetTimeOutPrecipitation runs.
            SetTimeOutPrecipitation();
            device_state = device_state | State.TimeOut;
        }

        /// <summary>
        /// Задание температурных данных
        /// </summary>
        public void SetTempData(double milimetry, double temperature, State dState)
        {
            // Replaces the state as a whole, so flags set earlier, including TimeOut, are lost
            // unless dState carries them.
            SetPrecipitation(milimetry);
            this.temperature_1 = temperature;
            this.device_state = dState;
        }

        public static string GetStatus(SF11.State s)
        {
            string sret = "";

            //проверяем значение состояния на нормальные значения
            if ((s & (SF11.State.OutOfTemperatureRange | SF11.State.NegativeMass | SF11.State.TimeOut)) == SF11.State.Correct)
            {
                // Only the three known bits are tested, so undefined bits on their own still read
                // as Correct.
                sret = "Correct";
            }
            else
            {
                // Names are joined with leading spaces and then trimmed: NegativeMass | TimeOut
                // (18) gives "NegativeMass TimeOut".
                if ((s & SF11.State.OutOfTemperatureRange) == SF11.State.OutOfTemperatureRange) sret += "OutOfTemperatureRange";
                if ((s & SF11.State.NegativeMass) == SF11.State.NegativeMass) sret += " NegativeMass";
                if ((s & SF11.State.TimeOut) == SF11.State.TimeOut) sret += " TimeOut";
            }

            return (sret.Trim());
        }

        public static string GetStatusRu(SF11.State s)
        {
            string sret = "";

            //проверяем значение состояния на нормальные значения
            if ((s & (SF11.State.OutOfTemperatureRange | SF11.State.NegativeMass | SF11.State.TimeOut)) == SF11.State.Correct)
            {
                sret = "Исправен.";
            }
            else
            {
                // Uses the same bits as GetStatus. For single-bit flags, a non-zero test is
                // equivalent to the equality test.
                if ((s & SF11.State.OutOfTemperatureRange) != 0) sret += "Отсутствие тары";
                if ((s & SF11.State.NegativeMass) != 0) sret += " Отрицательное значение массы";
                if ((s & SF11.State.TimeOut) != 0) sret += " TimeOut";
            }

            return (sret.Trim());
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            base.GetInstrumentData(info);
            info.AddValue("Temperature", temperature_1);

            // Bits outside the three known flags are dropped before the status text is built.
            State ST = device_state & (SF11.State.OutOfTemperatureRange | SF11.State.NegativeMass | SF11.State.TimeOut);
            info.AddValue("State", GetStatus(ST));

        }
    }
}
