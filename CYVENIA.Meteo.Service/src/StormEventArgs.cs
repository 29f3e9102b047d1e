/*
 * Carries the threshold returned by a storm check, or null, together with whether the value was
 * tested against the upper or the lower side.
 */
using System;

namespace CYVENIA.Meteo.Service {
    [Serializable]
    public sealed class StormEventArgs: EventArgs {
        private double? criterion;

        public double? Criterion { get { return criterion; } }
        public bool Up { get { return up; } }
        /// <summary>
        /// Stays true unless the two-argument constructor sets it.
        /// </summary>
        private bool up = true;
        public StormEventArgs(double? criterion) { this.criterion = criterion; }
        public StormEventArgs(double? criterion, bool up) { this.criterion = criterion; this.up = up; }
    }
}
