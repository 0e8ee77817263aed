/*
 * Hosts the question, wish and error panels, switches which one is visible, and owns the one
 * SupportSender they all send through. Setting Email or CC creates that sender on first use and
 * passes it to the panels. Later sets only update its addresses, and the panels see the change
 * because they hold the same object. Loading passes the sender to the panels again, sets the
 * language and shows the question panel.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

namespace Sollavex.Support.WPF
{
    public partial class SupportControl : UserControl
    {
        private string email;
        /// <summary>
        /// Email and CC can be set in either order. The first set creates the sender with the other
        /// address still null, and the second fills it in on the same object.
        /// </summary>
        public string Email
        {
            get { return email; }
            set 
            { 
                email = value;
                Init();
            }
        }
        private string cc;
        public string CC
        {
            get { return cc; }
            set
            {
                cc = value;
                Init();
            }
        }
        private string fehlerLog;
        /// <summary>
        /// Only stored here; unlike Email and CC, setting it does not call Init.
        /// </summary>
        public string FehlerLogDateiPfadUndName
        {
            get { return fehlerLog; }
            set
            {
                fehlerLog = value;
            }
        }

        private void Init()
        {
            if (SollavexSupport == null)
            {
                SollavexSupport = new SupportSender();
                SollavexSupport.eMailAdresse = email;
                SollavexSupport.ccEmailAdresse = cc;
                // Passes the new sender to the three panels; before this, their SollavexSupport is
                // null and sending would fail.
                SetzeRegion();
            }
            else
            {
                SollavexSupport.eMailAdresse = email;
                SollavexSupport.ccEmailAdresse = cc;
            }
        }

        public SupportControl()
        {
            InitializeComponent();
        }

        #region Region des eMail Senders festlegen

        internal void SetzeRegion()
        {
            Frage.NeuerSupportGrund(SollavexSupport);
            Wunsch.NeuerSupportGrund(SollavexSupport);
            Fehler.NeuerSupportGrund(SollavexSupport);
        }

        #endregion

        #region Ereignisse

        /// <summary>
        /// Unchecks the menu's Frage toggle, hides all three panels, then shows the one whose name
        /// matches the clicked button's Name. A name that matches none leaves every panel hidden.
        /// </summary>
        private void SelectedMessage_ButtonClick(object sender, RoutedEventArgs e)
        {
            Menue.Frage.IsChecked = false;
            Button button = sender as Button;
            Frage.Visibility = Visibility.Hidden;
            Wunsch.Visibility = Visibility.Hidden;
            Fehler.Visibility = Visibility.Hidden;
            switch (button.Name)
            {
                case nameof(Menue.Frage):
                    {
                        Frage.Visibility = Visibility.Visible;
                        break;
                    }
                case nameof(Menue.Wunsch):
                    {
                        Wunsch.Visibility = Visibility.Visible;
                        break;
                    }
                case nameof(Menue.Fehler):
                    {
                        Fehler.Visibility = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs only when the control is visible. SetzeRegion passes whatever SollavexSupport holds
        /// at that moment, so Email or CC must already be set for the panels to get a sender.
        /// </summary>
        private void SupportControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsVisible)
            {
                SetzeRegion();
                // The language follows the name of the current culture, for example "de-DE".
                Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.SetzeSprache(CultureInfo.CurrentCulture.Name);
                Frage.Visibility = Visibility.Visible;
                Wunsch.Visibility = Visibility.Hidden;
                Fehler.Visibility = Visibility.Hidden;
                return;
            }
        }
        #endregion
        #region SupportSender

        internal SupportSender SollavexSupport { get; set; }
        #endregion
    }
}
