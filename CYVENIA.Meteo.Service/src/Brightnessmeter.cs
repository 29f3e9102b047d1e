/*
 * Exposes the latest brightness reading through Simple and the plain mean of every queued packet
 * through Average, and records both.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class Brightnessmeter : Instrument<Brightness>
    {
        public Brightnessmeter()
        {
            countPeriod = 4;
        }

        public Brightnessmeter(Brightnessmeter brightnessmeter)
            : base(brightnessmeter)
        {
        }

        public Brightness Simple
        {
            get
            {
                return this.measuring;
            }
            set
            {
                this.measuring = value;
            }
        }

        public Brightness Average
        {
            get
            {
                // An empty queue yields a zero reading, never null; for readings 100 and 300 the
                // result is 200.
                if (Packets.Count > 0)
                {
                    Double br = 0;
                    foreach (Brightness brightness in Packets)
                    {
                        br += brightness.Luminance;
                    }
                    return new Brightness(br / Packets.Count);
                }
                else
                {
                    return new Brightness(0);
                }
            }
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            // Simple must hold a reading, or reading its Luminance throws.
            info.AddValue("Brightness", Simple.Luminance);
            info.AddValue("Average", Average.Luminance);
        }
    }
}
