/*
 * Appends one text line per instrument snapshot to a daily file named yyyy-MM-dd.YML, creating the
 * target directory on demand. Each public Record builds an InstrimentInfo, lets the instrument
 * fill it, and hands it to a private writer that opens, appends to and closes the file on every
 * call. Record writes under Path, while RecordTemp uses a caller-given directory instead when that
 * is non-empty. Rename moves the existing directory and repoints Path.
 */
using System;
using CYVENIA.Meteo.Service;
using System.IO;

namespace CYVENIA.Meteo
{
    public sealed class DataRecorder
    {
        string path = null;        
        public DataRecorder(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return this.path; }
        }

        public string TempPath
        {
            get { return this.temppath; }
        }

        string temppath = "";

        public void SetTempPath(string path)
        {
            temppath = path;
        }

        /// <summary>
        /// Use to create recorder instance with certain name in directory e.g. entry\path, 
        /// later use it to Record methods. 
        /// </summary>
        /// <param name="entry">Path to base directory</param>
        /// <param name="path">Path to directory to save data</param>
        public DataRecorder(string entry, string path)
        {
            this.path = System.IO.Path.Combine(entry, path);
        }

        /// <summary>
        /// newDirName is used as given, not joined with the entry directory; if Path does not exist
        /// yet, only the field changes and the next Record creates the new directory.
        /// </summary>
        public void Rename(string newDirName)
        {

            if (Directory.Exists(path))
            {
                Directory.Move(path, newDirName);
            };
            this.path = newDirName;
        }

        public void Record(IInstrument iInstrument)
        {
            if (iInstrument == null)
            {
                throw new ArgumentNullException("Instrument");
            }
            InstrimentInfo info = new InstrimentInfo();
            iInstrument.GetInstrumentData(info);
            // The file is chosen from the call time, so records made after midnight start a new
            // file.
            Record(info, DateTime.Now);
        }

        public void Record(IInstrument iInstrument, DateTime truTime)
        {
            if (iInstrument == null)
            {
                throw new ArgumentNullException("Instrument");
            }

            InstrimentInfo info = new InstrimentInfo(truTime);
            iInstrument.GetInstrumentData(info);
            Record(info, truTime);
        }

        private void Record(InstrimentInfo info, DateTime myTime)
        {
            string appPath = this.path;
            if (!Directory.Exists(appPath))
            {
                Directory.CreateDirectory(appPath);
            }
            // Opened in append mode, so repeated records add lines and never overwrite earlier
            // ones.
            using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(appPath, myTime.ToString("yyyy-MM-dd") + ".YML"), true))
            {
                sw.WriteLine(info.Line);
            }
        }

        public void RecordTemp(IInstrument iInstrument, DateTime truTime, string temp_path)
        {
            if (iInstrument == null)
            {
                throw new ArgumentNullException("Instrument");
            }

            InstrimentInfo info = new InstrimentInfo(truTime);
            iInstrument.GetInstrumentData(info);
            RecordTemp(info, truTime, temp_path);
        }

        private void RecordTemp(InstrimentInfo info, DateTime myTime, string temp_path)
        {
            // temp_path must not be null; an empty string falls back to Path.
            string appPath = temp_path.Length > 0 ? temp_path : this.path;
            if (!Directory.Exists(appPath))
            {
                Directory.CreateDirectory(appPath);
            }
            using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(appPath, myTime.ToString("yyyy-MM-dd") + ".YML"), true))
            {
                sw.WriteLine(info.Line);
            }
        }
    }
}
