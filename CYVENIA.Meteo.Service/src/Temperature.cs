/*
 * Holds a fixed Celsius value, derives Fahrenheit and Kelvin when read, and computes a dew point
 * through Calculations.Dewpoint.
 */
namespace CYVENIA.Meteo.Service {
    public class Temperature: Measuring {
        private readonly double celsius;

        public double Celsius { get { return celsius; } }
        /// <summary>
        /// Example: 20 °C gives 68 °F and 293.15 K.
        /// </summary>
        public double Fahrenheit { get { return 1.8 * celsius + 32; } }
        public double Kelvin { get { return celsius + 273.15; } }

        internal Temperature(double celsius) { this.celsius = celsius; }

        public Temperature Dewpoint(Humidity humidity) {
            // A null humidity throws when Relative is accessed.
            return new Temperature(Calculations.Dewpoint(this.celsius, humidity.Relative));
        }

        public override string ToString() {
            return string.Format("Celsius: {0}", Custom.GetString(celsius, "f1", 5));
        }
    }
}
