/*
 * Parses a sunshine sensor packet into an Argument that joins the sun flag with the sensor's
 * status bits. Only packets of at least four bytes whose first byte is 60 are accepted; any other
 * first byte raises ArgumentOtherDeviceException with no device type.
 */
using System;

namespace CYVENIA.Meteo.Service
{
	public static class D6257
	{
		public static Argument Parse(byte[] packet)
		{
			if (packet == null)
				throw new ArgumentNullException();
			if (packet.Length < 4)
				throw new ArgumentOutOfRangeException();
			byte[] data = new byte[packet.Length];
			Array.Copy(packet, data, data.Length);
			if (data[0] == 60)
			{
				State state = Argument.GetStatus(data[1]);
				bool shining = false;
				// Only the exact value 49 in the fourth byte counts as sunshine; every other value
				// means no sun.
				if (data[3] == 49)
					shining = true;
				return new Argument(state, shining);
			}
			else
			{
				throw new ArgumentOtherDeviceException();
			}
		}

		public class Argument : Sunshining
		{
			private State state;

			public State State
			{
				get { return state; }
			}
			public Sunshining Shining
			{
				get { return sun_shining; }
			}

			private Sunshining sun_shining;

			internal Argument(State state, bool shining): base(shining)
			{
				this.state = state;
				this.sun_shining = new Sunshining(shining);
			}

			/// <summary>
			/// Keeps the low four bits, so 0x3A gives 0x0A (Break plus Heating), and TimeOut (16)
			/// can never come from a packet.
			/// </summary>
			public static State GetStatus(byte s)
			{
				return (State)(s & 0x0F);
			}

			public override string ToString()
			{
				return base.ToString() + String.Format("Солнце: {0}", sun_shining);
			}
		}

		[Flags]
		public enum State
		{
			Correct = 0,
			Heating = 8,
			ShortCircuit = 1, // Замкнут
			Break = 2, // Разомкнут
			TemperatureRange = 4,
			TimeOut = 16,
		}
	}
}
