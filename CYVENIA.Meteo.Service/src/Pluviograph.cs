/*
 * Follows a rain gauge's millimetre reading to detect rain events, their total and the recent
 * intensity. Readin compares each value with the previous measurement and with the oldest entry of
 * a one-minute queue. A rise opens a rain; more than 30 minutes without a rise, or a zero reading,
 * closes it. Readin then hands the value to Instrument's Readin. SetTimeOutPrecipitation closes a
 * rain when packets stop.
 */
using System;
using System.Collections.Generic;

namespace CYVENIA.Meteo.Service
{
	public class Pluviograph : Instrument<Precipitation>
	{
        protected DateTime? start_rain = null;
        protected DateTime? end_rain = null;
        protected Precipitation intensity = null;
        protected Precipitation rainfall = null;
        protected DateTime? last_positive_intensity = null;
        protected Queue<Precipitation> queue = new Queue<Precipitation>();


		public Pluviograph()
		{
		}
        public Pluviograph(Pluviograph pluviometer) : base(pluviometer)
		{}

        public DateTime? StartRain
		{
            get
            {
                return start_rain;
            }
        }
		public DateTime? EndRain
		{
            get
            {
                return end_rain;
            }
		}
        /// <summary>
        /// Time of the last rising reading.
        /// </summary>
        public DateTime? PreEndRain
        {
            get
            {
                return last_positive_intensity;
            }
        }

		/// <summary>
		/// Null before any rain; otherwise start to end, or start to the current measurement while
		/// the rain is still open.
		/// </summary>
		public TimeSpan? Duration
		{
			get
			{
				if (start_rain.HasValue)
				{
					if (end_rain.HasValue)
						return end_rain - start_rain;
					else
						return measuring.Time - start_rain;
				}
				else
					return null;
			}
		}

		public Precipitation Rainfall
		{
            get
            {
                return rainfall;
            }
        }
        public Precipitation Intensity
        {
            get
            {
                return intensity;
            }
        }

		public override void Readin(Precipitation value)
		{
            if (measuring != null)
            {
                // Обрабатываем жидкие осадки: количество сброшенной воды
                double deltahumidity = value.Millimetres - measuring.Millimetres;
                double DeltaTime = (value.Time - measuring.Time).TotalSeconds;

                // The head is taken before trimming, so it can be older than 60 s. Intensity is in
                // mm per minute: 1.0 to 1.3 mm over 58 s gives 0.3·60/58 ≈ 0.31. Equal times give
                // null, and a fall counts as 0.
                Precipitation PrevMeasuring = filtrQueue(value);
                intensity = ((value.Time - PrevMeasuring.Time).TotalSeconds > 0) ?
                    new Precipitation((Math.Max(value.Millimetres - PrevMeasuring.Millimetres, 0)) * 60 / (value.Time - PrevMeasuring.Time).TotalSeconds) :
                    null;
                
                if (deltahumidity > 0)	// осадки
                {
                    if (last_positive_intensity != null) // начались осадки
                    {
                        // сброс интенсивности на тридцать минут (1800 сек) почти ноль, но осадков может и не быть
                        if ((end_rain == null) && ((value.Time - last_positive_intensity.Value).TotalSeconds - DeltaTime >= 1800))
                        {
                            end_rain = last_positive_intensity.Value.AddSeconds(DeltaTime);
                        }
                        // A closed rain followed by a new rise always starts a new event and
                        // resets the total.
                        if (end_rain != null)
                        {
                            end_rain = null;
                            start_rain = value.Time;
                            rainfall = new Precipitation();

                        }
                    }
                    else
                    {
                        end_rain = null;
                        start_rain = value.Time;
                        rainfall = new Precipitation();
                    }
                    last_positive_intensity = value.Time;
                    // Adds this rise to the event total.
                    rainfall = new Precipitation(rainfall.Millimetres + Math.Max(0, deltahumidity));
                }
                else
                {
                    // A reading of exactly zero ends an open rain at once, one interval after its
                    // last rise.
                    if (value.Millimetres == 0)
                    {
                        if ((end_rain == null) && (last_positive_intensity != null))
                        {
                            end_rain = last_positive_intensity.Value.AddSeconds(DeltaTime);
                            rainfall = new Precipitation();
                        }
                    }
                    else
                    {
                        if ((last_positive_intensity != null) && (end_rain == null))
                        {
                            // Otherwise the rain ends only once more than 1800 s have passed since
                            // one interval after the last rise: with a last rise at 10:00 and 60 s
                            // steps, the 10:32 reading closes it at 10:01.
                            if ((value.Time - last_positive_intensity.Value.AddSeconds(DeltaTime)).TotalSeconds > 1800)
                            {
                                end_rain = last_positive_intensity.Value.AddSeconds(DeltaTime);
                                rainfall = new Precipitation();
                            }
                        }
                    }
                }
            }
            else
            {
                // First value: the event total starts empty and the queue is seeded so the next
                // reading has a reference.
                rainfall = new Precipitation();
                filtrQueue(value);
            }
            
			base.Readin(value);
		}

        /// <summary>
        /// Replaces the current measurement without going through Readin, so no rain tracking,
        /// history or event.
        /// </summary>
        protected void SetPrecipitation(double mm)
        {
            if (measuring == null)
                measuring = new Precipitation(mm);
            else
                measuring = new Precipitation(mm);
        }

        protected void SetTimeOutPrecipitation()
        {
            if (measuring == null)
            {
                measuring = new Precipitation();
            }
            else
            {
                // Closes an open rain at its last rise and clears last_positive_intensity, so the
                // next rise opens a new event.
                if (last_positive_intensity.HasValue)
                {
                    if (!end_rain.HasValue)
                        end_rain = last_positive_intensity;
                }
                last_positive_intensity = null;
            }
        }


        private Precipitation filtrQueue(Precipitation meass)
        {
            queue.Enqueue(meass);
            Precipitation PrevMeasuring = queue.Peek();
            while ((meass.Time - queue.Peek().Time).TotalSeconds > 60)
                queue.Dequeue();
            return PrevMeasuring;
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            // Reports the latest reading, not the event total; needs a current measurement.
            info.AddValue("Rainfall", this.Measuring.Millimetres);
        }
	}
}
