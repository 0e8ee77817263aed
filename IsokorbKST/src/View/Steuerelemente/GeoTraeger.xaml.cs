/*
 * Input panel for the girder: form, type and profile, and its dimensions, bound to the
 * TrägerViewModel.
 */
using System.Windows.Controls;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class GeoTraeger : UserControl
    {
        public GeoTraeger()
        {
            InitializeComponent();
        }
    }
}
