/*
 * Base for timestamped data. Each instance takes the local time when it is created, and the class
 * holds static solar geometry for a configurable site. BasisTimeCalculation fills the static
 * DeltaTime (seconds from clock to true solar time) and BasisSunAngle (solar declination in
 * radians) for the day. TrueTimeCalculation and SinhCalculation then turn these into true solar
 * time and the sine of the sun's elevation. All these statics are shared by every caller, and
 * CheckUTC chooses whether input times are taken as already UTC.
 */
using System;

namespace CYVENIA.Meteo.Service
{
    public abstract class DataElement : ParseOutcome
    {
        /// <summary>
        /// Fixed when the object is created and read-only afterwards.
        /// </summary>
        private readonly DateTime time = DateTime.Now;
        private static bool checkUTC = true;

        private static decimal latitude = 53.90m; //by def - minsk 
        private static decimal longitude = 27.57m;
        private static int DeltaTime;
        private static double BasisSunAngle;
        /// <summary>
        /// Day of year of the last recalculation; zero never matches a real day (1 to 366), so the
        /// first call always computes.
        /// </summary>
        private static int Prev_DayOfYear = 0;
        private static string country = null;
    
        protected DataElement()
        {
        }

        public DateTime Time
        {
            get
            {
                return time;
            }
        }
        public DateTime UtsTime
        {
            get
            {
                return time.ToUniversalTime();
            }
        }

        public static string Country
        {
            get 
            {
                return country;
            }
            set 
            {
                country = value;
            }
        }

        public static decimal Latitude
        {
            get 
            {
                return latitude;
            }
            set
            {
                latitude = value;
            }

        }
        public static decimal Longitude
        {
            get
            {
                return longitude;
            }
            set
            {
                longitude = value;
            }
        }
        public static bool CheckUTC
        {
            get
            {
               return checkUTC;
            }
            set
            {
                checkUTC = value;
            }
        }
        /// <summary>
        /// Example: longitude 27.57 with CheckUTC on gives FrameC 110.28 min; with an equation of
        /// time near zero, DeltaTime is about 6616 s, so 12:00 becomes about 13:50. One second is
        /// 10^7 ticks.
        /// </summary>
        public static DateTime TrueTimeCalculation(bool need_calc, DateTime Inp_Time)
        {
            BasisTimeCalculation(need_calc, Inp_Time);
            if (DeltaTime < 0)
                return Inp_Time.Subtract(new TimeSpan((long)(-DeltaTime * 1E+7))); //D * 10 ^ 7 1 ticks = 1 tenth of a microsecond 
            else
                return Inp_Time.Add(new TimeSpan((long)DeltaTime * 10000000));
        }

        public static double SinhCalculation(bool need_calc, DateTime Inp_Time)
        {
            double h;           

            BasisTimeCalculation(need_calc, Inp_Time);

            if (checkUTC)
            {
                // Shifts the time by its difference from its UTC conversion: the local offset for
                // a Local or Unspecified value, and nothing for a Utc one.
                Inp_Time = Inp_Time.Add(Inp_Time - Inp_Time.ToUniversalTime());
            }

            // Sine of elevation from latitude, declination and hour angle. The hour-angle term
            // π·(seconds+DeltaTime−43200)/43200 is zero at true solar noon; for example, latitude
            // 53.90 at declination 0 gives about 0.589 at that noon.
            h = Math.Sin(Math.PI * ((double)latitude / 180)) * Math.Sin(BasisSunAngle)
                + Math.Cos(Math.PI * ((double)latitude / 180)) * Math.Cos(BasisSunAngle)
                * Math.Cos(Math.PI * ((int)(Inp_Time.TimeOfDay.TotalSeconds) + DeltaTime - 43200) / 43200);

            return h;
        }

        /// <summary>
        /// Skips all work when the day of year equals the last run and need_calc is false;
        /// need_calc true forces a recalculation.
        /// </summary>
        private static void BasisTimeCalculation(bool need_calc, DateTime Inp_Time)
        {
            DateTime local_time;

            if (checkUTC)
            {
                local_time  = Inp_Time;
            }
            else
            {
                local_time = Inp_Time.ToUniversalTime();
            }
        
            //recalculation happens once a day
            if ((local_time.DayOfYear == Prev_DayOfYear) && (need_calc == false))
                return;
            int year = local_time.Year;
            // year4 ends up 1 for years divisible by 4, which gives T a 366-day denominator.
            int year4 = year - 4 * (year / 4); //it's the equal to the year % 4

            year4 = year4 == 0 ? 1 : 0;

            double T = 2 * Math.PI * local_time.DayOfYear / (365 + year4);

            int Td = 0;
             
            if (checkUTC)   
                            Td = 0;
            else
            Td = Inp_Time.Hour - local_time.Hour; //"local" time to Greenwich conv

            double FrameC; // a local correction to GMT (EET timezone)  !!

            // A negative Td wraps by 24: local 01:00 with UTC 22:00 gives −21, treated as 3 hours.
            // FrameC is four minutes per degree of longitude less the zone in minutes, e.g.
            // 4·27.57 − 3·60 = −69.72.
            if (Td >= 0) FrameC = 4 * (double)longitude - Td * 60;
            else FrameC = 4 * (double)longitude - (24 + Td) * 60;

            // Equation of time in minutes; BasisSunAngle below is the declination in radians, both
            // series in the year angle T.
            double YearCorr = 0.0172 + 0.4281 * Math.Cos(T) - 7.3515 * Math.Sin(T) -
                3.3495 * Math.Cos(2 * T) - 9.3619 * Math.Sin(2 * T);

            BasisSunAngle = 0.006918 - 0.399912 * Math.Cos(T) + 0.070257 * Math.Sin(T) -
                0.006758 * Math.Cos(2 * T) + 0.000908 * Math.Sin(2 * T);

            // Minutes are converted to seconds and truncated toward zero.
            DeltaTime = (int)(60 * (YearCorr + FrameC)); 

            Prev_DayOfYear = local_time.DayOfYear;
        }

        public override string ToString()
        {
            return String.Format("Time: '{0}'", time.ToString("dd.MM.yyyy HH:mm:ss"));
        }
    }
}
