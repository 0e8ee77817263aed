/*
 * Static list helpers that remove the entries of one list from another in place, and make a name
 * unique against a list of names by appending a counter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.Allgemein
{
    public class Liste
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EntferneAusListe<T>(List<T> liste, List<T> entferneListe)
        {
            // Enumerable.Reverse buffers the list first, so Remove inside the loop cannot break
            // the enumeration, and every copy of a listed value is removed.
            foreach (T eintrag in liste.Reverse<T>())
            {
                if (entferneListe.Contains(eintrag))
                {
                    liste.Remove(eintrag);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MacheNamenGültig(string name, List<string> namensListe)
        {
            // wir müssen nach einem Leerzeichen alles im String abschneiden (z.B. M Waende -> M)
            name = name.Split(' ')[0];

            int appendWert = 0;
            string originalName = name;

            // Counts up from 1 until the name is free: with "M" and the list {"M", "M_1"}, the
            // result is "M_2".
            while (IstWertVorhanden(name, namensListe))
            {
                appendWert++;
                name = $"{originalName}_{appendWert}";
            }

            return name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstWertVorhanden(string name, List<string> namensListe)
        {
            bool returnWert = false;

            foreach (var wert in namensListe)
            {
                if (wert == name)
                {
                    returnWert = true;
                    break;
                }
            }

            return returnWert;
        }
    }
}
