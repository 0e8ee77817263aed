/*
 * Backstage page that exports the CAD drawing as PDF, DWG or DXF. The file dialog suggests the
 * project's file name and starts in the folder of the last export.
 */
using System.Windows;
using System.Windows.Controls;
using Sollavex.CAD.EngineDWG.WPF;
using IsokorbKST.ViewModels;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class ProjektExportieren : UserControl
    {
        private string _exportPfad;

        public ProjektExportieren()
        {
            InitializeComponent();
        }

        private string DateiName => ((ProjektViewModel)DataContext).ProjektDateiName;

        private void OnPdfClick(object sender, RoutedEventArgs e) => DokumentDwg.SpeichereAlsPdf(ref _exportPfad, DateiName);

        private void OnDwgClick(object sender, RoutedEventArgs e) => DokumentDwg.SpeichereAlsDwg(ref _exportPfad, DateiName);

        private void OnDxfClick(object sender, RoutedEventArgs e) => DokumentDwg.SpeichereAlsDxf(ref _exportPfad, DateiName);
    }
}
