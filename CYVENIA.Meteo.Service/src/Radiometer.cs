/*
 * Instrument for Sunlight readings. Its Total averages the Radiation of the readings held in the
 * base history and scales the mean by 3.6.
 */
using System;

namespace CYVENIA.Meteo.Service {
    public class Radiometer: Instrument<Sunlight> {
        public Radiometer()
            : base() {
            this.period = 60;
        }

        public Radiometer(Radiometer radiometer)
            : base(radiometer) { }

        public Sunlight Total {
            get {
                if(this.h.Count > 0) {
                    double energy = 0;

                    foreach(Sunlight sunlight in this.h)
                        energy += sunlight.Radiation;

                    // Example: readings of 100 and 200 average 150 and give 540, and an empty
                    // history gives 0.
                    return new Sunlight(3.6 * (energy / this.h.Count));
                }

                return new Sunlight(0);
            }
        }

        public override void GetInstrumentData(InstrimentInfo info)
        {
            info.AddValue("Radiation", Math.Round(Measuring.Radiation, 4));
        }
    
    }
}
