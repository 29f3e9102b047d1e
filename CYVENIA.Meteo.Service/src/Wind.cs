using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>Скорость и метод расчёта</summary>
    /// <threadsafety static="true" instance="true"/>
    public class Wind :Measuring
    {
        private Vector direction;
        private double metres_per_second;
        private double radians;

        #region Properties (4)

        internal Vector Vector
        {
            get { return direction; }
        }

        /// <summary>Направление ветра, градусы</summary>
        public double Direction
        {
            get { return radians * 180 / Math.PI; }
        }

        /// <summary>Скорость ветра, м/с</summary>
        public double Speed
        {
            get { return metres_per_second; }
        }

        /// <summary>
        /// <para>Скорость ветра, узлы</para>
        /// <para>Примечание: 1 узел = 1.852 км/ч = 0.514(4)... м/с</para>
        /// </summary>
        public double Knots
        {
            // 1.945 is the knots-per-metre-per-second factor, roughly 1/0.5144.
            get { return 1.945 * metres_per_second; }
        }

        #endregion Properties

        #region Constructors (2)

        internal Wind(double direction, double speed)
        {
            // The % operator keeps the sign of the dividend, so a negative direction stays
            // negative. Direction will then report a negative angle, unlike the vector constructor
            // below, which maps angles into [0, 2π).
            radians = (direction * Math.PI / 180) % (2 * Math.PI);
            this.direction = new Vector(Math.Cos(radians), Math.Sin(radians));
            metres_per_second = speed;
        }

        internal Wind(Vector direction, double speed)
        {
            this.direction = direction;
            metres_per_second = speed;
            radians = Math.Atan2(direction.Y, direction.X);
            // Atan2 returns a value in (−π, π]. Adding 2π to negative results maps the angle into
            // [0, 2π), giving 0–360 degrees.
            radians = radians < 0 ? radians + 2 * Math.PI : radians;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Возвращает строку, представляющую данные объекта
        /// </summary>
        /// <returns>Строка, представляющая данные объекта</returns>
        public override string ToString()
        {
            return string.Format("Speed: {0}, Angle: {1}",
                Custom.GetString(Speed, "f1", 4),
                Custom.GetString(Direction, "f1", 5));
        }

        /// <summary>
        /// <para>Среднее арифметическое для заданных углов</para>
        /// </summary>
        /// <param name="a">Значение первого угла в градусах</param>
        /// <param name="b">Значение второго угла в градусах</param>
        /// <returns>Среднее арифметическое заданных углов</returns>
        public static double Average(double a, double b)
        {
            // When the gap exceeds 180°, the mean is taken across north. For example, 350 and 10
            // give (350 + 10 + 360) / 2 % 360 = 0. The inputs are assumed to lie in 0–360.
            return (Math.Abs(a - b) > 180 ? a + b + 360 : a + b) / 2 % 360;
        }

        /// <summary>
        /// <para>Средняя характеристика ветра</para>
        /// <para>Выражается скоростью и углом</para>
        /// </summary>
        /// <param name="a">Первый замер</param>
        /// <param name="b">Второй замер</param>
        /// <returns>Средний замер</returns>
        public static Wind Average(Wind a, Wind b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("Wind A");
            }
            if (b == null)
            {
                throw new ArgumentNullException("Wind B");
            }
            double direction = Average(a.Direction, b.Direction);
            // Speeds are averaged as plain scalars, not as vectors.
            double speed = (a.Speed + b.Speed) * 0.5;
            return new Wind(direction, speed);
        }

        /// <summary>Разница для заданных углов</summary>
        /// <param name="a">Значение первого угла в градусах</param>
        /// <param name="b">Значение второго угла в градусах</param>
        /// <returns>Разница между заданными углами</returns>
        public static double Difference(double a, double b)
        {
            // The signed difference is brought into the range −180 to 180. For example, a = 350
            // and b = 10 give +20. This holds only for inputs whose raw difference lies within
            // ±540.
            double difference = b - a;
            if (difference > 180)
            {
                difference -= 360;
            }
            if (difference < -180)
            {
                difference += 360;
            }
            return difference;
        }

        /// <summary>Разница характеристик ветра</summary>
        /// <param name="a">Первый замер</param>
        /// <param name="b">Второй замер</param>
        /// <returns>Разница</returns>
        public static Wind Difference(Wind a, Wind b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("Wind A");
            }
            if (b == null)
            {
                throw new ArgumentNullException("Wind B");
            }
            double direction = Difference(a.Direction, b.Direction);
            // Only the magnitude of the speed change is kept. A negative angle difference is kept
            // as is by the degree constructor.
            double speed = Math.Abs(b.Speed - a.Speed);
            return new Wind(direction, speed);
        }

        /// <summary>
        /// <para>Замер с наибольшей скоростью ветра</para>
        /// </summary>
        /// <param name="a">Первый замер</param>
        /// <param name="b">Второй замер</param>
        /// <returns>Максимальный замер</returns>
        public static Wind Max(Wind a, Wind b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("Wind A");
            }
            if (b == null)
            {
                throw new ArgumentNullException("Wind B");
            }
            // When the speeds are equal, b is returned.
            return a.Speed > b.Speed ? a : b;
        }

        #endregion Methods
    }
}
