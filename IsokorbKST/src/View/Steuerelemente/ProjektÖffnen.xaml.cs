/*
 * Backstage page that opens a project: from the file dialog or from the list of recently opened
 * files. A changed project is offered for saving first. A file that holds a valid project
 * (Serialisierung reads it and Projekt.Validiere accepts it) is loaded through Einstellungen and the
 * view model; any other file is tried as a file of the earlier program version, and when that
 * finds no position either, the file is refused and the current project stays. An opened file
 * becomes the project's real file name, is locked, heads the recent-files list and names the
 * window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using IsokorbKST.Projekt;
using IsokorbKST.ViewModels;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class ProjektÖffnen : UserControl
    {
        private Hauptfenster _hauptfenster;
        private Projekt _projekt;
        private List<ProjektÖffnenZuletztElement> _dateiElemente = new List<ProjektÖffnenZuletztElement>();

        internal ZuletztGeöffneteDateien ProjektÖffnenZuletzt { get; } = new ZuletztGeöffneteDateien();

        public ProjektÖffnen()
        {
            InitializeComponent();
        }

        public void Assoziiere(ref Hauptfenster hauptfenster, ref Projekt projekt)
        {
            _hauptfenster = hauptfenster;
            _projekt = projekt;
            var projektÖffnen = this;
            ProjektÖffnenZuletzt.Assoziiere(ref projektÖffnen, ref _dateiElemente);
            ProjektÖffnenZuletzt.Initialisiere();
        }

        public void ÖffneDatei(string pfadUndDateiname)
        {
            try
            {
                if (_projekt.Speichere(true) == DialogResult.Cancel)
                {
                    return;
                }
                // The lock on the open file is released first, or the file could not be read again.
                _projekt.EntsperreDatei();
                var viewModel = (ProjektViewModel)DataContext;
                var projekt = new Serialisierung().Lade(pfadUndDateiname);
                if (projekt != null && projekt.Validiere())
                {
                    Einstellungen.LadeEigenesProjekt(pfadUndDateiname);
                    viewModel.LadeEigenesProjekt(pfadUndDateiname);
                }
                else if (viewModel.LadeEigenesProjektAusAlterDatei(pfadUndDateiname))
                {
                    MessageBox.Show(Properties.Resources.HinweisAlteDateiEinlesen, Properties.Resources.Meldung, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.Fehler_LadeAlteDatei + Environment.NewLine + pfadUndDateiname, Properties.Resources.Fehlermeldung, MessageBoxButton.OK, MessageBoxImage.Error);
                    if (_projekt.echterSpeicherNameVergeben)
                    {
                        _projekt.SperreDatei();
                    }
                    return;
                }

                Einstellungen.DateiName = pfadUndDateiname;
                _projekt.echterSpeicherNameVergeben = true;
                ProjektÖffnenZuletzt.FügeHinzu(pfadUndDateiname);
                _projekt.SperreDatei(pfadUndDateiname);
                _hauptfenster.DocumentName = Datei.GibDateiname(pfadUndDateiname);
                _hauptfenster.MRibbon.IsApplicationMenuOpen = false;
            }
            catch (Exception fehler)
            {
                Fehler.Info(Properties.Resources.Meldung_KonnteNichtGeoeffnetWerden + pfadUndDateiname, fehler, true);
            }
        }

        private void OnDurchsuchenClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                InitialDirectory = _projekt.GetIsokorbAktuellesSpeichernPfad(),
                Filter = Properties.Resources.VerbindungsAufzählungenDesDateityps + @"|*." + Einstellungen.DateiEndung + @"|All files (*.*)|*.*"
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ÖffneDatei(dialog.FileName);
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProjektÖffnenZuletzt.AktualisiereDateiliste();
            ZuletztGeöffnetListe.ItemsSource = null;
            ZuletztGeöffnetListe.ItemsSource = _dateiElemente;
        }
    }
}
