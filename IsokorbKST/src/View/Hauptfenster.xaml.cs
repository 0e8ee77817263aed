/*
 * The main window. It builds the shared Model and the view models, hands them to the input,
 * result and project views, and associates the file menu (Projekt) with itself, which every save,
 * open and print call needs. A new project is created at start, and the model's activity timer
 * writes the backup copy. When loaded, the CAD window is initialised, project files named on the
 * command line are opened, and the application is told that the start is done. Closing asks to
 * save a changed project first and stays open when that is cancelled.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.WPF.Sprache;
using IsokorbKST.Models;
using IsokorbKST.ViewModels;

namespace IsokorbKST.View
{
    /// <summary>
    /// Interaktionslogik für Hauptfenster.xaml
    /// </summary>
    public partial class Hauptfenster : Window
    {
        private readonly Model _model;
        private readonly CADViewModel _cadViewModel;
        private readonly ProjektViewModel _projektViewModel;
        private string _documentName;

        public Hauptfenster()
        {
            InitializeComponent();
            // The program's own resources answer the text lookups.
            Lokalisation.SetzeDefaultAssemblyAufParent();

            _model = new Model();
            _cadViewModel = new CADViewModel(_model);
            _projektViewModel = new ProjektViewModel(_model, _cadViewModel);
            var hauptfensterViewModel = new HauptfensterViewModel(_model);
            hauptfensterViewModel.ZeigeHilfeKommandoAusgelöst += (s, e) => AndockfensterHilfe.GeheZu(_model.Fenstername);

            AndockfensterTräger.DataContext = new TrägerViewModel(_model);
            EinwirkungEingabe.DataContext = new EinwirkungenViewModel(_model, hauptfensterViewModel);
            AnschlussEingabe.DataContext = new AnschlussViewModel(_model);
            StirnplatteEingabe.DataContext = new StirnplatteViewModel(_model);
            PositionEingabe.DataContext = new PositionViewModel(_model);
            var ergebnisViewModel = new ErgebnisViewModel(_model);
            ErgebnisLf1.DataContext = ergebnisViewModel;
            ErgebnisLf2.DataContext = ergebnisViewModel;
            ErgebnisMp.DataContext = ergebnisViewModel;
            ErgebnisStirnplatte.DataContext = ergebnisViewModel;

            _projektViewModel.ErzeugeNeuesProjekt();
            ProjektMenü.DataContext = _projektViewModel;
            ProjektMenü.Assoziiere(this);
            _model._aktivitätsTimer.Tick += (s, e) => ProjektMenü.SpeichereSicherheitskopie();
        }

        /// <summary>
        /// Name of the open project file, shown in the window title.
        /// </summary>
        public string DocumentName
        {
            get { return _documentName; }
            set
            {
                _documentName = value;
                Title = value + " - Isokorb KST";
            }
        }

        /// <summary>
        /// Opens every argument that names an existing file as a project.
        /// </summary>
        public void WerteDosEingabeAus(string[] argumente)
        {
            foreach (var argument in argumente.Where(Datei.IstDateiVorhanden))
            {
                ProjektMenü.ProjektÖffnen.ÖffneDatei(argument);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AndockfensterCAD.DokumentDwgFenster.Initialisiere();
            _cadViewModel.IstCADInitialisiert = true;
            WerteDosEingabeAus(Environment.GetCommandLineArgs().Skip(1).ToArray());
            ((Applikation)Application.Current).ProgrammaufbauFertig();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = ProjektMenü.Speichere(true) == System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
