using System.Globalization;
using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.Gemeinsam.Allgemein
{
    /// <summary>
    /// Static helpers that read numbers from attribute text written with either a point or a comma
    /// as the decimal separator.
    /// </summary>
    public class Konverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DoubleParse(string wert)
        {
            // NaN is returned for null, for empty text, and for text with more than one separator,
            // so callers have to test with double.IsNaN.
            double ausgabeWert = double.NaN;
            string neuerString = "";

            if (!string.IsNullOrEmpty(wert))
            {
                // wir müssen einen Punkt und kein Komma haben, daher splitten wir das mal
                // wollen wir wissen ob ein Punkt oder ein Komma enthalten ist?
                string[] splits = wert.Split('.');
                // Commas are tried only when no point is present: "1,5" gives 1.5, and "1,2,3"
                // gives three parts and NaN.
                if (splits.Length == 1)
                    splits = wert.Split(',');

                // durch den Split haben wir entweder 1 oder 2 Strings, ein Slit zeigt eine Zahl
                if (splits.Length == 1 || splits.Length == 2)
                {
                    // The parts are not checked for digits, so text such as "abc" becomes "abc.0"
                    // and double.Parse throws FormatException instead of returning NaN.
                    if (splits.Length == 1)
                    {
                        neuerString = splits[0] + ".0";
                    }
                    else
                    {
                        // jetzt müssen wir noch sehen ob bei einem Split oder beiden ein Leerstring enthalten ist, dann muss da eine 0 hin (".12" -> "0.12")
                        if (splits[0] == "")
                        {
                            splits[0] = "0";
                        }

                        if (splits[1] == "")
                        {
                            // A trailing separator such as "5," becomes "5.0".
                            splits[1] = "0";
                        }

                        neuerString = splits[0] + "." + splits[1];
                    }

                    // CultureInfo = EN ist wichtig, da ich nicht den Punkt an einem Komma erkennen kann wenn die Zahl zusätzlich als Tausnder Trenzeichen noch einen Punkt hat.
                    ausgabeWert = double.Parse(neuerString, new CultureInfo("en"));
                }
                else
                {
                    // This branch logs, and the result stays NaN.
                    Fehler.Info("Konstruktion: 'Attributkonvertierung..' Konvertieren zu Double nicht möglich ' ");
                }
            }

            return ausgabeWert;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGültigerDoubleWert(string wert)
        {
            bool werReturn = true;

            // Empty text passes, a sign fails ("-1,5"), and "1.2.3" passes even though DoubleParse
            // returns NaN for it. A null value throws.
            foreach (char zeichen in wert)
            {
                if (char.IsDigit(zeichen) == false && zeichen != '.' && zeichen != ',')
                {
                    werReturn = false;
                    break;
                }
            }

            return werReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGültigerIntegerWert(string wert)
        {
            bool werReturn = true;

            // Empty text passes, and a leading sign fails.
            foreach (char zeichen in wert)
            {
                if (char.IsDigit(zeichen) == false)
                {
                    werReturn = false;
                    break;
                }
            }

            return werReturn;
        }
    }
}
