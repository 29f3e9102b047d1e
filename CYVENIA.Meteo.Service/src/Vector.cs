/*
 * Two-dimensional double vector with value semantics, exact component equality, arithmetic
 * operators, norms and conversions to and from PointF. Conversion from PointF is implicit because
 * float widens to double; the reverse is explicit because it narrows to float.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace CYVENIA.Meteo.Service
{
    struct Vector
    {
        private double x;
        private double y;

        /// <summary>
        /// Default value, (0, 0).
        /// </summary>
        public static readonly Vector Empty;

        public Vector(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is Vector)
            {
                Vector v = (Vector)obj;
                // Exact comparison, so 0.1+0.2 and 0.3 compare unequal.
                if (v.x == x && v.y == y)
                {
                    return obj.GetType().Equals(this.GetType());
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            // Invariant culture keeps a dot decimal point: (1.5, -2) prints {X: 1.5, Y: -2}.
            return String.Format("{{X: {0}, Y: {1}}}", x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture));
        }
        public double Norm()
        {
            return Math.Sqrt(x * x + y * y);
        }
        /// <summary>
        /// Norm squared without the square root: (3, 4) gives 25, while Norm gives 5.
        /// </summary>
        public double SquareNorm()
        {
            return x * x + y * y;
        }


        public static bool operator ==(Vector u, Vector v)
        {
            if (u.X == v.x && u.y == v.y)
                return true;
            return false;
        }
        public static bool operator !=(Vector u, Vector v)
        {
            return !(u == v);
        }
        public static Vector operator +(Vector u, Vector v)
        {
            return new Vector(u.x + v.x, u.y + v.y);
        }
        public static Vector operator -(Vector u, Vector v)
        {
            return new Vector(u.x - v.x, u.y - v.y);
        }
        public static Vector operator *(Vector u, double a)
        {
            return new Vector(a * u.x, a * u.y);
        }
        public static Vector operator /(Vector u, double a)
        {
            // Division by zero follows IEEE rules and yields infinities or NaN, not an exception.
            return new Vector(u.x / a, u.y / a);
        }
        public static Vector operator -(Vector u)
        {
            return new Vector(-u.x, -u.y);
        }
        public static explicit operator PointF(Vector u)
        {
            return new PointF((float)u.x, (float)u.y);
        }
        public static implicit operator Vector(PointF p)
        {
            return new Vector(p.X, p.Y);
        }
    }
}
