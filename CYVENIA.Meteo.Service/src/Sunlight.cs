/*
 * Holds a radiation value and exposes a corrected time computed by DataElement.TrueTimeCalculation
 * from the inherited Time.
 */
namespace CYVENIA.Meteo.Service {
    public class Sunlight: Measuring {
        private double radiation;

        public double Radiation { get { return radiation; } }

        internal Sunlight(double radiation) { this.radiation = radiation; }
        internal Sunlight(double radiation, System.DateTime time) {
            this.radiation = radiation;
        }

        public System.DateTime TrueTime {
            get {
                // Passes false with the measurement's own Time; Sunshining.TrueTime makes the same
                // call.
                return DataElement.TrueTimeCalculation(false,Time);
            }
        }

        public override string ToString() {
            return string.Format("Radiation: {0}", Custom.GetString(radiation, "f3", 6));
        }
    }
}
