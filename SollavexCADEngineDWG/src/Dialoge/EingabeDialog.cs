/*
 * Modal input dialog that shows a caller-supplied title and label beside one text box and returns
 * the typed text through Eingabetext. OK and Abbrechen close it with DialogResult.OK or Cancel,
 * and Enter and Escape trigger the same buttons.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Dialoge
{
    internal class EingabeDialog : Form
    {
        private IContainer components;
        private TextBox textBoxBezeichnung;
        private Button buttonOK;
        private Button buttonAbbrechen;
        private Label labelBezeichnung;

        public string Eingabetext => textBoxBezeichnung?.Text;

        public EingabeDialog(string titel, string bezeichnung)
        {
            this.StartPosition = FormStartPosition.CenterParent;
            InitializeComponent();

            Text = titel;
            // Replaces the designer placeholder text, so this must run after InitializeComponent.
            labelBezeichnung.Text = bezeichnung;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBoxBezeichnung = new TextBox();
            this.buttonOK = new Button();
            this.buttonAbbrechen = new Button();
            this.labelBezeichnung = new Label();
            this.SuspendLayout();
            // 
            // textBoxBezeichnung
            // 
            this.textBoxBezeichnung.Location = new Point(157, 40);
            this.textBoxBezeichnung.Name = "textBoxBezeichnung";
            this.textBoxBezeichnung.Size = new Size(460, 26);
            this.textBoxBezeichnung.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(157, 98);
            this.buttonOK.Name = "OK";
            this.buttonOK.Size = new Size(91, 29);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = DialogResult.Cancel;
            this.buttonAbbrechen.Location = new Point(254, 98);
            this.buttonAbbrechen.Name = "Abbrechen";
            this.buttonAbbrechen.Size = new Size(99, 29);
            this.buttonAbbrechen.TabIndex = 3;
            this.buttonAbbrechen.Text = "Abbrechen";
            this.buttonAbbrechen.UseVisualStyleBackColor = true;
            // 
            // labelBezeichnung
            // 
            this.labelBezeichnung.AutoSize = true;
            this.labelBezeichnung.Location = new Point(24, 40);
            this.labelBezeichnung.Name = "labelBezeichnung";
            this.labelBezeichnung.Size = new Size(102, 20);
            this.labelBezeichnung.TabIndex = 4;
            this.labelBezeichnung.Text = "labelBezeichnung";
            // 
            // EingabeDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new Size(684, 150);
            this.Controls.Add(this.labelBezeichnung);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxBezeichnung);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "EingabeDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
