/*
 * Radiometer that converts a millivolt reading with the inherited offset and coefficient, like
 * SF08, but clamps negative results to zero. Constructors without a channel use channel 1.
 */
using System;

namespace CYVENIA.Meteo.Service {
    public class SF06: SF08 {
        public SF06(double coefficient, double offset, int channel)
            : base(coefficient, offset, channel) { }

        public SF06(double coefficient, double offset)
            : base(coefficient, offset, 1) { }

        public SF06(Radiometer radiometer, double coefficient, double offset, int channel)
            : base(radiometer, coefficient, offset, channel) { }

        public SF06(Radiometer radiometer, double coefficient, double offset)
            : base(radiometer, coefficient, offset, 1) { }

        public override void Readin(double millivolt) {
            double m = (offset + (this.mV = millivolt));
            double sunlight = m / coefficient * 3.6;

            // Example: offset -2, 1 mV and coefficient 1 give -3.6, which is stored as 0.
            base.Readin(new Sunlight(Math.Max(sunlight, 0)));
        }
    }
}
