using System;
using System.Globalization;

namespace CYVENIA.Report
{
    public class DataItem
    {

        public DataItem(DateTime time, object major, object minor, string status)
        { Time = time; Major = major; Minor1 = minor; Status = status; }
        
        public DataItem(DateTime time, double major, double minor, string status)
            : this(time, (object)major, (object)minor, status)
        { }

        public DataItem(DateTime date, string YamlLine)
        {
            // The time of day is the text between the first pair of single quotes. It is added to
            // the date taken from the file name, because a line holds no date.
            Time = date + GetTime(YamlLine);
            Major = GetMajorValue(YamlLine);
            Minor1 = GetMinor1Value(YamlLine);
            Minor2 = GetMinor2Value(YamlLine);
            Status = GetStatus(YamlLine);
            Flags = GetFlagsValue(YamlLine);
        }

        

        public DateTime Time { get; private set; }

        public object Major { get; private set; }
        public object Minor1 { get; private set; }
        public object Minor2 { get; private set; }
        public string Status { get; private set; }
        public string Flags { get; private set; }
        
        

        private static TimeSpan GetTime(string line)
        {
            int first = line.IndexOf('\'') + 1;
            int length = line.IndexOf('\'', first) - first;
            return TimeSpan.Parse(line.Substring(first, length));
        }

        private static object GetMajorValue(string line)
        {
            // The major value is read after the first ':' following '{'. It ends at the next ','
            // or, for a single field, at '}'.
            int first = line.IndexOf(':', line.IndexOf('{')) + 1;
            int last = line.IndexOf(',', first);
            if (last < 0) last = line.IndexOf('}', first);
            int length = last - first;
            string majorString = line.Substring(first, length);
            object major = majorString;
            double tryValue = 0;
            // A value that parses as a number is stored as a double, otherwise as the raw text, so
            // callers must check the type. The recorder writes a point as the decimal separator
            // whatever the culture.
            if (double.TryParse(majorString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tryValue)) major = tryValue;
            return major;
        }

        private static object GetMinor1Value(string line)
        {
            // Each further value is found by skipping one more ':' after '{'. The field order is
            // fixed: major, minor1, minor2, status, flags.
            int first = line.IndexOf(':', line.IndexOf(':', line.IndexOf('{')) + 1);
            if (first > line.IndexOf('{'))
            {
                first++;
                var flags = line.IndexOf("State:");
                // A value is taken only when "State:" comes after it or is missing. Once the field
                // position reaches State, null is returned. This is what lets lines with fewer
                // values still parse.
                if (flags < 0 || flags > first)
                {
                    int last = line.IndexOf(',', first);
                    if (last < 0) last = line.IndexOf('}', first);
                    int length = last - first;
                    string minorString = line.Substring(first, length);
                    object minor = minorString;
                    double tryValue = 0;
                    if (double.TryParse(minorString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tryValue)) minor = tryValue;
                    return minor;
                }
            }
            return null;
        }
        
        private static object GetMinor2Value(string line)
        {
            int first = line.IndexOf(':', line.IndexOf(':', line.IndexOf(':', line.IndexOf('{')) + 1) + 1);
            // A missing colon gives -1, and the next search then starts over at the time of day,
            // so only a colon after '{' counts.
            if (first > line.IndexOf('{'))
            {
                first++;
                var flags = line.IndexOf("State:");
                if (flags < 0 || flags > first)
                {
                    int last = line.IndexOf(',', first);
                    if (last < 0) last = line.IndexOf('}', first);
                    int length = last - first;
                    string minorString = line.Substring(first, length);
                    object minor = minorString;
                    double tryValue = 0;
                    if (double.TryParse(minorString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tryValue)) minor = tryValue;
                    return minor;
                }
            }
            return null;
        }
        
        private static string GetStatus(string line)
        {
            int first = line.IndexOf(':', line.IndexOf(':', line.IndexOf(':', line.IndexOf(':', line.IndexOf('{')) + 1) + 1) + 1);
            if (first > line.IndexOf('{'))
            {
                first++;
                var flags = line.IndexOf("State:");
                // The fourth ':' is the status field only in full-width lines, where it is the
                // colon of "State:" itself. With fewer values, "State:" comes earlier and the
                // result is null.
                if (flags < 0 || flags + "State:".Length >= first)
                {
                    int last = line.IndexOf(',', first);
                    if (last < 0) last = line.IndexOf('}', first);
                    int length = last - first;
                    return line.Substring(first, length);
                }
            }
            return null;
        }


        /// <summary>
        /// The fifth colon holds the flags, which follow the State field when there is one. Like the
        /// status, the result is text and is not converted to a number.
        /// </summary>
        private static string GetFlagsValue(string line)
        {
            int first = line.IndexOf(':', line.IndexOf(':', line.IndexOf(':', line.IndexOf(':', line.IndexOf(':', line.IndexOf('{')) + 1) + 1) + 1) + 1);
            if (first > line.IndexOf('{'))
            {
                first++;
                var flags = line.IndexOf("State:");
                if (flags < 0 || flags + "State:".Length < first)
                {
                    int last = line.IndexOf(',', first);
                    if (last < 0) last = line.IndexOf('}', first);
                    int length = last - first;
                    return line.Substring(first, length);
                }
            }
            return null;
        }
    }
}
