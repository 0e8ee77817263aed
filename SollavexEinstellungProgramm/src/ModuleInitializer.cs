/*
 * Runs when the assembly is loaded. It points Einstellungen at the settings path supplied by the
 * running WPF application, loads the settings and checks the licence. Without permission it shows
 * a message and shuts the application down. An executable whose program name is LogMonitor is
 * admitted without a licence check.
 */
using Sollavex.Einstellung.Programm.Lizenz;
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Applikation;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Sollavex.Einstellung.Programm
{
    /// <summary>
    /// ModuleInitializer
    /// </summary>
    internal static class ModuleInitializer
    {
        /// <summary>
        /// Initializes the module.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ModuleInitializer]
        internal static void Run()
        {
            GUI.Programm einstellung = null;
            bool istBerechtigung = false;
            try
            {
                // Outside a running WPF application no settings are loaded and istBerechtigung
                // stays false, so the message still appears, but there is no application to shut
                // down.
                if (Application.Current != null)
                {
                    // The cast throws when the application does not implement
                    // IProgrammEinstellungen. The empty catch below turns that, like any load or
                    // licence error, into a denial.
                    IProgrammEinstellungen i = (IProgrammEinstellungen)Application.Current;
                    Einstellungen.DateiName = i.ProgrammEinstellungenPfad;
                    // A missing path is only logged; loading is still attempted, and if it fails,
                    // the denial below follows.
                    if (i == null || i.ProgrammEinstellungenPfad == null)
                    {
                        Fehler.Info("ProgrammEinstellungen nicht definiert.", true, false);
                    }
                    // Reading Programm here triggers the first load, which is why DateiName is
                    // assigned just before.
                    einstellung = Einstellungen.Programm;
                }
                if (einstellung != null)
                {
                    if (Gemeinsam.Basis.Allgemein.Programm.GibExeProgrammName() == "LogMonitor")
                    {
                        istBerechtigung = true;
                    }
                    else
                    {
                        istBerechtigung = Lizenz.Lizenz.IstProgrammOderControl();
                    }
                }
            }
            catch (Exception)
            {
            }
            if (!istBerechtigung)
            {
                MessageBox.Show("Keine Berechtigung dieses Programm zustarten.");
                if (Gemeinsam.Allgemein.Debuggen.IstDebug)
                {
                    Fehler.Info("Sollavex.Programm.Einstellung.Lizenz.ModuleInitializer Programm wurde abgebrochen.", true, false);
                }
                if (Application.Current != null)
                {
                    Application.Current.Shutdown();
                }
            }
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks the method that runs when the module is loaded (.NET Framework does not hold it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
