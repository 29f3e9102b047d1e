/*
 * Storm thresholds tagged with the time of day from which they apply; H24StormsCriteria compares
 * two such start times to pick the active set. The start is stored in a time attribute beside the
 * inherited Threshold elements.
 */
using System;
using System.Xml;

namespace CYVENIA.Meteo.Service {
    public class TimeOfDayCriteria: StormsCriteria {
        private readonly TimeSpan start;
        public TimeSpan Start { get { return start; } }

        public TimeOfDayCriteria(TimeSpan time, double[] thresholds)
            : base(thresholds) { start = time; }

        public TimeOfDayCriteria(TimeSpan time, string criteria)
            : base(criteria) { start = time; }

        public TimeOfDayCriteria(XmlElement xmlElement)
            : base(xmlElement) {
            // The base constructor runs first and rejects a null element, so the thresholds are
            // parsed before the time is checked. An absent or unparsable time attribute throws
            // ArgumentException.
            if(xmlElement == null)
                throw new ArgumentNullException("XmlElement");

            if(!TimeSpan.TryParse(xmlElement.GetAttribute("time"), out start))
                throw new ArgumentException("XmlElement");
        }

        public TimeOfDayCriteria(string time, string criteria)
            : base(criteria) {
            if(time == null)
                throw new ArgumentNullException("time");

            if(!TimeSpan.TryParse(time, out start))
                throw new ArgumentException("time");
        }

        public override XmlElement FillXmlElement(XmlElement xmlElement) {
            if(xmlElement != null)
                xmlElement.SetAttribute("time", start.ToString());

            return base.FillXmlElement(xmlElement);
        }

        public override string ToString() {
            return string.Format("Start: '{0}', {1}", start, base.ToString());
        }
    }
}
