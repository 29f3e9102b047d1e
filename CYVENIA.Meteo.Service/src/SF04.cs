/*
 * Pluviograph that decodes packets beginning with the character '4' and keeps a running rainfall
 * total. Each packet adds n / 10 millimetres, and n * 2.0 to a weight total, where n is the
 * two-digit count at bytes 2..3. The new cumulative total goes to the base Readin as a
 * Precipitation. The totals restart when the base Rainfall already reads zero while this total is
 * positive. TimeOutState and GetInstrumentData expose the status bits, which the next packet
 * overwrites.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class SF04 : Pluviograph
    {
        public SF04()
        {
        }

        public SF04(Pluviograph pluviometer)
            : base(pluviometer)
        {
        }
        double temperature_1;

        /// <summary>
        /// Gets temperature 1
        /// </summary>
        public double T1
        {
            get
            {
                return temperature_1;
            }
        }

        double temperature_2;

        /// <summary>
        /// Gets temperature 2
        /// </summary>
        public double T2
        {
            get
            {
                return temperature_2;
            }
        }
        double weightRain;
        double millimetresRain;

        public void Readin(byte[] packet)
        {
            if (packet == null)
            {
                throw new ArgumentNullException();
            }
            if (packet.Length < 8)
            {
                throw new ArgumentOutOfRangeException();
            }
            Byte[] localPacket = new Byte[packet.Length];
            Array.Copy(packet, localPacket, localPacket.Length);
            if (localPacket[0] == '4')
            {
                // Runs before the new count is added, so once the base rainfall reads zero the
                // total restarts from this packet's amount alone.
                if (millimetresRain > 0 && Rainfall != null && Rainfall.Millimetres == 0)
                {
                    millimetresRain = 0;
                    weightRain = 0;

                }
                // Status is stored before the numeric fields are parsed, so a FormatException from
                // them leaves the new status with the old totals.
                device_state = GetStatus(localPacket[1]);
                // Bytes 4..7 are divided by 10, so "0215" reads as 21.5.
                temperature_1 = Custom.GetDouble(packet, 4, 4, 1);
                int n = Custom.GetInteger(packet, 2, 2);
                // Example: counts of 3 and then 2 add 6.0 and 4.0 to the weight and pass totals of
                // 0.3 and then 0.5 mm.
                double weight = n * 2.0;
                double mms = n / 10.0;
                weightRain += weight;
                millimetresRain += mms;
                Precipitation prec = new Precipitation(millimetresRain);
                if (device_state != State.Correct)
                {
                    Readin(prec);
                }
                else
                {
                    Readin(prec);
                }
            }
            else
            {
                string line = "";
                foreach (byte b in localPacket)
                {
                    line += " " + b.ToString("X2");
                }
                throw new ArgumentOtherDeviceException("The packet is not appropriate. -->" + line);
            }
        }

        State device_state;
        /// <summary>
        /// Gets instrument state.
        /// </summary>
        public State DeviceState
        {
            get { return this.device_state; }
        }

        private static State GetStatus(byte s)
        {
            // Keeps only the two low bits: the character '3' (0x33) gives OutOfTemperatureRange |
            // NegativeMass.
            return (State)(s & 0x03);
        }

        public void TimeOutState()
        {
            SetTimeOutPrecipitation();
            // TimeOut lasts until the next packet replaces device_state from its status byte.
            device_state = device_state | State.TimeOut;
        }

        public static string GetStatus(State s)
        {
            string str = "";
            // Only NegativeMass and TimeOut produce text: OutOfTemperatureRange alone still reads
            // "Correct", and both faults give "NegativeMass TimeOut".
            if ((s & (State.NegativeMass | State.TimeOut)) == 0)
            {
                str = "Correct";
            }
            else
            {
                if ((s & State.NegativeMass) != 0)
                {
                    str += " NegativeMass";
                }
                if ((s & State.TimeOut) != 0)
                {
                    str += " TimeOut";
                }
            }
            return str.Trim();
        }

        /// <summary>
        /// Same rules as GetStatus with Russian wording; TimeOut stays in Latin letters.
        /// </summary>
        public static string GetStatusRu(State s)
        {
            string str = "";
            if ((s & (State.NegativeMass | State.TimeOut)) == 0)
            {
                str = "Исправен.";
            }
            else
            {
                if ((s & State.NegativeMass) != 0)
                {
                    str += " Отрицательное значение массы";
                }
                if ((s & State.TimeOut) != 0)
                {
                    str += " TimeOut";
                }
            }
            return str.Trim();
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            base.GetInstrumentData(info);
            info.AddValue("Temperature", temperature_1);
            info.AddValue("State", GetStatus(device_state & (State.NegativeMass | State.TimeOut)));
        }

        [Flags]
        public enum State
        {
            Correct = 0,
            OutOfTemperatureRange = 1,
            NegativeMass = 2,
            TimeOut = 16
        }
    }
}
