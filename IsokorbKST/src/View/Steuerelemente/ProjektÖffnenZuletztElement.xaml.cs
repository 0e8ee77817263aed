using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.WPF.Sprache;
using IsokorbKST.Projekt;

namespace IsokorbKST.View.Steuerelemente
{
    /// <summary>
    /// Stellt ein Element dar, dass in der per Doppelclick Element Projekt öffnen dargestellt wird.
    /// </summary>
    internal partial class ProjektÖffnenZuletztElement
    {


        private ProjektÖffnen _projektÖffnen;
        private ZuletztGeöffneteDateien _zuletztGeöffneteDateien;

        /// <summary>
        /// Initialisiert eine neue Instanz der Klasse.
        /// </summary>
        public ProjektÖffnenZuletztElement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Weist dem Uielement Daten zu.
        /// </summary>
        /// <param name="projektÖffnen"></param>
        /// <param name="zuletztGeöffneteDateien"></param>
        public void Assoziiere(ref ProjektÖffnen projektÖffnen, ref ZuletztGeöffneteDateien zuletztGeöffneteDateien)
        {
            _projektÖffnen = projektÖffnen;
            _zuletztGeöffneteDateien = zuletztGeöffneteDateien;
        }

        /// <summary>
        /// Öffnet die ausgewählte Datei bzw löscht sie falls sie nicht mehr vorhanden ist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            bool dateiNichtVorhanden = false;
            var dockPanel = sender as DockPanel;
            if (dockPanel != null && !string.IsNullOrEmpty(dockPanel.Uid))
            {
                string uidPfad = dockPanel.Uid;
                if (!string.IsNullOrEmpty(uidPfad))
                {
                    if (uidPfad.Contains(@"PROJEKT-GEÖFFNET:"))
                    {
                        uidPfad = uidPfad.Remove(0, uidPfad.IndexOf('\n') + 1);
                    }

                    if (Sollavex.Gemeinsam.Allgemein.Datei.IstDateiVorhanden(uidPfad))
                    {
                        _projektÖffnen.ÖffneDatei(uidPfad);
                    }
                    else
                    {
                        MessageBoxResult result = MessageBox.Show(Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_ZuletztGeöffnet_DateiLöschenFrage") + Environment.NewLine + uidPfad, Lokalisation.GebeLaenderspezifischenText("Lb_Fenster_ZuletztGeöffnet_DateiLöschen"), MessageBoxButton.YesNoCancel, MessageBoxImage.Error);
                        if (result == MessageBoxResult.Yes)
                        {
                            var dateienZuletzGeöffnet = _zuletztGeöffneteDateien.DateienZuletztGeöffnet;
                            dateienZuletzGeöffnet.Remove(uidPfad);
                            _zuletztGeöffneteDateien.DateienZuletztGeöffnet = dateienZuletzGeöffnet;
                            dateiNichtVorhanden = true;
                        }
                    }
                }
            }

            if (dateiNichtVorhanden)
            {
                _zuletztGeöffneteDateien.AktualisiereDateiliste();
            }


        }

        /// <summary>
        /// Erzeugt eine visuelle Rückmeldung für den Nutzer das er sich mit dem Mauszeiger 
        /// über dem Element befindet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnMouseEnter(object sender, MouseEventArgs e)
        {
            this.Background = SystemColors.ControlLightBrush;
        }

        /// <summary>
        /// Setzt visuelle Rückmeldung für den Nutzer zurück.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.Background = SystemColors.WindowBrush;
        }
    }
}
