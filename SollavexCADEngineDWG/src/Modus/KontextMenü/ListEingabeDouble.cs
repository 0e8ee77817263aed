using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus.KontextMenü
{
    /// <summary>
    /// Ein Eingabemenü mit einer Zeile je Zahlenwert: Beschriftung und Textfeld. Die Werte werden
    /// mit der angegebenen Zahl von Nachkommastellen gezeigt und aus den Feldern gelesen.
    /// </summary>
    internal class ListEingabeDouble : ContextMenuStrip
    {
        public readonly List<TextBox> wertTextboxen = new List<TextBox>();
        private readonly int _genauigkeit;

        public void Schliesse() => Close();

        public ListEingabeDouble(int anzahl, int genauigkeit, List<string> namen)
        {
            _genauigkeit = genauigkeit;
            for (int i = 0; i < anzahl; i++)
            {
                Items.Add(new ToolStripLabel(i < namen.Count ? namen[i] : ""));
                var textBox = new TextBox();
                wertTextboxen.Add(textBox);
                Items.Add(new ToolStripControlHost(textBox));
            }
        }

        /// <summary>
        /// Die Werte der Felder; ein Feld, das keine Zahl hält, gibt 0.
        /// </summary>
        public List<double> Werte
        {
            get => wertTextboxen.Select(t => double.TryParse(t.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var w) ? w : 0).ToList();
            set
            {
                for (int i = 0; i < value.Count && i < wertTextboxen.Count; i++)
                    wertTextboxen[i].Text = value[i].ToString("F" + _genauigkeit, CultureInfo.CurrentCulture);
            }
        }
    }
}
