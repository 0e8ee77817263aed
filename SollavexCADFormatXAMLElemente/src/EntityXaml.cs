using System.Drawing;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.Format.XAML.Elemente
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung für eine Entity.
    /// </summary>
    class EntityXaml : DBObjectXaml
    {
        /// <summary>
        /// Holt die Farbe des CAD-Elements.
        /// </summary>
        /// <param name="element">Das CAD-Elements.</param>
        /// <returns>Farbe</returns>
        public static System.Windows.Media.Color GibFarbe(Entity element)
        {
            // The entity colour is resolved first; its alpha is then replaced by the entity's own
            // transparency.
            Farbe farbe = Farbe.Gib(element.Color);
            farbe.A = element.Transparency.Alpha;
            System.Windows.Media.Color color = farbe.GibMediaColor();
            Color hintergrund = Farbe.GibHintergrundFarbe();
            // The background colour is copied channel by channel into a WPF colour so it can be
            // compared with the drawing colour.
            System.Windows.Media.Color c2 = new System.Windows.Media.Color()
            {
                A = hintergrund.A,
                R = hintergrund.R,
                G = hintergrund.G,
                B = hintergrund.B
            };
            // Die Farben sind gleich (Linien sind schwarz => Hintergrund ist schwarz)
            if (color.R == c2.R && color.G == c2.G && color.B == c2.B)
            {
                // Only RGB is compared, so a colour matching the background at any alpha is
                // swapped for the foreground colour, and the swap also drops the entity's
                // transparency.
                Color vordergrund = Farbe.GibVordergrundFarbe();
                System.Windows.Media.Color c = new System.Windows.Media.Color()
                {
                    A = vordergrund.A,
                    R = vordergrund.R,
                    G = vordergrund.G,
                    B = vordergrund.B
                };
                color = c;
            }
            return color;
        }

        /// <summary>
        /// Holt die Path-Xaml-Zeichnung, welche mit <see cref="ErzeugeXaml"/>
        /// vorher erstellt wurde.
        /// </summary>
        /// <param name="element">Das Objekt von dem die Xaml-Zeichnung
        /// geholt werden soll.</param>
        /// <param name="farbe">Die Zeichenfarbe.</param>
        /// <returns>Die Path-Xaml-Zeichnung.</returns>
        public static System.Windows.Shapes.Path GibPath(
            Entity element, System.Windows.Media.Color farbe)
        {
            // Only the stroke brush is set here; each element type adds its own thickness, fill
            // and geometry.
            return new System.Windows.Shapes.Path()
            {
                Stroke = new System.Windows.Media.SolidColorBrush(farbe)
            };
        }

        /// <summary>
        /// Erzeugt die Xaml-Zeichnung für das Element.
        /// </summary>
        /// <param name="entity">Das CAD-Element.</param>
        /// <param name="standardLinienStärke">Die in 100%-Ansicht dargestellte
        /// Standard-Linienstärke.</param>
        public static void ErzeugeXaml(Entity entity, double standardLinienStärke)
        {
            // A non-positive standard width is only logged, not rejected, so callers still go on
            // using the value as a stroke width.
            if (standardLinienStärke <= 0)
            {
                Fehler.Info("standardLinienStärke <= 0); standardLinienStärke = " +
                    standardLinienStärke);
            }
        }
    }
}
