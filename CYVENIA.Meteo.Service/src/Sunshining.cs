/*
 * Records whether the sun was shining at a measurement. The flag can be changed after creation,
 * and ToString prints it in Russian.
 */
using System;

namespace CYVENIA.Meteo.Service {
    public class Sunshining: Measuring {
        protected bool shining;

        public bool Shines { get { return shining; } set { shining = value; } }

        public DateTime TrueTime
        {
            get
            {
                return DataElement.TrueTimeCalculation(false,Time);
            }
        }

        public Sunshining(bool shining) { this.shining = shining; }

        public override string ToString() {
            return string.Format("Солнце: {0}", shining ? "есть" : "нет");
        }
    }
}
