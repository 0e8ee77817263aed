/*
 * A support form that gathers a subject line and a set of labelled description rows from its grid
 * into a Nachricht, then passes it to the SupportSender stored by NeuerSupportGrund, which must be
 * called before the send button is clicked.
 */
using Sollavex.Gemeinsam.WPF;
using System.Windows.Controls;

namespace Sollavex.Support.WPF
{
    /// <summary>
    /// Interaktionslogik für Fehler.xaml
    /// </summary>
    public partial class Fehler : UserControl
    {
        private SupportSender mSupportSenderOnj;

        internal SupportSender SupportSenderOnj
        {
            get { return mSupportSenderOnj; }
            set { mSupportSenderOnj = value; }
        }

        public Fehler()
        {
            // Runs before InitializeComponent, so its setting is already in place while the XAML
            // content is created.
            Gemeinsam.WPF.Sprache.Lokalisation.SetzeDefaultAssemblyAufParent();
            InitializeComponent();
        }

        internal void NeuerSupportGrund(SupportSender e)
        {
            SupportSenderOnj = e;
        }

        private void Sende_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            Nachricht supportNachricht = new Nachricht();
            supportNachricht.SupportGrund = "";
            supportNachricht.Betref = new Teilnachricht(lblBezeichnung.Content.ToString(), tboxBezeichnung.Text);
            // The first and last grid rows are skipped, so 5 rows give indices 1 to 3. Each index
            // needs controls named lblBeschreibung_i and tboxBeschreibung_i; otherwise FindName
            // yields null and the next line throws.
            for (int i = 1; i < gridNachricht.RowDefinitions.Count - 1; i++)
            {
                Label lblBeschreibung = (Label)this.FindName("lblBeschreibung_" + i.ToString());
                TextBox tboxBeschreibung = (TextBox)this.FindName("tboxBeschreibung_" + i.ToString());
                Teilnachricht tmp = new Teilnachricht(lblBeschreibung.Content.ToString(), tboxBeschreibung.Text);
                supportNachricht.TeilnachrichtnListe.Add(tmp);
            }

            SupportSenderOnj.SendeEMail(supportNachricht);
        }
    }
}
