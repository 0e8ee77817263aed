/*
 * Turns a CAD circle into a WPF Path with an EllipseGeometry whose two radii are equal. It first
 * runs the shared EntityXaml steps in order: the line-width check, then the colour, then the
 * stroke brush.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.Format.XAML.Elemente
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung für einen Kreis.
    /// </summary>
    class CircleXaml : EntityXaml
    {
        /// <summary>
        /// Erzeugt die Xaml-Zeichnung für das Element.
        /// </summary>
        /// <param name="element">Das CAD-Element.</param>
        /// <param name="standardLinienStärke">Die in 100%-Ansicht dargestellte
        /// Standard-Linienstärke.</param>
        public static System.Windows.Shapes.Path ErzeugeXaml(
            Circle element, double standardLinienStärke)
        {
            EntityXaml.ErzeugeXaml(element, standardLinienStärke);
            // Farbe bestimmen.
            System.Windows.Media.Color farbe = EntityXaml.GibFarbe(element);
            System.Windows.Shapes.Path path = EntityXaml.GibPath(element, farbe);
            // A thickness of exactly zero falls back to the default stroke width. Any other value,
            // for example 0.5, is used as it is.
            path.StrokeThickness = (element.Thickness == 0) ? standardLinienStärke :
                element.Thickness;
            Point3d m = element.Center;
            // Only X and Y are kept, so the Z coordinate of the centre is dropped.
            var mitte = new System.Windows.Point(m.X, m.Y);
            double radius = element.Radius;
            System.Windows.Media.EllipseGeometry geometry = new System.Windows.Media.EllipseGeometry()
            {
                Center = new System.Windows.Point(mitte.X, mitte.Y),
                RadiusX = radius,
                RadiusY = radius
            };
            path.Data = geometry;
            return path;
        }
    }
}
