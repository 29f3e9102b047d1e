/*
 * Holds a list of storm thresholds and reports which one a measured value crosses. Thresholds come
 * from an array, from a string separated by semicolons or spaces, or from Threshold elements. They
 * can be written back as text or as Threshold elements in invariant culture.
 */
using System;
using System.Xml;
using System.Globalization;

namespace CYVENIA.Meteo.Service {
    public class StormsCriteria: IStormsCriteria {
        private readonly double[] thresholds;
        public double[] Thresholds { get { return thresholds; } }

        /// <summary>
        /// Copies the array without sorting, so the ordered scans in Apply rely on the caller
        /// passing ascending values; the string and XML constructors sort.
        /// </summary>
        public StormsCriteria(double[] thresholds) { this.thresholds = (double[])thresholds.Clone(); }

        public StormsCriteria(string criteria) {
            if(criteria == null)
                throw new ArgumentNullException("criteria");

            // Example: "30; 10 20" splits into three entries, sorted to 10, 20, 30. An empty
            // string gives no thresholds, and Apply then always returns null.
            string[] texts = criteria.Split(new char[]{';', ' '}, StringSplitOptions.RemoveEmptyEntries);
            thresholds = new double[texts.Length];

            for(int i = 0; i < texts.Length; i++) {
                // Parsing uses invariant culture with a dot as the decimal separator, so "1,5"
                // fails and throws ArgumentException.
                if(!double.TryParse(texts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out thresholds[i]))
                    throw new ArgumentException("criteria");
            }

            Array.Sort(thresholds);
        }

        public StormsCriteria(XmlElement xmlElement) {
            if(xmlElement == null)
                throw new ArgumentNullException("XmlElement");

            // GetElementsByTagName matches Threshold elements at any depth below this element, not
            // only direct children.
            XmlNodeList list = xmlElement.GetElementsByTagName("Threshold");
            thresholds = new double[list.Count];

            for(int i = 0; i < list.Count; i++) {
                if(!double.TryParse(list[i].InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out thresholds[i]))
                    throw new ArgumentException("criteria");
            }

            Array.Sort(thresholds);
        }

        /// <summary>
        /// Анализирует значение на предмет штормового порога.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="up">Значение является верхним или нижним в диапазоне пороговых значений.</param>
        /// <returns>Порог штормового значения или null, если штормовой порог не сработал.</returns>
        public double? Apply(double value, bool up) {
            // With thresholds 10, 20, 30, up returns the highest threshold not above the value (25
            // gives 20, 5 gives null). Down returns the lowest threshold above it (25 gives 30, 35
            // gives null).
            if(up) {
                for(int i = thresholds.Length - 1; i >= 0; i--)
                    if(value >= thresholds[i])
                        return thresholds[i];
            } else {
                for(int i = 0; i < thresholds.Length; i++)
                    if(value < thresholds[i])
                        return thresholds[i];
            }

            return null;
        }

        public string Text {
            get {
                System.Text.StringBuilder text = new System.Text.StringBuilder();

                foreach(double d in thresholds) {
                    // Produces "10; 20; 30", the same form the string constructor reads; ToString
                    // swaps the semicolons for commas.
                    string format = (text.Length == 0 ? "{0}" : "; {0}");
                    text.Append(string.Format(CultureInfo.InvariantCulture, format, d));
                }

                return text.ToString();
            }
        }

        public virtual XmlElement FillXmlElement(XmlElement xmlElement) {
            if(xmlElement != null)
                foreach(double d in thresholds) {
                    XmlElement element = xmlElement.OwnerDocument.CreateElement("Threshold");
                    element.InnerText = d.ToString(CultureInfo.InvariantCulture);
                    xmlElement.AppendChild(element);
                }

            return xmlElement;
        }

        public override string ToString() {
            return string.Format("Thresholds: [{0}]", Text.Replace(';', ','));
        }
    }
}
