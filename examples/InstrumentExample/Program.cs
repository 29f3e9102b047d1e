/*
 * Command-line example that picks an instrument type by its key and passes the packet text, as
 * ASCII bytes, to that type's Readin. DataRecorder then stores the result under DATA and the key,
 * using the current time. The program reads back the last line of that day's YML file and prints
 * it. A wrong argument count or an unknown key prints the usage and returns 1. So does an
 * ArgumentException or FormatException raised while building or reading the packet; other
 * exceptions are not caught.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.Example
{
    /// <summary>
    /// Пример: InstrumentExample.exe SF03 200500900 — прибор читает пакет, DataRecorder
    /// записывает его в DATA/SF03, программа печатает записанную строку.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Each factory makes a new instrument, fills it from the packet and returns it. SF01 and
        /// SF08 need constructor arguments that the others do not take.
        /// </summary>
        static readonly Dictionary<string, Func<byte[], IInstrument>> Instruments = new Dictionary<string, Func<byte[], IInstrument>>
        {
            { "SF01", packet => { var sf01 = new SF01(SF01.Base.L100); sf01.Readin(packet); return sf01; } },
            { "SL03", packet => { var sl03 = new SL03(); sl03.Readin(packet); return sl03; } },
            { "SF03", packet => { var sf03 = new SF03(); sf03.Readin(packet); return sf03; } },
            { "SF04", packet => { var sf04 = new SF04(); sf04.Readin(packet); return sf04; } },
            { "SF11", packet => { var sf11 = new SF11(); sf11.Readin(packet); return sf11; } },
            { "SF08", packet => { var sf08 = new SF08(1, 0); sf08.Readin(packet); return sf08; } },
            { "SL02", packet => { var sl02 = new SL02(); sl02.Readin(packet); return sl02; } },
            { "VK05", packet => { var vk05 = new VK05(); vk05.Readin(packet); return vk05; } },
            { "SD01", packet => { var sd01 = new SD01(); sd01.Readin(packet); return sd01; } },
        };

        static int Main(string[] args)
        {
            if (args.Length != 2 || !Instruments.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("Usage: InstrumentExample {0} PACKET", string.Join("|", Instruments.Keys));
                return 1;
            }

            IInstrument instrument;
            try
            {
                instrument = Instruments[args[0]](Encoding.ASCII.GetBytes(args[1]));
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            DataRecorder recorder = new DataRecorder(Path.Combine("DATA", args[0]));
            // The same timestamp is passed to Record and used to name the file that is read back,
            // so a run that crosses midnight still reads the file for the time it recorded.
            DateTime now = DateTime.Now;
            recorder.Record(instrument, now);
            Console.WriteLine(File.ReadAllLines(Path.Combine(recorder.Path, now.ToString("yyyy-MM-dd") + ".YML")).Last());
            return 0;
        }
    }
}
