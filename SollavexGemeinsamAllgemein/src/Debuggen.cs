namespace Sollavex.Gemeinsam.Allgemein
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Sollavex.Gemeinsam.Basis.Allgemein;

    /// <summary>
    /// Klasse die verschiedene Tools zum Debuggen bereitstellt
    /// </summary>
    public class Debuggen
    {
        #region Properties

        /// <summary>
        ///     Gibt zurück ob die Anwendung im Debugmodus ausgeführt wird
        /// </summary>
        /// <remarks>Eine Prüfung in welchem Modus die Anwendung erstellt wurde erfolgt hierbei nicht.</remarks>
        public static bool IstDebugging
        {
            // NoInlining keeps this getter as its own frame, so it is never folded into the
            // caller.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only tells whether a debugger is attached right now. A Release build run under a
                // debugger returns true, and a Debug build run without one returns false.
                return Debugger.IsAttached;
            }
        }

        /// <summary>
        ///     Gibt zurück ob die Anwendung im Debugmodus kompiliert wurde
        /// </summary>
        /// <returns>Gibt true oder false zurück</returns>
        /// <remarks>Eine Prüfung in welchem Modus die Anwendung ausgeführt wurde erfolgt hierbei nicht.</remarks>
        public static bool IstDebug
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var attrs =
                    Assembly.GetExecutingAssembly()
                        .GetCustomAttributes(typeof(DebuggableAttribute), false);

                // Exactly one DebuggableAttribute is expected on the executing assembly. If none
                // is found, the build counts as not debug.
                if (attrs != null && attrs.Length == 1)
                {
                    var attr = attrs[0] as DebuggableAttribute;
                    // Both flags must be set: the JIT optimizer off and JIT tracking on. Either
                    // one alone is not enough to report a debug build.
                    return attr.IsJITOptimizerDisabled && attr.IsJITTrackingEnabled;
                }

                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ist eine Dll für Debugging vorbereitet
        /// </summary>
        /// <param name="pfad">Pfad der zu testenden Dll</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstDllDebug(string pfad)
        {
            string beschreibung;

            // The description is thrown away. Callers that need the reason text should use the
            // overload with the out parameter.
            return IstDllDebug(pfad, out beschreibung);
        }

        /// <summary>
        /// Ist eine Dll für Debugging vorbereitet
        /// </summary>
        /// <param name="pfad">Pfad der zu testenden Dll</param>
        /// <param name="beschreibung">Beschreibung der Ergebnisse</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstDllDebug(string pfad, out string beschreibung)
        {
            bool ergebnis = false;
            // If the file does not exist, the result is false and the description stays null, not
            // empty.
            beschreibung = null;
            if (Datei.IstDateiVorhanden(pfad))
            {
                // Assembly.LoadFrom loads the DLL into the current application domain, and it
                // stays loaded after this check.
                ergebnis = IstDllDebug(Assembly.LoadFrom(pfad), out beschreibung);
            }

            return ergebnis;
        }

        /// <summary>
        /// Ist eine Dll für Debugging vorbereitet
        /// </summary>
        /// <param name="dll">die zu testende Dll</param>
        /// <param name="beschreibung">Beschreibung der Ergebnisse</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstDllDebug(Assembly dll, out string beschreibung)
        {
            bool ergebnis = false;
            string compilerOptimierung = string.Empty;
            bool fertig = false;

            // For a null assembly the result is false and the description is empty.
            beschreibung = string.Empty;

            if (dll != null)
            {
                var attribute = dll.GetCustomAttributes(typeof(DebuggableAttribute), false);

                if (attribute.Length > 0)
                {
                    var attributeDebug = attribute[0] as DebuggableAttribute;
                    {
                        if (attributeDebug != null)
                        {
                            // "fertig" is the opposite of the debug result: an assembly with the
                            // optimizer turned on counts as finished.
                            fertig = !attributeDebug.IsJITOptimizerDisabled;
                            ergebnis = attributeDebug.IsJITOptimizerDisabled;
                            // The DEBUG/RELEASE label comes from the JIT optimizer setting, the
                            // same source as the result, so the two always agree.
                            compilerOptimierung =
                                attributeDebug.IsJITOptimizerDisabled ? "DEBUG" : "RELEASE";
                        }
                    }
                }
                else
                {
                    // An assembly without a DebuggableAttribute counts as a finished, optimized
                    // build.
                    fertig = true;
                    ergebnis = false;
                }

                string version = null;
                string firma = null;
                string produkt = string.Empty;

                // Only the product name is used in the text; version and company are read but not
                // shown.
                Programm.Info(dll, out version, out produkt, out firma);
                beschreibung = "Dll [" + produkt + "] " + Environment.NewLine
                               + (ergebnis ? "Debugging aktiv" : "Release mit coompilertoptimierung")
                               + Environment.NewLine + (fertig ? "fertig" : "preview/luna")
                               + Environment.NewLine + compilerOptimierung;
            }

            return ergebnis;
        }

        #endregion
    }
}
