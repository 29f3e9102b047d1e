/*
 * Holds one luminance reading, which Brightnessmeter averages and SL02 builds from device packets.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public class Brightness : Measuring
    {
        double brightness;

        /// <summary>
        /// Gets luminance value [0..170000]
        /// </summary>
        public double Luminance
        {
            get
            {
                return this.brightness;
            }
        }

        internal Brightness(double brightness)
        {
            this.brightness = brightness;
        }

        internal Brightness(double brightness, DateTime time)
        {
            this.brightness = brightness;
        }

        public override string ToString()
        {
            // Invariant formatting with four decimals, padded to six characters: 1 becomes
            // "1.0000", while 12.5 becomes "12.5000" with no padding.
            return String.Format("Brightness: {0}", Custom.GetString(brightness, "f4", 6));
        }
    }
}
