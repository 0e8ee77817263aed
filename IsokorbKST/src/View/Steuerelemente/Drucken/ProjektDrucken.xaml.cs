/*
 * Backstage page for printing: the printer choice, the frame option and the report preview. The
 * report of the current position, of all positions or the parts list is built in the culture of
 * the project location and printed on the chosen printer. Leaving the page lets the preview redraw
 * the CAD window it switched to report layers.
 */
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IsokorbKST.ViewModels;

namespace IsokorbKST.View.Steuerelemente.Drucken
{
    public partial class ProjektDrucken : UserControl
    {
        public ProjektDrucken()
        {
            InitializeComponent();
            foreach (string drucker in PrinterSettings.InstalledPrinters)
            {
                duckerAuswahl.Items.Add(drucker);
            }
            duckerAuswahl.SelectedItem = new PrinterSettings().PrinterName;
        }

        public void Assoziiere(ref Hauptfenster hauptfenster, ref Projekt projekt)
        {
            Vorschau.DataContext = DataContext;
            var projektDrucken = this;
            Vorschau.Assoziiere(ref hauptfenster, ref projektDrucken);
        }

        private CultureInfo Kultur => new CultureInfo(((ProjektViewModel)DataContext).KSTObject.Kultur);

        private void OnBerichtClick(object sender, RoutedEventArgs e) => Vorschau.InitialisiereReportAllgemein(Kultur);

        private void OnAllePositionenClick(object sender, RoutedEventArgs e) =>
            Vorschau.InitialisiereReportAllgemein(Kultur, ((ProjektViewModel)DataContext).Positionen.Select(p => true).ToList());

        private void OnStücklisteClick(object sender, RoutedEventArgs e) => Vorschau.InitialisiereReportStueckliste(Kultur);

        private void OnDruckerDialogClick(object sender, RoutedEventArgs e) => Vorschau.DruckerDialog();

        private void OnDruckenClick(object sender, RoutedEventArgs e) => Vorschau.Drucke();

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                Vorschau.Beende();
            }
        }
    }
}
