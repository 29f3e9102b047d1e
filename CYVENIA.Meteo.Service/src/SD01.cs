/*
 * Decodes ceilometer packets into Cloudbase readings and builds the device's command packets.
 * Readin(byte[]) reads the measuring state, the device state and three five-character layer fields
 * at fixed offsets, and logs packets with suspicious layer values to two files. It then passes the
 * reading to Ceilometer.Readin, and only after that stores the twelve state bytes.
 * GetInstrumentData relies on those bytes, so it needs at least one prior Readin. The command
 * builders are independent of any received data.
 */
using System;
using System.IO;
using System.Text;

namespace CYVENIA.Meteo.Service
{
    public sealed class SD01 : Ceilometer, IReceiver
    {
        /// <summary>
        /// Raw bytes 32..43 of the last packet; null until the first Readin.
        /// </summary>
        public Byte[] CurrAllWarningAndAccidentState
        {
            get; set;
        } = null;
        public enum Modes
        {
            Periodical = 0,
            Single = 1,
            Waiting = 2,
            Synchronization = 4,
            ShowCloudbase = 5,
            ShowCloudbaseAndGlobalBrightness = 6
        }

        public enum MeasuringStates
        {
            Cloudless = 0,
            Single = 1,
            Double = 2,
            Treble = 3,
            Vertical = 4
        }

        /// <summary>
        /// GetDeviceState casts the raw byte at offset 12 straight to this type, so member values
        /// must equal those byte values.
        /// </summary>
        [Flags]
        public enum DeviceStates
        {
            Correct = 0,
            Warning = 87,
            Accident = 65
        }

        [Flags()]
        public enum DoorStates
        {
            IsClose = 0,
            IsOpen = 2
        }

        [Flags()]
        public enum PositiveVoltageStates
        {
            Correct = 0,
            Accident = 4
        }

        [Flags()]
        public enum NegativeVoltageStates
        {
            Correct = 0,
            Accident = 4
        }

        [Flags()]
        public enum PhotodetectorVoltageStates
        {
            Correct = 0,
            Accident = 4
        }

        [Flags()]
        public enum AmbientTemperatureStates
        {
            Correct = 0,
            Warning = 2,
            Accident = 4
        }

        [Flags()]
        public enum TemperatureInDeviceStates
        {
            Correct = 0,
            Warning = 2,
            Accident = 4
        }

        [Flags()]
        public enum PhotodetectorTemperatureStates
        {
            Correct = 0,
            Warning = 2,
            Accident = 4
        }

        [Flags()]
        public enum HumidityStates
        {
            Correct = 0,
            Warning = 2,
            Accident = 4
        }

        /// <summary>
        /// Set only by Readin, which always stores Periodical rather than reading the mode from the
        /// packet.
        /// </summary>
        private Modes mode;
        /// <summary>
        /// Gets Behavior Mode.
        /// </summary>
        public Modes Mode
        {
            get
            {
                return mode;
            }
        }


        MeasuringStates msst;
        /// <summary>
        /// Gets device measuring state
        /// </summary>
        public MeasuringStates MeasuringState
        {
            get { return this.msst; }
        }

        private DeviceStates dvst;

        public DeviceStates DeviceState
        {
            get { return this.dvst; }
        }

        /// <summary>
        /// Writes two uppercase hex digits plus a space per byte: {0x0A, 0xFF} gives "0A FF " with
        /// a trailing space.
        /// </summary>
        public static string ByteArrayToHEXString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:X2} ", b);
            return hex.ToString();
        }

        /// <summary>
        /// Packets shorter than 44 bytes are rejected, as later steps read up to byte 43.
        /// </summary>
        public void Readin(byte[] packet)
        {
            if (packet == null)
            {
                throw new ArgumentNullException();
            }
            DateTime now = DateTime.Now;
            if (packet.Length < 44)
            {
                throw new ArgumentOutOfRangeException("packet");
            }
            // Decoding works on a private copy, while the log files below are written from the
            // original array.
            Byte[] localPacket = new Byte[packet.Length];
            Array.Copy(packet, localPacket, localPacket.Length);
            mode = Modes.Periodical;
            // An unknown measuring-state byte throws here, after Mode is set but before any other
            // field changes.
            msst = GetMeasuringState(localPacket[11]);
            dvst = GetDeviceState(localPacket[12]);
            // Layers start at offsets 14, 20 and 26, six bytes apart, and each is read as five
            // characters.
            Nullable<Int32>[] layers = new Nullable<int>[3];
            layers[0] = GetLayer(localPacket, 14);
            layers[1] = GetLayer(localPacket, 20);
            layers[2] = GetLayer(localPacket, 26);
            for (int i = 0; i < layers.Length; i++)
            {
                // Flags values other than the 99999 marker and null that are under 10 or not a
                // multiple of 5: 5 and 1234 are logged, 1235 is not. At most one log entry is
                // written per packet, and the packet is still processed.
                if ((layers[i] != 99999) && (layers[i] != null) && ((layers[i] < 10) || ((layers[i] % 5) != 0)))
                {
                    // Both files sit in the process's current directory and receive a timestamp
                    // with the packet, once as ASCII text and once as hex.
                    using (StreamWriter wr = new StreamWriter(System.IO.Directory.GetCurrentDirectory() + "\\!packets_WrongData.txt", true, Encoding.ASCII))
                    {
                        wr.WriteLine(now.ToString() + " - " + Encoding.ASCII.GetString(packet));
                    }
                    using (StreamWriter wr = new StreamWriter(System.IO.Directory.GetCurrentDirectory() + "\\!packets_WrongData_HEX.txt", true, Encoding.ASCII))
                    {
                        wr.WriteLine(now.ToString() + " - " + ByteArrayToHEXString(packet));
                    }
                    break;
                }
            }
            // Vertical is true only when the measuring-state byte is '4'. The base Readin
            // recomputes the minimum and raises its event before the state bytes below are
            // replaced.
            Readin(new Cloudbase(msst == SD01.MeasuringStates.Vertical, layers));
            // Copies packet bytes 32 to 43, which the length check guarantees exist.
            CurrAllWarningAndAccidentState = new byte[12];
            for (int i = 0; i < 12; i++)
            {
                CurrAllWarningAndAccidentState[i] = localPacket[32 + i];
            }
        }

        static Nullable<Int32> GetLayer(Byte[] packet, Int32 index)
        {

            // Five-character field: "-----" or "/////" become 99999 and "00000" becomes null;
            // anything else must parse as an integer, or Convert throws FormatException.
            string str = Encoding.Default.GetString(packet, index, 5);
            if (str == "-----" || str == "/////")
            {
                return 99999;
            }
            else if (str == "00000" || str == "null")
            {
                return null;
            }
            else
            {
                return Convert.ToInt32(str);
            }
        }

        /// <summary>
        /// Maps the characters '0', '1', '2' and '4' to modes; other values throw.
        /// </summary>
        static Modes GetMode(int m)
        {
            switch (m)
            {
                case '0':
                    return Modes.Periodical;
                case '1':
                    return Modes.Single;
                case '2':
                    return Modes.Waiting;
                case '4':
                    return Modes.Synchronization;
                default:
                    throw new ArgumentException("Can not recognize Behavior Mode");
            }
        }

        static MeasuringStates GetMeasuringState(int s)
        {
            switch (s)
            {
                case '0':
                    return MeasuringStates.Cloudless;
                case '1':
                    return MeasuringStates.Single;
                case '2':
                    return MeasuringStates.Double;
                case '3':
                    return MeasuringStates.Treble;
                case '4':
                    return MeasuringStates.Vertical;
                default:
                    throw new ArgumentException("Can not recognize Measuring State");
            }
        }

        static DeviceStates GetDeviceState(int s)
        {
            // Only the character '0' maps to Correct; every other byte is cast unchanged, so
            // values outside the enum yield unnamed states.
            if (s == '0')
            {
                return SD01.DeviceStates.Correct;
            }
            else
            {
                return (DeviceStates)s;
            }
        }

        #region CloudBase api
        /// <summary>
        /// Gets periodical behavior mode packet.
        /// </summary>
        /// <param name="interval">Interval between measurements. 15-3600, multiple of 15</param>
        /// <returns>Packet</returns>
        public byte[] GetPeriodicalModePacket(int interval)
        {
            // Example: 900 passes both checks and yields "9000", then the digits "0900", then
            // eight '/', for 16 bytes in all. 3600 gives the digits "3600", and 20 fails the
            // multiple-of-15 check.
            if (interval < 15 || interval > 3600)
            {
                throw new ArgumentOutOfRangeException("interval");
            }
            if (interval % 15 > 0)
            {
                throw new ArgumentException("Interval must be multiple of 15", "interval");
            }
            return new byte[] {(byte)'9', (byte)'0', (byte)'0', (byte)'0', (byte)('0'+interval/1000), 
                (byte)('0'+interval/100%10),
                (byte)('0'+interval/10%10),
                (byte)('0'+interval%10),
                (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/'};
        }

        /// <summary>
        /// Gets single measuring mode packet
        /// </summary>
        /// <returns></returns>
        public byte[] GetSingleMeasuringPacket()
        {
            // Same 16-byte layout with mode digit 1 and no interval: "9100" followed by twelve
            // '/'.
            return new byte[] { (byte)'9', (byte)'1', (byte)'0', (byte)'0', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/' };
        }

        /// <summary>
        /// Gets waiting behavior mode packet.
        /// </summary>
        /// <returns></returns>
        public byte[] GetWaitingModePacket()
        {
            // Mode digit 2: "9200" followed by twelve '/'.
            return new byte[] { (byte)'9', (byte)'2', (byte)'0', (byte)'0', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/', (byte)'/' };
        }
        #endregion

        public override void GetInstrumentData(InstrimentInfo info)
        {
            if (this.Measuring[0] == 99999)
            {
                info.AddValue("Layer_1", "----");
            }
            else
            {
                info.AddValue("Layer_1", this.Measuring[0]);
            }
            if (this.Measuring[1] == 99999)
            {
                info.AddValue("Layer_2", "----");
            }
            else
            {
                info.AddValue("Layer_2", this.Measuring[1]);
            }
            if (this.Measuring[2] == 99999)
            {
                info.AddValue("Layer_3", "----");
            }
            else
            {
                info.AddValue("Layer_3", this.Measuring[2]);
            }

            // Layers holding 99999 are written as "----", and the vertical flag as "Yes" or "No".
            if (this.Measuring.Vertical == true)
            {
                info.AddValue("VV", "Yes");
            }
            else
            {
                info.AddValue("VV", "No");
            }

            string stateBytes = "";
            // Only the first 10 of the 12 stored bytes, packet bytes 32..41, are written as ASCII
            // text. This throws if no packet has been read, because the array is still null.
            Byte[] packStatePay = new Byte[this.CurrAllWarningAndAccidentState.Length - 2];
            for (int z = 0; z < (this.CurrAllWarningAndAccidentState.Length - 2); z++)
            {
                packStatePay[z] = this.CurrAllWarningAndAccidentState[z];
            }
            stateBytes = Encoding.ASCII.GetString(packStatePay);
            info.AddValue("State_bytes", stateBytes);
        }

        public SD01()
        {
        }
    }
}
