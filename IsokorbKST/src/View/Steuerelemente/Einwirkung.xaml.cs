/*
 * User control for the two load cases. It filters numeric keystrokes, keeps the sketch as wide as
 * a load text box and renames load case 2 when the seismic box is toggled.
 */
namespace IsokorbKST.View.Steuerelemente
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Sollavex.Gemeinsam.WPF.Konverter;
	using Sollavex.Gemeinsam.WPF.Sprache;
	using IsokorbKST;
	using IsokorbKST.ViewModels;

	
	public partial class Einwirkung : UserControl
	{
		public Einwirkung()
		{
			this.InitializeComponent();
		}
		
		#region Ereignisbehandlung
		
		/// <summary>
		/// Eine Textbox auf Zahleneingabe kontrollieren.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_CheckDoubleInput(object sender, TextCompositionEventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			e.Handled = !KonverterDouble.IstGültigesDoubleWertZeichen(textBox.Text, e.Text);
			if (e.Text == "-") {
				// For a minus sign, the result of Vorzeichenwechseln on the box replaces the
				// validity check above.
				e.Handled = KonverterDouble.Vorzeichenwechseln(textBox);
			}
		}
		#endregion
		
		
		
		void EingabeGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.IsVisible) {
				int skalierungAusgleich = 2;
				double breite = LF1MomentYTextBox.ActualWidth - skalierungAusgleich;
				// Sizing works as in the connection control: the parent must be a ScrollViewer,
				// and 18 px more are removed while the vertical scrollbar is hidden.
				if ((this.Parent as ScrollViewer).ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
				{
					breite -= 18;
				}
				SkizzeViewbox.Width = breite;
			}
		}
		
		
		void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			if (ErdbebenCheckBox.IsChecked == null) return;
			bool istChecked = ErdbebenCheckBox.IsChecked.Value;
			// The data context must be an EinwirkungenViewModel. The localized default name
			// overwrites any name already entered for load case 2.
			EinwirkungenViewModel vm = (EinwirkungenViewModel) this.DataContext;
			if (istChecked) {
				vm.Lastfall2Name = Lokalisation.GebeLaenderspezifischenText("standardLastfall2NameErdbeben");
			} else {
				vm.Lastfall2Name = Lokalisation.GebeLaenderspezifischenText("standardLastfall2Name");
			}
		}
	}
}
