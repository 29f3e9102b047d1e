/*
 * Parses a packet of at least 16 bytes whose first byte is 98 into two temperatures and a mass.
 * The status byte is mapped to State and the numeric fields are read with Custom.GetDouble. The
 * resulting Argument keeps the mass scaled to millimetres, so it can be handled as a
 * Precipitation.
 */
using System;
using System.Text;

namespace CYVENIA.Meteo.Service
{
	public static class D6448
	{
		public static Measuring Parse(byte[] packet)
		{
			if (packet == null)
				throw new ArgumentNullException();
			if (packet.Length < 16)
				throw new ArgumentOutOfRangeException();
			byte[] data = new byte[packet.Length];
			Array.Copy(packet, data, data.Length);
			if (data[0] == 98)
			{
				State state = GetStatus(data[1]);
				// The first temperature is at offset 2 and the second at offset 6, four bytes
				// each; the mass is at offset 10 and is six bytes long. The last argument is 1 for
				// the temperatures and 2 for the mass.
				double t1 = Custom.GetDouble(packet, 2, 4, 1);
				double t2 = Custom.GetDouble(packet, 6, 4, 1);
				double mass = Custom.GetDouble(packet, 10, 6, 2);
				return new Argument(state, t1, t2, mass);
			}
			else
			{
				throw new ArgumentOtherDeviceException();
			}
		}

		/// <summary>
		/// Bytes 48, 49 and 50 map to named states; any other byte is cast unchanged, so the result
		/// may hold bits that have no name.
		/// </summary>
		private static State GetStatus(int s)
		{
			switch (s)
			{
				case 48:
					return State.Correct;
				case 49:
					return State.OutOfTemperatureRange;
				case 50:
					return State.NegativeValueOfMass;
				default:
					return (State)s;
			}
		}

		public sealed class Argument : Precipitation
		{
			private State state;
			private Temperature temperature_1;
			private Temperature temperature_2;

			public State State
			{
				get { return state; }
			}
			public Temperature T1
			{
				get { return temperature_1; }
			}
			public Temperature T2
			{
				get { return temperature_2; }
			}
			public double Mass
			{
				// Reverses the constructor's scaling: a mass of 12.40 is stored as 0.62 mm and
				// read back here as 12.40.
				get { return Millimetres * 20; }
			}

			internal Argument(State state, 
				double temperature_1,
				double temperature_2,
				double mass) : base(mass * 0.05)
			{
				this.state = state;
				this.temperature_1 = new Temperature(temperature_1);
				this.temperature_2 = new Temperature(temperature_2);
			}

			public override string ToString()
			{
				return base.ToString() +
					String.Format(", Temperature 1: {0}, Temperature 2: {1}, Mass: {2}, State: '{3}'", 
					Custom.GetString(temperature_1.Celsius, "f1", 5),
					Custom.GetString(temperature_2.Celsius, "f1", 5),
					Custom.GetString(Mass, "f2", 7),
					state);
			}
		}

		[Flags]
		public enum State
		{
			Correct = 0,
			OutOfTemperatureRange = 1,
			NegativeValueOfMass = 2,
		}
	}
}
