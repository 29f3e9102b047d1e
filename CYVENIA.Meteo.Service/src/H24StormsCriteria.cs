/*
 * Chooses between two threshold sets, one for day and one for night, by the current local time of
 * day and applies the chosen set to a value. Both sets are read from and written to Day and Night
 * child elements, so the output of FillXmlElement can be fed back to the XML constructor.
 */
using System;
using System.Xml;

namespace CYVENIA.Meteo.Service {
    public class H24StormsCriteria {
        private TimeOfDayCriteria day, night;

        public H24StormsCriteria(TimeOfDayCriteria day, TimeOfDayCriteria night) {
            this.day = day;
            this.night = night;
        }

        public H24StormsCriteria(XmlElement xmlElement) {
            XmlElement dayElement = (XmlElement)xmlElement.SelectSingleNode("Day");
            XmlElement nightElement = (XmlElement)xmlElement.SelectSingleNode("Night");

            // Both children are required, and a missing one throws before either set is built.
            if(dayElement == null || nightElement == null)
                throw new ArgumentException("XmlElement");

            day = new TimeOfDayCriteria(dayElement);
            night = new TimeOfDayCriteria(nightElement);
        }

        public TimeOfDayCriteria Day { get { return day; } }
        public TimeOfDayCriteria Night { get { return night; } }

        public double? Apply(double value, bool up) { return this.GetCriteria(DateTime.Now).Apply(value, up); }

        private IStormsCriteria GetCriteria(DateTime time) {
            TimeSpan ts = time.TimeOfDay;

            // Example: day 06:00 and night 21:00 picks day at 12:00 and night at 22:00. Day 20:00
            // and night 08:00 wraps past midnight and picks day at 03:00 and night at 10:00. Equal
            // starts always pick day.
            if(day.Start < night.Start) {
                if(ts >= day.Start && ts < night.Start)
                    return day;

                return night;
            } else {
                if(ts >= day.Start || ts < night.Start)
                    return day;

                return night;
            }
        }

        public XmlElement FillXmlElement(XmlElement xmlElement) {
            if(xmlElement != null) {
                xmlElement.AppendChild(day.FillXmlElement(xmlElement.OwnerDocument.CreateElement("Day")));
                xmlElement.AppendChild(night.FillXmlElement(xmlElement.OwnerDocument.CreateElement("Night")));
            }

            return xmlElement;
        }

        public override string ToString() {
            return string.Format("Day: {0}, Night: {1}", day.Start, night.Start);
        }
    }
}
