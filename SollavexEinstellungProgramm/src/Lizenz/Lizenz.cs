/*
 * Decides whether the loaded settings grant a licence for the running executable and caches each
 * answer in a nullable boolean, where null means not yet checked. All three checks read the Lizenz
 * object from Einstellungen.Programm, which can trigger the first load of the settings file.
 * IstProgrammOderControl also records whether the exe file name differs from the program name and
 * whether the demo or time limit has passed. It grants access only when all of these results are
 * known and favourable.
 */
using System;
using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.Einstellung.Programm.Lizenz
{
    /// <summary>
    /// Behinhaltet nur Lizenz.
    /// </summary>
    internal static class Lizenz
    {
        /// <summary>
        /// Ergebnis der Prüfung auf eine Control Lizenz.
        /// </summary>
        private static bool? istControl;

        /// <summary>
        /// Ergebnis der Prüfung auf eine Programm Lizenz.
        /// </summary>
        private static bool? istProgramm;

        /// <summary>
        /// Ergebnis der Prüfung auf eine Programm oder Control Lizenz.
        /// </summary>
        private static bool? istProgrammOderControl;

        /// <summary>
        /// true wenn der Programmname nicht dem Namen der exe-Datei entspricht.
        /// </summary>
        private static bool? istExeUmbenannt;

        /// <summary>
        /// true wenn die Demoversion abgelaufen ist.
        /// </summary>
        private static bool? istDemoAbgelaufen;

        /// <summary>
        /// true wenn die Lizenz abgelaufen ist.
        /// </summary>
        private static bool? istZeitAbgelaufen;

        #region IstControl
        /// <summary>
        /// Gibt true zurück wenn dies eine Control Lizenz ist.
        /// </summary>
        /// <returns>true wenn es eine Control Lizenz ist.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstControl()
        {
            if (!istControl.HasValue)
            {
                // Stored as false before the settings are read. If reading Einstellungen.Programm
                // throws, the exception propagates once, and every later call returns the cached
                // false without retrying.
                istControl = false;
                if (Einstellungen.Programm != null)
                {
                    Allgemein.Lizenz lizenz = Einstellungen.Programm.Lizenz;
                    string exeName = null;
                    Gemeinsam.Basis.Allgemein.Programm.Info(out exeName);
                    // Both the licence type and the program name must match. The name is compared
                    // exactly, with ordinal, case-sensitive string equality, against the name from
                    // Programm.Info.
                    istControl = lizenz.IstControl && lizenz.ProgrammName == exeName;
                    if (!istControl.Value)
                    {
                        if (Debuggen.IstDebug)
                        {
                            Fehler.Info("Sollavex.Programm.Einstellung.Lizenz keine Berechtigung.");
                        }
                    }
                }
            }
            return istControl.Value;
        }
        #endregion

        #region IstProgramm
        /// <summary>
        /// Gibt true zurück wenn dies eine Programm Lizenz ist.
        /// </summary>
        /// <returns>true wenn es eine Programm Lizenz ist.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstProgramm()
        {
            if (!istProgramm.HasValue)
            {
                // Same caching and failure behaviour as IstControl, but checks the IstProgramm
                // flag of the licence.
                istProgramm = false;
                if (Einstellungen.Programm != null)
                {
                    Allgemein.Lizenz lizenz = Einstellungen.Programm.Lizenz;
                    string exeName = null;
                    Gemeinsam.Basis.Allgemein.Programm.Info(out exeName);
                    istProgramm = lizenz.IstProgramm && lizenz.ProgrammName == exeName;
                    if (!istProgramm.Value)
                    {
                        if (Debuggen.IstDebug)
                        {
                            Fehler.Info("Sollavex.Programm.Einstellung.GUI.Lizenz keine Berechtigung.");
                        }
                    }
                }
            }
            return istProgramm.Value;
        }
        #endregion

        #region IstProgrammOderControl
        /// <summary>
        /// Gibt true zurück wenn dies eine Programm oder Control Lizenz ist.
        /// <para>HINWEIS: Für Plugins muss die Lizenz des Hauptprogrammes gleich dem Namen des Plugin (exe-Datei) sein. </para>
        /// </summary>
        /// <returns>true wenn es eine Programm oder Control Lizenz ist.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstProgrammOderControl()
        {
            // Exceptions from loading or comparing are logged and swallowed. Flags not yet set
            // stay null, so the checks below then return false.
            try
            {
                if (!istProgrammOderControl.HasValue)
                {
                    // Set to false first, so a failure after this point is cached as denied and
                    // this block never runs again.
                    istProgrammOderControl = false;
                    if (Einstellungen.Programm != null)
                    {
                        Allgemein.Lizenz lizenz = Einstellungen.Programm.Lizenz;
                        string exeName = Gemeinsam.Basis.Allgemein.Programm.GibExeProgrammName();
                        string dateiName = Gemeinsam.Basis.Allgemein.Programm.GibExePfad();
                        // The exe path is reduced by the two Datei calls before it is compared
                        // with exeName. Any difference sets istExeUmbenannt and denies access at
                        // the end.
                        dateiName = Datei.GibDateinameNurAusString(dateiName, "\\");
                        dateiName = Datei.GibDateinameOhneTyp(dateiName);

                        if (lizenz != null)
                        {
                            istExeUmbenannt = exeName != dateiName;

                            // A licence counts if it is a program or control licence whose
                            // ProgrammName equals exeName either as is or with .exe appended. For
                            // a ProgrammName X, an exeName of X or X.exe both pass.
                            bool lizenzSortware = lizenz.IstProgramm && lizenz.ProgrammName == exeName || lizenz.IstControl && lizenz.ProgrammName == exeName;
                            bool lizenzSortwareControl = lizenz.IstProgramm && lizenz.ProgrammName + ".exe" == exeName || lizenz.IstControl && lizenz.ProgrammName + ".exe" == exeName;
                            istProgrammOderControl = lizenzSortware || lizenzSortwareControl;
                            if (!istProgrammOderControl.Value)
                            {
                                if (Debuggen.IstDebug)
                                {
                                    Fehler.Info("Sollavex.Programm.Einstellung.Lizenz keine Berechtigung.");

                                }
                            }
                            // The dates are compared with DateTime.Now only on this first call.
                            // Because the results are cached, a licence that expires while the
                            // process runs still counts as valid until restart. The comparison is
                            // strict, so an expiry equal to the current time is not yet expired.
                            if (lizenz.IstDemoversion)
                            {
                                istDemoAbgelaufen = lizenz.AblaufdatumDemo < DateTime.Now;
                            }
                            else
                            {
                                istDemoAbgelaufen = false;
                            }
                            if (lizenz.IstZeitablauf)
                            {
                                istZeitAbgelaufen = lizenz.Ablaufdatum < DateTime.Now;
                            }
                            else
                            {
                                istZeitAbgelaufen = false;
                            }
                        }
                        else
                        {
                            // Without a Lizenz object, istExeUmbenannt stays null, so the final
                            // checks return false.
                            if (Debuggen.IstDebug)
                            {
                                Fehler.Info("Sollavex.Programm.Einstellung.Lizenz keine Berechtigung.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
            // The cached results are evaluated again on every call. The result is true only when
            // the exe is not renamed, the licence matched, and neither the demo nor the time limit
            // has passed; any flag still null gives false.
            if (istExeUmbenannt.HasValue)
            {
                if (!istExeUmbenannt.Value)
                {
                    if (istProgrammOderControl.HasValue && istProgrammOderControl.Value)
                    {
                        if (istDemoAbgelaufen.HasValue)
                        {
                            if (!istDemoAbgelaufen.Value)
                            {
                                if (istZeitAbgelaufen.HasValue)
                                {
                                    return !istZeitAbgelaufen.Value;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
