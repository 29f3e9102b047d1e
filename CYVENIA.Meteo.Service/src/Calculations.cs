using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>Набор алгоритмов и констант, которые используются в расчётном устройстве и датчике точки росы</summary>
    public static class Calculations
    {
        /// <summary>Вычисляет точку росы в градусах Цельсия на основе входных данных</summary>
        /// <param name="temperature">Сухой термометр</param>
        /// <param name="humidity">Относительная влажность, %</param>
        /// <returns>Точка росы, градусы Цельсия</returns>
        public static double Dewpoint(double temperature, double humidity)
        {
            double a = 17.27;
            double b = 237.7;
            // Magnus approximation with a = 17.27 and b = 237.7 °C. A humidity of 0 gives Log(0) =
            // −∞. Humidity is in percent, so 100 gives a dew point equal to the temperature.
            double alpha = a * temperature / (b + temperature) + Math.Log(humidity / 100);
            return b * alpha / (a - alpha);
        }

        /// <summary>Алгоритм описан в ГОСТ Р 52350.29.2-2005 Приборы метеорологические аэродромные, Часть 29.2. Дополнительные методы контроля</summary>
        /// <param name="drybulb">Сухой термометр, градусы Цельсия</param>
        /// <param name="wetbulb">Мокрый термометр, градусы Цельсия</param>
        /// <param name="pressure">Давление, кПа</param>
        /// <returns>Точка росы, градусы Цельсия</returns>
        public static double Dewpoint(double drybulb, double wetbulb, double pressure)
        {
            // The wet-bulb saturation pressure in hPa, minus the psychrometric term, gives the
            // actual vapour pressure. A non-positive alpha makes the logarithm NaN.
            double alpha = 6.112 * Math.Exp(17.62 * wetbulb / (243.12 + wetbulb)) - pressure * (drybulb - wetbulb) * 0.00066 * (1 + 0.00115 * wetbulb);
            // Inverts the Magnus formula with 17.62 and 243.12. For example, alpha = 6.112 hPa
            // gives a dew point of 0 °C.
            return 243.12 * Math.Log(alpha / 6.112) / (17.62 - Math.Log(alpha / 6.112));
        }

        /// <summary>Алгоритм описан в ГОСТ Р 52350.29.2-2005 Приборы метеорологические аэродромные, Часть 29.2. Дополнительные методы контроля</summary>
        /// <param name="drybulb">Сухой термометр, градусы Цельсия</param>
        /// <param name="wetbulb">Мокрый термометр, градусы Цельсия</param>
        /// <param name="pressure">Давление, кПа</param>
        /// <returns>Относительная  влажность, %</returns>
        public static double Humidity(double drybulb, double wetbulb, double pressure)
        {
            double e1 = 6.112 * Math.Exp(17.67 * drybulb / (drybulb + 243.5));
            // This uses the constants 17.67 and 243.5, which differ from the 17.62 and 243.12 used
            // in Dewpoint. The ratio e2/e1 is scaled to percent.
            double e2 = 6.112 * Math.Exp(17.67 * wetbulb / (wetbulb + 243.5)) - pressure * (drybulb - wetbulb) * 0.00066 * (1 + 0.00115 * wetbulb);
            return 100 * e2 / e1;
        }
    }
}
