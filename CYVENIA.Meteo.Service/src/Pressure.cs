/*
 * Holds a pressure in hectopascals and converts it to pascals and millimetres of mercury when
 * read.
 */
namespace CYVENIA.Meteo.Service {
    public class Pressure: Measuring {
        private double hectopascal;

        public double Hectopascal { get { return hectopascal; } }
        public double Pascal { get { return 100 * hectopascal; } }
        /// <summary>
        /// Example: 1013.25 hPa gives 101325 Pa and about 760.0 mmHg.
        /// </summary>
        public double mmHg { get { return 0.75006 * hectopascal; } }

        internal Pressure(double hectopascal) { this.hectopascal = hectopascal; }

        public override string ToString() {
            return string.Format("Hectopascal: {0}", Custom.GetString(hectopascal, "f1", 5));
        }
    }
}
