/*
 * Radiometer variant that converts millivolts with the inherited calibration and clamps negative
 * radiation to zero. Constructors without a channel select channel 1, while those of SF08 select
 * 0.
 */
using System;

namespace CYVENIA.Meteo.Service {
    public class SF12 : SF08 {
        public SF12(double coefficient, double offset, int channel)
            : base(coefficient, offset, channel) { }

        public SF12(double coefficient, double offset)
            : base(coefficient, offset, 1) { }

        public SF12(Radiometer radiometer, double coefficient, double offset, int channel)
            : base(radiometer, coefficient, offset, channel) { }

        public SF12(Radiometer radiometer, double coefficient, double offset)
            : base(radiometer, coefficient, offset, 1) { }

        public override void Readin(double millivolt)
        {
            double m = (offset + (this.mV = millivolt));
            double sunlight = m / coefficient * 3.6;

            // Example: offset 0, -5 mV and coefficient 2 give -9, which is stored as 0.
            base.Readin(new Sunlight(Math.Max(sunlight, 0)));
        }
    }
}
