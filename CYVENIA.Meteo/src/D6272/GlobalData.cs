/*
 * Keeps process-wide static settings: key names for saved score parameters, a settings file path
 * built from the working directory when the class is first initialized, a score-type flag and a
 * clamped interval in minutes.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace CYVENIA.Meteo.D6272
{
    public class GlobalData
    {
        //
        // Параметры, которые можно изменять и сохранять в файле
        //
        public const string KeyTypeOfScore = "Type";
        public const string KeyTimeInMin = "TimeInMin";

        //
        // Параметры внутренние
        //
        public static string PathToScoreSettings = $"{Directory.GetCurrentDirectory()}\\ScoreSettings.txt";
        /// <summary>
        /// Mutable static shared by all callers; defaults to false.
        /// </summary>
        public static bool IsAMCTypeOfScore = false;

        /// <summary>
        /// Интервал для межсекционного времени
        /// </summary>
        private static int timeInMin = 15;

        /// <summary>
        /// Интервал для межсекционного времени
        /// </summary>
        public static int TimeInMin
        {
            get
            {
                return timeInMin;
            }
            set
            {
                // Clamps into 5..30: setting 3 stores 5, 45 stores 30, 20 stays 20.
                if (value < 5)
                {
                    timeInMin = 5;
                    return;
                }
                if (value > 30)
                {
                    timeInMin = 30;
                    return;
                }
         
                timeInMin = value; 
            }
        }
    }
}
