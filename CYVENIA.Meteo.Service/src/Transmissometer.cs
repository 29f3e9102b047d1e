/*
 * Instrument for Visibility readings that keeps a running smoothed value beside the base history
 * and can average that history.
 */
using System;

namespace CYVENIA.Meteo.Service {
    public class Transmissometer: Instrument<Visibility> {
        private Visibility smoothed;

        public Visibility Smoothed { get { return smoothed; } }

        public Visibility Averaged {
            get {
                // With no history or a zero period, the Measuring value of the base is returned
                // instead of a mean.
                if(h.Count == 0 || period == 0) return Measuring;

                double sum = 0;

                foreach(Visibility visibility in h)
                    sum += visibility.MVR;

                return new Visibility(sum / h.Count);
            }
        }

        public Transmissometer() : base() { }
        public Transmissometer(Transmissometer transmissometer)
            : base(transmissometer) {
            if(transmissometer.smoothed != null)
                smoothed = new Visibility(transmissometer.smoothed.MVR);
        }

        public override void Readin(Visibility measuring) {
            // A reading less than five minutes after the current smoothed value is averaged into
            // it, so 1000 then 2000 gives 1500. A longer gap, or the absence of a smoothed value,
            // restarts from the reading.
            if(smoothed != null && (measuring.Time - smoothed.Time).TotalMinutes < 5)
                smoothed = new Visibility((smoothed.MVR + measuring.MVR) / 2);
            else
                smoothed = measuring;

            base.Readin(measuring);
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            info.AddValue("Visibility", Measuring.MVR);
        }

    }
}
