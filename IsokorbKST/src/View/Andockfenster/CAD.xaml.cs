/*
 * Dockable tool window that holds the CAD drawing, which the CAD view model draws into and the
 * report takes its pictures from.
 */
namespace IsokorbKST.View.Andockfenster
{
	using ActiproSoftware.Windows.Controls.Docking;
	
	/// <summary>
	/// Interaktionslogik für CAD.xaml
	/// </summary>
	public partial class CAD : ToolWindow {
		
		public CAD()
		{
			this.InitializeComponent();
		}
	}
}
