/*
 * Gathers facts about the running program through reflection and the file system: the entry
 * assembly's name, path, folder and attribute values, the referenced assemblies of a given
 * assembly, types looked up by full name within them, the Windows administrator role, and the
 * third part of a four-part version string. The Info overloads without an assembly all pass the
 * entry assembly to the overload that takes one. Two methods work as a pair: one joins the names
 * of the exe, dll and ttf files beside the entry assembly with '*' and can put that text on the
 * clipboard, and the other takes such a '*'-joined text and reports which names are absent from
 * that folder. No state is kept between calls.
 */
namespace Sollavex.Gemeinsam.Basis.Allgemein
{
    #region Using-Anweisungen

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Principal;
    using System.Windows;
    using Logbuch;

    #endregion Using-Anweisungen

    public class Programm
    {
        #region Methoden

        /// <summary>
        /// Liefert den Namen der aktuell laufenden Exe.
        /// </summary>
        /// <returns>Name der aktuell laufenden Exe</returns>
        internal static string GibExeProgrammName()
        {
            // Gives the simple assembly name without version, culture or extension;
            // GetEntryAssembly returns null when the process was started from unmanaged code, and
            // then this line throws.
            var result = Assembly.GetEntryAssembly().GetName().Name;
            return result;
        }

        /// <summary>
        /// Liefert den Pfad und den Namen der aktuell laufenden Exe.
        /// </summary>
        /// <returns>Pfad und Name der aktuell laufenden Exe</returns>
        internal static string GibExePfad()
        {
            // Location is the full file path including the file name; Pfad() returns only its
            // directory.
            var result = Assembly.GetEntryAssembly().Location;
            return result;
        }

        /// <summary>
        /// Laden der MyLib als namentlich bekannte Referenzen das der
        /// Clienten. Dabei werden die System Assemblies weggeworfen.
        /// </summary>
        internal static List<Assembly> Assemblies(System.Reflection.Assembly executingAssembly)
        {
            // Stays null when no assembly is passed, so callers get null rather than an empty
            // list.
            List<Assembly> assemblies = null;

            if (executingAssembly != null)
            {
                // The given assembly always comes first, so Typ searches its types before those of
                // any reference.
                assemblies = new List<Assembly> {executingAssembly}; // Füge eigene Assembly hinzu

                // Only direct references are read; references of the referenced assemblies are not
                // followed.
                foreach (var an in executingAssembly.GetReferencedAssemblies())
                {
                    // Filtern von Systemdlls
                    if (!an.FullName.StartsWith("PresentationFramework.resources") &&
                        !an.FullName.StartsWith("System") &&
                        !an.FullName.StartsWith("System.Runtime.Serialization") &&
                        !an.FullName.StartsWith("System.Xaml") && // verursacht eine Exception, da MsBuildtask 15 keine 16 Dll
                        !an.FullName.StartsWith("System.Private.CoreLib") &&
                        !an.FullName.StartsWith("mscorlib"))

                    {
                        // Assembly.Load throws if a reference cannot be resolved, and that
                        // exception leaves this method.
                        assemblies.Add(System.Reflection.Assembly.Load(an));
                    }
                }
            }

            return assemblies;
        }

        internal static string Konfiguration(Assembly programm)
        {
            string konfiguration = "";

            if (programm != null)
            {
                var info = programm.GetCustomAttributes(true).Where(attr => attr != null);
                foreach (object ci in info)
                {
                    var konfigAttr = ci as AssemblyConfigurationAttribute;
                    if (konfigAttr != null)
                    {
                        // The loop does not stop here, so if several configuration attributes are
                        // found the last one wins; with none, the empty string is returned.
                        konfiguration = konfigAttr.Configuration;
                    }
                }
            }
            return konfiguration;
        }

        /// <summary>
        /// Liefert alle notwendigen Informationen aus der übergebenen Assembly.
        /// </summary>
        /// <param name="programmName">Programmname</param>
        /// <param name="version">Version</param>
        /// <param name="copyright">Copyrighttext</param>
        public static void Info(Assembly programm, out string programmName, out string version, out string copyright)
        {
            // All three outputs start empty, so a null assembly or a missing attribute yields ""
            // rather than null.
            version = "";
            programmName = "";
            copyright = "";
            if (programm != null)
            {
                var info = programm.GetCustomAttributes(true).Where(attr => attr != null);
                foreach (object ci in info)
                {
                    var fileVersionAttr = ci as AssemblyFileVersionAttribute;
                    if (fileVersionAttr != null)
                    {
                        version = fileVersionAttr.Version;
                        // An attribute object matches at most one of the three types, so continue
                        // only skips the remaining casts.
                        continue;
                    }

                    var nameAttr = ci as AssemblyProductAttribute;
                    if (nameAttr != null)
                    {
                        programmName = nameAttr.Product;
                        continue;
                    }

                    var copyrightAttr = ci as AssemblyCopyrightAttribute;
                    if (copyrightAttr != null)
                    {
                        copyright = copyrightAttr.Copyright;
                    }
                }
            }
        }

        /// <summary>
        /// Liefert den Programmnamen aus der Assembly dieses Programms
        /// </summary>
        /// <param name="programmName">Programmname</param>
        public static void Info(out string programmName)
        {
            string version, copyright;
            Info(System.Reflection.Assembly.GetEntryAssembly(), out programmName, out version, out copyright);
        }

        /// <summary>
        /// Liefert alle notwendigen Informationen aus der Assembly dieses Programms
        /// </summary>
        /// <param name="programmName">Programmname</param>
        /// <param name="version">Version</param>
        /// <param name="copyrigth">Copyrighttext</param>
        public static void Info(out string programmName, out string version, out string copyrigth)
        {
            Info(System.Reflection.Assembly.GetEntryAssembly(), out programmName, out version, out copyrigth);
        }

        /// <summary>
        /// Liefert die Version aus der Assembly dieses Programms
        /// </summary>
        /// <returns>Version</returns>
        public static string Info()
        {
            string programmName, version, copyrigth;
            Info(System.Reflection.Assembly.GetEntryAssembly(), out programmName, out version, out copyrigth);
            // Only the file version attribute's text is returned, e.g. "2.5.1200.0".
            return version;
        }

        /// <summary>
        /// Liefert True, wenn die Anwendung als Administrator gestartet wurde.
        /// </summary>
        public static bool IstAlsAdministratorGestartet()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            // Checks the current Windows identity against the built-in Administrators role; under
            // UAC a non-elevated process of an administrator account usually yields false.
            bool result = principal.IsInRole(WindowsBuiltInRole.Administrator);
            return result;
        }

        /// <summary>
        /// Die Version muss aus vier Komponenten bestehen, um verwendet zu werden.
        /// Geliefert wird der Wert der dritten Komponente.
        /// </summary>
        public static int Format(string version)
        {
            int result = 0;

            // A null version throws a NullReferenceException here.
            var versionKomponenten = version.Split('.');
            if (versionKomponenten.Count() == 4)
            {
                // Example: "2.5.1200.0" has four parts and yields 1200; "2.5.1200" has three and
                // yields 0; "2.5.x.0" also yields 0 because a failed TryParse sets result to 0.
                int.TryParse(versionKomponenten[2], out result);
            }
            return result;
        }

        /// <summary>
        /// Liefert den Programmordner
        /// </summary>
        public static string Pfad()
        {
            string result = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            return result;
        }

        /// <summary>
        /// Liefert Type-Objekt für ein Type mit vollständigem Namepsace & Namen
        /// </summary>
        internal static Type Typ(string namespaceUndTypName, List<Assembly> assemblies)
        {
            Type type = null;

            if (!string.IsNullOrEmpty(namespaceUndTypName) && assemblies != null)
            {
                foreach (var ass in assemblies)
                {
                    // GetTypes throws ReflectionTypeLoadException if some types of an assembly
                    // cannot be loaded.
                    foreach (var t in ass.GetTypes())
                    {
                        // Exact, case-sensitive comparison with the full name, e.g.
                        // "Namespace.Klasse"; nested types carry '+' in FullName and match only
                        // when given that way.
                        if (t.FullName == namespaceUndTypName)
                        {
                            type = t;
                            break;
                        }
                    }
                    // Also leaves the outer loop once found, so the first match in list order
                    // wins; the result is null if none matches or the inputs are null or empty.
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            return type;
        }

        public static void ErstelleListeDerBenötigtenProgrammDateien(bool kopiere = false)
        {
            var exe = new FileInfo(Assembly.GetEntryAssembly().Location);

            // Only the top level of the folder is searched, not subfolders; the joined list holds
            // exe files, then dll, then ttf.
            var exeDateien = Directory.GetFiles(exe.DirectoryName, "*.exe");
            var dllDateien = Directory.GetFiles(exe.DirectoryName, "*.dll");
            var ttfDateien = Directory.GetFiles(exe.DirectoryName, "*.ttf");

            var programmDateiMitPfad = new List<string>();
            programmDateiMitPfad.AddRange(exeDateien);
            programmDateiMitPfad.AddRange(dllDateien);
            programmDateiMitPfad.AddRange(ttfDateien);

            var programmDatei = new List<string>();

            foreach (var dateiMitPfad in programmDateiMitPfad)
            {
                // Only the file name is kept, because PrüfeObProgrammDateienVollständig prefixes
                // each name with the entry assembly's folder.
                var datei = new FileInfo(dateiMitPfad).Name;
                programmDatei.Add(datei);
            }

            // '*' cannot occur in Windows file names, so splitting on it recovers each name;
            // without kopiere the text is built but not handed on.
            var text = string.Join("*", programmDatei);
            if (kopiere)
            {
                // System.Windows.Clipboard requires an STA thread and throws otherwise.
                Clipboard.SetText(text);
            }
        }

        public static void PrüfeObProgrammDateienVollständig(string programmDateien)
        {
            // An empty input or a trailing '*' yields an empty entry, which File.Exists reports as
            // missing because the resulting path is the folder, not a file.
            var items = programmDateien.Split('*');
            var exe = new FileInfo(Assembly.GetEntryAssembly().Location);
            int anzmissigeExeDateien = 0;
            int anzmissigeDllDateien = 0;
            int anzmissigeTtfDateien = 0;
            var fehlendeManager = new List<string>();

            foreach (var datei in items)
            {
                if (!File.Exists(exe.DirectoryName + @"\" + datei))
                {
                    // EndsWith ignores case here, so ".DLL" is counted as well.
                    if (datei.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    {
                        anzmissigeExeDateien++;
                    }
                    else if (datei.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    {
                        anzmissigeDllDateien++;
                    }
                    else if (datei.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase))
                    {
                        anzmissigeTtfDateien++;
                    }

                    // Every missing name is listed, but only exe, dll and ttf names are counted,
                    // so a missing name with another extension, or an empty one, shows up only
                    // when a counted file is also missing.
                    fehlendeManager.Add(datei);
                }
            }

            // The branch depends on the counts alone, e.g. 0 exe, 2 dll and 1 ttf missing gives a
            // message starting "0 Exe-Dateien, 2 Dll-Dateien und 1 Ttf-Dateien fehlen."
            if (anzmissigeExeDateien + anzmissigeDllDateien + anzmissigeTtfDateien > 0)
            {
                Fehler.Info(string.Format("{0} Exe-Dateien, {1} Dll-Dateien und {2} Ttf-Dateien fehlen. Fehlende Manager: \r\n{3}\r\n",
                    anzmissigeExeDateien, anzmissigeDllDateien, anzmissigeTtfDateien, string.Join("\r\n", fehlendeManager)), true, true);
            }
            else
            {
                Fehler.Info("Alle Dateien vorhanden", false, true);
            }
        }

        #endregion Methoden
    }
}
