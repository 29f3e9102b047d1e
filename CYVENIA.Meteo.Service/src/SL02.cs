/*
 * Brightness meter that decodes packets beginning with the character '4'. The low four bits of
 * byte 1 give the status, the five characters from offset 1 give the luminance, and bytes 6..8
 * give a whole-number temperature. The reading then goes through the base Readin. Two formatters
 * turn the status flags into English or Russian text, and GetInstrumentData records only the
 * temperature-range and time-out bits.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class SL02 : Brightnessmeter
    {
        public SL02()
        {
        }

        public SL02(Brightnessmeter brightnessmeter)
            : base(brightnessmeter)
        {
        }
        double temperature;

        /// <summary>
        /// Gets temperature
        /// </summary>
        public double TC
        {
            get
            {
                return temperature;
            }
        }

        public void Readin(byte[] packet)
        {
            if (packet == null)
            {
                throw new ArgumentNullException();
            }
            // Nine bytes are needed because the temperature field ends at byte 8.
            if (packet.Length < 9)
            {
                throw new ArgumentOutOfRangeException();
            }
            Byte[] localPacket = new Byte[packet.Length];
            Array.Copy(packet, localPacket, localPacket.Length);
            if (localPacket[0] == '4')
            {
                // Status is stored before the numeric fields are parsed, so a FormatException
                // leaves the new status with the old reading.
                device_state = GetStatus(localPacket[1]);
                // Place 0 divides by 1, so "023" reads as 23.
                temperature = Custom.GetDouble(localPacket, 6, 3, 0);
                Brightness brightness = new Brightness(Custom.GetDouble(localPacket, 1, 5));
                Readin(brightness);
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
        /// Gets instrument state
        /// </summary>
        public State DeviceState
        {
            get { return this.device_state; }
        }

        public static State GetStatus(byte s)
        {
            // Masking to four bits means TimeOut (16) is never taken from a packet; for example,
            // '5' (0x35) gives ShortCircuit | TemperatureRange.
            return (State)(s & 0x0F);
        }

        public string GetStatusRu(State s)
        {
            string str = "";
            // Fault bits are listed in the fixed order Break, ShortCircuit, TemperatureRange,
            // TimeOut, each as a separate Russian sentence.
            if ((s & (State.ShortCircuit | State.Break | State.TemperatureRange | State.TimeOut)) == 0)
            {
                str = "Исправен.";
            }
            else
            {
                if ((s & State.Break) != 0)
                {
                    str += "Вероятен обрыв фотоприемника.";
                }
                if ((s & State.ShortCircuit) != 0)
                {
                    str += " Вероятно КЗ фотоприемника.";
                }
                if ((s & State.TemperatureRange) != 0)
                {
                    str += " Выход температуры за пределы (меньше 5°С и больше 50°С).";
                }
                if ((s & State.TimeOut) != 0)
                {
                    str += " Тайм-Аут";
                }
            }
            // Heating is appended independently of the faults, so Heating alone gives the
            // "correct" sentence followed by the heating note.
            if ((s & State.Heating) == State.Heating)
            {
                str += " Включен обогрев.";
            }
            return str.Trim();
        }

        public string GetStatus(State s)
        {
            string str = "";
            // Heating is added after the fault check, so Heating alone gives "Correct Heating" and
            // Break | Heating gives "Break Heating"; a value of 5 gives "ShortCircuit
            // OutOfTemperatureRange".
            if ((s & (State.ShortCircuit | State.Break | State.TemperatureRange | State.TimeOut)) == 0)
            {
                str = "Correct";
            }
            else
            {
                if ((s & State.Break) != 0)
                {
                    str += "Break";
                }
                if ((s & State.ShortCircuit) != 0)
                {
                    str += " ShortCircuit";
                }
                if ((s & State.TemperatureRange) != 0)
                {
                    str += " OutOfTemperatureRange";
                }
                if ((s & State.TimeOut) != 0)
                {
                    str += " TimeOut";
                }
            }
            if ((s & State.Heating) == State.Heating)
            {
                str += " Heating";
            }
            return str.Trim();
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            base.GetInstrumentData(info);
            // The mask passes only TemperatureRange and TimeOut, so the record reads "Correct",
            // "OutOfTemperatureRange", "TimeOut" or both.
            info.AddValue("State", GetStatus(device_state & (State.TemperatureRange | State.TimeOut)));
        }

        [Flags]
        public enum State
        {
            Correct = 0,
            ShortCircuit = 1,
            Break = 2,
            TemperatureRange = 4,
            Heating = 8,
            TimeOut = 16
        }
    }
}
