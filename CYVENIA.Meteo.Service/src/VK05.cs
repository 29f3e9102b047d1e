/*
 * Heliograph fed directly with device packets. Readin(byte[]) checks the first byte, keeps the
 * status bits from the second and the sun flag from the fourth, and passes a new Sunshining to
 * Heliograph's Readin. TimeOutState closes the spell and marks the state when packets stop. The
 * status is reported as English text restricted to temperature and timeout.
 */
using System;
using CYVENIA.Communication;
namespace CYVENIA.Meteo.Service
{
	public class VK05 : Heliograph
	{
		private VK05.State device_state;
		private bool sun_state;
	
		public VK05()
		{}
        public VK05(Heliograph heliograph) : base (heliograph)
		{}

		public void Readin(byte[] packet)
		{
			if (packet == null)
				throw new ArgumentNullException();
			if (packet.Length < 4)
				throw new ArgumentOutOfRangeException();
			byte[] data = new byte[packet.Length];
			Array.Copy(packet, data, data.Length);
			// Same layout as D6257: at least four bytes, first byte 60, and sun only when the
			// fourth byte is 49.
			if (data[0] == 60)
			{
				device_state = GetStatus(data[1]);
				if (data[3] == 49)
					sun_state = true;
				else
					sun_state = false;
				Sunshining measuring = new Sunshining(sun_state);
				base.Readin(measuring);
			}
			else
			{
				// The rejected packet is added to the message as space-separated two-digit hex
				// bytes.
				string ls_temp = "";
				foreach (byte lb_temp in data)
				{
					ls_temp += " " + lb_temp.ToString("X2");
				}
				throw new ArgumentOtherDeviceException("The packet is not appropriate. -->" + ls_temp);
			}
		}

        public State DeviceState
        {
            get
            {
                return device_state;
            }
        }
        /// <summary>
        /// Needs an earlier packet, because last_packet.Value throws when none was read. The
        /// TimeOut bit lasts only until the next packet, whose status holds just the low four bits.
        /// </summary>
        public void TimeOutState()
        {
            this.SetTimeOutShining(last_packet.Value);
            this.device_state |= State.TimeOut;

        }

		private static State GetStatus(byte s)
		{
			// 0x3A gives 0x0A, Break plus Heating.
			return (State)(s & 0x0F);
		}

		private string GetStatusRu(State s)
		{
			string ls_temp = "";
			// Same rules as GetStatus below, with Russian text.
			if ((s & (State.ShortCircuit | State.Break | State.TemperatureRange | State.TimeOut)) == 0)
				ls_temp = "Исправен.";
			else
			{
				if ((s & State.Break) != 0)
					ls_temp += "Вероятен обрыв фотоприемника.";
				if ((s & State.ShortCircuit) != 0)
					ls_temp += " Вероятно КЗ фотоприемника.";
				if ((s & State.TemperatureRange) != 0)
					ls_temp += " Выход температуры за пределы (меньше 5°С и больше 50°С).";
                if ((s & State.TimeOut) != 0)
                    ls_temp += " Тайм-Аут";
			}
			if ((s & State.Heating) == State.Heating)
				ls_temp += " Включен обогрев.";
			return ls_temp.Trim();
		}

        private string GetStatus(State s)
        {
            string ls_temp = "";
            // Heating is appended in every case: Break|Heating gives "Break Heating", and Heating
            // alone gives "Correct Heating".
            if ((s & (State.ShortCircuit | State.Break | State.TemperatureRange | State.TimeOut)) == 0)
                ls_temp = "Correct";
            else
            {
                if ((s & State.Break) != 0)
                    ls_temp += "Break";
                if ((s & State.ShortCircuit) != 0)
                    ls_temp += " ShortCircuit";
                if ((s & State.TemperatureRange) != 0)
                    ls_temp += " OutOfTemperatureRange";
                if ((s & State.TimeOut) != 0)
                    ls_temp += " TimeOut";
            }
            if ((s & State.Heating) == State.Heating)
                ls_temp += " Heating";

            return ls_temp.Trim();
        }

		public override void GetInstrumentData(InstrimentInfo info)
		{
			base.GetInstrumentData(info);
			// Only TemperatureRange and TimeOut are passed, so Break|Heating is reported as
			// Correct.
			info.AddValue("State", this.GetStatus(this.device_state & (State.TemperatureRange | State.TimeOut)));
		}
		
		[Flags]
		public enum State
		{
			Correct = 0,
			Heating = 8,
			ShortCircuit = 1, // Замкнут
			Break = 2, // Разомкнут
			TemperatureRange = 4,
            TimeOut = 16, // Таймаут
		}
	}
}
