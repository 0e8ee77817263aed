/*
 * Configures and supervises the application's lifetime. On startup it sets up the log, reads
 * command-line arguments from installer launches, resolves language, project culture and unit
 * system from the user settings, applies the colour theme and, if the previous start was slow,
 * shows a splash screen on its own UI thread. It then enforces a single running instance and
 * registers class-wide Enter-key and text-selection handlers for the input forms. The splash stays
 * until the main window calls ProgrammaufbauFertig, which measures this start's duration for the
 * next run's splash decision. On first activation it ends installer runs and checks the OS version
 * and test expiry; on a normal exit it saves the settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Windows.Themes;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF;
using Sollavex.Gemeinsam.WPF.Applikation;
using Sollavex.Gemeinsam.WPF.Sprache;
using IsokorbKST.Projekt;
using IsokorbKST.View.Steuerelemente;
using Application = System.Windows.Application;
using Position = IsokorbKST.View.Steuerelemente.Position;
using TextBox = System.Windows.Controls.TextBox;

namespace IsokorbKST.View
{
    /// <summary>
    /// Interaktionslogik für Applikation.xaml
    /// </summary>
    public partial class Applikation : Application, IEinzelApplikation, IProgrammEinstellungen
    {
        /// <summary>
        /// Threshold in milliseconds: the splash screen is shown only when the stored start
        /// duration is above this value.
        /// </summary>
        private static double _begrüßungsbildschirmMindestDauer = 500;
        /// <summary>
        /// Start duration measured in the previous run and loaded from the settings, so a run
        /// decides on the splash before it has timed itself.
        /// </summary>
        private static double _programmStartDauer = IsokorbKST.Properties.Settings.Default.ProgrammStartDauer;

        /// <summary>
        /// Expiry of a test licence; DateTime.MinValue means no expiry, which disables both the
        /// expiry text and the expiry check.
        /// </summary>
        private readonly DateTime _ablaufDatum = DateTime.MinValue;
        /// <summary>
        /// Makes the OS and licence checks in Application_Activated run once, although Activated
        /// fires every time the application regains focus.
        /// </summary>
        private bool _istErsteAktivierung = true;
        
        private static DateTime _programmStartZeit;
        private static DateTime _programmEndZeit;
        public string ProgrammEinstellungenPfad => Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + Hilfsmittel.Dateiname;
        /// <summary>
        /// Text for showing the test limit, built from the localized label plus the short expiry
        /// date; empty when no expiry is set.
        /// </summary>
        public string BegrenzteNutzbarkeit { get
            {
                if (_ablaufDatum != DateTime.MinValue)
                {
                    var text = Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText("Test bis: "); 
                    return text + ": " + _ablaufDatum.Date.ToShortDateString();
                }
                return "";
            } }
        /// <summary>
        /// Set to true by WerteDosEingabeAus when an "INSTALLED" argument is present; it then
        /// drives the language choice, suppresses the splash and ends the process on first
        /// activation.
        /// </summary>
        public bool IstSetupStart { get; set; }
        /// <summary>
        /// Space-separated arguments collected after "-setup" or "INSTALLED"; its first word is
        /// read as the setup language.
        /// </summary>
        public string SetupArgumente { get; set; }
        private string _setupSprache { get; set; }
        public Applikation()
        {
            IstSetupStart = false;
        }

        private static Begrüßungsbildschirm _begrüßungsBildschirm;
        /// <summary>
        /// Called once the main window's build-up is done, to time the start and close the splash
        /// screen.
        /// </summary>
        public void ProgrammaufbauFertig()
        {
            try
            {
                // A default DateTime has a zero millisecond part, so the first call takes this
                // branch and fixes the end time.
                if (_programmEndZeit.Millisecond == 0)
                {
                    _programmEndZeit = DateTime.Now;
                    // Example: start at 10.000 s and end at 11.200 s gives 1200 ms, which the next
                    // run compares against the 500 ms threshold.
                    _programmStartDauer = (_programmEndZeit - _programmStartZeit).TotalMilliseconds;
                    // Only written to the in-memory settings here; it persists when
                    // ApplicationExit saves on exit code 0.
                    IsokorbKST.Properties.Settings.Default.ProgrammStartDauer = _programmStartDauer;
                    if (this.MainWindow.IsLoaded)
                    {
                        if (_begrüßungsBildschirm != null)
                        {
                            if (_begrüßungsBildschirm.IsVisible)
                            {
                                // The splash belongs to its own thread's dispatcher, so it must be
                                // closed through that dispatcher rather than from the main UI
                                // thread.
                                _begrüßungsBildschirm?.Dispatcher.Invoke(() => _begrüßungsBildschirm.Schliesse());
                            }
                        }
                    }

                }
                // Clears Topmost and focuses the main window so it ends up in front once the
                // splash has gone.
                this.MainWindow.Topmost = false;
                this.MainWindow.Focus();
                
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }
        /// <summary>
        /// Receives command-line arguments passed to this instance from outside and always reports
        /// success.
        /// </summary>
        bool IEinzelApplikation.SignalExternalCommandLineArgs(IList<string> args)
        {
            //Behandeln Sie den Vorgang von "args" auf die gewünschte Methode
            WerteExternalDosEingabeAus(args);
            return true;
        }
        public void WerteExternalDosEingabeAus(IList<string> args)
        {
            // Forwarding only works when the main window is a Hauptfenster; otherwise the
            // arguments are logged as an error and dropped.
            if (this.MainWindow is Hauptfenster hauptfenster)
            {
                hauptfenster.WerteDosEingabeAus(args.ToArray());
            }
            else
            {
                Fehler.Info("error on window");
            }
            
        }
        protected override void OnStartup(StartupEventArgs e)
        {
           
            // Start timestamp taken first so that the measured duration covers the whole setup
            // below.
            _programmStartZeit = DateTime.Now;
            try
            {
                //Logbuch einstellen
                Fehler.IstLogbuchSpeichern = IsokorbKST.Properties.Settings.Default.LogbuchSpeichern;
                Fehler.LogbuchPfad = IsokorbKST.Properties.Settings.Default.LogbuchPfad;
                Fehler.LogbuchAufruflistenTiefe = IsokorbKST.Properties.Settings.Default.LogbuchAufruflistenTiefe;
                Fehler.LogbuchDateiname = "Isokorbdaten-Ermittlung-KST.log";

                // Trims old log files in the log folder down to the configured maximum count.
                LogCleaner.ClearLog(Fehler.LogbuchPfad, Fehler.LogbuchDateiname, IsokorbKST.Properties.Settings.Default.LogbuchDateienMax);

                Programm.PrüfeObProgrammDateienVollständig(IsokorbKST.Properties.Settings.Default.ProgrammDateien);
                // Arguments must be parsed before BehandleErstenStart and SetzeSprache, which
                // depend on IstSetupStart and SetupArgumente.
                WerteDosEingabeAus(e.Args);

                BehandleErstenStart();
                SetzeSprache();
                SetzeProjektOrtKultur();
                SetzeEinheitenSystem();
                
                Fehler.Info("SetzeFarbeNachDichtichkeit", false, true);
                WpfFarbe.Färbe(ThemeName.ExpressionWithBlack.ToString(),Color.FromRgb(100, 100, 100), Colors.Silver, Colors.Gray);

                // The splash is skipped for installer launches, debug runs and when the previous
                // start was quick, so short starts do not flash a window.
                if (!IstSetupStart && !Debuggen.IstDebug && _programmStartDauer > _begrüßungsbildschirmMindestDauer)
                {
                    Fehler.Info("StarteBegrüßungsschirm", false, true);
                    // The splash runs on a separate STA thread with its own dispatcher loop so it
                    // keeps painting while the main thread is busy building the main window.
                    var thread = new Thread(() =>
                    {
                        // Sitzung für den Thread einrichten:
                        SynchronizationContext.SetSynchronizationContext(
                            new DispatcherSynchronizationContext(
                                Dispatcher.CurrentDispatcher));
                        _begrüßungsBildschirm = new Begrüßungsbildschirm(_programmStartDauer);
                        // Closing the splash shuts down this thread's dispatcher, which makes
                        // Dispatcher.Run return and ends the thread.
                        _begrüßungsBildschirm.Closed += (s, ee) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                        _begrüßungsBildschirm.Show();
                        // Nachrichtenschleife im aktuellen Thread wird ausgeführt
                        Dispatcher.Run();
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    // As a background thread it cannot keep the process alive if the main
                    // application ends while the splash is open.
                    thread.IsBackground = true;
                    thread.Start();
                }
                else
                {
                    // Logs every input of the splash decision so a skipped splash can be explained
                    // from the log.
                    var grund = "IstSetupStart: " + IstSetupStart.ToString() + " Debuggen.IstDebug: " +
                                Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug.ToString() + " _programmStartDauer > _begrüßungsbildschirmMindestDauer: " +
                                (_programmStartDauer > _begrüßungsbildschirmMindestDauer) + " _programmStartDauer: "+
                                _programmStartDauer.ToString() + " _begrüßungsbildschirmMindestDauer: " + _begrüßungsbildschirmMindestDauer.ToString();
                    Fehler.Info(grund, false, true);
                }
                if (!SingleInstance<Applikation>.InitializeAsFirstInstance("IsokorbKST"))
                {
                    // Shutdown is asynchronous, so the handlers below are still registered and
                    // base.OnStartup still runs in a second instance.
                    Shutdown();
                }

                // Class handlers apply to every instance of these form types without wiring each
                // one, routing Enter to focus navigation.
                EventManager.RegisterClassHandler(typeof(Anschluss), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Grid_PreviewKeyDown));
                EventManager.RegisterClassHandler(typeof(GeoTraeger), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Grid_PreviewKeyDown));
                EventManager.RegisterClassHandler(typeof(Position), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Grid_PreviewKeyDown));
                EventManager.RegisterClassHandler(typeof(Einwirkung), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Grid_PreviewKeyDown));
                EventManager.RegisterClassHandler(typeof(GeoStirnplatte), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Grid_PreviewKeyDown));
                EventManager.RegisterClassHandler(typeof(ProjektEigenschaften), UIElement.PreviewKeyDownEvent, new KeyEventHandler(Grid_PreviewKeyDown));
                // Both focus and double-click on any TextBox select its whole text, so typing
                // replaces the old value.
                EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(SelectAllText));
                EventManager.RegisterClassHandler(typeof(TextBox), TextBoxBase.MouseDoubleClickEvent, new RoutedEventHandler(SelectAllText));
                
                // The base call raises the Startup event, so Application_Startup only runs after
                // all the setup above, and not at all if an exception is caught first.
                base.OnStartup(e);
            }
            catch (FileNotFoundException fex)
            {
                Fehler.Info("Datei wurde nicht gefunden.", fex, true);
            }
            catch (TypeLoadException ael)
            {
                Fehler.Info("Speicherfehler", ael, true);
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        private void Application_Activated(object sender, EventArgs e)
        {
            Fehler.Info("Application_Activated", false, true);
            try
            {
                if (_istErsteAktivierung)
                {
                    // Compares OS major and minor version numbers against three accepted
                    // combinations; any other version fails the check.
                    var istWindows7 = Betriebssystem.MajorVersion == 6 && Betriebssystem.MinorVersion == 1;
                    var istWindows81 = Betriebssystem.MajorVersion == 6 && (Betriebssystem.MinorVersion == 2 || Betriebssystem.MinorVersion == 3);
                    var istWindows10 = Betriebssystem.MajorVersion == 10 && Betriebssystem.MinorVersion == 0;
                    var betriebsystemErfüllt = istWindows7 || istWindows81 || istWindows10;

                    // Defaults to 1 day so the expiry check passes when no expiry date is set.
                    var tageBisAblaufdatum = 1;
                    if (_ablaufDatum != DateTime.MinValue)
                    {
                        var heute = DateTime.Now;
                        // TimeSpan.Days truncates, so an expiry 0.9 days ahead gives 0 and counts
                        // as expired, while 2.5 days gives 2.
                        tageBisAblaufdatum = (_ablaufDatum - heute).Days;
                    }
                    // An installer launch only needed the startup steps that store settings such
                    // as the language, so it exits here without further checks.
                    if (IstSetupStart)
                    {
                        Current.Shutdown();
                    }
                    else if (!betriebsystemErfüllt)
                    {
                        MessageBox.Show(
                            Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText(
                                "Die Lizenz ist längst abgelaufen."),
                            Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText("Information"),
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        Current.Shutdown();
                    }
                    else if (!(tageBisAblaufdatum > 0))
                    {
                        MessageBox.Show(
                            Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText(
                                "Die Testlizenz ist abgelaufen."),
                            Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText("Information"),
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        Current.Shutdown();
                    }


                    // Cleared even when a shutdown was requested above, so later activations never
                    // repeat the checks.
                    _istErsteAktivierung = false;
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Fehler.Info("Application_Startup", false, true);

            //Einstellungen als Default speichern
            IsokorbKST.Properties.Settings.Default.Save();

            WpfFarbe.FärbeWindowFrame(this, Colors.DarkGray);
                
            
            // WPF elements otherwise default to en-US formatting; overriding the metadata before
            // the startup window is created makes bindings format numbers and dates in the current
            // culture.
            FrameworkElement
                .LanguageProperty
                .OverrideMetadata(typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(
                        XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name)));
        }
        
        private void ApplicationExit(object sender, ExitEventArgs e)
        {
            // The exit code chooses the log entry; only a normal end (0) persists the settings,
            // including the measured start duration.
            switch (e.ApplicationExitCode)
            {
                case 0:
                    //betriebsende
                    Fehler.Info("ApplicationExit", false, true);
                    IsokorbKST.Properties.Settings.Default.Save();
                    break;
                case 1:
                    //Neustart
                    Fehler.Info("Restart", false, true);
                    break;
                default:
                    //error
                    Fehler.Info("ApplicationExit: " + e.ApplicationExitCode.ToString(), false, true);
                    break;
            }

            // Separator line marks the end of this run in the shared log file.
            Fehler.Info("____________________", false, true);
        }
        private void ApplicationDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The exception is logged but the event is not marked handled, so WPF's default
            // handling still applies.
            Fehler.Info(e.Exception, true);
        }
            
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;

            //Begrenze Eingabe der Enter-Taste.
            if (e.Key == Key.Return)
            {
                // Marking Enter handled stops the focused control from acting on it; focus moves
                // to the next element in tab order instead.
                e.Handled = true;
                element?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // gibt das TextBox
            DependencyObject parent = e.OriginalSource as UIElement;
            while (parent != null && !(parent is TextBox))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent != null)
            {
                var textBox = (TextBox)parent;
                // Only the first click into an unfocused TextBox is swallowed, so the click gives
                // focus without placing the caret.
                if (!textBox.IsKeyboardFocusWithin)
                {
                    //keine Fokus, erteilt mal Fokus dein Textbox.
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }
        
        private void SelectAllText(object sender, RoutedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            textBox?.SelectAll();
        }

        private void BehandleErstenStart()
        {
            if (IstSetupStart)
            {
                if (!string.IsNullOrEmpty(SetupArgumente))
                {
                    // Split() with no separators splits on whitespace; for example "en extra"
                    // yields "en" as the setup language.
                    var textSplit = SetupArgumente.Split();
                    if (textSplit.Length > 0)
                    {
                        _setupSprache = textSplit[0];
                    }
                }
            }
        }

        private void SetzeSprache()
        {
            //Liste erstellen, die von Projekt unterstützen sind.
            Lokalisation.SprachenUnterstützt = LadeSprachenDictionary(IsokorbKST.Properties.Settings.Default.UnterstuetzteSparachen);

            // An installer launch stores its language argument, or falls back to the OS language,
            // into the settings for later normal starts.
            if (IstSetupStart)
            {
                if (!string.IsNullOrEmpty(_setupSprache))
                {
                    IsokorbKST.Properties.Settings.Default.Sprachkürzel = _setupSprache;
                }
                else
                {
                    Lokalisation.SetzeSpracheVomBetriebssystem();
                    IsokorbKST.Properties.Settings.Default.Sprachkürzel = Lokalisation.GibSprachkürzel();
                    Fehler.Info("SetzeSpracheVomBetriebssystem");
                }
            }
            else
            {
                var sprache = IsokorbKST.Properties.Settings.Default.Sprachkürzel;
                // A saved language code is applied only if it is in the supported list; otherwise
                // the localization keeps its current language.
                if (Lokalisation.IstSpracheUnterstützt(sprache))
                {
                    Lokalisation.SetzeSprache(sprache);
                    IsokorbKST.Properties.Settings.Default.Sprachkürzel = sprache;
                }

            }

        }
        private void SetzeProjektOrtKultur()
        {
            var projektOrtKultur = IsokorbKST.Properties.Settings.Default.ProjektOrt_Kultur;
            if (string.IsNullOrEmpty(projektOrtKultur))
            {
                // An empty culture setting is treated as unset and defaults to German (Germany).
                IsokorbKST.Properties.Settings.Default.ProjektOrt_Kultur = "de-DE";
            }

        }
        private void SetzeEinheitenSystem()
        {
            var einheitenSystemIndex = IsokorbKST.Properties.Settings.Default.EinheitenSystemIndex;
            // -1 marks an unset unit system, which defaults to SI.
            if (einheitenSystemIndex == -1)
            {
                IsokorbKST.Properties.Settings.Default.EinheitenSystemIndex = (int)Models.Einheiten.EinheitenModel.EinheitenSystem.metrisch;
            }
        }

        /// <summary>
        /// Maps each ";"-separated entry to its position, as LänderSprachen reads the same setting; for example "de;en;fr" gives 0→de,
        /// 1→en, 2→fr, and an empty string gives one empty entry at 0.
        /// </summary>
        private Dictionary<int, string> LadeSprachenDictionary(string unterstuetzteSparachen)
        {
            var index = 0;
            Dictionary<int, string> sprachen = new Dictionary<int, string>();
            var einträge = unterstuetzteSparachen.Split(new[] { ";" }, StringSplitOptions.None);
            foreach (var eintrag in einträge)
            {
                sprachen.Add(index, eintrag);
                index++;
            }

            return sprachen;
        }


        private void WerteDosEingabeAus(IEnumerable<string> dosArgumente)
        {
            Fehler.Info("WerteDosEingabeAus", false, true);
            
            // Tracks whether the previous argument was a setup marker, so only the one argument
            // right after it is collected.
            var nächsterIstSetup = "";
            if (dosArgumente != null)
            {
                foreach (var argument in dosArgumente)
                {
                    Fehler.Info(argument, false, true);

                    // Any dash argument resets the collection state before the switch below
                    // examines it.
                    if (argument.StartsWith(@"-"))
                    {
                        nächsterIstSetup = "";
                    }
                    else
                    {
                        if (nächsterIstSetup == "SetupCommand")
                        {
                            if (!string.IsNullOrEmpty(SetupArgumente))
                            {
                                SetupArgumente += " ";
                            }

                            SetupArgumente += argument;
                        }
                    }


                    // Matching is case-insensitive. For "-setup en" the marker arms collection and
                    // "en" is appended; for "INSTALLED de" the flag is also set and "de" is
                    // appended; the default branch then disarms collection again.
                    switch (argument.ToUpper())
                    {
                        case "-SETUP":
                            nächsterIstSetup = "SetupCommand";
                            break;
                        case "INSTALLED":
                            nächsterIstSetup = "SetupCommand";
                            IstSetupStart = true;
                            break;
                        default:
                            nächsterIstSetup = "";
                            break;
                    }
                    
                }
            }
            Fehler.Info("End WerteDosEingabeAus", false, true);
        }

        private static void ZeigeKonfigurationsWarnung()
        {
            // Major version 6 with minor version 1 or lower selects Windows 7 and older releases
            // of the 6.x line.
            if (Betriebssystem.MajorVersion == 6 && Betriebssystem.MinorVersion <= 1)
            {
                // The notice is shown from its own thread so it does not block the caller.
                new Thread(() =>
                    {
                        // The OS language decides between the German and the English text, since
                        // the application's own language may not be set yet.
                        if (Lokalisation.GibBetriebssystemSprache().StartsWith("de"))
                        {
                            MessageBox.Show(
                                "Aufgrund der von Ihnen verwendeten Version des Betriebssystems Windows und fehlender Programmbibliotheken tritt die in Ihrem System bekannte Funktionseinschränkung auf. Microsoft stellt über die Internetseite http://windows.microsoft.com/de-de/windows7/Windows-6.1-Service-Pack-1-SP1-software-updates-and-Convenience-Rollup-update-KB-2775511 die erforderlichen Programmbibliotheken zur Verfügung.",
                                "Information!", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(
                                "Due to the version of the Windows operating system you are using and missing program libraries, a known functional limitation occurs on your system. Microsoft provides the required program libraries on the website http://windows.microsoft.com/en-us/windows7/Windows-6.1-Service-Pack-1-SP1-software-updates-and-Convenience-Rollup-update-KB-2775511.",
                                "Information!", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    })
                    .Start();
            }
        }
    }
}
