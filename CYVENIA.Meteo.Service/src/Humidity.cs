/*
 * Relative humidity, either given directly or computed by Calculations.Humidity from dry and wet
 * temperatures in Celsius and pressure in hectopascals.
 */
namespace CYVENIA.Meteo.Service
{
    public class Humidity : Measuring
    {
        private double relative;

        public double Relative
        {
            get
            {
                return relative;
            }
        }
        
        internal Humidity(double relative)
        {
            this.relative = relative;
        }

        public Humidity(Temperature air, Temperature wet, Pressure pressure)
        {
            this.relative = Calculations.Humidity(air.Celsius, wet.Celsius, pressure.Hectopascal);
        }
        public override string ToString()
        {
            return string.Format("Relative: {0}", Custom.GetString(relative, "f1", 5));
        }
    }
}
