/*
 * Tracks wind readings and, on each Readin, refreshes several summaries in a fixed order. These
 * are the running maximum, a damped value folded from the previous damped value and the new
 * reading, and the gust as the largest of all queued Packets. Then come the average over Packets
 * no older than Minor minutes and the readings whose direction strays furthest either side of that
 * average. The getters only return what the last Readin stored. ZeroizeMaximum clears the maximum
 * so the next reading starts it afresh, and the copy constructor carries every summary over to a
 * new instance.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class Anemometer : Instrument<Wind>
    {
        private Wind maximum;
        private Wind gust;
        private Wind storage;
        private Wind average;
        private Wind ccwdiv;
        private Wind acwdiv;
        /// <summary>
        /// Age limit in minutes: packets up to and including this age count toward Average and the
        /// deviation search.
        /// </summary>
        int minor = 2;

        public Anemometer()
        {
            this.period = 10;
        }

        public Anemometer(Anemometer anemometer)
            : base(anemometer)
        {
            this.period = anemometer.period;
            this.minor = anemometer.minor;
            this.maximum = anemometer.maximum;
            this.gust = anemometer.gust;
            this.storage = anemometer.storage;
            this.average = anemometer.average;
            this.ccwdiv = anemometer.ccwdiv;
            this.acwdiv = anemometer.acwdiv;
        }

        public Wind Damped
        {
            get { return this.storage; }
        }

        public Wind Average
        {
            get { return this.average; }
        }

        public Wind Gust
        {
            get { return this.gust; }
        }

        public Wind Maximum
        {
            get { return this.maximum; }
        }

        public Wind CCWDeviation
        {
            get { return ccwdiv; }
        }

        public Wind ACWDeviation
        {
            get { return acwdiv; }
        }

        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        public void ZeroizeMaximum()
        {
            maximum = null;
        }

        public override void Readin(Wind measuring)
        {
            if (measuring == null)
            {
                throw new ArgumentNullException("Measuring");
            }
            this.Peek(measuring);
            // A null maximum, on a new instance or after ZeroizeMaximum, is seeded with the
            // reading itself instead of being compared.
            maximum = maximum == null ? measuring : Wind.Max(maximum, measuring);
            storage = storage == null ? measuring : Wind.Average(storage, measuring);
            gust = GetGust();
            average = GetAverage();
            // Cleared on every call, so each stays null when no recent packet lies on its side of
            // the average.
            ccwdiv = null;
            acwdiv = null;
            double avDir = average.Direction;
            double ccwdv = 0;
            double acwdv = 0;
            foreach (Wind wind in Packets)
            {
                if ((DateTime.Now - wind.Time).TotalMinutes <= minor)
                {
                    // The thresholds start at zero, so ccwdiv only takes packets with a negative
                    // difference and acwdiv only those with a positive one, each keeping the most
                    // extreme.
                    double currdiv = Wind.Difference(avDir, wind.Direction);
                    if (ccwdv > currdiv)
                    {
                        ccwdiv = wind;
                        ccwdv = currdiv;
                    }
                    if (acwdv < currdiv)
                    {
                        acwdiv = wind;
                        acwdv = currdiv;
                    }
                }
            }
            OnPacketReadin();
        }

        private Wind GetAverage()
        {
            Vector sum = new Vector();
            double speedSum = 0;
            int count = 0;
            // Vector and speed are averaged separately: speeds 4 and 6 give a speed of 5 whatever
            // their directions. Returns null when no packet is recent enough.
            foreach (Wind wind in Packets)
            {
                if ((DateTime.Now - wind.Time).TotalMinutes <= minor)
                {
                    sum += wind.Vector;
                    speedSum += wind.Speed;
                    count++;
                }
            }
            if (count > 0)
            {
                sum /= count;
                speedSum /= count;
                return new Wind(sum, speedSum);
            }
            return null;
        }

        private Wind GetGust()
        {
            // Unlike the average, the gust ignores packet age and scans everything in Packets,
            // starting from the head packet.
            if (Packets.Count > 0)
            {
                Wind wind = Packets.Peek();
                foreach (Wind curr in Packets)
                {
                    wind = Wind.Max(wind, curr);
                }
                return wind;
            }
            return null;
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            info.AddValue("Speed", this.Measuring.Speed);
            info.AddValue("Angle", this.Measuring.Direction);
        }
    }
}
