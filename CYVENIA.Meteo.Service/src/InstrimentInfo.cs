/*
 * Collects name-value pairs into one comma-separated text for a timestamped record. Line wraps the
 * pairs in braces under the time, e.g. - '14:03:05': {Sun: 'yes', State: 'Correct'}.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public sealed class InstrimentInfo
    {
        private string yaml = "";
        /// <summary>
        /// Defaults to creation time; Line shows only HH:mm:ss.
        /// </summary>
        private DateTime dt = DateTime.Now;

        public InstrimentInfo()
        { }

        public InstrimentInfo(DateTime truTime)
        {
            dt = truTime;
        }

        private void Append(string item)
        {
            if (yaml.Length > 0)
                yaml += ", " + item;
            else
                yaml += item;
        }

        public void AddValue(string name, double value)
        {
            // The value is formatted in the current culture and any comma then becomes a dot, so
            // 12,5 is written 12.5.
            Append(String.Format("{0}: {1}", name, value.ToString().Replace(',', '.')));
        }
        public void AddValue(string name, int value)
        {
            Append(String.Format("{0}: {1}", name, value));
        }
        public void AddValue(string name, int? value)
        {
            // A null value writes the name with nothing after the colon.
            Append(String.Format("{0}: {1}", name, value));
        }
        public void AddValue(string name, object value)
        {
            Append(String.Format("{0}: '{1}'", name, value.ToString()));
        }
        public void AddValue(string name, string value)
        {
            Append(String.Format("{0}: '{1}'", name, value));
        }

        public string Yaml
        {
            get
            {
                return yaml;
            }
        }

        public string Line
        {
            get
            {
                return String.Format("- '{0}': {{{1}}}", dt.ToString("HH:mm:ss"), yaml);
            }
        }
    }
}
