/*
 * Renders a small tag markup of b, i, u, s, o, sup and sub into a TextBlock as styled Run inlines.
 * Each tag is replaced by a marker wrapped in pipes, and splitting on the pipe turns every marker
 * into its own element. Walking the elements in order, markers switch formatting flags on or off,
 * and every other element becomes a Run styled by the flags in effect at that point.
 */
namespace Sollavex.Textformat.WPF
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public static class HTMLformat
    {
        public static void WriteIntoTextBlock(TextBlock tb, string formattext)
        {
            bool bold = false;
            bool italic = false;
            bool underline = false;
            bool line = false;
            bool overline = false;
            bool sup = false;
            bool sub = false;
            // Both sizes are 80% of the TextBlock's font size at call time; for example, 15 gives
            // 12.
            double subsize = tb.FontSize * 0.8;
            double supsize = tb.FontSize * 0.8;
            // Tags are matched case-sensitively, so a tag such as <B> stays as literal text.
            // Splitting with StringSplitOptions.None keeps empty elements, so "<b>x</b>" yields
            // "", ">>b<<", "x", "<</b>>", "", and the empty ones become empty runs.
            string[] parts = formattext.
                Replace("<b>", "|>>b<<|").Replace("</b>", "|<</b>>|").
                Replace("<i>", "|>>i<<|").Replace("</i>", "|<</i>>|").
                Replace("<u>", "|>>u<<|").Replace("</u>", "|<</u>>|").
                Replace("<s>", "|>>s<<|").Replace("</s>", "|<</s>>|").
                Replace("<o>", "|>>o<<|").Replace("</o>", "|<</o>>|").
                Replace("<sup>", "|>>sup<<|").Replace("</sup>", "|<</sup>>|").
                Replace("<sub>", "|>>sub<<|").Replace("</sub>", "|<</sub>>|").Split(new string[] { "|" }, StringSplitOptions.None);
            // Clears the existing content so that only the new inlines are shown.
            tb.Text = "";
            foreach (string part in parts)
            {
                // The flags are plain booleans rather than counters, so in "<b><b>x</b>y</b>" the
                // first </b> already ends bold and y is not bold. An unmatched opening tag keeps
                // its flag on through the end of the text.
                switch (part)
                {
                    case ">>b<<":
                        bold = true;
                        continue;
                    case "<</b>>":
                        bold = false;
                        continue;
                    case ">>i<<":
                        italic = true;
                        continue;
                    case "<</i>>":
                        italic = false;
                        continue;
                    case ">>u<<":
                        underline = true;
                        continue;
                    case "<</u>>":
                        underline = false;
                        continue;
                    case ">>s<<":
                        line = true;
                        continue;
                    case "<</s>>":
                        line = false;
                        continue;
                    case ">>o<<":
                        overline = true;
                        continue;
                    case "<</o>>":
                        overline = false;
                        continue;
                    case ">>sup<<":
                        sup = true;
                        continue;
                    case "<</sup>>":
                        sup = false;
                        continue;
                    case ">>sub<<":
                        sub = true;
                        continue;
                    case "<</sub>>":
                        sub = false;
                        continue;
                }
                Run newrun = new Run(part);
                if (bold) newrun.FontWeight = System.Windows.FontWeights.Bold;
                if (italic) newrun.FontStyle = System.Windows.FontStyles.Italic;
                if (underline) newrun.TextDecorations.Add(System.Windows.TextDecorations.Underline);
                if (line) newrun.TextDecorations.Add(System.Windows.TextDecorations.Strikethrough);
                if (overline) newrun.TextDecorations.Add(System.Windows.TextDecorations.OverLine);
                if (sup)
                {
                    newrun.BaselineAlignment = System.Windows.BaselineAlignment.Superscript;
                    newrun.FontSize = supsize;
                }
                // If sup and sub are both active, this block runs last, so subscript alignment and
                // size win.
                if (sub)
                {
                    newrun.BaselineAlignment = System.Windows.BaselineAlignment.Subscript;
                    newrun.FontSize = subsize;
                }
                tb.Inlines.Add(newrun);
            }
        }
    }
}
