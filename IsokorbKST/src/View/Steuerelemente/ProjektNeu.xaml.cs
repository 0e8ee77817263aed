/*
 * Backstage page that starts a new project. A changed project is offered for saving first, and
 * cancelling that keeps it. The new project has no file yet, so its first save goes through the
 * file dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using IsokorbKST.ViewModels;
using UserControl = System.Windows.Controls.UserControl;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class ProjektNeu : UserControl
    {
        private Hauptfenster _hauptfenster;
        private Projekt _projekt;

        public ProjektNeu()
        {
            InitializeComponent();
        }

        public void Assoziiere(ref Hauptfenster hauptfenster, ref Projekt projekt)
        {
            _hauptfenster = hauptfenster;
            _projekt = projekt;
        }

        private void OnNeuesProjektClick(object sender, RoutedEventArgs e)
        {
            if (_projekt.Speichere(true) == DialogResult.Cancel)
            {
                return;
            }
            _projekt.EntsperreDatei();
            ((ProjektViewModel)DataContext).ErzeugeNeuesProjekt();
            IsokorbKST.Projekt.Einstellungen.DateiName = "";
            _projekt.echterSpeicherNameVergeben = false;
            _hauptfenster.DocumentName = "";
            _hauptfenster.MRibbon.IsApplicationMenuOpen = false;
        }
    }
}
