/*
 * Chooses between norm translation and language translation for a key. It also offers two wrappers
 * that differ only in what they return when the lookup throws.
 */
using System;
using System.Globalization;

// Sollavex Gemeinsam Plugins und Tools
using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;


// KST Plugins und Tools


using Sollavex.Gemeinsam.Allgemein;







namespace IsokorbKST.Projekt
{
    public static class KSTÜbersetzer
    {

        /// <summary>
        /// Wie soll der String Übersetzt werden? Sucht in den Spracheinstellungen oder in den Normeinstellungen? Dies kann über "NORM." vor den Text angegeben werden. Z.B. "NORM.1.1-2"
        /// </summary>
        public static string ÜbersetzeNormOderSprachKey(string key, CultureInfo kultur = null )
        {
            // The prefix test uses ToUpper, so "norm." and "Norm." also take the norm path; a null
            // key throws here, and the two wrappers below catch that.
            if (key.ToUpper().StartsWith("NORM."))
            {
                key = key.Substring(5);
                // The kultur argument is not used on this path. The norm lookup uses the culture
                // last set on any NormTranslator, and returns null for a key with no norm
                // resource.
                return NormTranslator.GetNormTranslation(key);
            }
            else
                if (kultur == null)
                return Lokalisation.GebeLaenderspezifischenText (key);
                else
                return Lokalisation.ÜbersetzeTextInGegebeneKultur(key, kultur);
        }

        public static string VersucheSprachOderNormTextZuÜbersetzen(string Text, CultureInfo kultur = null)
        {
            try
            {
                return ÜbersetzeNormOderSprachKey(Text, kultur);
            }
            catch (Exception e)
            {
                // Falls back to the untranslated input, so a failed lookup leaves the shown text
                // as it was.
                return Text;
            }
        }

        public static string FindeSprachOderNormÜbersetzung(string Key, CultureInfo kultur = null)
        {
            try
            {
                return ÜbersetzeNormOderSprachKey(Key, kultur);
            }
            catch (Exception e)
            {
                // The marker with the key makes a failed lookup visible; a lookup that returns
                // null without throwing is passed through unchanged.
                return "NormText NICHT GEFUNDEN: " + Key;
            }
        }
    }
}
