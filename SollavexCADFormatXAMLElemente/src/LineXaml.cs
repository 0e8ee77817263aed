/*
 * Turns a CAD line into a WPF Path. After the shared EntityXaml width check, colour and stroke
 * brush, it sets the stroke width, may add a dash pattern, and builds an open PathGeometry from
 * the line's two end points.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.Format.XAML.Elemente
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung für eine Linie.
    /// </summary>
    class LineXaml : EntityXaml
    {
        /// <summary>
        /// Erzeugt die Xaml-Zeichnung für das Element.
        /// </summary>
        /// <param name="element">Das CAD-Element.</param>
        /// <param name="standardLinienStärke">Die in 100%-Ansicht dargestellte
        /// Standard-Linienstärke.</param>
        public static System.Windows.Shapes.Path ErzeugeXaml(
            Line element, double standardLinienStärke)
        {
            EntityXaml.ErzeugeXaml(element, standardLinienStärke);
            System.Windows.Media.Color farbe = EntityXaml.GibFarbe(element);
            System.Windows.Shapes.Path path = EntityXaml.GibPath(element, farbe);
            // A thickness of zero falls back to the default stroke width; any other thickness is
            // used directly.
            path.StrokeThickness = (element.Thickness == 0) ? standardLinienStärke :
                element.Thickness;
            // Only a linetype named exactly "DASHED2" gets a pattern; every other linetype is
            // drawn solid.
            if (element.Linetype == "DASHED2")
            {
                // WPF reads this array in multiples of the stroke width, alternating dash and gap.
                // At width 2 it gives dash 10, gap 4, dash 2, gap 4.
                path.StrokeDashArray = new System.Windows.Media.DoubleCollection()
                {
                    5,
                    2,
                    1,
                    2
                };
            }
            System.Windows.Media.PathGeometry geometry = new System.Windows.Media.PathGeometry();
            System.Windows.Media.PolyLineSegment polyLine =
                new System.Windows.Media.PolyLineSegment();
            Point3d a = element.StartPoint;
            // Z is dropped for both end points, so the line is drawn in the XY plane.
            var p = new System.Windows.Point(a.X, a.Y);
            Point3d e = element.EndPoint;
            var p2 = new System.Windows.Point(e.X, e.Y);
            polyLine.Points.Add(p);
            polyLine.Points.Add(p2);
            System.Windows.Media.PathFigure path1 = new System.Windows.Media.PathFigure()
            {
                StartPoint = p
            };
            path1.Segments.Add(polyLine);
            geometry.Figures.Add(path1);
            path.Data = geometry;
            return path;
        }
    }
}
