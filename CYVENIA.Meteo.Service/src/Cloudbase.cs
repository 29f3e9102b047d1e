/*
 * Holds the heights of at least three cloud layers, each possibly null, plus a vertical flag. Min
 * compares readings by their first layer and ranks a null first layer as 99999, so any reading
 * with a layer wins. ToString prints missing layers, and layers of 99999 or above, as "null".
 */
using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>
    /// Data provided by ceilometers.
    /// </summary>
    public class Cloudbase : Measuring
    {
        public Cloudbase(params Nullable<Int32>[] layers)
            : this(false, layers)
        {
        }

        protected Nullable<Int32>[] layers;

        /// <summary>
        /// Only the first layer counts when comparing readings.
        /// </summary>
        protected Nullable<Int32> MinAverage
        {
            get
            {
                if (layers[0] == null)
                {
                    // Зона считается чистой и минимальное значение считается равным 99999
                    return 99999;
                }
                else
                {
                    return layers[0];
                }
            }
        }

        public Nullable<Int32> Average
        {
            get
            {
                return layers[0];
            }
        }

        public static Cloudbase Min(Cloudbase a, Cloudbase b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("Average A");
            }
            if (b == null)
            {
                throw new ArgumentNullException("Average B");
            }
            // Example: first layers of 300 and null compare as 300 < 99999, so a is returned;
            // equal values return b.
            return a.MinAverage < b.MinAverage ? a : b;
        }


        public Nullable<Int32> this[int index]
        {
            get
            {
                // Valid indexes run from 0 to the array length minus one, which always covers
                // 0..2.
                if (index < 0 || index >= layers.Length)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return this.layers[index];
            }
        }

        protected Boolean vertical;
        public Boolean Vertical
        {
            get { return this.vertical; }
        }

        public Cloudbase(bool vertical, params Nullable<Int32>[] layers)
        {
            this.vertical = vertical;

            // Shorter arrays are padded with nulls to three entries; an array of three or more is
            // kept as passed, without copying.
            if (layers.Length < 3)
            {
                Array.Resize(ref layers, 3);
            }
            this.layers = layers;
        }

        public override string ToString()
        {
            return String.Format("Layer 1: {0}, Layer 2: {1}, Layer 3: {2}, Vertical: {3}", LayerToString(layers[0]), LayerToString(layers[1]), LayerToString(layers[2]), vertical);
        }

        private static String LayerToString(Nullable<Int32> layer)
        {
            if (layer == null)
            {
                return "null";
            }
            // Values of 99999 and above print as "null", the same as a missing layer.
            if (layer < 99999)
            {
                return layer.ToString();
            }
            else
            {
                return "null";
            }
        }
    }
}
