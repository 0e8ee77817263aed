/*
 * Dockable tool window with the help text of the part of the program the user is in; GeheZu shows
 * the localized text stored under the topic's key.
 */
namespace IsokorbKST.View.Andockfenster
{
	using ActiproSoftware.Windows.Controls.Docking;
	using Sollavex.Gemeinsam.WPF.Sprache;
	
	/// <summary>
	/// Interaktionslogik für Hilfe.xaml
	/// </summary>
	public partial class Hilfe : ToolWindow {
		
		public Hilfe()
		{
			this.InitializeComponent();
		}
		
		public void GeheZu(string thema)
		{
			HilfeText.Text = Lokalisation.GebeLaenderspezifischenText(thema);
		}
	}
}
