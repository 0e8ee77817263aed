/*
 * Dockable tool window that only loads its XAML, and the markup declares no content.
 */
namespace IsokorbKST.View.Andockfenster
{
	using System.Windows;
	using ActiproSoftware.Windows.Controls.Docking;
	
	/// <summary>
	/// Interaktionslogik für Träger.xaml
	/// </summary>
	public partial class Träger : ToolWindow {
		
		public Träger()
		{
			this.InitializeComponent();
		}
	}
}
