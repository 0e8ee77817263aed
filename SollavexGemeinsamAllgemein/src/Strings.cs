/*
 * Offers two string helpers: one replaces a set of characters with a single character, and the
 * other increments an ID string in place like an odometer over digits and letters.
 */
using System;
using System.Text;

namespace Sollavex.Gemeinsam.Allgemein
{
    class Strings
    {
        public const string unbekannt = "unbekannt";

        public static string Ersetze(string wort, string ersetzeListe, char mit)
        {
            // The check skips the loop when no listed character occurs. For example,
            // Ersetze("a/b:c", "/:", '_') gives "a_b_c".
            if (wort.IndexOfAny(ersetzeListe.ToCharArray()) >= 0)
            {
                foreach (char zeichen in ersetzeListe.ToCharArray())
                {
                    wort = wort.Replace(zeichen, mit);
                }
            }

            return wort;
        }

        public static void ZaehleHoch(ref String par_sID)
        {
            // Starts at the last character. An empty string gives position -1 and is left
            // unchanged.
            HochZaehlen(ref par_sID, par_sID.Length - 1);
        }

        private static int HochZaehlen(ref String s, int position)
        {
            if (position < 0) return 0;

            char zeichen = s[position];
            String zeichenSatz = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

            // Characters outside the set are skipped and the carry moves on to their left, so
            // "1-9" becomes "2-0".
            if (zeichenSatz.IndexOf(zeichen) < 0)
            {
                return HochZaehlen(ref s, position - 1);
            }

            StringBuilder neu = new StringBuilder(s);

            switch (zeichen)
            {
                // Z, 9 and z each wrap within their own range and carry one place left. A carry
                // past the first character is dropped, so "A9" becomes "B0" and "ZZ" becomes "AA".
                case 'Z':
                    neu[position] = 'A';
                    s = neu.ToString();
                    return HochZaehlen(ref s, position - 1);

                case '9':
                    neu[position] = '0';
                    s = neu.ToString();
                    return HochZaehlen(ref s, position - 1);  

                case 'z':
                    neu[position] = 'a';
                    s = neu.ToString();
                    return HochZaehlen(ref s, position - 1);
            }

            zeichen++;
            neu[position] = zeichen;
            s = neu.ToString();
            return 0;
        }

    }
}
