/*
 * Generic base for instruments. It holds the latest measurement, an optional history queue trimmed
 * by count or by age in minutes, and a PacketReadin event. Derived classes override Readin, update
 * their own state, then call this Readin, which stores the value through Peek and raises the
 * event.
 */
using System;
using System.Collections.Generic;

namespace CYVENIA.Meteo.Service
{
	public abstract class Instrument<T> : MarshalByRefObject, IInstrument where T : Measuring
	{
        public abstract void GetInstrumentData(InstrimentInfo info);
        protected T measuring;
        protected int period;
        protected int countPeriod;
        
        protected Queue<T> h = new Queue<T>();

        protected Queue<T> Packets
        {
            get { return h; }
        }

        public Instrument()
        { }

        public Instrument(Instrument<T> instrument)
        {
            period = instrument.period;
            // Copies period and the queued history; countPeriod and the current measurement keep
            // their defaults.
            h = new Queue<T>(instrument.h);
        }

        private EventHandler packetReadin;
        private readonly object readin_event_lock = new object();

		public event EventHandler PacketReadin
		{
			add
			{
				lock (readin_event_lock)
				{
					packetReadin += value;
				}
			}
			remove
			{
				lock (readin_event_lock)
				{
					packetReadin -= value;
				}
			}
		}

		protected virtual void OnPacketReadin()
		{
			// The local copy stops a handler removed on another thread between the check and the
			// call from causing a null call; EventArgs are passed as null.
			EventHandler temp = packetReadin;
			if (temp != null)
				temp(this, null);
		}
        
        public T Measuring
		{
			get
			{
				return measuring;
			}
		}

		public virtual void Readin(T measuring)
		{
			if (measuring != null)
			{
				this.Peek(measuring);
				OnPacketReadin();
			}
			else
				throw new ArgumentNullException("Measuring");
		}

        protected void Peek(T measuring)
        {
            this.measuring = measuring;

            // Если период задан измерениями
            if (countPeriod > 0)
            {
                h.Enqueue(measuring);
                while (h.Count > countPeriod)
                    h.Dequeue();
            }

            // Если период задан временем
            if (period > 0)
            {
                h.Enqueue(measuring);
                // Example: with period 10, entries at 10:00 and 10:05, and a new one at 10:12,
                // only 10:00 is dropped. The new entry itself always stays, so Peek never meets an
                // empty queue.
                while ((measuring.Time - h.Peek().Time).TotalMinutes > period)
                    h.Dequeue();
            }

        }
	}
}
