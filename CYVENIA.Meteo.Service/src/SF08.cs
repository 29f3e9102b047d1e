/*
 * Decodes a text packet from a radiometer into a millivolt value and a temperature, converts the
 * millivolts to Sunlight with a linear calibration, and hands the result to the Radiometer base.
 * Readin(byte[]) calls the virtual Readin(double), so SF06 and SF12 change only the conversion and
 * reuse the packet decoding. The subchannel chooses which field of a multi-channel packet is read.
 */
using System;

namespace CYVENIA.Meteo.Service {
    public class SF08: Radiometer {
        /// <summary>
        /// The coefficient starts at 1.0, but every constructor overwrites it through SetPRM.
        /// </summary>
        protected double coefficient = 1.0, offset, mV;
        protected int subchannel;
        protected Temperature temperature;

        public double Coefficient { get { return coefficient; } set { coefficient = value; } }
        public double Offset { get { return offset; } set { offset = value; } }
        public double Millivolt { get { return mV; } }
        public Temperature Temperature { get { return temperature; } }
        public int Subchannel { get { return subchannel; } }

        public SF08(double coefficient, double offset, int subchannel) {
            this.SetPRM(coefficient, offset, subchannel);
        }

        public SF08(Radiometer radiometer, double coefficient, double offset, int subchannel)
            : base(radiometer) {
            this.SetPRM(coefficient, offset, subchannel);
        }

        public SF08(double coefficient, double offset)
            : this(coefficient, offset, 0) { }

        public SF08(Radiometer radiometer, double coefficient, double offset)
            : this(radiometer, coefficient, offset, 0) { }

        private void SetPRM(double coefficient, double offset, int subchannel)
        {
            this.coefficient = coefficient;
            this.offset = offset;
            this.subchannel = subchannel;
        }

        public void Readin(byte[] packet) {
            if(packet == null)
                throw new ArgumentNullException("packet");

            if(packet.Length < 11)
                throw new ArgumentOutOfRangeException("packet");

            byte[] newpacket = new byte[packet.Length];
            Array.Copy(packet, newpacket, newpacket.Length);

            // Only packets whose first byte is the character '3', '0' or 's' are accepted; any
            // other first byte raises ArgumentOtherDeviceException.
            if(newpacket[0] != '3' && newpacket[0] != '0' && newpacket[0] != 's')
                throw new ArgumentOtherDeviceException();

            // The temperature is parsed from the final three bytes of the packet.
            temperature = new Temperature(Custom.GetDouble(newpacket, newpacket.Length - 3, 3));

            // Subchannels above 1 step six bytes per channel from index 3. Subchannel 2 reads at 9
            // and needs at least 18 bytes; subchannel 3 reads at 15 and needs 24.
            if(subchannel > 1) {
                if(newpacket.Length < 3 + 6 * subchannel + 3)
                    throw new ArgumentOtherDeviceException();

                this.Readin(Custom.GetDouble(newpacket, 3 + 6 * (subchannel - 1), 6, 3));
            } else if(newpacket.Length > 11) {
                this.Readin(Custom.GetDouble(newpacket, 3, 6, 3));
            } else {
                // An 11-byte packet has a five-wide field and carries its sign in byte 1, where
                // the character '2' means negative.
                int sign = (newpacket[1] == '2' ? -1 : 1);
                this.Readin(sign * Custom.GetDouble(newpacket, 3, 5, 3));
            }
        }

        public virtual void Readin(double millivolt) {
            double m = (offset + (this.mV = millivolt));
            // Example: offset 0.5, 9.5 mV and coefficient 10 give 3.6. A zero coefficient yields
            // infinity or NaN rather than an exception.
            base.Readin(new Sunlight(m / coefficient * 3.6));
        }

        public override string ToString() {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Coefficient: {0}, Offset: {1}", coefficient, offset);
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            base.GetInstrumentData(info);
            info.AddValue("Millivolt", Math.Round(mV,3));
        }

    }
}
