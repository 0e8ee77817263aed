/*
 * Models one command of a WPF text console. It holds the command's identity (name, abbreviation,
 * shortcut text), its prompt, timing and waiting flags, and references to the command-line
 * textbox, history textbox, progress bar and command list it writes to. A run starts with
 * FühreAus, which stamps the start time, prints the prompt, marks the command as waiting for input
 * and raises the execute event with false. FühreAusFertig ends the run by clearing the wait,
 * resetting the command list flags, showing the ready text, zeroing the progress bar and raising
 * the event with true. ResolveCommand maps typed text to a key in a dictionary of commands. The UI
 * references must be set through Assoziiere before output or FühreAusFertig is used, because
 * FühreAusFertig reads Befehlsliste without a null check.
 */
using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Basis.Einstellung;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Sollavex.Gemeinsam.Basis.Konsole
{
    internal class Befehl
    {
        /// <summary>
        /// Ready text that GibAusBereit writes to the command line; ResolveCommand does not treat
        /// text equal to it as carrying a prompt.
        /// </summary>
        public static string    MeldungStandard     = "bereit für einen Befehl";
        /// <summary>
        /// Marker that ends every prompt; EntferneMeldung cuts the text up to its last occurrence,
        /// so user input is whatever follows the last "&gt; ".
        /// </summary>
        public static string    MeldungEnde         = "> ";
        //[Themenübergreifend]
        private string          _name;
        private string          _kürzel;
        private string          _tastenkürzel;
        private string          _meldung;
        private object          _rückgabe;
        private System.DateTime _ausführStart;
        private System.DateTime _ausführEnde;
        private bool            _isMainCommand;
        /// <summary>
        /// Set by both FühreAus overloads and cleared by FühreAusFertig, so it is true between the
        /// start and the end of a run.
        /// </summary>
        private bool            _istWarteAufBefehlseingabe;
        private bool            _istWarteAufWerteingabe;
        public  Einstellung.Befehl  EinstellungBefehl;
        /// <summary>
        /// Null until the first AssoziiereGruppe call creates it.
        /// </summary>
        private List<Befehl>   _gruppenMitglieder;
        //[Oberfläche]
        private TextBox             _befehlsZeileTextbox;
        private TextBox             _befehlsListeTextbox;
        private ProgressBar         _fortschrittsanzeige;
        private BefehlsListe        _befehlsliste;
        /// <summary>
        /// Controls whose visibility and enabled state ZeigeSteuerelement switches; null until an
        /// Assoziiere overload sets or creates it.
        /// </summary>
        private List<UIElement>     _steuerelementListe;
        //[Ereignisse]
        private BefehlFühreAusEvent _befehlFühreAusEreignis;
        //[Unterbefehl]
        private Dictionary<string, Befehl> _unterBefehle;
        /// <summary>
        /// Name that ResolveCommand returns for empty input; no constructor assigns it, so it stays
        /// null until a subclass sets it.
        /// </summary>
        private string                      _unterbefehlVorauswahl;
        //[Themenübergreifend]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public string Kürzel
        {
            get
            {
                return _kürzel;
            }
            set
            {
                _kürzel = value;
            }
        }
        public string Tastenkürzel
        {
            get
            {
                return _tastenkürzel;
            }
            set
            {
                _tastenkürzel = value;
            }
        }
        public string Meldung
        {
            get
            {
                return _meldung;
            }
            set
            {
                // Appends the marker unless it is already there, e.g. "Datei wählen" becomes
                // "Datei wählen> " while "x> " stays unchanged; a null value throws at EndsWith.
                _meldung = value + (value.EndsWith(MeldungEnde) ? "" : Befehl.MeldungEnde);
            }
        }
        public object Rückgabe
        {
            get
            {
                return _rückgabe;
            }
            set
            {
                _rückgabe = value;
            }
        }
        public DateTime AusführStart
        {
            get
            {
                return _ausführStart;
            }
            set
            {
                _ausführStart = value;
            }
        }
        public DateTime AusführEnde
        {
            get
            {
                return _ausführEnde;
            }
            set
            {
                _ausführEnde = value;
            }
        }
        public bool IstHauptbefehl
        {
            get
            {
                return _isMainCommand;
            }
            set
            {
                _isMainCommand = value;
            }
        }
        public bool IstUnterbefehlVorhanden
        {
            get
            {
                // Throws NullReferenceException if UnterBefehle has been set to null.
                return UnterBefehle.Count > 0;
            }
        }
        public bool IstWarteAufBefehlseingabe
        {
            get
            {
                return _istWarteAufBefehlseingabe;
            }
            set
            {
                _istWarteAufBefehlseingabe = value;
            }
        }
        public bool IstWarteAufWerteingabe
        {
            get
            {
                return _istWarteAufWerteingabe;
            }
            set
            {
                _istWarteAufWerteingabe = value;
            }
        }
        public List<Befehl> GruppenMitglieder
        {
            get
            {
                return _gruppenMitglieder;
            }
            set
            {
                _gruppenMitglieder = value;
            }
        }
        //[Oberfläche]
        protected TextBox BefehlsZeileTextbox
        {
            get
            {
                return _befehlsZeileTextbox;
            }
            set
            {
                _befehlsZeileTextbox = value;
            }
        }
        protected TextBox BefehlsListeTextbox
        {
            get
            {
                return _befehlsListeTextbox;
            }
            set
            {
                _befehlsListeTextbox = value;
            }
        }
        protected ProgressBar Fortschrittsanzeige
        {
            get
            {
                return _fortschrittsanzeige;
            }
            set
            {
                _fortschrittsanzeige = value;
            }
        }
        protected BefehlsListe Befehlsliste
        {
            get
            {
                return _befehlsliste;
            }
            set
            {
                _befehlsliste = value;
            }
        }
        public List<UIElement> SteuerelementListe
        {
            get
            {
                return _steuerelementListe;
            }
            set
            {
                _steuerelementListe = value;
            }
        }
        //[Ereignisse]
        public event BefehlFühreAusEvent BefehlFühreAusEreignis
        {
            add    //Addiert.
            {
                // Lock-free add: it reads the current delegate and builds the combined one, and
                // CompareExchange stores it only if the field still holds the value that was read;
                // otherwise the loop retries with the fresh value, so concurrent subscriptions are
                // not lost.
                BefehlFühreAusEvent alterWert, neuerWert;
                do
                {
                    alterWert = _befehlFühreAusEreignis;
                    neuerWert = (BefehlFühreAusEvent)System.Delegate.Combine(alterWert, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _befehlFühreAusEreignis, neuerWert, alterWert) !=
                         alterWert);
            }
            remove    //Subtrahiert.
            {
                // Same retry loop as add, using Delegate.Remove so that a concurrent change is
                // never overwritten.
                BefehlFühreAusEvent alterWert, neuerWert;
                do
                {
                    alterWert = _befehlFühreAusEreignis;
                    neuerWert = (BefehlFühreAusEvent)System.Delegate.Remove(alterWert, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _befehlFühreAusEreignis, neuerWert, alterWert) !=
                         alterWert);
            }
        }
        //[Unterbefehl]
        public Dictionary<string, Befehl> UnterBefehle
        {
            get
            {
                return _unterBefehle;
            }
            set
            {
                _unterBefehle = value;
            }
        }
        protected string UnterbefehlVorauswahl
        {
            get
            {
                return _unterbefehlVorauswahl;
            }
            set
            {
                _unterbefehlVorauswahl = value;
            }
        }
        //[Themenübergreifend] Konstruktoren
        public Befehl()
        {
            // The default name is the runtime type name, so a subclass built with this constructor
            // is named after its class; Equals and GetHashCode depend on this name.
            Name                    = this.GetType().Name;
            Kürzel                  = "";
            Tastenkürzel            = "";
            IstHauptbefehl           = true;
            IstWarteAufBefehlseingabe = false;
            IstWarteAufWerteingabe  = false;
            UnterBefehle            = new Dictionary<string, Befehl>();
        }
        public Befehl(string name, string kürzel = "", string tastenkürzel = "")
        {
            Name                    = name;
            Kürzel                  = kürzel;
            Tastenkürzel            = tastenkürzel;
            IstHauptbefehl           = true;
            UnterBefehle            = new Dictionary<string, Befehl>();
        }
        //[Themenübergreifend] Gleichstellungsmethoden
        public static bool operator ==(Befehl vergleiche, Befehl mit)
        {
            // Checks the left side for null first so that comparing with null never calls Equals
            // on a null reference; two nulls count as equal.
            if (ReferenceEquals(null, vergleiche))
                return ReferenceEquals(null, mit);
            else
                return vergleiche.Equals(mit);
        }
        public static bool operator !=(Befehl vergleiche, Befehl mit)
        {
            if (ReferenceEquals(null, vergleiche))
                return !ReferenceEquals(null, mit);
            else
                return !vergleiche.Equals(mit);
        }
        public override bool Equals(object mit)
        {
            if (mit == null)
                return false;
            // Equality needs the same runtime type and the same Name; Kürzel and the other fields
            // are ignored, and a base Befehl never equals a subclass instance with the same name.
            if (this.GetType() == mit.GetType() && this.Name == ((Befehl)mit).Name)
                return true;
            return false;
        }
        public override int GetHashCode()
        {
            // Hashes only Name, which keeps the hash consistent with Equals because equal commands
            // share their Name.
            return Name == null ? 0 : Name.GetHashCode();
        }
        //[Oberfläche] Zu benutzende Oberflächen.
        public void Assoziiere(ref TextBox befehlsZeile, ref TextBox befehlsListe, ref ProgressBar fortschrittsanzeige,
                               ref BefehlsListe befehlsliste)
        {
            // The ref parameters are only read; the command stores references to the same control
            // instances, so its output appears in the caller's controls.
            BefehlsZeileTextbox     = befehlsZeile;
            BefehlsListeTextbox     = befehlsListe;
            Fortschrittsanzeige     = fortschrittsanzeige;
            Befehlsliste            = befehlsliste;
        }
        public void Assoziiere(Einstellung.Befehl einstellungBefehl)
        {
            EinstellungBefehl       = einstellungBefehl;
        }
        //[Oberfläche]
        public void Assoziiere(List<UIElement> steuerelementListe)
        {
            SteuerelementListe      = steuerelementListe;
        }
        //[Oberfläche]
        public void Assoziiere(UIElement steuerelement)
        {
            if (SteuerelementListe == null)
                SteuerelementListe  = new List<UIElement>();
            // Creates the list on first use, so repeated calls collect several controls.
            SteuerelementListe.Add(steuerelement);
        }
        public void AssoziiereGruppe(Befehl befehl)
        {
            if (GruppenMitglieder == null)
                GruppenMitglieder   = new List<Befehl>();
            GruppenMitglieder.Add(befehl);
        }
        public void AssoziiereGruppe(List<Befehl> befehlsListe)
        {
            if (GruppenMitglieder == null)
                GruppenMitglieder   = new List<Befehl>();
            // List.AddRange throws ArgumentNullException when befehlsListe is null.
            GruppenMitglieder.AddRange(befehlsListe);
        }
        public void ZeigeSteuerelement(bool istSichtbar, bool istAktiviert)
        {
            if (SteuerelementListe != null)
                foreach (UIElement steuerelement in SteuerelementListe)
                    if (steuerelement != null)
                    {
                        // Collapsed rather than Hidden, so a hidden control also gives up its
                        // layout space.
                        steuerelement.Visibility    = istSichtbar  ? Visibility.Visible : Visibility.Collapsed;
                        steuerelement.IsEnabled     = istAktiviert;
                    }
        }
        //[Oberfläche] Zu benutzende Oberflächen
        public void Assoziiere(ref Befehl befehl)
        {
            // Copies another command's console references so that both commands write into the
            // same textboxes, progress bar and command list.
            BefehlsZeileTextbox     = befehl.BefehlsZeileTextbox;
            BefehlsListeTextbox     = befehl.BefehlsListeTextbox;
            Fortschrittsanzeige     = befehl.Fortschrittsanzeige;
            Befehlsliste            = befehl.Befehlsliste;
        }
        //[Vorbereitung] Gibt einen passenden Befehl aus.
        // Aktuell wird der erste passende Kürzel oder Name gesucht, danach der erste passende Wortanfang. Grob ist damit eine
        //  Mehrdeutigkeit der Befehle möglich, die einfach zu lösen wäre, wenn benötigt.
        public bool ResolveCommand(string befehlsText, ref Dictionary<string, Befehl> befehlsListe, ref string befehlsName)
        {
            // Clears the out name first; later steps only search while it is still empty.
            befehlsName                     = "";
            bool eindeutigerBefehl          = false;
            // Text that contains the prompt marker, e.g. "Datei wählen> abc", counts as definite
            // and is reduced to "abc" before the lookup.
            if (befehlsText.Contains(Befehl.MeldungEnde) && befehlsText != Befehl.MeldungStandard)
            {
                eindeutigerBefehl           = true;
                befehlsText                 = EntferneMeldung(befehlsText);
            }
            // An exact, case-sensitive key match wins over every fuzzy rule below.
            if (befehlsListe.ContainsKey(befehlsText))
            {
                befehlsName                 = befehlsText;
                eindeutigerBefehl           = true;
            }
            else    //Entweder gesuchter Unterbefehl oder unbekannter Befehl.
            {
                // Empty input selects the preselected subcommand and reports it as definite.
                if (befehlsText.Length == 0)
                {
                    befehlsName             = UnterbefehlVorauswahl;
                    eindeutigerBefehl       = true;
                }
                else
                    if (befehlsText.Length <= 2)
                        //Um Verwechslungen durch zum Beispiel "b" wäre "Ab" auszuschließen die Kürzel zuerst prüfen.
                    {
                        // Input of one or two characters is compared case-insensitively with
                        // abbreviations first and then with shortcuts; the first match in
                        // dictionary enumeration order wins.
                        foreach (var befehl in befehlsListe.Where(befehl=> befehlsText.ToLower() == befehl.Value.Kürzel.ToLower()))
                        {
                            befehlsName = befehl.Value.Name;
                            eindeutigerBefehl = true;
                            break;
                        }
                        if (!eindeutigerBefehl)
                            foreach (var befehl in befehlsListe.Where(befehl => befehlsText.ToLower() == befehl.Value.Tastenkürzel.ToLower()))
                            {
                                befehlsName = befehl.Value.Name;
                                eindeutigerBefehl = true;
                                break;
                            }
                    }
                // Falls back to a case-insensitive prefix match on Name, e.g. "dru" finds
                // "Drucken". This also runs after empty input when UnterbefehlVorauswahl is null
                // or empty, and then the empty prefix matches the first command enumerated.
                if (string.IsNullOrEmpty(befehlsName))
                    foreach (var befehl in befehlsListe.Where(befehl=> befehl.Value.Name.ToLower().StartsWith(befehlsText.ToLower())))
                    {
                        befehlsName         = befehl.Value.Name;
                        eindeutigerBefehl   = true;
                        break;
                    }
                // Last fallback is a substring match, e.g. "ken" finds "Drucken".
                if (string.IsNullOrEmpty(befehlsName))
                    foreach (var befehl in befehlsListe.Where(befehl => befehl.Value.Name.ToLower().Contains(befehlsText.ToLower())))
                    {
                        befehlsName = befehl.Value.Name;
                        eindeutigerBefehl = true;
                        break;
                    }
                // Logs unknown input. If the text carried a prompt marker, the method still
                // returns true here with befehlsName empty.
                if (string.IsNullOrEmpty(befehlsName))
                    Fehler.Info("Unbekannter Befehl > " + befehlsText);
            }
            return eindeutigerBefehl;
        }
        //[Ausgabe]
        public void GibAus(string zeile)
        {
            // Output is dropped silently unless both textboxes exist and are loaded; Befehlsliste
            // is not checked, so it must be set as well.
            if (BefehlsZeileTextbox != null && BefehlsZeileTextbox.IsLoaded &&
                BefehlsListeTextbox != null && BefehlsListeTextbox.IsLoaded)
            {
                    // Replaces the command line and puts the caret at its end, then appends the
                    // line to the history, scrolls to the last line and logs it to the command
                    // list.
                    BefehlsZeileTextbox.Text = zeile;
                    BefehlsZeileTextbox.SelectionStart = BefehlsZeileTextbox.Text.Length;
                    BefehlsListeTextbox.Text += "\r\n" + zeile;
                    BefehlsListeTextbox.ScrollToLine(BefehlsListeTextbox.LineCount - 1);
                    Befehlsliste.Protokolliere("\r\n" + zeile);
                    LasseZuEreignisse();
                    // Pumps the dispatcher for about a millisecond so the new text can render
                    // before control returns to the caller on the UI thread.
                    Warte(1);
            }
        }
        //[Ausgabe]
        public void GibAusBereit()
        {
            try
            {
                // Any exception while writing the ready text is reported through Fehler.Info
                // instead of being passed to the caller.
                if (BefehlsZeileTextbox != null && BefehlsZeileTextbox.IsLoaded && BefehlsListeTextbox.Text != null)
                {
                    BefehlsZeileTextbox.Text            = Befehl.MeldungStandard;
                    BefehlsZeileTextbox.SelectionStart  = BefehlsZeileTextbox.Text.Length;
                }
            }
            catch (Exception fehler)
            {
                Fehler.Info(fehler, true);
            }
        }
        //[Ausgabe]
        protected void GibAusFehler(string zeile)
        {
            // Prints the error and then ends the run, so a failing command leaves the console
            // ready for the next input.
            GibAus(zeile);
            FühreAusFertig();
        }
        //[Rückgabe]
        public virtual Object GibErgebnis()
        {
            // The base result is the boxed integer 0; subclasses can override it with their own
            // result.
            return 0;
        }
        //[Behandlung]
        public static string EntferneMeldung(string befehlsText)
        {
            if (befehlsText.Contains(Befehl.MeldungEnde))
            {
                // Removes everything up to and including the last marker and then trims, e.g. "A>
                // B> wert " loses its first 6 characters and becomes "wert".
                befehlsText = befehlsText.Remove(0, befehlsText.LastIndexOf(Befehl.MeldungEnde) + Befehl.MeldungEnde.Length);
                befehlsText = befehlsText.Trim();
            }
            return befehlsText;
        }
        //[Behandlung]
        public virtual void FühreAus()
        {
            // The start time is stamped before the prompt is printed, and the event argument false
            // signals that the run has started.
            AusführStart                    = DateTime.Now;
            GibAus(Meldung);
            IstWarteAufBefehlseingabe       = true;
            if (_befehlFühreAusEreignis != null)
                _befehlFühreAusEreignis(false);
        }
        //[Behandlung]
        public virtual void FühreAus(string wert)
        {
            // The base implementation ignores wert and behaves like the parameterless overload.
            AusführStart                    = DateTime.Now;
            GibAus(Meldung);
            IstWarteAufBefehlseingabe       = true;
            if (_befehlFühreAusEreignis != null)
                _befehlFühreAusEreignis(false);
        }
        //[Behandlung]
        public virtual void FühreAusFertig()
        {
            // Resets the waiting state and the command list flags before the ready text appears
            // and listeners are told with true. The end time is stamped last, so it includes the
            // time spent in event handlers.
            IstWarteAufBefehlseingabe       = false;
            // Befehlsliste is used without a null check, so a console must be associated before a
            // run is finished.
            Befehlsliste.IstBefehlAktiv     = false;
            Befehlsliste.IstRegistriereListeNeu
                                            = true;
            GibAusBereit();
            SetzeFortschrittsanzeige(0);
            if (_befehlFühreAusEreignis != null)
                _befehlFühreAusEreignis(true);
            AusführEnde                     = DateTime.Now;
        }
        //[Unterbefehl]
        protected void RegistriereUnterbefehl(Befehl befehl)
        {
            // Dictionary.Add throws ArgumentException for a name that is already registered; a
            // null command or an empty name is only logged.
            if (befehl != null && !String.IsNullOrEmpty(befehl.Name))
                UnterBefehle.Add(befehl.Name, befehl);
            else
                Fehler.Info("Unterbefehl nicht ordnungsgemäß registriert");
        }
        //[Fortschritt]
        public virtual void SetzeFortschrittsanzeige(int wert)
        {
            // Without a progress bar the update is skipped; otherwise the value is set and pending
            // events are allowed to run.
            if (Fortschrittsanzeige != null)
            {
                Fortschrittsanzeige.Value       = wert;
                LasseZuEreignisse();
            }
        }
        //[Prüfung]
        public virtual bool Status()
        {
            // The base status is always false; subclasses can override it.
            return false;
        }
        //[Warte]
        public static void Warte(long millisekunden)
        {
            // Waits until the target tick. Each loop pass synchronously invokes an empty callback
            // at Background priority, so pending higher-priority dispatcher work such as input and
            // rendering runs first. It needs Application.Current to be non-null.
            long target = DateTime.Now.AddMilliseconds(millisekunden).Ticks;
            while (DateTime.Now.Ticks < target)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
                    new DispatcherOperationCallback(exit =>
                        {
                            return null;
                        }),
                    null);
        }
        //[Warte]
        public static void LasseZuEreignisse()
        {
            var application = Application.Current;
        }
    }
}
