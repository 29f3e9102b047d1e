using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace CYVENIA.Report
{
    public sealed class YmlReader
    {

        public string DataPath { get; private set; }
        public string DeviceName
        {
            get
            {
                var fileName = Path.GetFileName(DataPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                var index = fileName.LastIndexOf(" - ");
                // Everything after the last " - " in the folder name; for "Plant - CYVENIA" that is
                // "CYVENIA". With no " - " the whole folder name is returned.
                return index < 0 ? fileName : fileName.Substring(index + 3);
            }
        }

        public string MajorValueName { get; private set; }
        public string Minor1ValueName { get; private set; }
        public string Minor2ValueName { get; private set; }
        public string VerticalValueName { get; private set; }
        public string FlagsValueName { get; private set; }

        /// <summary>
        /// A .YML log parser
        /// </summary>
        /// <param name="datapath">Path to the directory with log files like YYYY-MM-DD.YML</param>
        public YmlReader(string datapath)
        {
            SetPath(datapath);
        }

        

        public void SetPath(string datapath)
        {
            if (Directory.Exists(datapath))
            {
                this.DataPath = datapath;
                // The pattern keeps only names shaped like dates, so an ordinal sort puts the
                // newest day last. A file that is still empty has no line to name the values.
                string[] datafiles = Directory.GetFiles(datapath, "????-??-??.YML").Where(file => new FileInfo(file).Length > 0).OrderBy(file => file, StringComparer.Ordinal).ToArray();
                if (datafiles.Length > 0)
                {
                    MajorValueName = Minor1ValueName = Minor2ValueName = VerticalValueName = FlagsValueName = null;
                    //Read last yml's line to find value's names
                    string line = File.ReadAllLines(datafiles.Last()).Last();
                    //Major name position
                    int first = line.IndexOf('{') + 1;
                    int length = line.IndexOf(':', first) - first;
                    // The names are taken from the last line of the newest file, so they describe
                    // the current log layout. Older files with other fields are still parsed by
                    // position alone.
                    MajorValueName = line.Substring(first, length); first += 2;

                    // Each field is assumed to be written as ", name:value", so the name starts
                    // two characters after the comma.
                    first = line.IndexOf(',', first); //Next Value's name
                    if (first > 0)
                    {
                        first += 2;
                        length = line.IndexOf(':', first) - first;
                        string Minor1name = line.Substring(first, length); //Minor1 name
                        //If "State", then finish
                        if (Minor1name == "State") return;
                        
                        Minor1ValueName = Minor1name; first += 2;

                        first = line.IndexOf(',', first); //Next Value's name
                        if (first > 0)
                        {
                            first += 2;
                            length = line.IndexOf(':', first) - first;
                            string Minor2name = line.Substring(first, length); //Minor2 name
                            //If "State", then finish
                            if (Minor2name == "State") return;

                            Minor2ValueName = Minor2name; first += 2;

                            first = line.IndexOf(',', first); //Next Value's name
                            if (first > 0)
                            {
                                first += 2;
                                length = line.IndexOf(':', first) - first;
                                string Verticalname = line.Substring(first, length); //Vertical name
                                //If "State", then finish
                                if (Verticalname == "State") return;

                                VerticalValueName = Verticalname; first += 2;

                                first = line.IndexOf(',', first); //Next Value's name
                                if (first > 0)
                                {
                                    first += 2;
                                    length = line.IndexOf(':', first) - first;
                                    string Flagsname = line.Substring(first, length); //Flags name
                                    //If "State", then finish
                                    if (Flagsname == "State") return;

                                    FlagsValueName = Flagsname;
                                }
                            }
                        }
                    }
                }
                else
                    throw new InvalidOperationException("Data files not found");
               
            }
            else
                throw new ArgumentException("The path refers to an not existing Directory");
        }
        /// <summary>
        /// Read data from path, so that <paramref name="fromDate"/> <= DateOfItem <= <paramref name="toDate"/>
        /// </summary>
        /// <param name="fromDate">The start date. This parameter must be less or equal to <paramref name="toDate"/> parameter. Otherwise the parameters will swap.</param>
        /// <param name="toDate">The end date. This parameter must be more or equal to <paramref name="fromDate"/> parameter. Otherwise the parameters will swap.</param>
        /// <returns>Data items that have dates between <paramref name="fromDate"/> and <paramref name="toDate"/> parameters</returns>
        public List<DataItem> ReadData(DateTime fromDate, DateTime toDate)
        {
            var items = new List<DataItem>();
            if (fromDate > toDate)
            {
                var Temp = fromDate;
                fromDate = toDate;
                toDate = Temp;
            }

            // Starts from midnight of fromDate, so the whole first day is read. The loop goes on
            // while date <= toDate, so a toDate with a time of day still takes in its own day.
            // Items are not filtered by time inside a day.
            for (var date = fromDate.Date; date <= toDate; date = date.AddDays(1))
            {
                ReadData(date, ref items);
            }
            return items;
        }

        private void ReadData(DateTime date, ref List<DataItem> Items)
        {
            // The file name comes from the day being read, so a day with no file is skipped
            // silently.
            string fname = Path.Combine(DataPath, string.Format("{0:yyyy-MM-dd}.YML", date));
            if (File.Exists(fname))
            {
                foreach (var line in File.ReadAllLines(fname))
                {
                    try
                    {
                        // A line that cannot be parsed is dropped with no error, so headers and
                        // broken lines never stop a report.
                        Items.Add(new DataItem(date, line));
                    }
                    catch { }
                }
            }
        }
    }

}
