/*
 * Backstage page with the support contact; the file menu sets its e-mail address.
 */
using System.Windows.Controls;

namespace IsokorbKST.View.Steuerelemente
{
    public partial class Support : UserControl
    {
        public Support()
        {
            InitializeComponent();
        }
    }
}
