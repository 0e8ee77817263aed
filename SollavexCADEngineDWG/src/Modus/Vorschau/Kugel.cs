/*
 * Previews a sphere from two screen points. Both become world points via GibWCS, and Kugel.FügeEin
 * gets the first one along with the distance between them. Only exactly two screen points produce
 * a preview; punkte and zustand are ignored.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class Kugel : VorschauBasis
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZeichneVorschau(List<Point> punkte2D, List<Elemente.Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            if (punkte2D.Count == 2)
            {
                Elemente.Punkt punkt0Weltkoordinaten = Elemente.Punkt.GibWCS(punkte2D[0].X, punkte2D[0].Y);
                Elemente.Punkt punkt1Weltkoordinaten = Elemente.Punkt.GibWCS(punkte2D[1].X, punkte2D[1].Y);

                Point3d welkoordinatenPunktLinks = new Point3d(punkt0Weltkoordinaten.X, punkt0Weltkoordinaten.Y, punkt0Weltkoordinaten.Z);
                Point3d welkoordinatenPunktRechts = new Point3d(punkt1Weltkoordinaten.X, punkt1Weltkoordinaten.Y, punkt1Weltkoordinaten.Z);

                // Plain 3D distance of the two world points; (0,0,0) to (0,2,0) gives 2.
                double statDurchmesser = welkoordinatenPunktLinks.GetVectorTo(welkoordinatenPunktRechts).Length;

                ObjektID kugelId = Elemente.Kugel.FügeEin(punkt0Weltkoordinaten, statDurchmesser, layerId, Farbe);

                ElementeId.Add(kugelId);
            }
        }
    }
}
