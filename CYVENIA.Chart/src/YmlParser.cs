/*
 * Reads one file per calendar day, named by its date with a .YML extension, from a directory and
 * collects a timestamp and four numeric series for every day in a date range. The public ReadData
 * walks the days and hands each one to the private ReadData, which extracts fields from each line
 * with GetTime, GetValue and GetStringValue and appends the results to the shared output arrays.
 * The timestamp array and the four series stay the same length. When four keys are given, a line
 * is used only if it contains all of them. Without keys, every series is read from the first field
 * after '{'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CYVENIA.Chart
{
    sealed class YmlParser
    {
        private string path;
        /// <summary>
        /// Key order matters: the first key gives series 0 and also the value stored in series 3,
        /// the second gives series 1, the third gives series 2, and the fourth is the flag compared
        /// with " 'Yes'".
        /// </summary>
        private List<string> keys;

        public YmlParser(string datapath)
        {
            SetPath(datapath);
        }

        public YmlParser(string datapath, string key1, string key2, string key3, string key4) : this(datapath)
        {
            keys = new List<string>();
            keys.Add(key1);
            keys.Add(key2);
            keys.Add(key3);
            keys.Add(key4);
        }

        /// <summary>
        /// Both constructors go through here, so they throw ArgumentException when the directory
        /// does not exist.
        /// </summary>
        public void SetPath(string datapath)
        {
            if (Directory.Exists(datapath))
            {
                this.path = datapath;
                return;
            }
            throw new ArgumentException("The path refers to an not existing Directory");
        }

        /// <summary>
        /// The four output series are preset to empty arrays, so a range with no files returns five
        /// empty arrays rather than null.
        /// </summary>
        public void ReadData(DateTime a, DateTime b, out DateTime[] time, out List<double[]> measurings)
        {
            time = new DateTime[0];
            measurings = new List<double[]>();
            measurings.Add(new double[0]);
            measurings.Add(new double[0]);
            measurings.Add(new double[0]);
            measurings.Add(new double[0]);
            if (a > b)
            {
                DateTime tmp = a;
                a = b;
                b = tmp;
            }
            // Whole days are read, not filtered by time of day. For a = 10 Mar 14:00 and b = 12
            // Mar 00:00 the loop reads the files for the 10th, 11th and 12th.
            for (DateTime date = a.Date; date <= b; date = date.AddDays(1))
            {
                ReadData(date, ref time, ref measurings);
            }
        }

        /// <summary>
        /// time arrives holding the earlier days' stamps and grows by this day's accepted lines.
        /// The series arrays are built per day and concatenated at the end.
        /// </summary>
        private void ReadData(DateTime date, ref DateTime[] time, ref List<double[]> listLayersValue)
        {
            string file = Path.Combine(path, String.Format("{0:yyyy-MM-dd}.YML", date));

            double[] values = new double[0];
            double[] temps = new double[0];
            double[] rains = new double[0];

            double[] type = new double[0];


            if (File.Exists(file))
            {
                string[] Lines = File.ReadAllLines(file);

                int timeIndex = time.Length;
                int valueIndex = 0;

                // The arrays are sized for every line being accepted and trimmed afterwards.
                Array.Resize(ref time, timeIndex + Lines.Length);

                Array.Resize(ref values, Lines.Length);
                Array.Resize(ref temps, Lines.Length);
                Array.Resize(ref rains, Lines.Length);

                Array.Resize(ref type, Lines.Length);
                foreach (string Line in Lines)
                {
                    try
                    {
                        // When keys is null the checks are skipped and every value is read from
                        // the first field after '{'.
                        if (keys != null && Line.IndexOf(keys[0]) < 0)
                        {
                            // Any value already written for this line sits at valueIndex, which
                            // has not advanced, so the next accepted line overwrites it or the
                            // trim drops it.
                            continue;
                        }
                        time[timeIndex] = date + GetTime(Line);
                        values[valueIndex] = GetValue(Line, keys?[0]);
                        if (keys != null && Line.IndexOf(keys[1]) < 0)
                        {
                            continue;
                        }
                        time[timeIndex] = date + GetTime(Line);
                        temps[valueIndex] = GetValue(Line, keys?[1]);
                        if (keys != null && Line.IndexOf(keys[2]) < 0)
                        {
                            continue;
                        }
                        time[timeIndex] = date + GetTime(Line);
                        rains[valueIndex] = GetValue(Line, keys?[2]);
                        if (keys != null && Line.IndexOf(keys[3]) < 0)
                        {
                            continue;
                        }
                        time[timeIndex] = date + GetTime(Line);
                        // The extracted text keeps the space after the colon, hence the leading
                        // space in the comparison. For "f: 'Yes'," a line with "v: 3.5" stores 3.5
                        // in series 3.
                        if (GetStringValue(Line, keys?[3]) == " 'Yes'")
                        {
                            type[valueIndex] = GetValue(Line, keys?[0]);
                        }
                        else
                        {
                            type[valueIndex] = -1;
                        }
                        // Both indices advance only here, keeping time and the series aligned. A
                        // line that throws anywhere above is dropped whole.
                        valueIndex++;
                        timeIndex++;
                    }
                    catch
                    {
                        // ignore
                    }
                }
                // This holds exactly when some line was skipped, because both indices count the
                // same accepted lines.
                if (timeIndex < time.Length)
                {
                    Array.Resize(ref time, timeIndex);
                    Array.Resize(ref values, valueIndex);
                    Array.Resize(ref temps, valueIndex);
                    Array.Resize(ref rains, valueIndex);
                    Array.Resize(ref type, valueIndex);
                }
            }
            listLayersValue[0] = listLayersValue[0].Concat(values).ToArray();
            listLayersValue[1] = listLayersValue[1].Concat(temps).ToArray();
            listLayersValue[2] = listLayersValue[2].Concat(rains).ToArray();
            listLayersValue[3] = listLayersValue[3].Concat(type).ToArray();
        }

        private static TimeSpan GetTime(string line)
        {
            // Takes the text between the first two single quotes, such as '08:15:00'. Without
            // quotes the length goes negative, Substring throws, and the caller drops the line.
            int start = line.IndexOf('\'') + 1;
            int len = line.IndexOf('\'', start) - start;
            return TimeSpan.Parse(line.Substring(start, len));
        }

        private static double GetValue(string line, string name)
        {
            int start;
            int len;
            if (name != null)
            {
                string sName = name + ":";

                start = line.IndexOf(sName) + sName.Length;
            }
            else
            {
                start = line.IndexOf(":", line.IndexOf('{')) + 1;
            }
            // A field must be followed by a comma. Otherwise the length is negative and Substring
            // throws.
            len = line.IndexOf(',', start) - start;
            double value;
            // An unparsable number becomes -1 instead of throwing. The recorder writes a point as
            // the decimal separator whatever the culture.
            return double.TryParse(line.Substring(start, len), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value) ? value : -1;
        }

        private static string GetStringValue(string line, string name)
        {
            int start;
            int len;
            if (name != null)
            {
                string sName = name + ":";

                start = line.IndexOf(sName) + sName.Length;
            }
            else
            {
                start = line.IndexOf(":", line.IndexOf('{')) + 1;
            }
            len = line.IndexOf(',', start) - start;
            return line.Substring(start, len);
        }
    }
}
