/*
 * Holds an amount of precipitation in millimetres, derives a gram figure by multiplying by 20, and
 * adds two amounts into a new object.
 */
namespace CYVENIA.Meteo.Service {
    public class Precipitation: Measuring {
        protected double millimetres;

        public double Millimetres { get { return millimetres; } }
        /// <summary>
        /// Example: 1.5 mm gives 30.
        /// </summary>
        public double Grams { get { return millimetres * 20; } }

        internal Precipitation() { millimetres = 0; }
        internal Precipitation(double millimetres) { this.millimetres = millimetres; }

        public override string ToString() {
            return string.Format("Precipitation: {0}", Custom.GetString(millimetres, "f4", 6));
        }

        /// <summary>
        /// Returns a new instance and leaves both operands unchanged.
        /// </summary>
        public static Precipitation operator+ (Precipitation a, Precipitation b) {
            return new Precipitation(a.Millimetres + b.Millimetres);
        }
    }
}
