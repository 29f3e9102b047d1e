/*
 * Anemometer that decodes its own packets. The first byte must be the character '2', the next
 * carries the status, and then come angle and speed as digit fields scaled down by ten. Decoded
 * values go through Anemometer.Readin. Once any packet has set the status, GetInstrumentData adds
 * it after the base speed and angle.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class SF03 : Anemometer
    {
        public SF03()
        {
        }

        public SF03(Anemometer anemometer)
            : base(anemometer)
        {
        }

        /// <summary>
        /// Null until the first accepted packet, which keeps State out of the recorded data.
        /// </summary>
        private State? state;

        public State? DeviceState
        {
            get { return state; }
        }

        public void Readin(byte[] packet)
        {
            if (packet == null)
            {
                throw new ArgumentNullException();
            }
            if (packet.Length < 9)
            {
                throw new ArgumentOutOfRangeException();
            }
            Byte[] localPacket = new Byte[packet.Length];
            Array.Copy(packet, localPacket, localPacket.Length);
            if (localPacket[0] == '2')
            {
                state = GetState(localPacket[1]);
                // Bytes 2..4 and 5..8 are divided by 10: "123" gives an angle of 12.3 and "0045" a
                // speed of 4.5.
                double angle = Custom.GetDouble(localPacket, 2, 3, 1);
                double speed = Custom.GetDouble(localPacket, 5, 4, 1);
                Readin(new Wind(speed, angle));
            }
            else
            {
                // A wrong leading byte throws before anything is stored, leaving the state and
                // readings unchanged.
                throw new ArgumentOtherDeviceException();
            }
        }

        static State GetState(int s)
        {
            // Characters '0' to '7' map to the flag set with the same bits, so '5' gives Unsealed
            // | ErrAngleSensor (1 + 4); any other byte is cast as it is.
            switch (s)
            {
                case '0':
                    return SF03.State.Correct;
                case '1':
                    return SF03.State.Unsealed;
                case '2':
                    return SF03.State.ErrROMTest;
                case '3':
                    return SF03.State.Unsealed | State.ErrROMTest;
                case '4':
                    return SF03.State.ErrAngleSensor;
                case '5':
                    return SF03.State.Unsealed | State.ErrAngleSensor;
                case '6':
                    return State.ErrROMTest | State.ErrAngleSensor;
                case '7':
                    return State.Unsealed | State.ErrROMTest | State.ErrAngleSensor;
                default:
                    return (State)s;
            }
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            base.GetInstrumentData(info);
            if (state != null)
            {
                info.AddValue("State", state);
            }
        }

        [Flags]
        public enum State
        {
            Correct = 0,
            Unsealed = 1,
            ErrROMTest = 2,
            ErrAngleSensor = 4
        }
    }
}
