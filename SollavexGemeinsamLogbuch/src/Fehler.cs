namespace Sollavex.Gemeinsam.Logbuch
{
    #region Using-Direktiven

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    #endregion

    /// <summary>
    /// Zusammenfassung für Fehler
    /// </summary>
    /// <summary>
    /// Schreibt die Aufrufe in die Ablaufverfolgung.
    /// </summary>
    public static class Logbuch
    {
        public static void Aufruf([System.Runtime.CompilerServices.CallerMemberName] string methode = "")
        {
            System.Diagnostics.Trace.WriteLine("Aufruf: " + methode);
        }
    }

    public static class Fehler
    {
        private static int aufruflistenTiefe;
        private static string logbuchPfad;
        private static bool istLogbuchSpeichern;
        private static string logbuchDateiname;
        private static bool schreibfehlerAktiv;

        #region Fehlerbehandlungsmethoden

        #region Logbuchmethoden

        /// <summary>
        ///     Aufrufhierarchie des Logbuchs
        /// </summary>
        public static int LogbuchAufruflistenTiefe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return aufruflistenTiefe; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { aufruflistenTiefe = value; }
        }

        /// <summary>
        ///     Pfad zum Logbuch
        /// </summary>
        public static string LogbuchPfad
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return logbuchPfad; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { logbuchPfad = value; }
        }

        /// <summary>
        ///     Soll das Logbuch gespeichert werden?
        /// </summary>
        public static bool IstLogbuchSpeichern
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return istLogbuchSpeichern; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { istLogbuchSpeichern = value; }
        }

        /// <summary>
        ///     Dateiname des Logbuchs
        /// </summary>
        public static string LogbuchDateiname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return logbuchDateiname; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { logbuchDateiname = value; }
        }

        /// <summary>
        ///     Statischer Konstruktor einmaliger Initiaslisierungsaufruf bevor die Klasse verwendet wird
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Fehler()
        {
            // Defaults: depth 5, empty path, name "activity.log". Because saving is off, nothing
            // is written until IstLogbuchSpeichern is set to true.
            LogbuchAufruflistenTiefe = 5;
            LogbuchPfad = "";
            IstLogbuchSpeichern = false;
            LogbuchDateiname = "activity.log";
        }

        /// <summary>
        ///     Logmeldung ins Logbuch schieben
        /// </summary>
        /// <param name="meldung">Die String Nachricht die ins Logbuch geschrieben werden soll.</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string meldung)
        {
            // The one-argument overload passes fehler = true, so plain Info(meldung) is logged as
            // "FEHLER".
            Info(meldung, true, true);
        }

        /// <summary>
        ///     Logmeldung ins Logbuch schieben
        /// </summary>
        /// <param name="meldung">Die String Nachricht die ins Logbuch geschrieben werden soll.</param>
        /// <param name="fehler">Zeigen die Daten dass es ein Fehler ist?</param>
        /// <param name="aufruflisteAnzeigen">Fehlerzeilen auf letzter höchster Ebene anzeigen lassen?</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string meldung, bool fehler, bool aufruflisteAnzeigen = true)
        {
            try
            {
                // Resets the Debug indentation before each entry.
                Debug.IndentLevel = 0;
                string info;
                if (fehler)
                {
                    info = "FEHLER " + meldung;

                    if (aufruflisteAnzeigen)
                    {
                        info += "; ";
                        EinfügenStacktraceErzeugen(ref info, null);
                    }
                }
                else
                {
                    info = "SUCCESS " + meldung;
                }
                info += ";";

                LogbuchSchreiben(info);
            }
            catch (Exception ex)
            {
                // Any failure while logging is swallowed, so this overload never throws to the
                // caller.
                string tt = ex.InnerException?.Message; // fake so it is used
            }
        }

        /// <summary>
        ///     Logmeldung zu Exception ins Logbuch schieben
        /// </summary>
        /// <param name="meldung">Die String Nachricht die ins Logbuch geschrieben werden soll.</param>
        /// <param name="ausnahme">Der Fehler, der als zusätzliche Information geschrieben werden soll.</param>
        /// <param name="aufruflisteAnzeigen">Fehlerzeilen auf letzter höchster Ebene anzeigen lassen?</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string meldung, Exception ausnahme, bool aufruflisteAnzeigen = true)
        {
            Debug.IndentLevel = 0;
            string info = "EXCEPTION " + meldung;

            if (ausnahme != null)
            {
                // An exception without an inner exception yields an empty text after " - ".
                string ex = ausnahme.InnerException != null ? ausnahme.InnerException.Message : "";
                // meldung appears twice in the line: once after "EXCEPTION" and again after
                // "Exception".
                info += "; Exception " + meldung + (": " + ausnahme.Message + " - " + ex);
            }

            if (aufruflisteAnzeigen)
            {
                info += "; ";
                EinfügenStacktraceErzeugen(ref info, ausnahme);
            }

            LogbuchSchreiben(info);
        }

        /// <summary>
        ///     Logmeldung zu Fehler ins Logbuch schieben
        /// </summary>
        /// <param name="ausnahme">Der Fehler, der im LOGBUCH angezeigt werden soll.</param>
        /// <param name="aufruflisteAnzeigen">Fehlerzeilen auf letzter höchster Ebene anzeigen lassen?</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// Meldet eine Ausnahme mit dem Objekt, bei dem sie auftrat.
        /// </summary>
        public static void Info(object quelle, Exception ausnahme, bool aufruflisteAnzeigen = true)
        {
            Info(quelle?.ToString(), ausnahme, aufruflisteAnzeigen);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(Exception ausnahme, bool aufruflisteAnzeigen = true)
        {
            // With a null exception and aufruflisteAnzeigen false, the line reads only "EXCEPTION
            // ".
            string info = "EXCEPTION ";

            if (ausnahme != null)
            {
                string ex = ausnahme.InnerException != null ? ausnahme.InnerException.Message : "";

                info += ": " + ausnahme.Message + " - " + ex;
            }

            if (aufruflisteAnzeigen)
            {
                info += "; ";
                EinfügenStacktraceErzeugen(ref info, ausnahme);
            }

            LogbuchSchreiben(info);
        }

        /// <summary>
        ///     Fehler schieben wenn Bedingung nicht zutrifft
        /// </summary>
        /// <param name="bedingung">Bedingung die (wenn false) den Fehler anzeigt</param>
        /// <param name="meldung">Fehlermeldung</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Prüfe(bool bedingung, string meldung)
        {
            if (!bedingung)
            {
                // Writes meldung as it is, without a FEHLER/SUCCESS prefix and without a call
                // stack.
                LogbuchSchreiben(meldung);
            }
        }

        /// <summary>
        ///     Löscht das gesamte Logbuch inkl aller Unterordner
        /// </summary>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LöscheLogbuch()
        {
            if (IstLogbuchSpeichern)
            {
                // The file to keep is built directly from LogbuchPfad, so this only equals a
                // listed file when LogbuchPfad ends with a separator. Every other *.txt in the
                // directory is deleted, not only log files.
                string logbuch = LogbuchPfad + LogbuchDateiname + "." + AktuellerMonat() + ".txt";
                try
                {
                    if (VerzeichnisExistiert(LogbuchPfad))
                    {
                        List<string> dateien = DateinamenListe(LogbuchPfad, "*.txt");
                        foreach (string datei in dateien)
                        {
                            // Deletion failures are logged through Info and do not stop the loop.
                            if (!string.IsNullOrEmpty(datei) && datei != logbuch)
                            {
                                DateiLöschenOhneFehlerInLog(datei);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Info(ex);
                }
            }
        }

        /// <summary>
        ///     Logmeldung ins Logbuch schieben
        /// </summary>
        /// <param name="meldung">Die String Nachricht die ins Logbuch geschrieben werden soll.</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LogbuchSchreiben(string meldung)
        {
            StreamWriter logdatei = null;
            // When saving is off, every log call is a no-op.
            if (IstLogbuchSpeichern)
            {
                string subpfad;
                string pfad = VerzeichnisEndnameTrennen(LogbuchPfad, out subpfad);
                // Builds the monthly log file path from the directory without its trailing
                // separator, plus the separator in subpfad, plus the name, month and ".txt". For
                // example, LogbuchPfad "C:\Logs\" gives "C:\Logs" + "\" +
                // "activity.log.202405.txt". With the default empty LogbuchPfad there is no
                // backslash, so the separator becomes "/" and the path is
                // "/activity.log.202405.txt".
                string passwort = pfad + subpfad + LogbuchDateiname + "." + AktuellerMonat() + ".txt";
                try
                {
                    if (!VerzeichnisExistiert(LogbuchPfad))
                    {
                        // Creates the directory from LogbuchPfad itself, not from the rebuilt path
                        // in passwort.
                        Directory.CreateDirectory(LogbuchPfad);
                    }
                    using (logdatei = File.AppendText(passwort))
                    {
                        string meldungsdatum = DatumUndZeit();

                        // If the first ';' segment already contains the current timestamp, that
                        // segment is cut before the timestamp is prefixed again. The cut removes
                        // the timestamp plus 3 characters from its end. For example, "x -
                        // 2024-05-01_10:00:00" (23 characters) becomes "x" (23 - 19 - 3 = 1). This
                        // comparison only matches when both stamps fall within the same second.
                        string[] mehrzeilig = meldung.Split(new[] {";"}, StringSplitOptions.None);
                        if (mehrzeilig.Length > 0 && mehrzeilig[0].Contains(meldungsdatum))
                        {
                            mehrzeilig[0] = mehrzeilig[0].Substring(0, mehrzeilig[0].Length - meldungsdatum.Length - 3);
                            meldung = string.Join(";", mehrzeilig);
                        }
                        // Each entry is one line: "yyyy-MM-dd_HH:mm:ss - " followed by the
                        // message, with its ';' separators kept inline.
                        logdatei.WriteLine(meldungsdatum + " - " + meldung);
                    }
                    // Returning from inside the try still runs the finally. The writer has already
                    // been disposed by the using block at this point.
                    return;
                }
                catch (Exception ex)
                {
                    // Info(ex) comes back into LogbuchSchreiben. This flag stops a repeated write
                    // failure from recursing endlessly, so only one nested attempt is made. The
                    // flag is reset in finally, so the next call can report again.
                    if (!schreibfehlerAktiv)
                    {
                        schreibfehlerAktiv = true;
                        try
                        {
                            Info(ex);
                        }
                        finally
                        {
                            schreibfehlerAktiv = false;
                        }
                    }
                }
                finally
                {
                    if (logdatei != null)
                    {
                        logdatei.Close();
                    }
                }
            }
        }

        /// <summary>
        ///     FÜGT AUFRUFLISTE, anfügen wenn angehängt wird an Meldung im LOGBUCH:
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EinfügenStacktraceErzeugen(ref string meldung, Exception ausnahme)
        {
            // Call-stack details are appended only while a debugger is attached. Otherwise the
            // message stays unchanged apart from the "; " the caller already added.
            if (Debugger.IsAttached)
            {
                string aufrufEbenen = ausnahme != null ? FehlerAufrufListe(ausnahme) : AufrufListe();
                meldung += aufrufEbenen;
            }
        }

        /// <summary>
        ///     Gibt die aufrufende Funktionsebene aus:
        /// </summary>
        /// <returns>Liste der beteiligten Methoden/Klassen</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string AufrufListe()
        {
            // Frame 0 is AufrufListe itself. Logger frames beyond it are filtered out by the
            // type-name check below.
            int sf = 1; // 0 ist diese Methode
            int anzahl = 0;
            string prefix = "";
            string result = "";

            StackTrace stacktrace = new StackTrace();
            while (Debugger.IsAttached && anzahl < LogbuchAufruflistenTiefe)
            {
                StackFrame frame = stacktrace.GetFrame(sf);
                if (frame == null) break;

                MethodBase callingMethod = frame.GetMethod();
                // Types whose full name contains "Fehler" are skipped and not counted. Types that
                // have no declaring type are skipped as well.
                if (callingMethod.DeclaringType != null &&
                    !callingMethod.DeclaringType.FullName.Contains("Fehler"))
                    // nicht ins Logbuch
                {
                    anzahl++;

                    string output = callingMethod.DeclaringType.FullName + "." + callingMethod.Name;
                    // The prefixes accumulate: entry 1 is "---", entry 2 "------ hwnd: ", entry 3
                    // "------ hwnd: ---".
                    if (anzahl == 2)
                    {
                        prefix += "--- hwnd: ";
                    }
                    else
                    {
                        prefix += "---";
                    }
                    result += prefix + output + ";";
                }

                // Unlike FehlerAufrufListe, this caps the output at exactly
                // LogbuchAufruflistenTiefe entries.
                if (anzahl >= LogbuchAufruflistenTiefe)
                {
                    break;
                }
                sf++;
            }

            // Letztes Zeilenumbruch löschen, sonst ist als letzter Eintrag immer "----------" da:
            if (!string.IsNullOrEmpty(result) &&
                result.EndsWith(";"))
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        ///     Gibt die aufrufende Funktionsebene aus von der Fehlerklasse#:
        /// </summary>
        /// <returns>Liste der beteiligten Methoden/Klassen</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FehlerAufrufListe(Exception ausnahme)
        {
            string result = "";
            int anzahl = 0;
            string text = ausnahme.StackTrace;
            string prefix = "   bei ";

            if (!string.IsNullOrEmpty(text))
            {
                // Splitting on '\n' leaves a trailing '\r' on each line of a CRLF stack trace.
                string[] lines = text.Split('\n');
                string leeres = "";
                foreach (string line in lines)
                {
                    if (!string.IsNullOrEmpty(line) &&
                        !line.Contains("Fehler")) // nicht ins Logbuch
                    {
                        string trimmedLine = line;
                        if (line.StartsWith(prefix))
                        {
                            // Removes the "   bei " prefix and also the last character of the
                            // line, which is the '\r' left over by the split.
                            trimmedLine = line.Substring(prefix.Length, line.Length - prefix.Length - 1);
                        }
                        anzahl++;

                        string output = trimmedLine;
                        // The prefix grows with each entry, so the number of dashes shows the
                        // depth. Entry 1 gets "---", entry 2 "------: ", entry 3 "------: ---".
                        if (anzahl == 2)
                        {
                            leeres += "----: ";
                        }
                        else
                        {
                            leeres += "---";
                        }
                        result += leeres + output + ";";
                    }

                    // Stops once anzahl exceeds the depth, so up to depth + 1 frames are written
                    // (6 with the default of 5).
                    if (anzahl > LogbuchAufruflistenTiefe || anzahl >= lines.Length)
                    {
                        break;
                    }
                }

                // Letztes Zeilenumbruch löschen, sonst ist als letzter Eintrag immer "----------" da:
                if (!string.IsNullOrEmpty(result) && result.EndsWith(";"))
                {
                    result = result.Substring(0, result.Length - 1);
                }
            }
            return result;
        }

        #endregion

        #region Kapselnde Verarbeitungsmethoden

        /// <summary>
        ///     Aktuellen Monat im Format [yyyyMM] ermitteln
        /// </summary>
        /// <returns>Aktueller Monat als Text</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string AktuellerMonat()
        {
            return DatumZuTextMonat(DateTime.Now);
        }

        /// <summary>
        ///     Datum im Format [yyyyMM] umwandeln
        /// </summary>
        /// <param name="datum">Datumsangabe</param>
        /// <returns>Umgewandeltes Datum</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DatumZuTextMonat(DateTime datum)
        {
            // Example: May 2024 gives "202405", which keeps one file per month.
            return datum.ToString("yyyyMM");
        }

        /// <summary>
        ///     Datumsbasierten Text im Format: yyyy-MM-dd_HH-mm-ss erzeugen
        /// </summary>
        /// <returns>Text im Format: yyyy-MM-dd_HH-mm-ss</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DatumUndZeit()
        {
            // Uses colons in the time part, unlike the format named in the summary. The result is
            // always 19 characters, which the trim in LogbuchSchreiben relies on.
            return DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss");
        }

        /// <summary>
        ///     Verzeichnis existiert?
        /// </summary>
        /// <param name="pfad">Verzeichnispfad</param>
        /// <returns>True wenn der Pfad ein Ordner ist und existiert</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool VerzeichnisExistiert(string pfad)
        {
            // Environment variables are expanded before the existence check. LogbuchSchreiben,
            // however, opens the unexpanded path.
            string envVarPfad = UmgebungsVariablenPfadVerarbeiten(pfad);
            DirectoryInfo verzeichnis = new DirectoryInfo(envVarPfad);

            return verzeichnis.Exists;
        }

        /// <summary>
        ///     Umgebungsvariablen wie %TEMP%, USERPROFILE usw. im Pfad verarbeiten inkl. Kontrolle ob
        ///     [Nullpfad] oder nicht wirksam vorhanden
        /// </summary>
        /// <param name="pfad">Verzeichnispfad</param>
        /// <returns>Verzeichnispfad verarbeitet</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string UmgebungsVariablenPfadVerarbeiten(string pfad)
        {
            try
            {
                // Expansion runs only when a '%' is present. An empty or null path is returned
                // unchanged.
                if (!string.IsNullOrEmpty(pfad) && pfad.Contains('%'))
                {
                    return Environment.ExpandEnvironmentVariables(pfad);
                }
            }
            catch (Exception ex)
            {
                Info(ex);
            }
            return pfad;
        }

        /// <summary>
        ///     Eine Pfadangabe in die Liste der FAKTISCHEN Dateinamen mit Pfad auflösen
        /// </summary>
        /// <param name="verzeichnispfad">Das Verzeichnis in dem die FAKTISCHE Dateiliste durchsucht werden soll</param>
        /// <param name="namensfilter">DateinamenFilter zB. "G*.txt" (kann auch "" sein, dann nur '*.*')</param>
        /// <returns>Liste von Dateien</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> DateinamenListe(string verzeichnispfad, string namensfilter)
        {
            string[] dateien = new string[0];
            string envVarPfad = UmgebungsVariablenPfadVerarbeiten(verzeichnispfad);
            if (Directory.Exists(envVarPfad))
            {
                // The filter gets a '*' prefixed, so "*.txt" becomes "**.txt" and an empty filter
                // becomes "*".
                namensfilter = string.IsNullOrEmpty(namensfilter) ? "*" : "*" + namensfilter;

                dateien = Directory.GetFiles(envVarPfad, namensfilter);
            }

            return dateien.ToList();
        }

        /// <summary>
        ///     Datei löschen
        /// </summary>
        /// <param name="datei">Die zu löschende Datei</param>
        /// <returns>Void</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DateiLöschenOhneFehlerInLog(string datei)
        {
            try
            {
                // Errors are logged through Info rather than thrown. This can write into the log
                // while files are being deleted.
                File.Delete(UmgebungsVariablenPfadVerarbeiten(datei));
            }
            catch (Exception ex)
            {
                Info(ex);
            }
        }

        /// <summary>
        ///     Endname vom Verzeichnispfad trennen bzw Sonderregeln:
        ///     - wenn nur ein Trennzeichen im Verzeichnispfad dann bleibt der Endname immer im Exe-Verzeichnispfad
        ///     - wenn leer dann wird Exe-Verzeichnispfad gewählt
        ///     - wenn mehrere Trennzeichen dann Endname trennen
        /// </summary>
        /// <param name="verzeichnispfad">Der Pfad der eingegeben wurde.</param>
        /// <param name="endname">Der Namensteil der am Ende des Pfades steht</param>
        /// <returns>Der verarbeitete Verzeichnispfad ok zur Weitergabe</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string VerzeichnisEndnameTrennen(string verzeichnispfad, out string endname)
        {
            string pfad = UmgebungsVariablenPfadVerarbeiten(verzeichnispfad);

            // The separator is "\" if the path contains any backslash anywhere, otherwise "/". It
            // is always returned, even when the path did not end with a separator.
            endname = pfad.IndexOf(@"\", StringComparison.Ordinal) > -1 ? @"\" : @"/";
            // Only a single trailing separator is removed, so that appending endname never doubles
            // it.
            if (pfad.Length > 0 && pfad[pfad.Length - 1] == endname[0])
            {
                int letzterBuchstabe = pfad.Length - 1;
                if (letzterBuchstabe >= 0)
                {
                    pfad = pfad.Remove(letzterBuchstabe, 1);
                }
            }
            return pfad;
        }

        #region DateiFehler enum

        /// <summary>
        ///     Enumeration DateiFehler
        /// </summary>
        public enum DateiFehler
        {
            KeinFehler,
            Unbekannt,
            NichtVorhanden,
            BereitsVorhanden,
            KeinZugriff,
            Schreibgeschützt,
            Schreibfehler,
            AndereAnwendungSchreibt
        }

        #endregion

        #endregion

        #endregion
    }

    /// <summary>
    ///     Fehler-Klasse
    /// </summary>
    internal class FehlerInstanz
    {
        #region Status enum

        /// <summary>
        ///     Auflistung der Ereigniszustände
        /// </summary>
        public enum Status
        {
            KeinFehler,
            Fehler
        }

        #endregion

        private Status aktuellerStatus;

        public string Beschreibung;

        #region Konstruktoren

        /// <summary>
        ///     OHNE Angabe von Ereigniszuständen
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FehlerInstanz()
        {
            StatusWert = Status.KeinFehler;
            Beschreibung = "";
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        ///     Stati, die eine Methode annehmen kann
        /// </summary>
        public Status StatusWert
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return aktuellerStatus; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { aktuellerStatus = value; }
        }

        #endregion

        #region Methoden

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IstFehler()
        {
            // Every status other than KeinFehler counts as an error.
            return StatusWert != Status.KeinFehler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setze(Status status, string beschreibung)
        {
            // Status and description are replaced together. A null description is stored as it is.
            StatusWert = status;
            Beschreibung = beschreibung;
        }

        #endregion
    }
}
