namespace Sollavex.Gemeinsam.Allgemein
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Windows;
    using Sollavex.Gemeinsam.Logbuch;

    /// <summary>
    /// Rundum Datei Bearbeiten
    /// </summary>
    public class Datei
    {
           internal string VerboteneZeichen;

        /// <summary>
        /// Initializes a new instance of the <see cref="Datei"/> class. 
        /// Konstruktor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Datei()
        {
            // Characters that are not allowed in names. This is set only here, per instance; the
            // static methods do not use it.
            this.VerboteneZeichen = @"/\*:?|<>";
        }

        /// <summary>
        /// Vergleicht die Dateiberechtingung mit den Rechten des angemeldeten Users
        /// Quelle: http://www.codeproject.com/csharp/file_permissions_using_csharp.asp
        /// </summary>
        /// <param name="pfad">Dateiname</param>
        /// <param name="file">Berechtigung für Datei oder Verzeichnis</param>
        /// <param name="rigths">Berechtigung die überprüft werden soll</param>
        /// <returns>Wenn Erlaubnis gegeben dann true sonst false</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IstBerechtingungGueltig(string pfad, bool file, FileSystemRights rigths)
        {
            bool ergebnis = false;

            try
            {
                // The current Windows identity decides membership through IsInRole for each rule's
                // account.
                WindowsIdentity idCurrent = WindowsIdentity.GetCurrent();

                if (idCurrent != null)
                {
                    WindowsPrincipal principal = new WindowsPrincipal(idCurrent);

                    AuthorizationRuleCollection acl = null;
                    
                    if (file)
                    {
                        FileInfo fileInfo = new FileInfo(Datei.LöseVerzeichnis(pfad));

                        acl = fileInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                    }
                    else
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(Datei.LöseVerzeichnis(pfad));

                        acl = directoryInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                    }

                    // Rules are checked in the order the ACL returns them, and the first matching
                    // rule decides. A rule matches if it shares any bit with the requested rights.
                    // If no rule matches, the result is false.
                    foreach (FileSystemAccessRule rule in acl)
                    {
                        if (principal.IsInRole(rule.IdentityReference.Value) && ((rule.FileSystemRights & rigths) > 0))
                        {
                            if (rule.AccessControlType == AccessControlType.Allow)
                            {
                                ergebnis = true;
                                break;
                            }
                            else if (rule.AccessControlType == AccessControlType.Deny)
                            {
                                ergebnis = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                ergebnis = false;
                // Failures are logged and give false, so "no access" and "could not check" look
                // the same to the caller.
                Fehler.Info("Unzureichende Rechte durch Sicherheitssystem", exception, true);
            }
            catch (Exception exception)
            {
                ergebnis = false;
                Fehler.Info("Diese Datei existiert nicht oder der Pfad ist nicht erreichbar '", exception, true);
            }

            return ergebnis;
        }
        
        #region Public Methods

        /// <summary>
        /// Der Trenner der Verzeichnisse eines Pfads.
        /// </summary>
        internal const string TrennerVerzeichnis = @"\";

        /// <summary>
        /// Kontrolliert ob Datei vorhanden ist.
        /// </summary>
        /// <param name="sPfadDatei">Datei mit Pfad</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstDateiVorhanden(string sPfadDatei)
        {
            return File.Exists(LöseVerzeichnis(sPfadDatei));
        }

        /// <summary>
        /// Kontrolliert ob die Datei ausgelesen werden kann
        /// </summary>
        /// <param name="pfad">Der vollständige Pfad zur Datei</param>
        /// <returns>Datei ist lesbar</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstDateiLesbar(string pfad)
        {
            return IstBerechtingungGueltig(LöseVerzeichnis(pfad), true, FileSystemRights.ReadData);
        }

        /// <summary>
        /// Kontrolliert ob die Datei beschrieben werden kann
        /// </summary>
        /// <param name="pfad">Der vollständige Pfad zur Datei</param>
        /// <returns>Datei ist beschreibbar</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstDateiSchreibbar(string pfad)
        {
            return IstBerechtingungGueltig(LöseVerzeichnis(pfad), true, FileSystemRights.WriteData);
        }

        /// <summary>
        /// Kontroliert ob die Datei löschbar ist
        /// </summary>
        /// <param name="dateiname">Dateiname</param>
        /// <returns>Datei ist lesbar</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstLöschbar(string dateiname)
        {
            FileInfo fInfo = new FileInfo(LöseVerzeichnis(dateiname));

            // Only the read-only attribute is checked; ACLs and locks by other processes are not
            // looked at.
            return !fInfo.IsReadOnly;
        }

        /// <summary>
        /// Ist die  Datei gerade von einem anderen Prozess in Benutzung
        /// </summary>
        /// <param name="dateiname">Dateiname</param>
        /// <returns>Nutzzungswert</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstBereitsInVerwendung(string dateiname)
        {
            bool ergebnis = false;
            if (IstDateiVorhanden(dateiname))
            {
                try
                {
                    // File.Open with FileMode.Open asks for read/write access and no sharing. An
                    // IOException therefore means another handle holds the file. Other exceptions,
                    // such as missing rights, are not caught here.
                    using (File.Open(LöseVerzeichnis(dateiname), FileMode.Open))
                    {
                    }
                }
                catch (IOException)
                {
                    ergebnis = true;
                }
            }

            // A file that does not exist is reported as not in use.
            return ergebnis;
        }

        /// <summary>
        /// Ist die Datei Schreibgeschützt
        /// </summary>
        /// <param name="dateiname">Die Datei</param>
        /// <returns>Ob Datei schreibgeschützt ist oder nicht</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstSchreibgeschuetzt(string dateiname)
        {
            FileInfo fInfo = new FileInfo(LöseVerzeichnis(dateiname));

            return fInfo.IsReadOnly;
        }

        /// <summary>
        /// Kontrolliert ob Verzeichnis vorhanden ist.
        /// </summary>
        /// <param name="pfad">Pfad</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstVerzeichnisVorhanden(string pfad)
        {
            return new DirectoryInfo(LöseVerzeichnis(pfad)).Exists;
        }

        /// <summary>
        /// Kontrolliert ob Verzeichnis lesbar ist.
        /// </summary>
        /// <param name="pfad">Pfad</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstVerzeichnisLesbar(string pfad)
        {
            return IstBerechtingungGueltig(LöseVerzeichnis(pfad), false, FileSystemRights.ReadData);
        }

        /// <summary>
        /// Kontrolliert ob Verzeichnis schreibbar ist.
        /// </summary>
        /// <param name="pfad">Pfad</param>
        /// <returns>Ergebnis</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstVerzeichnisSchreibbar(string pfad)
        {
            return IstBerechtingungGueltig(LöseVerzeichnis(pfad), false, FileSystemRights.WriteData);
        }

        /// <summary>
        /// Ersetzt in einem Pfad einen Dateinamen
        /// </summary>
        /// <param name="path">Aktueller Pfad</param>
        /// <param name="fileName">Ersatzname</param>
        /// <returns>Aktueller sich daraus ergebender Pfad</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ErsetzeDateiname(string path, string fileName)
        {
            // erkenn den Pfad
            int index = LöseVerzeichnis(path).ToUpper().LastIndexOf(LöseVerzeichnis(fileName).ToUpper(), StringComparison.InvariantCulture);
            
            // entferne den Namen aus dem Pfad
            if (index != -1)
            {
                path = path.Remove(index, fileName.Length);
            }
            
            // The result is always upper case, even when nothing was removed.
            return path.ToUpper();
        }

        /// <summary>
        /// Setzt am Ende von einem Verzeichnispfad den Trenner
        /// </summary>
        /// <param name="pfad">Aktueller Pfad</param>
        /// <param name="sTrenner">Verwendeter Pfadtrenner</param>
        /// <returns>Neuer Pfad mit Trenner</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string VerzeichnisMitTrennerAmEnde(string pfad, ref string sTrenner)
        {
            string inhalt = LöseVerzeichnis(pfad);
            // The separator is chosen from the path itself: a backslash if one appears anywhere,
            // otherwise a slash. The incoming value of sTrenner is ignored and overwritten. An
            // empty path fails on the index below.
            sTrenner = inhalt.IndexOf(@"\") > -1 ? @"\" : @"/";
            // Example: "C:\Temp" becomes "C:\Temp\", while "C:\Temp\" is left as it is.
            if (inhalt[inhalt.Length - 1] != sTrenner[0])
            {
                inhalt += sTrenner;
            }

            return inhalt;
        }

        /// <summary>
        /// Setzt am Ende von einem Verzeichnispfad den Defaulttrenner
        /// </summary>
        /// <param name="pfad">Aktueller Pfad</param>
        /// <returns>Neuer Pfad mit Trenner</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string VerzeichnisMitTrennerAmEnde(string pfad)
        {
            // The starting value only satisfies the ref parameter; the called overload works out
            // the real separator.
            string sTrenner = @"\";

            return Datei.VerzeichnisMitTrennerAmEnde(pfad, ref sTrenner);
        }

        /// <summary>
        /// Entfernt am Ende von einem Verzeichnispfad den Trenner
        /// </summary>
        /// <param name="pfad">Aktueller Pfad</param>
        /// <param name="sTrenner">Verwendeter Pfadtrenner</param>
        /// <returns>Neuer Pfad ohne Trenner</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string VerzeichnisOhneTrennerAmEnde(string pfad, ref string sTrenner)
        {
            string inhalt = LöseVerzeichnis(pfad);
            sTrenner = inhalt.IndexOf(@"\") > -1 ? @"\" : @"/";
            // Only one trailing separator is removed. Example: "C:\Temp\\" becomes "C:\Temp\".
            if (inhalt.Length > 0 && inhalt[inhalt.Length - 1] == sTrenner[0])
            {
                int index = inhalt.Length - 1;
                if (index >= 0)
                {
                    inhalt = inhalt.Remove(index, 1);
                }
            }

            return inhalt;
        }

        /// <summary>
        /// Entfernt am Ende von einem Verzeichnispfad den Trenner
        /// </summary>
        /// <param name="pfad">Aktueller Pfad</param>
        /// <returns>Neuer Pfad ohne Trenner</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string VerzeichnisOhneTrennerAmEnde(string pfad)
        {
            string sTrenner = @"\";

            return Datei.VerzeichnisOhneTrennerAmEnde(pfad, ref sTrenner);
        }

        /// <summary>
        /// Kombiniert 2 Pfade belieber Art, egal ob Netzwerk oder nicht, egal ob relativ oder absolut. 
        /// </summary>
        /// <param name="pfadAbsolut">Absoluter Pfad, relativer Pfad wird absolut zu diesem Pfad interpretiert.</param>
        /// <param name="pfadRelativ">Relativer Pfad, zusätzlicher zweiter Pfad der an den absoluten angehängt wird.</param>
        /// <returns>kombinzierter String mit den beiden Pfadangaben getrennt durch ein \ oder /.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string KombiniereVerzeichnis(string pfadAbsolut, string pfadRelativ)
        {
            string pfadKombiniert = string.Empty;
            string pfadBerechnet = string.Empty;

            try
            {
                // Path.Combine returns pfadRelativ unchanged when it is rooted. The
                // Uri/GetFullPath pair then resolves "..". Example: "C:\a" and "..\b" give "C:\b".
                pfadBerechnet = Path.Combine(LöseVerzeichnis(pfadAbsolut), pfadRelativ);
                Uri istPfad = new Uri(pfadBerechnet);
                pfadKombiniert = Path.GetFullPath(istPfad.LocalPath);
            }
            catch (Exception exception)
            {
                Fehler.Info(
                    "Netzwerkpfad: CombineDirectory(" + LöseVerzeichnis(pfadAbsolut) + ", " + pfadRelativ + ") -> '" + pfadBerechnet
                    + "' -> '" + pfadKombiniert + "'",
                    exception,
                    true);
            }

            // On failure the error is logged and an empty string is returned.
            return pfadKombiniert;
        }

        /// <summary>
        /// Kopiert Datei
        /// </summary>
        /// <param name="quelle">Aktueller Dateiname</param>
        /// <param name="ziel">Neuer Dateiname</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Kopiere(string quelle, string ziel)
        {
            try
            {
                // File.Copy is called without overwrite, so an existing target raises an error
                // that is only logged.
                File.Copy(LöseVerzeichnis(quelle), LöseVerzeichnis(ziel));
            }
            catch (Exception ee)
            {
                Fehler.Info(ee, true);
            }
        }

        /// <summary>
        /// Löscht Datei vom Datenträger
        /// </summary>
        /// <param name="dateiname">Dateiname und Pfad</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Lösche(string dateiname)
        {
            try
            {
                // Deleting a file that does not exist raises no error in File.Delete. Other
                // failures are logged, not thrown.
                File.Delete(LöseVerzeichnis(dateiname));
            }
            catch (Exception ee)
            {
                Fehler.Info(ee, true);
            }
        }

        /// <summary>
        /// Löst die Variablen mit Prozenzeichen im Pfad auf
        /// </summary>
        /// <param name="verzeichnisName">Aktueller Pfad</param>
        /// <returns>Neuer Pfad</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LöseVerzeichnis(string verzeichnisName)
        {
            // nur dann arbeiten d.h. auflösen, wenn % vorhanden ist
            try
            {
                // Expansion only happens when a '%' is present. Null and empty input come back
                // unchanged, and unknown variables stay as written.
                if (!string.IsNullOrEmpty(verzeichnisName)
                     && verzeichnisName.Contains("%"))
                {
                    return Environment.ExpandEnvironmentVariables(verzeichnisName);
                }
            }
            catch (Exception exception)
            {
                Fehler.Info(exception, true);
            }

            return verzeichnisName;
        }

        /// <summary>
        /// Kontrolliert ob der angegebene Pfad, nach Entfernen des Dateinamens, ein vorhandenes Verzeichnis ist,
        /// und setzt ihn in diesem Fall mit Trenner am Ende.
        /// </summary>
        /// <param name="sPfad">Pfad der kontrolliert werden soll</param>
        /// <param name="sDateiname">Pfad und Dateiname der eventuell separiert wird</param>
        /// <returns>Ergebnis ob es gültig ist</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstPfad(ref string sPfad, string sDateiname = "")
        {
            bool ergebnis = false;
            string pfad = LöseVerzeichnis(sPfad);

            // sPfad is changed only on success. It then ends with a separator and is upper case,
            // because ErsetzeDateiname upper-cases it.
            if (pfad.Length > 0)
            {
                pfad = ErsetzeDateiname(pfad, sDateiname);

                string sTrenner = string.Empty;
                // The separator found here is added back after the existence check, so the
                // directory test sees the path without it.
                pfad = VerzeichnisOhneTrennerAmEnde(pfad, ref sTrenner);

                if (pfad.Length > 0 && IstVerzeichnisVorhanden(pfad))
                {
                    pfad += sTrenner;
                    sPfad = pfad;
                    ergebnis = true;
                }
                else
                {
                    ergebnis = false;
                }
            }
            else
            {
                ergebnis = false;
            }

            return ergebnis;
        }

        /// <summary>
        /// Kontrolliert ob der angegebene Pfad, nach Entfernen des Dateinamens, ein vorhandenes Verzeichnis ist,
        /// und zeigt sonst eine Fehlermeldung an.
        /// </summary>
        /// <param name="sPfad">Pfad der kontrolliert werden soll</param>
        /// <param name="sDateiname">Pfad und Dateiname der eventuell separiert wird</param>
        /// <param name="sFehlermeldung">Fehlermeldung wenn der Pfad nicht existiert</param>
        /// <returns>Ergebnis ob es gültig ist</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstPfad(ref string sPfad, string sDateiname, string sFehlermeldung)
        {
            string pfad = LöseVerzeichnis(sPfad);
            // sPfad is always replaced by its expanded form, even when the check fails.
            bool ergebnis = Datei.IstPfad(ref pfad, sDateiname);

            sPfad = pfad;
            if (!ergebnis)
            {
                // This shows a WPF message box, so it blocks the calling thread until the user
                // confirms.
                MessageBox.Show(sFehlermeldung, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ergebnis;
        }

        /// <summary>
        /// Zeigt das Datum der letzten Bearbeitung
        /// </summary>
        /// <param name="sPfadDateiname">Die Datei</param>
        /// <returns>Datum der letzten Bearbeitung</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDatumZuletztGeaendert(string sPfadDateiname)
        {
            string zeit = string.Empty;
            string file = LöseVerzeichnis(sPfadDateiname);
            if (File.Exists(file))
            {
                FileInfo fInfo = new FileInfo(file);
                // A fixed German-style format with a two-digit year, independent of the current
                // culture. Example: "05.03.24 14:07:09".
                zeit = fInfo.LastWriteTime.ToString("dd.MM.yy HH:mm:ss");
            }

            return zeit;
        }

        /// <summary>
        /// Zeigt das Datum der letzten Bearbeitung
        /// </summary>
        /// <param name="sPfadDateiname">Die Datei</param>
        /// <param name="kultur">Sprachkultur des Datums</param>
        /// <returns>Datum und Zeit der letzten Bearbeitung</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDatumZuletztGeaendert(string sPfadDateiname, CultureInfo kultur)
        {
            string zeit = string.Empty;
            string file = LöseVerzeichnis(sPfadDateiname);
            // A null culture gives an empty string, the same as a missing file.
            if (File.Exists(file) && kultur != null)
            {
                FileInfo fInfo = new FileInfo(file);
                // Uses the culture's general date and time pattern.
                zeit = fInfo.LastWriteTime.ToString(kultur);
            }

            return zeit;
        }

        /// <summary>
        /// Zeigt das Datum der Erstellung
        /// </summary>
        /// <param name="sPfadDateiname">Die Datei</param>
        /// <returns>Das Datum</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDatumErstellt(string sPfadDateiname)
        {
            string zeit = string.Empty;

            string file = LöseVerzeichnis(sPfadDateiname);
            if (File.Exists(file))
            {
                FileInfo fInfo = new FileInfo(file);
                zeit = fInfo.CreationTime.ToString("dd.MM.yy HH:mm:ss");
            }

            return zeit;
        }

        /// <summary>
        /// Zeigt das Datum der Erstellung
        /// </summary>
        /// <param name="sPfadDateiname">Die Datei</param>
        /// <param name="kultur">Sprachkultur des Datums</param>
        /// <returns>Das Datum</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDatumErstellt(string sPfadDateiname, CultureInfo kultur)
        {
            string zeit = string.Empty;

            string file = LöseVerzeichnis(sPfadDateiname);
            if (File.Exists(file) && kultur != null)
            {
                FileInfo fInfo = new FileInfo(file);
                zeit = fInfo.CreationTime.ToString(kultur);
            }

            return zeit;
        }

        /// <summary>
        /// Liest den Eigentümer der Datei aus, gibt derzeit aber immer einen leeren Text zurück
        /// </summary>
        /// <param name="sPfadDateiname">Die Datei</param>
        /// <returns>Leerer Text</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibDateiAutoren(string sPfadDateiname)
        {
            string file = LöseVerzeichnis(sPfadDateiname);
            string autor = string.Empty;
            
            if (File.Exists(file))
            {
                FileSecurity fSecurity = new FileSecurity(file, AccessControlSections.All);
                fSecurity.GetOwner(typeof(NTAccount));
            }

            return autor;
        }

        /// <summary>
        /// Gibt die Größe einer Datei zurück
        /// </summary>
        /// <param name="sPfadDateiname">Datei</param>
        /// <returns>Ergebnis 1.23 MB</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibDateigröße(string sPfadDateiname)
        {
            string file = LöseVerzeichnis(sPfadDateiname);
            string zeit = string.Empty;

            if (File.Exists(file))
            {
                FileInfo fInfo = new FileInfo(file);
                // Example: 1536 bytes gives "1.5KB". The number and the suffix are written with no
                // space between them.
                zeit = Datei.GibDateigröße(fInfo.Length);
            }

            return zeit;
        }

        /// <summary>
        /// Gibt die Größe einer Datei zurück
        /// </summary>
        /// <param name="i">Dateigröße in Bytes</param>
        /// <returns>Ergebnis 1.23 MB</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDateigröße(long i)
        {
            // Get absolute value
            long absolute_i = (i < 0 ? -i : i);

            // Determine the suffix and readable value
            string suffix;
            double readable;
            if (absolute_i >= 0x1000000000000000)
            {
                // Exabyte
                suffix = "EB";
                // Each branch shifts 10 bits less than the unit needs, and the final division by
                // 1024 supplies the rest. This keeps two decimals. Example: 3,145,728 bytes >> 10
                // = 3072, and 3072 / 1024 = 3, giving "3MB".
                readable = (i >> 50);
            }
            else if (absolute_i >= 0x4000000000000)
            {
                // Petabyte
                suffix = "PB";
                readable = (i >> 40);
            }
            else if (absolute_i >= 0x10000000000)
            {
                // Terabyte
                suffix = "TB";
                readable = (i >> 30);
            }
            else if (absolute_i >= 0x40000000)
            {
                // Gigabyte
                suffix = "GB";
                readable = (i >> 20);
            }
            else if (absolute_i >= 0x100000)
            {
                // Megabyte
                suffix = "MB";
                readable = (i >> 10);
            }
            else if (absolute_i >= 0x400)
            {
                // Kilobyte
                suffix = "KB";
                // From 1024 up to below 1 MB, the plain byte count divided by 1024 gives the KB
                // value.
                readable = i;
            }
            else
            {
                // Byte
                return i.ToString("0 B"); // Byte
            }
            
            // Divide by 1024 to get fractional value
            readable = readable / 1024;

            // Return formatted number with suffix
            return readable.ToString("0.##") + suffix;
        }

        /// <summary>
        /// Zeigt die Dateiinfo
        /// </summary>
        /// <param name="sPfadDateiname">Die Datei</param>
        /// <returns>inhalt</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibDateikommentar(string sPfadDateiname)
        {
            string file = LöseVerzeichnis(sPfadDateiname);
            string commenta = string.Empty;

            if (File.Exists(file))
            {
                // The Comments field of the version resource. It can be null for files without a
                // version resource.
                commenta = FileVersionInfo.GetVersionInfo(file).Comments;
            }

            return commenta;
        }
                
        /// <summary>
        /// Entfernt den Pfad vom Datei/Pfad String
        /// </summary>
        /// <param name="sPfadDateiname">Datei mit Verzeichnissen</param>
        /// <returns>Dateiname ohne Verzeichnisse</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibDateiname(string sPfadDateiname)
        {
            string file = LöseVerzeichnis(sPfadDateiname);
            if (File.Exists(file))
            {
                file = new FileInfo(file).Name;
            }
            else
            {
                // vom letzen backslash an die Zeichen löschen
                string dn = file;
                // For paths that do not exist, only a backslash counts as separator, and a
                // backslash at position 0 is not stripped.
                int index = dn.LastIndexOf(@"\", System.StringComparison.Ordinal);
                if (index > 0)
                {
                    file = dn.Remove(0, index + 1);
                }
            }

            return file;
        }

        /// <summary>
        /// Entfernt von einem Dateinamen den Typ
        /// </summary>
        /// <param name="dateiName">Dateinamen</param>
        /// <returns>Ergebniss</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDateinameOhneTyp(string dateiName)
        {
            string ergebniss = dateiName;
            int index = ergebniss.LastIndexOf(".");
            // index > 0 leaves names that start with a dot, such as ".config", unchanged. Only the
            // last extension is removed.
            if (index > 0)
            {
                ergebniss = ergebniss.Remove(index, ergebniss.Length - index);
            }

            return ergebniss;
        }

        /// <summary>
        /// Sucht über alle Endungen des bestimmten Typs nach der originalen Datei.
        /// </summary>
        /// <param name="sPfad">Verzeichnis in dem gesucht wird</param>
        /// <param name="sDateiEndung">Endung der Dateien z.B. vcd</param>
        /// <param name="sOriginalerName">Interner Name der Datei z.B. beispiel.vcd</param>
        /// <returns>Name der ersten über die interne Eigenschaft gefundenen Datei, sonst leer.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDateiname(string sPfad, string sDateiEndung, string sOriginalerName)
        {
            string origName = string.Empty;
            string pfad = LöseVerzeichnis(sPfad);
            if (Directory.Exists(pfad))
            {
                // Every matching file has its version resource read until the first hit. The name
                // match is exact and case-sensitive. The hit depends on the order of
                // Directory.GetFiles and only the name without the folder is returned.
                foreach (var d in
                    GibDateinamen(pfad, sDateiEndung).Select(file => new { file, info = FileVersionInfo.GetVersionInfo(file) })
                        .Where(i => sOriginalerName == i.info.OriginalFilename)
                        .Select(i => new FileInfo(i.file)))
                {
                    origName = d.Name;
                    break;
                }
            }

            return origName;
        }

        /// <summary>
        /// Schneidet vor einem string alle Zeichen ab.
        /// </summary>
        /// <param name="pfadDateiname">Inhalt</param>
        /// <param name="trenner">Zeichenkette nach der abgeschnitten wird.</param>
        /// <returns>neuer Inhalt</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibDateinameNurAusString(string pfadDateiname, string trenner)
        {
            // If trenner is not found, LastIndexOf gives -1 and the whole string is returned. The
            // +1 assumes trenner is a single character.
            return pfadDateiname.Substring(pfadDateiname.LastIndexOf(trenner) + 1);
        }

        /// <summary>
        /// Zeigt alle passenden Dateinamen im Pfad an 
        /// </summary>
        /// <param name="sPfad">Das Verzeichnis</param>
        /// <param name="sDateiEndung">Endung der gesuchten Dateien, leer für alle Dateien.</param>
        /// <returns>Gefundene Dateien</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GibDateinamen(string sPfad, string sDateiEndung)
        {
            string[] files = new string[0];
            string pfad = LöseVerzeichnis(sPfad);

            if (Directory.Exists(pfad))
            {
                // The extension is given without a dot, e.g. "txt". An empty or null extension
                // lists all files. A missing folder gives an empty list.
                sDateiEndung = string.IsNullOrEmpty(sDateiEndung) ? "*" : "*." + sDateiEndung;
                files = Directory.GetFiles(pfad, sDateiEndung);
            }

            return files.ToList();
        }
        
        /// <summary>
        /// Zeigt die Verzeichnise
        /// </summary>
        /// <param name="sPfadUndDateiname">Die Datei</param>
        /// <returns>inhalt, leer wenn falsche Datei</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibPfad(string sPfadUndDateiname)
        {
            // The path is not expanded for % variables. A relative path is resolved against the
            // current directory.
            FileInfo fInfo = new FileInfo(sPfadUndDateiname);
            
            string dirName = string.Empty;
            if (fInfo.Directory != null)
            {
                dirName = fInfo.Directory.FullName;
            }

            return dirName;
        }

        /// <summary>
        /// Gibt einen Systempfad als string zurück
        /// </summary>
        /// <param name="nPfadKonstante">Pfadkonstante</param>
        /// <returns>Pfad</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibSystemVerzeichnis(Environment.SpecialFolder nPfadKonstante)
        {
            try
            {
                // Any failure, and folders that do not exist on this system, give an empty string.
                return Environment.GetFolderPath(nPfadKonstante);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Entfernt von einem Dateinamen den Namen
        /// </summary>
        /// <param name="dateiName">Dateinamen</param>
        /// <returns>Ergebniss</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibTyp(string dateiName)
        {
            string ergebniss = dateiName;

            // Example: "archiv.tar.gz" gives "gz". A name with no dot, or with only a leading dot,
            // gives an empty string.
            int index = ergebniss.LastIndexOf(".");
            if (index > 0)
            {
                ergebniss = ergebniss.Remove(0, index + 1);
            }
            else
            {
                ergebniss = string.Empty;
            }

            return ergebniss;
        }

        /// <summary>
        /// Sorgt dafür dass der Pfad mit dem Trenner am Ende endet
        /// </summary>
        /// <param name="sPfad">Pfad</param>
        /// <param name="sTrenner">Trenner ( \ oder / )</param>
        /// <returns>Pfad der als Eingabe verwendet werden kann z.B. file.Directory(HHApplicationPath, subPath ));</returns>
        /// <remarks>Sorgt dafür das der letzte Trenner gesetzt wird, dennoch ist der Pfad ohne gültig.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string SetzeVerzeichnisTrennerAmEnde(string sPfad, string sTrenner = TrennerVerzeichnis)
        {
            // letzter Trenner
            if (!sPfad.EndsWith(sTrenner))
            {
                sPfad = sPfad + sTrenner;
            }

            return sPfad;
        }

        /// <summary>
        /// Verschiebe eine Datei
        /// </summary>
        /// <param name="quelle">Aktueller Dateiname</param>
        /// <param name="ziel">Neuer Dateiname</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Verschiebe(string quelle, string ziel)
        {
            // Datei bewegen
            try
            {
                // File.Move does not overwrite an existing target. Failures are logged, not
                // thrown.
                File.Move(LöseVerzeichnis(quelle), LöseVerzeichnis(ziel));
            }
            catch (Exception ee)
            {
                Fehler.Info(ee, true);
            }
        }

        /// <summary>
        /// Wartet solange bis die übergebene Datei nicht mehr durch vergrößerung bearbeitet wird.
        /// </summary>
        /// <param name="pfadUndDateiname">Die Datei</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WarteBisDateiFertigGeschrieben(string pfadUndDateiname)
        {
            try
            {
                long fileSizeHowItWas = 0;
                FileInfo fi = new FileInfo(pfadUndDateiname);
                // Waits until the size stops growing between two checks 50 ms apart. A file that
                // is empty at the start returns at once. A missing file throws on Length, and that
                // error is only logged.
                while (fileSizeHowItWas < fi.Length)
                {
                    fileSizeHowItWas = fi.Length;
                    System.Threading.Thread.Sleep(50);
                    fi.Refresh();
                }
            }
            catch (Exception ee)
            {
                Fehler.Info(ee, true);
            }
        }

        #endregion
    }
}
