/*
 * Holds the program settings object as process-wide static state. DateiName must be set first; the
 * Programm getter then loads the file lazily on first access, and Speichere writes the in-memory
 * object back to that same file, encrypted. Load failures are logged, shown to the user and
 * rethrown, while save failures are only logged and shown.
 */
#region using
using Sollavex.Einstellung.Programm.Allgemein;
using Sollavex.Einstellung.Programm.GUI;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
#endregion
namespace Sollavex.Einstellung.Programm
{
    /// <summary>
    /// Programmeinstellungen
    /// </summary>
    internal static class Einstellungen
    {
        #region DateiName
        /// <summary>
        /// Path of the settings file, read by both Init and Speichere, so it must be assigned
        /// before the first access to Programm.
        /// </summary>
        private static string dateiName;
        /// <summary>
        /// Dateiname
        /// </summary>
        public static string DateiName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dateiName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateiName = value;
            }
        }
        #endregion

        #region Programm
        private static GUI.Programm programm;
        /// <summary>
        /// Programm
        /// </summary>
        /// <returns></returns>
        public static GUI.Programm Programm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Loading is retried on every access as long as the field stays null, for example
                // after Init threw or a loader returned null.
                if (programm == null)
                {
                    Init();
                }
                return programm;
            }
        }
        /// <summary>
        /// Laden
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Init()
        {
            try
            {
                SerialisierungVerschlüsselt sv = new SerialisierungVerschlüsselt();
                // In debug builds a plain file is accepted as is. Every other case, including all
                // release builds, goes through the decrypting loader with the same key that
                // Speichere writes with.
                if (Gemeinsam.Allgemein.Debuggen.IstDebug && !sv.IstVerschlüsselt(DateiName))
                    programm = sv.LadeUnverschlüsselt(DateiName);
                else
                    programm = sv.LadeVerschlüsselt(DateiName, "88410aac-9b6b-4ee3-81a4-2597a25fdbe0");
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
                MessageBox.Show(Gemeinsam.Basis.Localization.Text.Speicherort_kann_nicht_geladen_werden + DateiName, "Fehler laden", MessageBoxButton.OK, MessageBoxImage.Hand);
                // Rethrowing passes the exception on to whoever read Programm, after the user has
                // been told which file failed.
                throw;
            }
        }
        /// <summary>
        /// Speichert das Programm
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Speichere()
        {
            try
            {
                SerialisierungVerschlüsselt sv = new SerialisierungVerschlüsselt();
                // Writes the cached field as it stands, without going through the Programm getter,
                // so calling this before any load hands null to the serializer.
                sv.SpeichereVerschlüsselt(DateiName, "88410aac-9b6b-4ee3-81a4-2597a25fdbe0", programm);
            }
            catch (Exception ex)
            {
                // Failures are reported but not rethrown, so callers cannot tell whether the save
                // succeeded.
                Fehler.Info(ex, true);
                MessageBox.Show(Gemeinsam.Basis.Localization.Text.Speicherort_kann_nicht_gespeichert_werden + DateiName, "Fehler laden", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
    }
}
