using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    /// <summary>
    /// Helpers for typed numeric input: whether a character may be appended to a number, and
    /// toggling a leading minus sign in a TextBox.
    /// </summary>
    public static class KonverterDouble
    {
        /// <summary>
        ///     Prüft, ob ein Zeichen an einen Textwert angefügt werden kann, um
        ///     ein gültigen double-Wert zu erhalten.<br />
        ///     Beispiel:<br />
        ///     Wert = "2.1", Zeichen = "5", Rückgabe = true<br />
        ///     Wert = "2.5", Zeichen = ".", Rückgabe = false
        /// </summary>
        /// <param name="wert">Der Text, an den das Zeichen angefügt werden soll</param>
        /// <param name="zeichen">Das Zeichen, das angefügt werden soll</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGültigesDoubleWertZeichen(string wert, string zeichen)
        {
            var ergebnis = false;
            // The separator comes from the current culture, so "," and "." are each accepted only
            // where that culture uses them.
            var mNFS = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // A separator is accepted only while the text has none yet; with "2.1" a further "."
            // falls through to the digit check and is rejected.
            if (!wert.Contains(mNFS) && zeichen == mNFS)
            {
                ergebnis = true;
                return ergebnis;
            }

            ergebnis = true;
            // Every character must be a digit; an empty zeichen passes this loop and yields true.
            foreach (var c in zeichen)
                if (!char.IsDigit(c))
                {
                    ergebnis = false;
                    break;
                }

            return ergebnis;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Vorzeichenwechseln(TextBox textBox)
        {
            // The caret position is taken before Text changes, because assigning Text resets the
            // selection.
            var startPosition = textBox.SelectionStart;
            if (textBox.SelectionLength > 0)
            {
                //alle ausgewählten Zeichen ersetzen
                textBox.Text = textBox.Text.Remove(startPosition, textBox.SelectionLength).Insert(startPosition, "-");
                // The caret goes one place to the right of the old start, after the inserted "-".
                textBox.SelectionStart = startPosition + 1;
            }
            else if (!textBox.Text.Contains("-"))
            {
                //vorne "-" ergänzen
                textBox.Text = "-" + textBox.Text;
                textBox.SelectionStart = startPosition + 1;
            }
            else
            {
                //vorderes Zeichen entfernen
                textBox.Text = textBox.Text.Substring(1);
                // Removing the first character shifts everything left by one, so the caret moves
                // back one and is clamped at 0.
                var neueCursorPosition = startPosition - 1;
                if (neueCursorPosition < 0)
                    neueCursorPosition = 0;
                textBox.SelectionStart = neueCursorPosition;
            }

            return true;
        }
    }
}
