using System.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Logbuch;

#pragma warning disable 612

// um eine Warnung unten "STL.FindeTeil" auszumachen (die Klasse habe ich absichtlich als Obsolete gekennzeichnet..)

namespace Sollavex.Gemeinsam.Allgemein
{
    /// <summary>
    /// Liste: Statische Klasse zum Bearbeiten von Vektoren und Strings.
    /// </summary>
    [System.Obsolete("Klasse veraltet, wird später in andere Klassen aufgeteilt.")]
    internal class STL
    {
        /// <summary>
        /// ersetzt Zeichen im uebergebenen String.
        /// </summary>
        /// <param name="par_Wort">Wort, dass das Zeichen enthaelt, das geaendert werden soll.</param>
        /// <param name="par_SucheZeichen">Zeichen, das ersetzte werden soll.</param>
        /// <param name="par_ErsetzeZeichen">Zeichen, dass als Ersatz genommen werden soll.</param>
        /// <returns>Wort, dass das Zeichen enthaelt, das geaendert werden soll.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ErsetzeZeichen(string par_Wort, string par_SucheZeichen, string par_ErsetzeZeichen)
        {
            // Every occurrence is replaced, and the search may span several characters. An empty
            // search string throws ArgumentException.
            return par_Wort.Replace(par_SucheZeichen, par_ErsetzeZeichen);
        }

        /// <summary>
        /// ermittelt den Index eines Strings in eines Vektors.
        /// </summary>
        /// <param name="par_sText">Text nach dessen Vorkommen im Vektor gesucht werden soll.</param>
        /// <param name="par_lVektor">Vektor, in dem der Text gesucht werden soll.</param>
        /// <returns>die Position des Strings im Vektor.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindeTeil(string par_sText, List<string> par_lVektorEintragTeile)
        {
            // The whole entry must match exactly, including case. The result is the first index,
            // or -1 if there is none.
            return par_lVektorEintragTeile.IndexOf(par_sText);
        }

        /// <summary>
        /// stutzt den Vektor auf den Bereich zusammen, der den angegebenen Eintrags-Teil enthaelt.
        /// </summary>
        /// <param name="par_lVektor">zu kuerzende Liste.</param>
        /// <param name="par_EintragTeil">Eintrag-Teil</param>
        /// <returns>Vektor mit neuer Laenge.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> FindeTeil(List<string> par_lVektor, string par_EintragTeil)
        {
            // A new list is returned and par_lVektor keeps its length. The substring match is
            // case-sensitive, an empty part matches every entry, and a null entry throws.
            return par_lVektor.FindAll(s => s.Contains(par_EintragTeil));
        }

        /// <summary>
        /// kopiert einen bestimmten Eintrag in den recht umfangreicheren Speicherbereich.
        /// </summary>
        /// <param name="par_lVektor">Vektor mit zu kopierenden Eintraegen.</param>
        /// <param name="par_Eintrag">bestimmter Eintrag.</param>
        /// <param name="par_lMap">Speicher-Container, in den zu kopierne werden soll.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Kopiere(List<string> par_lVektor, string par_Eintrag, ref Dictionary<string, string> par_lMap)
        {
            // Dictionary.Add throws ArgumentException for a key already in the map or repeated in
            // the list. Keys added before the throw stay in the map.
            foreach (string vectorIt in par_lVektor)
            {
                par_lMap.Add(vectorIt, par_Eintrag);
            }
        }

        /// <summary>
        /// teilt den String an einem bestimmten Zeichen.
        /// </summary>
        /// <param name="par_sQuelle">Quell-String</param>
        /// <param name="par_sTrennzeichen">Zeichen, an dem getrennt werden soll</param>
        /// <returns>Ergebnis-Vektor.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> Split(string par_sQuelle, string par_sTrennzeichen)
        {
            // Each character of par_sTrennzeichen is a separator, so ";," splits "a;b,c" into
            // three parts. Empty parts stay: "a,,b" gives "a", "", "b". An empty separator string
            // splits at white space.
            string[] splitArray = par_sQuelle.Split(par_sTrennzeichen.ToCharArray());
            List<string> returnVector = new List<string>(splitArray.Length);
            returnVector.AddRange(splitArray);
            return returnVector;
        }

        /// <summary>
        /// ueberprueft die Containeraehnlichkeit.
        /// </summary>
        /// <param name="par_Vector1">zu vergleichender Vektor mit allen Werten.</param>
        /// <param name="par_Vector2">zu vergleichender Vektor mit Werten die nicht ueberprueft wwerden sollen.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> Unterschied(List<object> par_Vector1, List<object> par_Vector2)
        {
            List<object> returnVector = new List<object>();
            // The difference runs one way: items of par_Vector1 not found in par_Vector2 by
            // Equals, in par_Vector1's order, with duplicates kept. [1,2,3] against [2,4] gives
            // [1,3], and the 4 is not reported.
            if (!par_Vector1.SequenceEqual(par_Vector2))
            {
                returnVector.AddRange(par_Vector1.Where(vectorIterator => par_Vector2.IndexOf(vectorIterator) == -1));
            }

            return returnVector;
        }

        /// <summary>
        /// loescht alle doppelten Eintraege im Vektor.
        /// </summary>
        /// <param name="par_lVektor">Vektor aus dem alle Doppel-Eintraege geloescht werden sollen.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoescheDoppelte(ref List<string> par_lVektor)
        {
            // A new list is assigned, which is why the parameter is ref. Other references to the
            // old list still hold the duplicates. Sorting uses the current culture's string order,
            // so the input order is lost.
            par_lVektor = par_lVektor.Distinct().ToList();
            par_lVektor.Sort();
        }

        /// <summary>
        /// loescht am Eintrag am Anfang den durch den Suchtext gegebenen Teil.
        /// </summary>
        /// <param name="par_sEintrag">zu durchsuchender Text/vorhandener Text.</param>
        /// <param name="par_SucheZeichen">Zeichen dessen Text geloescht werden soll.</param>
        /// <param name="par_sErsetzt">Container mit ehen vorhandenem/neue Text</param>
        /// <returns>true wenn eine Aenderung vorgenommen worden ist.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LoescheAnfang(string par_sEintrag, string par_SucheZeichen, ref string par_sErsetzt)
        {
            bool returnValue = false;
            // On a false result the returned text equals the input.
            par_sErsetzt = par_sEintrag;
            if (!string.IsNullOrEmpty(par_sEintrag) && par_sEintrag.StartsWith(par_SucheZeichen))
            {
                // Only one prefix is removed: "abcabc" with "abc" gives "abc". An empty search
                // text counts as a match and returns true with the text unchanged.
                par_sErsetzt = par_sEintrag.Remove(0, par_SucheZeichen.Length);
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// loescht am Eintrag bis zu dem durch den Suchtext gegebenen Teil.
        /// </summary>
        /// <param name="par_sEintrag">zu durchsuchender Text/vorhandener Text.</param>
        /// <param name="par_sErsetzt">Container mit ehen vorhandenem/neue Text</param>
        /// <param name="par_sTrennzeichen">Zeichen bis dessen Text geloescht werden soll.</param>
        /// <returns>true wenn eine Aenderung vorgenommen worden ist.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LoescheBisZeichen(string par_sEintrag, ref string par_sErsetzt, string par_sTrennzeichen)
        {
            bool returnValue = false;
            par_sErsetzt = par_sEintrag;

            int index = par_sEintrag.IndexOf(par_sTrennzeichen);
            if (index >= 0)
            {
                // This removes index + 1 characters, meaning everything before the first match
                // plus its first character. "A-B-C" with "-" gives "B-C". An empty separator is
                // found at 0 and drops the first character.
                par_sErsetzt = par_sEintrag.Remove(0, index + 1);
                returnValue = true;
            }

            return returnValue;
        }

        //wird öfters aufgerufen, keinen Fehler schreiben
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AfxExtractSubString(ref string ret, string line, int defPosition, char p)
        {
            // Split runs outside the try, so a null line throws to the caller. On false, ret keeps
            // its old value. For "a;b;c", position 1 gives "b" and position 3 gives false. A
            // negative position ends in the catch and is logged.
            string[] teile = line.Split(p);
            bool flag = false;
            try
            {
                if (teile.Length > defPosition)
                {
                    ret = teile[defPosition];
                    flag = true;
                }
            }
            catch (Exception e)
            {
                Fehler.Info(e, true);
            }

            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string String(double nKonstruktionsFlaeche, short nMassgenauigkeit)
        {
            // The current culture is used, so under German settings 12.5 becomes "12,5".
            // DoubleParse reads either separator.
            return nKonstruktionsFlaeche.ToString();
        }
    }
}

#pragma warning restore 612
