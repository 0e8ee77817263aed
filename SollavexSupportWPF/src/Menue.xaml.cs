/*
 * Menu bar that hands each button click, with its original sender, to the ButtonClick subscribers,
 * which can read the sender's Name to pick a panel.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace Sollavex.Support.WPF
{
    public partial class Menue : UserControl
    {
        public event RoutedEventHandler ButtonClick;

        public Menue()
        {
            Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.SetzeDefaultAssemblyAufParent();
            InitializeComponent();
        }

        public void Button_Click(object sender, RoutedEventArgs e)
        {
            ButtonClick(sender, e);
        }
    }
}
