/*
 * Backstage page with the project's properties, bound to the shared ProjektViewModel.
 */
using System.Windows.Controls;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class ProjektEigenschaften : UserControl
    {
        public ProjektEigenschaften()
        {
            InitializeComponent();
        }
    }
}
