/*
 * Checks a download server for a newer build of the program, downloads its installer into the TEMP
 * folder and drives the update panel's buttons, status texts and progress bar. The constructor
 * starts an asynchronous download of a version template XML. The same completion handler later
 * also receives the installer download, and the flag IstVersionsAbfrage tells the two apart. A
 * successful version query sets QuellPfad to the URL of the highest listed build and sets
 * VersionIstErfolgreich; the Loaded handler, the Aktualisieren button and the automatic-update
 * combo box rely on both. Once the installer has arrived, the panel offers a restart and passes
 * QuellPfad to the ProjektViewModel.
 */
using System;
using System.Net;
using System.Reflection;
using System.Windows;
using Sollavex.Gemeinsam.WPF.Sprache;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Sollavex.Gemeinsam.Allgemein;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Sollavex.Programm.Aktualisierung.DateiDownloader;
using Sollavex.Programm.Aktualisierung;
using Binding = System.Windows.Data.Binding;
using Sollavex.Gemeinsam.Logbuch;
using IsokorbKST.ViewModels;

namespace IsokorbKST.View.Steuerelemente
{
    /// <summary>
    /// Interaktionslogik für ProgrammUpdate.xaml
    /// </summary>
    public partial class ProgrammUpdate
    {
        /// <summary>
        /// Local target of the installer download, built in the constructor from the TEMP
        /// environment variable.
        /// </summary>
        private readonly string ZielPfad;
        /// <summary>
        /// Local target of the version template XML, which DownloadDateiCompleted reads back
        /// through Einstellungen.
        /// </summary>
        private readonly string ZielPfadVersionsVorlage;
        /// <summary>
        /// Stays null until a version query finds a build newer than the running one; then it holds
        /// the installer URL for that build, used by StarteDownload and IstNeuerDownloadVorhanden.
        /// </summary>
        private string QuellPfad { get; set; }

        private Projekt _projekt;

        /// <summary>
        /// One downloader serves both the version query and the installer download, so both end in
        /// the single completion handler subscribed in the constructor.
        /// </summary>
        private readonly IDateiDownloader _dateiDownloader;

        /// <summary>
        /// Keeps StarteDownload from starting a second installer download; it is cleared only when
        /// an installer download, not a version query, completes.
        /// </summary>
        private bool _downloadLaeuft;

        private string QuellPfadAktuellInstalliert
        {
            get
            {
                // Uses the same URL template as QuellPfad, filled with the running build: with
                // Revision 24, the placeholder text BuildNummerAktuell becomes 24.
                return @"https://download.example/download/Isokorb_KST_BuildNummerAktuell.downloadPlusLogin".Replace("BuildNummerAktuell", BuildNummerAktuell.ToString());
            }
        }


        private int BuildNummerAktuell
        {

            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return version.Revision;
            }
        }

        /// <summary>
        /// Gibt an ob ein neuer Download vom Internet gefunden wurde.
        /// </summary>
        public bool IstNeuerDownloadVorhanden
        {
            // Each read that passes the first check sends a synchronous HEAD request, so every
            // access costs a network round trip on the calling thread.
            get
            {
                var istVerfügbar = false;
                // When no version was found, or the URL points at the build already running, no
                // request is sent and the result is false.
                if (string.IsNullOrEmpty(QuellPfad) || QuellPfad == QuellPfadAktuellInstalliert) return istVerfügbar;
                var request = WebRequest.Create(new Uri(QuellPfad));
                // HEAD asks only for headers, so the installer is not transferred just to test
                // whether it exists.
                request.Method = "HEAD";
                try
                {
                    // Any response counts as present, and the using block disposes it at once; an
                    // HTTP error status arrives as a WebException from GetResponse instead.
                    using (request.GetResponse())
                    {
                        istVerfügbar = true;
                    }
                }
                catch (Exception ex)
                {
                    // A failure is logged and reported as not available rather than passed on to
                    // the caller.
                    Fehler.Info("QuellPfad für Update nicht gefunden.: " + QuellPfad, ex, true);
                    istVerfügbar = false;
                }

                return istVerfügbar; // this will tell you whether the file exists or not
            }
        }

        /// <summary>
        /// Gibt die Prozent des heruntergeladenen Programmes aus.
        /// </summary>
        private int ProzentHeruntergeladen { get; set; }

        /// <summary>
        /// Gibt an ob der Download erfolgreich war
        /// </summary>
        public bool IstErfolgreich { get; set; }

        /// <summary>
        /// Gibt an das eine Versionsabfrage lief und erfolgreich war.
        /// </summary>
        public bool VersionIstErfolgreich { get; set; }

        /// <summary>
        /// Merker für die Versionsabfrage
        /// </summary>
        public bool IstVersionsAbfrage { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ProgrammUpdate()
        {
            // Both paths are fixed names in TEMP, so a later download overwrites the file of an
            // earlier one.
            ZielPfad = Environment.GetEnvironmentVariable("TEMP") + "\\IKST_MSI_Installer.msi";
            ZielPfadVersionsVorlage = Environment.GetEnvironmentVariable("TEMP") + "\\IKST_Aktualisierung.xml";

            InitializeComponent();
            IstErfolgreich = false;
            VersionIstErfolgreich = false;
            // The completion handler is subscribed before the first download starts, so the
            // completion of the version query cannot be missed.
            _dateiDownloader = new DateiDownloader();
            _dateiDownloader.DateiLadenAbgeschlossen += DownloadDateiCompleted;
            SucheNeuenDownload();

        }

        /// <summary>
        /// Schreibt die an das Programmupdate an das Projekt
        /// </summary>
        /// <param name="projekt"></param>
        public void Assoziiere(ref Projekt projekt)
        {
            // Stores the passed reference; ref keeps no link to the caller's variable, so
            // reassigning that variable later does not change this field.
            _projekt = projekt;
        }

        /// <summary>
        /// Setzt die ComboBox Automatisch aktualisieren.
        /// </summary>
        private void SetzeAutomatischSpeichernAusSettingsInComboBox()
        {
            // The cast throws if DataContext holds some other non-null type; a null DataContext
            // leaves the combo box unchanged.
            var iModel = (ProjektViewModel)DataContext;
            if (iModel == null) return;
            if (iModel.AutomatischAktualisieren)
            {
                // Index 0 means automatic updating is on and 1 means off, matching
                // UpdateAutomatisch_OnSelectionChanged; changing SelectedIndex here also raises
                // that handler.
                UpdateAutomatisch.SelectedIndex = 0;

            }
            else
            {
                UpdateAutomatisch.SelectedIndex = 1;
            }
        }



        /// <summary>
        /// Lade eine Verionsvorlage herunter um zu prüfen welche Version 
        /// Zum Download angeboten wird.
        /// </summary>
        private void SucheNeuenDownload()
        {
            // Set before the download starts, so the shared completion handler treats the result
            // as the version template and not as the installer.
            IstVersionsAbfrage = true;
            try
            {
                //lade Versionsvorlage
                _dateiDownloader.MaximaleAnzahlVersuchen = 15;
                // The result arrives later in DownloadDateiCompleted; only exceptions thrown while
                // starting the download reach the catch below.
                _dateiDownloader.LadeDateiAsync(new Uri("https://download.example/download/Isokorb_KST.downloadPlusLogin"), this.ZielPfadVersionsVorlage);
            }
            catch (Exception e)
            {
                Fehler.Info("DownloadVersionsVorlage", e, true);
            }
        }


        /// <summary>
        /// Lädt die neue Version herunter.
        /// </summary>
        private void StarteDownload()
        {
            //lade neue Version
            if (_downloadLaeuft) return;
            // Expects QuellPfad to have been set by a successful version query. The flag is set
            // first, so repeated clicks or the combo box cannot start a second download.
            _downloadLaeuft = true;
            // Progress is subscribed only for the installer download, so the version query never
            // moves the progress bar.
            _dateiDownloader.DateiLadenFortschrittsÄnderung += OnDownloadProgressChanged;
            _dateiDownloader.LadeDateiAsync(new Uri(QuellPfad), this.ZielPfad);
        }

        /// <summary>
        /// Writes a sample version template with two InstallationsDatei entries, numbered 25 and
        /// 26, to a fixed file; the highest number a reader would find there is 26.
        /// </summary>
        private void SpeichereBespielAktualisierungsXML()
        {
            // Einstellungen.DateiName is shared state that DownloadDateiCompleted also assigns
            // before it reads, so whichever assignment runs last decides which file is read.
            Einstellungen.DateiName = @"C:\Users\Benutzer\AppData\Local\Temp\IKST_Aktualisierung.xml";
            var testWert = new Wert()
            {
                ID = "20",
                Kategorie = Wert.KategorieTyp.Beschreibung,
                Unterkategorie = Wert.UnterkategorieTyp.Kein,
                LokalisierungsID = "",
                Inhalt = "Update"
            };
            var testInstallationsDateiListe = new InstallationsDatei
            {
                Beschreibung = "",
                Name = "KST_MSI_Installer.msi",
                Stabilität = InstallationsDatei.Stabilitäten.Beta,
                VersionJahr = 2018,
                VersionMonat = 2,
                VersionFormat = 1,
                VersionNummer = 25,
                WerteListe = new WerteListe()
            };
            testInstallationsDateiListe.WerteListe.Werte = new System.Collections.Generic.List<Wert> { testWert };
            var testInstallationsDateiListe2 = new InstallationsDatei
            {
                Beschreibung = "Update in Kombination mit AKR 1.13",
                Name = "Isokorb_KST.msi",
                Stabilität = InstallationsDatei.Stabilitäten.Release,
                VersionJahr = 2018,
                VersionMonat = 5,
                VersionFormat = 1,
                VersionNummer = 26,
            };
            var testAktualisierung = new Aktualisierung { InstallationsDateiListe = new InstallationsDateiListe() };
            testAktualisierung.InstallationsDateiListe.InstallationsDatei = new System.Collections.Generic.List<InstallationsDatei> { testInstallationsDateiListe, testInstallationsDateiListe2 };
            var serialisierung = new Serialisierung();
            serialisierung.Speichere(Einstellungen.DateiName, testAktualisierung);
        }






        /// <summary>
        /// Startet das herunterladen des Updates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Aktualisiere_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            // Starts the installer download and swaps the Aktualisieren panel for the Abbrechen
            // panel and the progress display; the combo box handler calls it with null arguments,
            // which are not used.
            StarteDownload();
            FortschrittsanzeigePanel.Visibility = Visibility.Visible;
            AktualisierenDockPanel.Visibility = Visibility.Collapsed;
            AbbrechenDockPanel.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Setzt den Wert für Fortschrittsbar auf den aktuellen Stand 
        /// des Downloads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnDownloadProgressChanged(object sender, DateiLadenFortschrittsÄnderungArgs args)
        {
            // Events with no bytes received yet are skipped, so the text and the bar are not reset
            // to zero.
            if (args.BytesEmpfangen <= 0) return;
            ProzentHeruntergeladen = args.ProgressPercentage;
            Prozent.Text = ProzentHeruntergeladen + Lokalisation.GebeLaenderspezifischenText("Lb_Hauptfenster_Prozent");
            // The bar counts bytes while the text shows the reported percentage: 5,000,000 of
            // 20,000,000 bytes fills a quarter of the bar next to a text of 25.
            Fortschrittsanzeige.Value = args.BytesEmpfangen;
            Fortschrittsanzeige.Maximum = args.BytesGesamtZuEmpfangen;
        }

        /// <summary>
        /// Zeigt dem Nutzen das der Download erfolgreich war.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void DownloadDateiCompleted(object sender, DateiLadenAbgeschlossenArgs eventArgs)
        {
            try
            {



                // Only an installer download clears the running flag, because the version query
                // never set it.
                if (!IstVersionsAbfrage) _downloadLaeuft = false;
                // Starting at 0 lets the loop keep the highest VersionNummer in the list; entries
                // 25 and 26 give 26.
                int BuildNummerVerfügbar = 0;
                if (eventArgs.Zustand == AbgeschlossenheitsZustand.Erfolgreich)
                {
                    if (IstVersionsAbfrage)
                    {
                        // Einstellungen reads from whatever file DateiName names, so it is pointed
                        // at the downloaded template first.
                        Einstellungen.DateiName = ZielPfadVersionsVorlage;
                        Aktualisierung aktualisierung = Einstellungen.Aktualisierung;
                        // IstVersionsAbfrage is cleared only inside this branch, that is, only
                        // when the template could be read.
                        if (aktualisierung != null)
                        {
                            foreach (InstallationsDatei installationsDatei in aktualisierung.InstallationsDateiListe.InstallationsDatei)
                            {
                                if (BuildNummerVerfügbar < installationsDatei.VersionNummer) BuildNummerVerfügbar = installationsDatei.VersionNummer;
                            }

                            // Only a strictly higher number counts: with Revision 26 and a highest
                            // entry of 26, QuellPfad is not set and VersionIstErfolgreich stays
                            // false.
                            if (BuildNummerVerfügbar > BuildNummerAktuell)
                            {
                                // Uses the same template as QuellPfadAktuellInstalliert but fills
                                // in the available build, so the two URLs always differ when this
                                // line runs.
                                QuellPfad = @"https://download.example/download/Isokorb_KST_BuildNummerAktuell.downloadPlusLogin".Replace("BuildNummerAktuell", BuildNummerVerfügbar.ToString());
                                VersionIstErfolgreich = true;
                            }
                            IstVersionsAbfrage = false;
                        }
                    }
                    else
                    {
                        // This branch handles completion of the installer download: it marks
                        // success, shows the finished text and replaces the Abbrechen panel with
                        // the restart panel.
                        IstErfolgreich = true;
                        AktualisierungStatus.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_AktualisierungAbgeschlossen");
                        AktualisierungStatus.Visibility = Visibility.Visible;
                        AktualisierenDockPanel.Visibility = Visibility.Collapsed;
                        AbbrechenDockPanel.Visibility = Visibility.Collapsed;
                        NeustartenDockPanel.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(QuellPfad))
                        {

                            // Hands the installer URL to the view model as QuellPfadFürMSI; a null
                            // DataContext skips this step.
                            ProjektViewModel iModel = (ProjektViewModel)DataContext;
                            if (iModel != null) iModel.QuellPfadFürMSI = QuellPfad;

                        }
                    }
                }
                else if (eventArgs.Zustand == AbgeschlossenheitsZustand.Abgebrochen)
                {

                    // Logs the error carried by the event arguments, then resets only the flags of
                    // the download that was running.
                    Fehler.Info("Der Download des Updates wurde abgebrochen:", eventArgs.Fehler, true);
                    if (IstVersionsAbfrage)
                    {
                        // Ending the query here lets the next completion be handled as an
                        // installer download.
                        IstVersionsAbfrage = false;
                        VersionIstErfolgreich = false;
                    }

                    else IstErfolgreich = false;
                }


            }
            catch (Exception exception)
            {
                // Any exception in the handler, for example while reading the template, is logged
                // instead of leaving the downloader's event.
                Fehler.Info(exception, true);
            }
        }

        /// <summary>
        /// Bricht den Download ab und zeigt den Status an
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Abbrechen_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // After a finished download there is nothing to cancel, and the finished status text
            // is kept.
            if (IstErfolgreich) return;
            AktualisierungStatus.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_AktualisierungAbgebrochen");
            AktualisierungStatus.Visibility = Visibility.Visible;
            // Only requests cancellation; if the downloader then reports Abgebrochen,
            // DownloadDateiCompleted clears _downloadLaeuft and resets IstErfolgreich.
            _dateiDownloader.BrecheLadenAbAsync();
        }


        /// <summary>
        /// Überträgt die Auswahl der ComboBox "Automatisch aktualisieren"
        /// in die Modelinstanz von ProjektViewModel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateAutomatisch_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var iModel = (ProjektViewModel)DataContext;
            ComboBox item = (ComboBox)sender;


            // Index 0 turns automatic updating on, 1 turns it off, and any other index, such as -1
            // when nothing is selected, turns it on.
            switch (item.SelectedIndex)
            {
                case 0:
                    if (iModel != null) iModel.AutomatischAktualisieren = true;
                    // Turning it on also starts the installer download right away when a newer
                    // build is known, no download has finished yet and none is running.
                    if (VersionIstErfolgreich && !IstErfolgreich && !_downloadLaeuft) Aktualisiere_OnClick(this, null);

                    break;
                case 1:

                    if (iModel != null) iModel.AutomatischAktualisieren = false;
                    break;
                default:
                    if (iModel != null) iModel.AutomatischAktualisieren = true;
                    break;
            }
        }

        private void ProgrammUpdate_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event; setting the combo box first can already start an
            // automatic download through its selection handler.
            SetzeAutomatischSpeichernAusSettingsInComboBox();
            // The texts are refreshed only while the panel is visible.
            if (IsVisible)
            {
                Prozent.Text = ProzentHeruntergeladen + Lokalisation.GebeLaenderspezifischenText("Lb_Hauptfenster_Prozent");
                if (!IstErfolgreich)
                {
                    AktualisierungStatus.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_AktualisierungStatus");
                }
                else
                {
                    AktualisierungStatus.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_Aktualisierung");
                }
                // If the version query has not completed yet, QuellPfad is still null, so this
                // reads false and the newest-version text is shown.
                if (IstNeuerDownloadVorhanden)
                {
                    if (VersionIstErfolgreich)
                    {
                        Aktualisieren.IsEnabled = true;
                        VersionVerfügungTextBox.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_VersionVerfuegbar");
                    }
                    else
                    {
                        // Disables updating and logs QuellPfad when the URL answers but no
                        // successful version query stands behind it.
                        Aktualisieren.IsEnabled = false;
                        VersionVerfügungTextBox.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_ServerNichtErreichbar");
                        Fehler.Info("AKTUALISIERUNG: QuellPfad   " + QuellPfad);
                    }

                }
                else
                {
                    Aktualisieren.IsEnabled = false;
                    VersionVerfügungTextBox.Text = Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_Hauptfenster_NeusteVersion");

                }
            }
        }

        /// <summary>
        /// Beendet das Hauptprogramm und startet die Installation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeendenUndInstallieren_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Only closes the main window; within this class, the installer location was handed
            // over earlier through QuellPfadFürMSI.
            Application.Current.MainWindow.Close();
        }
    }
}
