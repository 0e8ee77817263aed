/*
 * User control for entering the connection geometry. It filters keystrokes in the numeric text
 * boxes, flips a ribbon toggle button by hand and keeps the sketch viewbox as wide as the outer
 * module width text box.
 */
namespace IsokorbKST.View.Steuerelemente
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Sollavex.Gemeinsam.WPF.Konverter;
	using IsokorbKST.ViewModels;
	using RibbonButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
	using ExecuteRoutedEventArgs = ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs;
	
	/// <summary>
	/// Steuerelement zur Eingabe, Ansicht und Bearbeitung von Anschluss.
	/// </summary>
	public partial class Anschluss : UserControl
	{
		#region Konstruktor
		/// <summary>
		/// Erstellt ein neues Steuerelement.
		/// </summary>
		public Anschluss()
		{
			this.InitializeComponent();
		}
		#endregion

		#region Methoden
		#region Ereignisbehandlung

		/// <summary>
		/// Eine Textbox auf Zahleneingabe kontrollieren.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_CheckDoubleInput(object sender, TextCompositionEventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			// Setting Handled discards the typed characters. The check looks at the current text
			// together with the new input.
			e.Handled = !KonverterDouble.IstGültigesDoubleWertZeichen(textBox.Text, e.Text);
		}
		#endregion
		#endregion

		#region räumliche Darstellung togglen

		private void ToggleButton_Click(object sender, ExecuteRoutedEventArgs e)
		{
			RibbonButton toggleButton = sender as RibbonButton;
			if (toggleButton != null)
			{
				// Each click inverts IsChecked by hand.
				toggleButton.IsChecked = !toggleButton.IsChecked;
			}
		}	
		
		void EingabeGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.IsVisible) {
				int skalierungAusgleich = 2;
				double breite = ModulAussen_b1TextBox.ActualWidth - skalierungAusgleich;
				// The parent must be a ScrollViewer, or the cast yields null and this line throws.
				// Example: a 200 px text box gives a 198 px sketch, or 180 px while no vertical
				// scrollbar is shown.
				if ((this.Parent as ScrollViewer).ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
				{
					breite -= 18;
				}
				SkizzeViewbox.Width = breite;
			}
		}
		#endregion
	}
}
