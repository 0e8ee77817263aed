/*
 * Input panel for end-plate geometry. Each text box filters typed characters through
 * KonverterDouble, so only characters that still give a valid number are accepted. The Manuell
 * ribbon button toggles its own checked state on each click. Whenever the input grid resizes, the
 * sketch viewbox width follows the width of the first text box.
 */
using IsokorbKST.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollavex.Gemeinsam.WPF.Konverter;

namespace IsokorbKST.View.Steuerelemente
{
    /// <summary>
    /// Interaction logic for GeoStirnplatte.xaml
    /// </summary>
    public partial class GeoStirnplatte : UserControl
    {
        public GeoStirnplatte()
        {
            InitializeComponent();
        }
        #region Ereignisbehandlung                

        private void TextBox_CheckDoubleInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // Marking the event handled discards the typed text before it reaches the box. The
            // check uses the current text plus the new characters.
            e.Handled = !KonverterDouble.IstGültigesDoubleWertZeichen(textBox.Text, e.Text);
        }

        private void ToggleButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            if (sender is ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)
            {
                (sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).IsChecked = !(sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).IsChecked;
            }

        }

        private void EingabeGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width changes are ignored while the control is hidden.
            if (this.IsVisible)
            {
                int rand = 2;
                // Example: a text box 200 wide gives 198, and 180 when the vertical scroll bar is
                // collapsed. The parent must be a ScrollViewer.
                double breite = Stirnplatte_hplTextBox.ActualWidth - rand;
                if((this.Parent as ScrollViewer).ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
                {
                    breite -= 18;
                }
                SkizzeViewbox.Width = breite;
            }
        }
        #endregion
    }
}
