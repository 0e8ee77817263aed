/*
 * Converts between DateTime values and compact database strings, formats the local current time
 * for display, measures elapsed seconds, compares stored times and pauses the thread. GibDBzeit
 * writes the 17-character form that GibFormatierteZeit parses back, so the field widths in both
 * methods must match.
 */
using System;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.Gemeinsam.Allgemein
{
    class Zeit
    {
        public Zeit()
        {

        }
        ~Zeit()
        {
        }

        #region Zeit 

        public static String GibDBzeit(DateTime par_Zeit)
        {
            
            // The widths 4+2+2+2+2+2+3 give 17 characters, with hours on a 24-hour clock and
            // milliseconds at the end.
            return par_Zeit.ToString("yyyyMMddHHmmssfff");
        }

        public static String GibAktuelleDBzeit()
        {
            return GibDBzeit(DateTime.Now);
        }

        public static String GibDBdatum(DateTime zeit)
        {
            return zeit.ToString("yyyyMMdd");
        }

        public static String GibAktuellesDBdatum()
        {
            return GibDBdatum(DateTime.Now);
        }

        public static String GibDatumUndZeit()
        {
            return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        }

        public static String GibDatumUndZeitOhnePunkte()
        {
            // In a custom format, ':' is the culture's time separator, so it replaces the dots in
            // the date part as well.
            return DateTime.Now.ToString("dd:MM:yyyy HH:mm:ss");
        }

        public static String GibFormatierteZeit(string dbZeit, string format)
        {
            string zeit = "";

            try
            {
                // Null or empty input returns "" without logging. Input of any other length is
                // logged and also returns "".
                if (!string.IsNullOrEmpty(dbZeit) && dbZeit.Length == 17)
                {
                    DateTime tmpZeit = new DateTime(
                        Convert.ToInt32(dbZeit.Substring(0, 4)),
                        Convert.ToInt32(dbZeit.Substring(4, 2)),
                        Convert.ToInt32(dbZeit.Substring(6, 2)),
                        Convert.ToInt32(dbZeit.Substring(8, 2)),
                        Convert.ToInt32(dbZeit.Substring(10, 2)),
                        Convert.ToInt32(dbZeit.Substring(12, 2)),
                        Convert.ToInt32(dbZeit.Substring(14, 3))
                        );

                    zeit = tmpZeit.ToString(format);
                }
                else if (!string.IsNullOrEmpty(dbZeit) && dbZeit.Length > 0)
                {
                    zeit = "";
                    Fehler.Info("Zeitformat nicht gefunden.");
                }
            }
            catch (Exception ex)
            {
                // Non-digit text or an impossible value such as month 13 ends up here, is logged,
                // and yields "".
                Fehler.Info(ex, true);
            }


            return zeit;
        }

        public static String GibLokalisierteZeit(string dbZeit)
        {
            return GibFormatierteZeit(dbZeit, "yyyy-MM-dd  HH:mm:ss,fff");
        }

        public static long GibVergangeneSekunden(DateTime par_Frueher, DateTime par_Spaeter)
        {
            TimeSpan Vergangenheit;
            long VergangeneSekunden;

            Vergangenheit = par_Spaeter.Subtract(par_Frueher);
            // The cast truncates toward zero: 90.9 seconds gives 90, and reversed arguments giving
            // -1.5 seconds return -1.
            VergangeneSekunden = (long)Vergangenheit.TotalSeconds;

            return VergangeneSekunden;
        }

        public static int GibAktuelleZeitOhnePunkte()
        {
            DateTime tmp1;

            tmp1 = DateTime.Now;
            // Packs the time as HHmmss, so 14:05:09 gives 140509. Leading zeros are lost, so
            // 09:05:03 gives 90503.
            int tmp = tmp1.Hour * 10000
                        + tmp1.Minute * 100
                        + tmp1.Second;

            return tmp;
        }

        public static Boolean IstNeuer(string zeitVergleiche, string zeitMit)
        {
            // Returns true only when CompareTo returns exactly 1. For two 17-character database
            // times, the fixed-width fields run from year down to milliseconds, so string order
            // matches time order.
            return zeitVergleiche.CompareTo(zeitMit) == 1;
        }

        #endregion

        public static void Warte(int milliSekunden)
        {
            System.Threading.Thread.Sleep(milliSekunden);
        }
    }
}
