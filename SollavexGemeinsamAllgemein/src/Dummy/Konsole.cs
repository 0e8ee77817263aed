/*
 * Passes output and command lines to the BefehlsListe singleton, and returns the Rückgabe of
 * whichever command is active after a line runs.
 */
using System;
using Sollavex.Gemeinsam.Basis.Konsole;

namespace Sollavex.Gemeinsam.Allgemein.Dummy
{
    public class Konsole
    {
        public static void GibAus(String zeile)
        {
            BefehlsListe.GibSingleton().GibAus(zeile);
        }

        public static Object FühreAus(String zeile)
        {
            BefehlsListe.GibSingleton().FühreAus(zeile);
            return BefehlsListe.GibSingleton().BefehlAktiv.Rückgabe;
        }

        public static Object FühreAus(String zeile, bool warteAufWerteingabe)
        {
            BefehlsListe.GibSingleton().FühreAus(zeile);
            return BefehlsListe.GibSingleton().BefehlAktiv.Rückgabe;
        }

        public static void FühreAus(String[] zeilen)
        {
            for (int i = 0; i < zeilen.Length; i++)
            {
                // The flag is true for every line but the last, so with three lines it is true for
                // indices 0 and 1. Returned values are discarded.
                FühreAus(zeilen[i], (i < zeilen.Length-1));
            }
        }
    }
}
