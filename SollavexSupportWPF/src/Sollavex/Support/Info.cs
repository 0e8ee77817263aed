using Sollavex.Gemeinsam.Basis.Allgemein;
using System;
using System.Diagnostics;
using System.Reflection;

namespace Sollavex.Support
{
    public class Info
    {
        public ProgrammInfo ProgrammInfos { get; set; }
        public UmgebungsInfo UmgebungsInfos { get; set; }

        /// <summary>
        /// ProgrammInfos stays null here, which makes SendeEMail fall back to the entry assembly.
        /// </summary>
        public Info()
        {
            UmgebungsInfos = new UmgebungsInfo();
        }

        public Info(ProgrammInfo programmInfos)
        {
            ProgrammInfos = programmInfos;
            UmgebungsInfos = new UmgebungsInfo();
        }
    }

    public class Nachricht
    {
        public string SupportGrund { get; set; }
        public Teilnachricht Betref { get; set; }
        public System.Collections.Generic.List<Teilnachricht> TeilnachrichtnListe { get; set; }
        /// <summary>
        /// Betref and the list start non-null because SendeEMail reads Betref.Titel and the list's
        /// Count without checks.
        /// </summary>
        public Nachricht()
        {
            Betref = new Teilnachricht();
            TeilnachrichtnListe = new System.Collections.Generic.List<Teilnachricht>();
        }
    }

    public class ProgrammInfo
    {
        public string Programmname { get; set; }
        public string Version { get; set; }
        public string Copyright { get; set; }

        public ProgrammInfo()
        {
        }

        public ProgrammInfo(string programmName)
        {
            Programmname = programmName;
        }

        public ProgrammInfo(string programmName, string version, string copyright)
        {
            Programmname = programmName;
            Version = version;
            Copyright = copyright;
        }

        public static ProgrammInfo GetProgrammInfoFromAssembly()
        {
            var programmInfo = new ProgrammInfo();
            string name = null, version = null, copyright = null;
            Programm.Info(Assembly.GetEntryAssembly(), out name, out version, out copyright);
            programmInfo.Programmname = name;
            programmInfo.Version = version;
            programmInfo.Copyright = copyright;
            return programmInfo;
        }
    }

    public class SupportSender
    {
        public string eMailAdresse { get; set; }
        public Info SupportInfos { get; set; }
        public string ccEmailAdresse { get; set; }

        public SupportSender()
        {
            SupportInfos = new Info();
            // Every construction sets this static flag on Logbuch.Fehler, which affects the whole
            // process, not only this instance.
            Gemeinsam.Logbuch.Fehler.IstLogbuchSpeichern = true;
        }

        public void SendeEMail(Nachricht supportNachricht)
        {
            try
            {
                var pInfo = SupportInfos.ProgrammInfos;

                // A ProgrammInfo set on SupportInfos takes precedence, and the fallback value is
                // not stored back.
                if (pInfo == null)
                {
                    pInfo = ProgrammInfo.GetProgrammInfoFromAssembly();
                }
                var eMailEmpfaengerAdresse = eMailAdresse;
                var nachrichtenInhalt = supportNachricht;

                string eMailNachrichtenBetref = "Fehlermeldung / SupportNachricht von " + pInfo.Programmname;
                string eMailNachricht = Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText("Fehlerbericht für ") + Environment.NewLine + Environment.NewLine + Environment.NewLine;

                // SupportGrund also goes through the localized text lookup, so the empty string
                // supplied by Fehler passes through it too.
                eMailNachricht += Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText("Grund der Support Nachricht:") + " " + Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText(nachrichtenInhalt.SupportGrund) + Environment.NewLine + Environment.NewLine + Environment.NewLine;
                // Parts are joined by runs of spaces, not line breaks. An entry titled "A" with
                // content "x" becomes "A Geräte: x" followed by spaces.
                eMailNachricht += nachrichtenInhalt.Betref.Titel + " " + nachrichtenInhalt.Betref.Inhalt + "                                                                                               ";
                for (int i = 0; i < nachrichtenInhalt.TeilnachrichtnListe.Count; i++)
                {
                    eMailNachricht += nachrichtenInhalt.TeilnachrichtnListe[i].Titel + " Geräte: ";
                    eMailNachricht += nachrichtenInhalt.TeilnachrichtnListe[i].Inhalt + "                                                           ";
                }
                // All text produced so far is percent-escaped for the mailto body, line breaks
                // becoming CR LF; program info added below stays raw.
                eMailNachricht = Uri.EscapeDataString(eMailNachricht);
                eMailNachricht += "                                                                                               " + Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText("Technische Informationen: ");
                eMailNachricht += "                                                                                               ";

                // Null properties add nothing here, because string concatenation treats null as
                // empty.
                eMailNachricht += pInfo.Programmname + "                                                           " + pInfo.Version + "                                                                                            " + pInfo.Copyright;
                string autoEMailString = "";
                // The cc parameter is added only when an address is set; null and empty both leave
                // it out.
                if (String.IsNullOrEmpty(ccEmailAdresse))
                {
                    autoEMailString = "mailto:" + eMailEmpfaengerAdresse + "?subject=" + eMailNachrichtenBetref + "&body=" + eMailNachricht;
                }
                else
                {
                    autoEMailString = "mailto:" + eMailEmpfaengerAdresse + "?cc=" + ccEmailAdresse + "&subject=" + eMailNachrichtenBetref + "&body=" + eMailNachricht;
                }

                // The mailto URI is handed to Process.Start, so whichever program the system
                // associates with mailto opens the draft; nothing is sent directly.
                Process.Start(new ProcessStartInfo(autoEMailString));
            }
            catch (Exception ex)
            {
                // Any exception from building or starting the URI is shown with its full text and
                // then swallowed, so callers never see a failure.
                System.Windows.MessageBox.Show("Fehler beim Senden der E-Mail.  " + Environment.NewLine + ex, "Fehler", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }

    public class Teilnachricht
    {
        public string Titel { get; set; }
        public string Inhalt { get; set; }
        public string Hinweis { get; set; }
        /// <summary>
        /// Titel and Inhalt default to empty strings, while Hinweis stays null and is not read by
        /// SendeEMail.
        /// </summary>
        public Teilnachricht()
        {
            Titel = "";
            Inhalt = "";
        }
        public Teilnachricht(string inhalt)
        {
            Titel = "";
            Inhalt = inhalt;
        }
        public Teilnachricht(string titel, string inhalt)
        {
            Titel = titel;
            Inhalt = inhalt;
        }
    }

    public class UmgebungsInfo
    {
        public string BetriebsystemVersion { get; set; }

        public string BetriebsystemName
        {
            get
            {
                // Only the exact strings 5.1, 6.0 and 6.1 are recognised. "6.1" gives "Windows 7",
                // while "6.2", null or any other value gives an empty string.
                switch (BetriebsystemVersion)
                {
                    case "5.1":
                        return "Windows XP";

                    case "6.0":
                        return "Windows Vista";

                    case "6.1":
                        return "Windows 7";

                    default:
                        return "";
                }
            }
        }

        public UmgebungsInfo()
        {
        }

        public UmgebungsInfo(string betriebsystemVersion)
        {
            BetriebsystemVersion = betriebsystemVersion;
        }
    }
}
