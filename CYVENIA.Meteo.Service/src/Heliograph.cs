/*
 * Tracks sunshine from successive Sunshining measurements: when the current or last sunny spell
 * started and ended, when the last packet came, and the sunshine total for the current day. Readin
 * updates these whenever the sun flag changes, then passes the value to Instrument's Readin, which
 * stores it and raises PacketReadin. SetTimeOutShining closes an open spell when packets stop.
 * Readin detects day changes by the day of the month.
 */
using System;
namespace CYVENIA.Meteo.Service
{
	public class Heliograph : Instrument<Sunshining>
	{
        protected DateTime? start_shining = null;
        protected DateTime? end_shining = null;
        protected DateTime? last_packet = null;
        /// <summary>
        /// Sunshine from finished spells of the current day; reset when a reading falls on another
        /// day.
        /// </summary>
        protected TimeSpan dayShining = TimeSpan.Zero;
		
		public Heliograph()
        {}
        public Heliograph(Heliograph heliograph): base(heliograph)
        {}
		
        public Sunshining Shining
		{
			get
			{
                return measuring;
			}
			set
            {
				measuring = value;
			}
		}
        protected bool Shines
        {
            set
            {
                measuring.Shines = value;
            }
        }

		public DateTime? StartShining
		{
            get
            {
                return start_shining;
            }
        }
		public DateTime? EndShining
		{
            get
            {
                return end_shining;
            }
        }
        public DateTime? LastPacket
        {
            get
            {
                return last_packet;
            }
        }


		public TimeSpan Duration
		{
			get
			{
				if (start_shining.HasValue)
				{
					// Example: a spell that started at 10:00 and is still shining at 10:45 gives
					// 45 minutes; once it ends, end minus start.
					if (!this.Shining.Shines)
						return end_shining.Value - start_shining.Value;
					else
						return measuring.TrueTime - start_shining.Value;
				}
				else
					return TimeSpan.Zero;
			}
		}
		
        public TimeSpan DayDuration
        {
            get
            {
            	if (this.Shining == null)
            		return TimeSpan.Zero;

                // An open spell that began on an earlier date counts only from midnight. Otherwise
                // the open part is added to the day total: 2 h plus 14:00 to 14:30 gives 2.5 h.
                if (Shining.Shines)
                {
                    if (start_shining.Value.Date < Shining.TrueTime.Date)
                        return Shining.TrueTime.TimeOfDay;
                    else
                        return dayShining + (measuring.TrueTime - start_shining.Value);
                }
                else
                {
                	return dayShining;
                }
			}
        }

        public override void Readin(Sunshining value)
        {
            last_packet = value.TrueTime;
            
            if (Shining != null)
            {
                // Only a change of the flag moves the spell boundaries; an unchanged flag just
                // resets the day total when the day of month changes.
                if (Shining.Shines != value.Shines)
                {
                    if (value.Shines == false)
                    {
                        end_shining = value.TrueTime;
                        // A spell that crosses midnight credits only the part after midnight to
                        // the new day.
                        if (value.TrueTime.Day != start_shining.Value.Day)
                        {
                            dayShining = value.TrueTime.TimeOfDay;
                        }
                        else
                        {
                            dayShining += end_shining.Value - start_shining.Value;
                        }
                    }
                    if (value.Shines == true)
                    {
                        start_shining = value.TrueTime;
                        if (value.TrueTime.Day != end_shining.Value.Day)
                            dayShining = TimeSpan.Zero;
                    }
                }
                else
                {
                    if (value.TrueTime.Day != this.Shining.TrueTime.Day)
                        dayShining = TimeSpan.Zero;
                }
            }
            else
            {
				if (value.Shines == true)
					start_shining = value.TrueTime;
				else
					end_shining = value.TrueTime;
            }
            Shining = value;

			// Stores the value again through Peek, keeps the history and raises PacketReadin.
			base.Readin(value);
        }

        /// <summary>
        /// Closes an open spell at vtime as if the sun had stopped, and clears Shines on the
        /// current measurement object itself; needs a current measurement.
        /// </summary>
        protected void SetTimeOutShining(DateTime vtime)
        {
            if (this.Shining.Shines)
            {
                end_shining = vtime;
                if (vtime.Day != start_shining.Value.Day)
                {
                    dayShining = vtime.TimeOfDay;
                }
                else
                {
                    dayShining += end_shining.Value - start_shining.Value;
                }
                this.Shining.Shines = false;
            }
        }
        
        public void GetInstrumentDataRu(InstrimentInfo info)
		{
        	// Both methods need a current measurement.
        	info.AddValue("Солнце", this.Measuring.Shines ? "есть" : "нет");
		}
        public override void GetInstrumentData(InstrimentInfo info)
        {
            info.AddValue("Sun", this.Measuring.Shines ? "yes" : "no");
        }
	}
}
