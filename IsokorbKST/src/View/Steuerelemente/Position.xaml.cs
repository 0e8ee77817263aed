/*
 * Input form of the project's positions, bound to the PositionViewModel.
 */
using System.Windows.Controls;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class Position : UserControl
    {
        public Position()
        {
            InitializeComponent();
        }
    }
}
