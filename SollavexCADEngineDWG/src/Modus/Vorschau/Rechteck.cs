/*
 * Preview for an axis-aligned rectangle. It is built from the two 2D screen points rather than
 * from the world points: the four corners are formed in screen space, converted with Punkt.GibWCS,
 * and inserted as one rectangle entity whose ID is recorded.
 */
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Basis.Attribute;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class Rechteck : VorschauBasis
    {
        [Obfuscates]
        public override void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            // Any count other than two screen points is ignored silently. Nothing is drawn.
            if (punkte2D.Count == 2)
            {
                // The corners go clockwise or counter-clockwise from the first point. For screen
                // points (10,20) and (50,5), the corners are (10,20), (50,20), (50,5) and (10,5),
                // each converted to world coordinates.
                Punkt punkt1 = Punkt.GibWCS(punkte2D[0].X, punkte2D[0].Y);
                Punkt punkt2 = Punkt.GibWCS(punkte2D[1].X, punkte2D[0].Y);
                Punkt punkt3 = Punkt.GibWCS(punkte2D[1].X, punkte2D[1].Y);
                Punkt punkt4 = Punkt.GibWCS(punkte2D[0].X, punkte2D[1].Y);

                ObjektID id = Sollavex.CAD.EngineDWG.Elemente.Rechteck.FügeEin(punkt1, punkt2, punkt3, punkt4, layerId, Farbe);
                ElementeId.Add(id);
            }
        }

        [Obfuscates]
        public Rechteck()
        {
        }
    }
}
