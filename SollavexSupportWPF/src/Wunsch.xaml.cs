/*
 * Builds a wish message from this panel's fields and sends it through the sender that
 * SupportControl passes in via NeuerSupportGrund. It works like the question panel except that
 * SupportGrund is "Wunsch". The subject comes from the title label and text box.
 */
using System.Windows;
using System.Windows.Controls;
using Sollavex.Gemeinsam.WPF.Sprache;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;

namespace Sollavex.Support.WPF
{
    public partial class Wunsch : UserControl
    {
        internal SupportSender SollavexSupport { get; set; }

        public Wunsch()
        {
            Lokalisation.SetzeDefaultAssemblyAufParent();
            InitializeComponent();
        }

        internal void NeuerSupportGrund(SupportSender neuerSender)
        {
            SollavexSupport = neuerSender;
        }

        private void Button_Click(object sender, ExecuteRoutedEventArgs e)
        {
            Nachricht nachricht = new Nachricht();
            nachricht.SupportGrund = "Wunsch";
            // The label's Content must be set, since ToString is called on it directly.
            nachricht.Betref = new Teilnachricht(lblBezeichnung.Content.ToString(), tboxBezeichnung.Text);

            // Skips the first and last grid rows, so a grid with 6 rows gives i = 1 to 4. Each i
            // needs elements named lblBeschreibung_i and tboxBeschreibung_i in the markup.
            for (int i = 1; i < gridNachricht.RowDefinitions.Count - 1; i++)
            {
                var label = (Label)this.FindName("lblBeschreibung_" + i.ToString());
                var textbox = (TextBox)this.FindName("tboxBeschreibung_" + i.ToString());
                Teilnachricht teilnachricht = new Teilnachricht(label.Content.ToString(), textbox.Text);
                nachricht.TeilnachrichtnListe.Add(teilnachricht);
            }
            // Fails if NeuerSupportGrund was never called, because SollavexSupport is then null.
            SollavexSupport.SendeEMail(nachricht);
        }
    }
}
