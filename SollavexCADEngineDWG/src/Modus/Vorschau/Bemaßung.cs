/*
 * Builds a dimension preview from the picked points. The first two points are the measured ends,
 * and an optional third point sets how far the dimension line sits from them. The inserted
 * dimension's id is added to ElementeId.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class Bemaßung : VorschauBasis
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZeichneVorschau(List<Point> punkte2D, List<Elemente.Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            if (!punkte.IsNullOrEmpty())
            {
                double bemaßungslinienAbstand = 0.0;

                // Two points use the fixed default distance. With a third point, the distance runs
                // from the midpoint of the first two to that point: ends (0,0,0) and (4,0,0) have
                // midpoint (2,0,0), so a third point at (2,3,0) gives 3. Any other count leaves
                // 0.0.
                if (punkte.Count == 2)
                {
                    bemaßungslinienAbstand = Elemente.Bemaßung.AbstandZumObjekt;
                }
                else if (punkte.Count == 3)
                {
                    LineSegment3d lineTemp = new LineSegment3d(punkte[0].GibPoint3d(), punkte[1].GibPoint3d());
                    bemaßungslinienAbstand = lineTemp.MidPoint.DistanceTo(punkte[2].GibPoint3d());
                }
                               
                ObjektID bemaßungId = Elemente.Bemaßung.FügeEin(punkte[0], punkte[1], bemaßungslinienAbstand, layerId,
                    Farbe);
                
                ElementeId.Add(bemaßungId);
            }
        }       
    }
}
