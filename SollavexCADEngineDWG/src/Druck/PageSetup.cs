using System.Windows.Forms;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Druck
{
    /// <summary> Der Dialog "Seite einrichten": die Druckeinstellungen des Layouts zum Bearbeiten. </summary>
    internal class PageSetup : Form
    {
        public PageSetup(Layout layout)
        {
            Text = "Seite einrichten";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = layout });
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
