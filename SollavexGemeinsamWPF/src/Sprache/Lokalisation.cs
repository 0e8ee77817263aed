/*
 * Wraps the WPFLocalizeExtension engine: it keeps a table of supported culture names, picks and
 * sets the UI culture from it, and looks up translated texts by key. SprachenUnterstützt must be
 * filled before SetzeSprache or SetzeSpracheVomBetriebssystem runs, since both accept only names
 * found among its values. The lookup methods read LocalizeDictionary.Instance and differ in what
 * they return for a missing key: an empty string with a log entry, a "<?key>" marker, or the key
 * itself.
 */
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Providers;

namespace Sollavex.Gemeinsam.WPF.Sprache
{
    public static class Lokalisation
    {
        /// <summary>
        /// Maps an index to a culture name such as "de-DE"; the other methods match against the
        /// values, not the keys.
        /// </summary>
        public static Dictionary<int, string> SprachenUnterstützt = new Dictionary<int, string>();

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string GibBetriebssystemSprache()
        {
            return CultureInfo.InstalledUICulture.Name;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string GibSprachkürzel()
        {
            return CultureInfo.CurrentCulture.Name;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static int GibIndexDerUnterstütztenSprache(string sprachkürzel)
        {
            int index = -1;

            // Returns the key of the first entry whose value equals the name, in dictionary
            // enumeration order; an unknown name gives -1.
            if (IstSpracheUnterstützt(sprachkürzel))
            {
                foreach (var sprache in SprachenUnterstützt)
                {
                    if (sprache.Value == sprachkürzel)
                    {
                        index = sprache.Key;
                        break;
                    }
                }
            }

            return index;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool IstSpracheUnterstützt(string sprachKürzel)
        {
            return SprachenUnterstützt.ContainsValue(sprachKürzel);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void DefaultAssemblySetzen(string assembly)
        {
            ResxLocalizationProvider.SetDefaultAssembly(ResxLocalizationProvider.Instance, assembly);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void SetzeDefaultAssemblyAufParent()
        {
            DefaultAssemblySetzen(Programm.GibExeProgrammName());
        }

        /// <summary>
        /// Setze die Sprache wobei die Landeseinstellungen auch mit gesetzt werden
        /// </summary>
        /// <param name="sprachKürzel"> zb. "de-DE" </param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void SetzeSprache(string sprachKürzel)
        {
            // A request for the culture already set returns before any checks, so nothing is
            // logged for it.
            if (string.Equals(sprachKürzel, LocalizeDictionary.Instance.Culture.Name))
            {
                return;
            }

            if (string.IsNullOrEmpty(sprachKürzel) is false && IstSpracheUnterstützt(sprachKürzel))
            {
                // Set before Culture so that the assignment also carries over to the current
                // thread's culture.
                LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
                LocalizeDictionary.Instance.Culture = new CultureInfo(sprachKürzel);
            }
            else if (string.IsNullOrEmpty(sprachKürzel))
            {
                // An empty or null name is only logged; the current culture stays.
                Fehler.Info("Keine Sprache übergeben");
            }
            else
            {
                Fehler.Info("Der Übergabestring ist nicht in der Liste der unterstützten Sprachen vorhanden: " + sprachKürzel);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void SetzeSpracheVomBetriebssystem()
        {
            string sprache = GibBetriebssystemSprache();
            // An unsupported system culture falls back first to a supported name with the same
            // two-letter prefix, then to "de-DE". E.g. "de-AT" unlisted with "de-DE" listed gives
            // "de-DE"; "fr-CA" with no "fr" entry also ends at "de-DE".
            if (IstSpracheUnterstützt(sprache) is false)
            {
                if (string.IsNullOrEmpty(sprache) == false && sprache.Length >= 2)
                {
                    var sprachKürzel = sprache.Substring(0, 2);
                    // Cleared so that a failed prefix search reaches the "de-DE" fallback below
                    // instead of keeping the unsupported name.
                    sprache = "";

                    foreach (var unterstützteSprache in SprachenUnterstützt)
                    {
                        if (unterstützteSprache.Value.StartsWith(sprachKürzel))
                        {
                            sprache = unterstützteSprache.Value;
                            break;
                        }
                    }
                }

                if (string.IsNullOrEmpty(sprache))
                {
                    // The fallback is passed on unchecked; if it isn't in the table either,
                    // SetzeSprache only logs and the culture stays.
                    sprache = "de-DE";
                }
            }

            SetzeSprache(sprache);
        }

        /// <summary>
        /// Extension on a key string that looks it up in the engine's current culture; a missing
        /// translation or no engine instance gives an empty string, and only the missing
        /// translation is logged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string GebeLaenderspezifischenText(this string schluessel)
        {
            string text = "";
            if (LocalizeDictionary.Instance != null)
            {
                var obj = LocalizeDictionary.Instance.GetLocalizedObject(schluessel, null, LocalizeDictionary.Instance.Culture);
                if (obj != null)
                {
                    text = obj.ToString();
                }
                else
                {
                    Fehler.Info("Keine Übersetzung gefunden für den Schlüssel: " + schluessel);
                }
            }
            return text;
        }

        /// <summary>
        /// Same as the key lookup above, but in a given culture instead of the engine's current
        /// one.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ÜbersetzeTextInGegebeneKultur(string schluessel, CultureInfo kultur)
        {
            string text = "";
            if (LocalizeDictionary.Instance != null)
            {
                var obj = LocalizeDictionary.Instance.GetLocalizedObject(schluessel, null, kultur);
                if (obj != null)
                {
                    text = obj.ToString();
                }
                else
                {
                    Fehler.Info("Keine Übersetzung gefunden für den Schlüssel: " + schluessel);
                }
            }
            return text;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string GebeLaenderspezifischenText(string schluessel, bool unbekannteSchluesselZurueck)
        {

            string text = "";
            // With the flag, a lookup failure, such as a null result whose ToString throws, yields
            // "<?key>" instead of a logged empty string; Lokalisierer.LokalisiereText cuts text
            // off at "<?". Without an engine instance the result is still empty.
            if (unbekannteSchluesselZurueck)
            {
                if (LocalizeDictionary.Instance != null)
                {
                    try
                    {
                        text = LocalizeDictionary.Instance.GetLocalizedObject(schluessel, null, LocalizeDictionary.Instance.Culture).ToString();
                    }
                    catch (Exception)
                    {
                        text = "<?" + schluessel + ">";
                    }
                }
                return text;
            }
            else
            {
                return GebeLaenderspezifischenText(schluessel);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ÜbersetzeTextInGegebeneKultur(string schluessel, CultureInfo kultur, bool unbekannteSchluesselZurueck)
        {
            if (unbekannteSchluesselZurueck)
            {
                try
                {
                    // There is no instance check here: a null engine throws inside the try and
                    // also gives the "<?key>" marker.
                    return LocalizeDictionary.Instance.GetLocalizedObject(schluessel, null, kultur).ToString();
                }
                catch (Exception)
                {
                    return "<?" + schluessel + ">";
                }
            }
            else
            {
                return ÜbersetzeTextInGegebeneKultur(schluessel, kultur);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string VersucheÜbersetzungInGegebeneKultur(string schluessel, CultureInfo kultur)
        {
            try
            {
                // Any failure returns the key itself, so callers get visible text instead of an
                // empty string or a marker.
                return LocalizeDictionary.Instance.GetLocalizedObject(schluessel, null, kultur).ToString();
            }
            catch (Exception)
            {
                return schluessel;
            }
        }
    }
}
