using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>Дальность видимости</summary>
    /// <threadsafety static="true" instance="true"/>
    public class Visibility :Measuring
    {
        #region Properties (3)

        /// <summary>
        /// Значение дальности видимости в метрах
        /// </summary>
        public double MVR
        {
            get { return this.range; }
        }

        /// <summary>Значение дальности видимости, округлённое согласно международному стандарту</summary>
        public int RoundingIAW824
        {
            get
            {
                // Conversion rounds to the nearest metre. The value is then truncated down to a
                // step of 50 m below 800, 100 m below 5000, and 1000 m above that. For example,
                // 777 becomes 750 and 4321 becomes 4300.
                int vv = Convert.ToInt32(range);
                if (vv < 800)
                {
                    return vv - vv % 50;
                }
                if (vv < 5000)
                {
                    return vv - vv % 100;
                }
                return vv - vv % 1000;
            }
        }

        /// <summary>
        /// Значение дальности видимости для заданного уровня подсветки
        /// </summary>
        /// <param name="background">Яркость подсветки, вычисленная по гистограмме RΦ</param>
        /// <returns>Значение дальности видимости</returns>
        public int RVR(double background)
        {
            return RVR(background, 1000);
        }

        /// <param name="background">Яркость подсветки, вычисленная по гистограмме RΦ</param>
        /// <param name="intensity">Сила света ВПУ</param>
        public int RVR(double background, double intensity)
        {
            // Background luminance below 1 is rejected. This also keeps Log10 away from zero and
            // negative values.
            if (background < 1)
            {
                throw new ArgumentOutOfRangeException("Luminance");
            }
            // temp1 is the illuminance threshold: 10^(0.887·log10(B) − 6.95).
            double temp1 = Math.Pow(10, 0.887 * Math.Log10(background) - 6.95);
            double temp2 = Math.Log(0.05);
            // Solves Allard's law for range L, where Et = I·exp(L·ln0.05/MVR)/L². The fixed-point
            // iteration starts from L = MVR, runs ten times, and is used only when the first
            // estimate exceeds MVR. Otherwise the result is MVR truncated to an integer.
            double L = MVR / temp2 * Math.Log(MVR * MVR * temp1 / intensity);
            if (L > MVR)
            {
                for (int i = 0; i < 10; i++)
                {
                    L = MVR / temp2 * Math.Log(L * L * temp1 / intensity);
                }
                return Convert.ToInt32(L);
            }
            return (int)MVR;
        }

        #endregion Properties

        protected double range;

        #region Constructor

        /// <summary>Информация о дальности видимости</summary>
        /// <param name="range">Значение дальности видимости</param>
        internal Visibility(double range)
        {
            this.range = range;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Возвращает строку, представляющую данные объекта
        /// </summary>
        /// <returns>Строка, представляющая данные объекта</returns>
        public override string ToString()
        {
            return string.Format("Visibility: {0}", Custom.GetString((int)range, 5));
        }

        #endregion Methods
    }
}
