/*
 * Keeps cloudbase readings and reports the lowest one among those no older than period minutes.
 * Readin passes the reading to Peek, caches the result in Average and raises the packet event.
 * NewAverage recomputes on demand, which also drops stale packets. GetInstrumentData writes three
 * layers, shown as "----" when a layer holds 99999, and the vertical flag.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class Ceilometer : Instrument<Cloudbase>
    {
        Cloudbase average;

        public Ceilometer()
        {
            this.period = 1;
        }

        public Cloudbase Average
        {
            get { return this.average; }
        }

        public Cloudbase NewAverage
        {
            get
            {
                return GetMinAverage();
            }
        }

        /// <summary>
        /// Readin measuring and update information.
        /// </summary>
        /// <param name="measuring">Cloudbase information</param>
        public override void Readin(Cloudbase measuring)
        {
            if (measuring == null)
            {
                throw new ArgumentNullException("Measuring");
            }
            Peek(measuring);
            average = GetMinAverage();
            OnPacketReadin();
        }

        private Cloudbase GetMinAverage()
        {
            // A period of zero or less disables pruning. Removal stops at the first head packet
            // that is within the window, so with period 1 and packets aged 90 s then 30 s only the
            // first is dropped.
            if (period > 0)
            {
                while (Packets.Count > 0 && (DateTime.Now - Packets.Peek().Time).TotalMinutes > period)
                {
                    Packets.Dequeue();
                }
            }
            if (Packets.Count > 0)
            {
                // Ties keep the later packet, because Cloudbase.Min returns its second argument
                // unless the first is strictly lower.
                Cloudbase minAverage = Packets.Peek();
                foreach (Cloudbase cb in Packets)
                {
                    minAverage = Cloudbase.Min(minAverage, cb);
                }
                return minAverage;
            }
            return null;
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            if (this.Measuring[0] == 99999)
            {
                info.AddValue("Layer 1", "----");
            }
            else
            {
                info.AddValue("Layer 1", this.Measuring[0]);
            }
            if (this.Measuring[1] == 99999)
            {
                info.AddValue("Layer 2", "----");
            }
            else
            {
                info.AddValue("Layer 2", this.Measuring[1]);
            }
            if (this.Measuring[2] == 99999)
            {
                info.AddValue("Layer 3", "----");
            }
            else
            {
                info.AddValue("Layer 3", this.Measuring[2]);
            }
            info.AddValue("Vertical", this.Measuring.Vertical);
        }
    }
}
