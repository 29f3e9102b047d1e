/*
 * Static helpers for packet handling: joining byte arrays, parsing numeric text fields out of
 * packets, and right-aligning numbers to a width. The parsers decode count bytes with
 * Encoding.Default and then convert them. A field holding non-numeric text therefore throws
 * FormatException, which propagates to the device Readin methods.
 */
using System;
using System.Globalization;
using System.Text;

namespace CYVENIA.Meteo.Service
{
    static class Custom
    {
        public static Byte[] Concat(Byte[] a, Byte[] b)
        {
            Byte[] array = new Byte[a.Length + b.Length];
            Array.Copy(a, array, a.Length);
            Array.Copy(b, 0, array, a.Length, b.Length);
            return array;
        }

        public static Byte[] Concat(Byte[] a, Byte[] b, Byte[] c)
        {
            Byte[] array = new Byte[a.Length + b.Length + c.Length];
            Array.Copy(a, array, a.Length);
            Array.Copy(b, 0, array, a.Length, b.Length);
            // c starts after both a and b, at offset a.Length + b.Length.
            Array.Copy(c, 0, array, b.Length + a.Length, c.Length);
            return array;
        }

        /// <summary>
        /// The first pass sizes the result and the second copies each array in order; passing no
        /// arrays gives an empty result.
        /// </summary>
        public static Byte[] Concat(params Byte[][] values)
        {
            int length = 0;
            foreach (var value in values)
            {
                length += value.Length;
            }
            Byte[] array = new Byte[length];
            int offset = 0;
            foreach (var value in values)
            {
                Array.Copy(value, 0, array, offset, value.Length);
                offset += value.Length;
            }
            return array;
        }

        public static Int32 GetInteger(Byte[] packet, Int32 index, Int32 count)
        {
            return Convert.ToInt32(Encoding.Default.GetString(packet, index, count));
        }

        public static Double GetDouble(Byte[] packet, Int32 index, Int32 count)
        {
            return Convert.ToDouble(Encoding.Default.GetString(packet, index, count));
        }

        public static Double GetDouble(Byte[] packet, Int32 index, Int32 count, Int32 place)
        {
            if (place < 0)
            {
                throw new ArgumentOutOfRangeException("place");
            }
            // Scales by a power of ten: the text "0123" with place 1 gives 123 / 10 = 12.3.
            return Convert.ToDouble(Encoding.Default.GetString(packet, index, count)) / E10X(place);
        }

        private static Int32 E10X(int place)
        {
            if (place < 0)
            {
                throw new ArgumentOutOfRangeException("place");
            }
            // Places 0..5 come from the table and larger ones from Math.Pow; only places up to 9
            // fit in Int32.
            switch (place)
            {
                case 0:
                    return 1;
                case 1:
                    return 10;
                case 2:
                    return 100;
                case 3:
                    return 1000;
                case 4:
                    return 10000;
                case 5:
                    return 100000;
                default:
                    return (Int32)Math.Pow(10, place);
            }
        }

        public static string GetString(int value, int tabulation)
        {
            string str = value.ToString();
            // Pads on the left and never truncates: 42 at width 5 gives "   42", and 123456 at
            // width 3 stays as it is.
            return new string(' ', Math.Max(tabulation - str.Length, 0)) + str;
        }

        static CultureInfo ci = CultureInfo.InvariantCulture;
        public static string GetString(double value, string format, int tabulation)
        {
            // Invariant culture keeps '.' as the decimal separator regardless of system settings.
            string str = value.ToString(format, ci);
            return new string(' ', Math.Max(tabulation - str.Length, 0)) + str;
        }
    }
}
