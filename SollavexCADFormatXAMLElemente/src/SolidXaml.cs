/*
 * Turns a CAD solid into a filled WPF Path with no outline. It reads the solid's corner points,
 * drops a fourth corner that repeats the third, and joins the remaining points into one closed,
 * filled figure in the entity's colour.
 */
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.Format.XAML.Elemente
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung für einen Solid.
    /// </summary>
    class SolidXaml : EntityXaml
    {
        /// <summary>
        /// Erzeugt die Xaml-Zeichnung für das Element.
        /// </summary>
        /// <param name="element">Das CAD-Element.</param>
        /// <param name="standardLinienStärke">Die in 100%-Ansicht dargestellte
        /// Standard-Linienstärke.</param>
        public static System.Windows.Shapes.Path ErzeugeXaml(
            Solid element, double standardLinienStärke)
        {
            EntityXaml.ErzeugeXaml(element, standardLinienStärke);
            System.Windows.Media.Color farbe = EntityXaml.GibFarbe(element);
            System.Windows.Shapes.Path path = EntityXaml.GibPath(element, farbe);
            // With a stroke width of zero only the fill is drawn.
            path.StrokeThickness = 0;
            path.Fill = new System.Windows.Media.SolidColorBrush(farbe);
            System.Windows.Media.PathGeometry geometry = new System.Windows.Media.PathGeometry();
            System.Windows.Media.PolyLineSegment polyLine =
                new System.Windows.Media.PolyLineSegment();
            List<Punkt> punkte = new List<Punkt>();
            // The loop reads corner indices 0 to 3 in order.
            for (short i = 0; i < 4; i++)
            {
                Point3d p = element.GetPointAt(i);
                // If the fourth corner equals the third, only three points are kept and the shape
                // is a triangle; otherwise all four are used in index order.
                if (i == 3 && p == element.GetPointAt(2))
                {
                    break;
                }
                punkte.Add(Punkt.GibPunkt(p));
            }
            foreach (Punkt punkt in punkte)
            {
                System.Windows.Point p = new System.Windows.Point(punkt.X, punkt.Y);
                polyLine.Points.Add(p);
            }
            // Index 0 is always added before any break can happen, so the list is never empty
            // here.
            Punkt anfang = punkte[0];
            System.Windows.Point po = new System.Windows.Point(anfang.X, anfang.Y);
            // IsClosed adds the edge from the last point back to the first, for example from a
            // triangle's third corner to its first.
            System.Windows.Media.PathFigure path1 = new System.Windows.Media.PathFigure()
            {
                StartPoint = po,
                IsClosed = true,
                IsFilled = true
            };
            path1.Segments.Add(polyLine);
            geometry.Figures.Add(path1);
            path.Data = geometry;
            return path;
        }
    }
}
